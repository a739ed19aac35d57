/*
 * Maps one job row to an object that also carries the job's unarchived schedule-of-rates rows and
 * a non-productive flag, and loads, saves, removes and lists jobs through a LINQ to SQL database
 * context. Load takes the job row first, then refills the rate list and sets the flag with queries
 * keyed on that row's JobPK. Save inserts or updates the job row and submits it first, then writes
 * every rate in the list with the job's key and reloads them, and finally adds or archives
 * non-productive rows to match the flag. The list methods filter jobs by key, modified date or
 * sequence number, and most of them return only jobs that are neither archived nor complete.
 */
namespace Valtelix.Mobile.WSMobileAppAPI
{
	using System;
	using System.Collections.Generic;
	using System.Data.Linq;
	using System.Linq;
	using System.Linq.Expressions;

	public class Job : MobileAppObject {

        internal override void SetDirection() {
            mobileAppDirection = EMobileAppDirection.ClientToMobile;
        }

		/// <summary>
		/// Backing row for the mapped properties; Load and Save replace this instance, so
		/// properties read whichever row was last loaded or saved.
		/// </summary>
		private TJob tJob = new TJob();

		/// <summary>
		/// Unarchived schedule-of-rates children; Load rebuilds it from the database, and Save
		/// writes each entry and then refills it.
		/// </summary>
		private IList<ScheduleOfRates> _ScheduleOfRatess = new List<ScheduleOfRates>();

        private IList<NonProductiveJob> _NonProductiveJobs = new List<NonProductiveJob>();
        /// <summary>
        /// Set by Load when any unarchived non-productive row references this job; on an update,
        /// true creates such a row if none exists and false archives every existing one.
        /// </summary>
        private bool isNonProductive = false;

        public bool IsNonProductive
        {
            get { return isNonProductive; }
            set { isNonProductive = value; }
        }

		/// <summary>
		/// Database key; zero until the first Save inserts the row, and Save treats zero or less as
		/// a new job.
		/// </summary>
		public int Token {
			get { return tJob.JobPK; }
		}

		public DateTime JobDate {
			get { return tJob.JobDate; }
			set { tJob.JobDate = value; }
		}

		public int CustomerId {
			get { return tJob.CustomerFK; }
			set { tJob.CustomerFK = value; }
		}

		public string CustomerName {
			get { return tJob.CustomerName; }
			set { tJob.CustomerName = value; }
		}

		public string OrderNo {
			get { return tJob.OrderNo; }
			set { tJob.OrderNo = value; }
		}

		public string Site {
			get { return tJob.Site; }
			set { tJob.Site = value; }
		}

		public string JobCode {
			get { return tJob.JobCode; }
			set { tJob.JobCode = value; }
		}

		public decimal FixedBonusRate {
			get { return tJob.FixedBonusRate; }
			set { tJob.FixedBonusRate = value; }
		}

		public bool IsComplete {
			get { return tJob.IsComplete; }
			set { tJob.IsComplete = value; }
		}

		public bool IsArchived {
			get { return tJob.IsArchived; }
			set { tJob.IsArchived = value; }
		}

		public int JobType {
			get { return tJob.JobTypeFK; }
			set { tJob.JobTypeFK = value; }
		}

        public long SequenceNumber {
			get { return tJob.SequenceNumber; }
			set { tJob.SequenceNumber = value; }
		}

		/// <summary>
		/// Read-only here because Save stamps it with the local time on every insert and update.
		/// </summary>
		public DateTime DateModified {
			get { return tJob.DateModified; }
		}

        /// <summary>
        /// Database-generated row version, read-only to callers.
        /// </summary>
        public byte[] TStamp {
            get { return tJob.TStamp; }
        }

		/// <summary>
		/// Returns the live list, so callers add or edit rates in place and Save persists them.
		/// </summary>
		public IList<ScheduleOfRates> ScheduleOfRates {
            get 
            { 
                return _ScheduleOfRatess; 
            }
		}

 		public Job() {
		}

		public Job(int token)
			: base(token) {
		}

		public Job(int token, DatabaseManager dbm)
			: base(token, dbm) {
		}

		internal Job(Database db, TJob tmao)
			: base(db, tmao) {
		}

		internal Job(Database db, int token)
			: base(db, token) {
		}

		/// <summary>
		/// Formats as key and customer; for example, token 42 gives "42 - " followed by the
		/// customer name.
		/// </summary>
		public override string ToString() {
			return string.Format("{0} - {1}", Token, CustomerName);
		}

		// Load the MobileObject from existing tmo
		internal override void Load(Database db, TMobileAppObject tmao) {
			// Keeps the passed row itself, so later property sets change that row.
			tJob = (TJob)tmao;

			// A new list is created rather than the old one being cleared, so a list a caller
			// obtained earlier is not the one Load fills.
			_ScheduleOfRatess = new List<ScheduleOfRates>();

            // Both queries filter on tJob.JobPK, so tJob must be assigned above before they run.
            LoadScheduleOfRatess(db,_ScheduleOfRatess);
            LoadNonProductiveJob(db);
		}

        private void LoadScheduleOfRatess(Database db, IList<ScheduleOfRates> list)
        {
            // Emptied first so reloading after a save does not duplicate entries.
            list.Clear();
            IQueryable<TScheduleOfRates> tq = null;

            // Only unarchived rates of this job are listed; archived ones drop out.
            tq = (from ttable in db.ScheduleOfRatesTable where ttable.JobFK == tJob.JobPK && ttable.IsArchived == false select ttable); 
            if (tq != null)
            {
                foreach (TScheduleOfRates t in tq) list.Add(new ScheduleOfRates(db, t));
            }
        }

        private void LoadNonProductiveJob(Database db )
        {
            IQueryable<TNonProductiveJob> x = null;

            x = (from ttable in db.NonProductiveJobTable where ttable.JobFK == tJob.JobPK && ttable.IsArchived==false select ttable); 
            if (x != null)
            {
                // Any matching row sets the flag; with no match the flag keeps its previous value.
                foreach (TNonProductiveJob  nonProductiveJob in x) isNonProductive = true;
            }
        }

		// Load the MobileObject from tmo identified by token
		internal override void Load(Database db, int token) {
			IQueryable<TJob> tq = null;

			// JobPK is the primary key, so at most one row matches; with none, the object is left
			// as it was.
			tq = (from ttable in db.JobTable where ttable.JobPK == token select ttable);
			if (tq != null) {
				foreach (TJob t in tq)
					Load(db, t);
			}
		}

		// Save the passed in MobileObject
		internal override int Save(Database db) {
            TJob tSave;

			// A key of zero or less means the row was never inserted.
			if (Token <= 0) // New
            {
				// The insert uses a new row object built from the current one.
				tSave = new TJob(tJob);
                tSave.DateModified = DateTime.Now;
				db.JobTable.InsertOnSubmit(tSave);
				// Submitting here fills tSave.JobPK with the database-generated key, which the
				// child rates and the non-productive row need as their JobFK.
				db.WS_DRS.SubmitChanges();
                // Propogate change
                SetListObjectsForSave(db, tSave);

                // A new job has no non-productive row yet, so one is created directly when the
                // flag is set.
                if (isNonProductive)
                {
                    NonProductiveJob t = new NonProductiveJob();
                    t.JobFK = tSave.JobPK;
                    t.Save(db);
                }

                this.tJob = tSave;
			}
			else // Update
            {
				// Update
				TJob tWork = null;

				IQueryable<TJob> tq = null;

				// Re-reads the stored row by key so the update is applied to an instance the
				// context tracks.
				tq = (from ttable in db.JobTable where ttable.JobPK == this.Token select ttable); 
				if (tq != null) {
					foreach (TJob t in tq)
						tWork = t;
				}

				// A job deleted since loading leaves tWork null; the save then stops with an
				// exception and this object keeps its data.
				if (tWork == null) throw new Exception("Cannot save Job: the stored row no longer exists");
				if (tWork != null) {
					// Copy overwrites every column but TStamp, JobPK included, which keeps the
					// same value because the row was found by it.
					tWork.Copy(this.tJob);
					// Stamps the local time after the copy, so the caller's DateModified value is
					// discarded.
					tWork.DateModified = DateTime.Now;
				}
				db.WS_DRS.SubmitChanges();

                // Propogate change
                SetListObjectsForSave(db, tWork);
                
                if (isNonProductive)
                {
                    IQueryable<TNonProductiveJob> x = null;

                    // Counts unarchived non-productive rows and saves a new one only when there
                    // are none, so repeated saves with the flag set do not add a second active
                    // row.
                    x = (from ttable in db.NonProductiveJobTable where ttable.JobFK == this.tJob.JobPK && ttable.IsArchived==false select ttable); 
                    if (x != null)
                    {
                        int count = x.Count();
                        if ( count < 1 )
                        {
                            NonProductiveJob y = new NonProductiveJob();
                            y.JobFK = tWork.JobPK;
                            y.Save(db);    
                        }
                    }
                }
                else
                {
                    IQueryable<TNonProductiveJob> x = null;

                    x = (from ttable in db.NonProductiveJobTable where ttable.JobFK == this.tJob.JobPK && ttable.IsArchived==false select ttable); 
                    if (x != null)
                    {
                        // With the flag cleared, every unarchived non-productive row of this job
                        // is fetched as an object, marked archived and written back through
                        // MobileAppAPI.
                        foreach (TNonProductiveJob n in x)
                        {
                            NonProductiveJob y = (NonProductiveJob) MobileAppAPI.GetMobileObject(typeof(NonProductiveJob), n.NonProductiveJobPK );
                             y.IsArchived = true;
                             MobileAppAPI.SetMobileObject(y);
                        }

                    }

                }
                this.tJob = tWork;
			}
			// Returns the key, which for a new job is the one the database just generated.
			return Token;
		}

        /// <summary>
        /// Writes each listed rate against the saved row tSave and then reloads the list from the
        /// database.
        /// </summary>
        private void SetListObjectsForSave(Database db, TJob tSave)
        {
            // Do object in the list...Save
            foreach (ScheduleOfRates scheduleOfRates in _ScheduleOfRatess)
            {
                // Points every rate at the saved job; for example, a rate added before the job's
                // first insert has JobFK 0 and takes the new key.
                if ((scheduleOfRates.JobFK == 0) || (scheduleOfRates.JobFK != tSave.JobPK)) scheduleOfRates.JobFK = tSave.JobPK;
                // A rate must reference a roadlining item with a positive token; otherwise the
                // loop stops with an exception and the rates after it are not saved.
                if ((scheduleOfRates.RoadliningItem == null) || (scheduleOfRates.RoadliningItem.Token <= 0)) throw new Exception("Cannot save ScheduleOfRates with empty RoadliningItem");
                // Archiving a job archives all its rates, which then drop out of the reload below.
                if (tSave.IsArchived == true) scheduleOfRates.IsArchived = true;
                scheduleOfRates.Save(db);
            }
            // Reloads so the list holds only unarchived rows with their keys from the database,
            // looked up by the saved row's key.
            this.tJob = tSave;
            this.LoadScheduleOfRatess(db, _ScheduleOfRatess);
        }

		// Remove the passed in MobileObject
		internal override void Remove(Database db) {

            // Remove List objects
            foreach (ScheduleOfRates scheduleOfRates in _ScheduleOfRatess)
            {
                // Children are removed before the job row is deleted and submitted.
                scheduleOfRates.Remove(db);
            }

			// Remove Job object
			db.JobTable.DeleteOnSubmit(tJob);

			db.WS_DRS.SubmitChanges();
		}

        // Gets the main object table for deletion
        internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
        {
            IList<MobileAppObject> mol = new List<MobileAppObject>();
            IQueryable<TJob> tq = null;

            // Deletion candidates are rows last modified on or before the cutoff that are archived
            // or complete; for example, a completed job modified a day before the cutoff
            // qualifies.
            tq = (from ttable in db.JobTable where ttable.DateModified <= olderThanModifiedDate && (ttable.IsArchived == true || 
                ttable.IsComplete == true ) select ttable);
            if (tq != null)
            {
                foreach (TJob t in tq)
                    mol.Add(new Job(db, t));
            }
            return mol;
        }

		// Get all objects of this type in mobile
		internal override IList<MobileAppObject> GetList(Database db) {
			IList<MobileAppObject> mol = new List<MobileAppObject>();
			IQueryable<TJob> tq = null;

            // Only active jobs, neither archived nor complete.
            tq = (from ttable in db.JobTable where ttable.IsArchived == false && ttable.IsComplete==false select ttable);
			if (tq != null) {
				foreach (TJob t in tq)
					mol.Add(new Job(db, t));
			}
			return mol;
		}

		// Get all objects of the this type above the specified token
		internal override IList<MobileAppObject> GetList(Database db, int sinceToken) {
			IList<MobileAppObject> mol = new List<MobileAppObject>();
			IQueryable<TJob> tq = null;

            // Inclusive bound: sinceToken 10 returns active jobs keyed 10 and above.
            tq = (from ttable in db.JobTable where ttable.JobPK >= sinceToken && ttable.IsArchived == false && ttable.IsComplete == false select ttable);
			if (tq != null) {
				foreach (TJob t in tq)
					mol.Add(new Job(db, t));
			}
			return mol;
		}

		// Get all objects of the this type modified since specified modified date
		internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate) {
			IList<MobileAppObject> mol = new List<MobileAppObject>();
			IQueryable<TJob> tq = null;

            // Inclusive bound on DateModified, active jobs only.
            tq = (from ttable in db.JobTable where ttable.DateModified >= sinceModifiedDate && ttable.IsArchived == false && ttable.IsComplete == false select ttable);
			if (tq != null) {
				foreach (TJob t in tq)
					mol.Add(new Job(db, t));
			}
			return mol;
		}

        internal override IList<MobileAppObject> GetCMListSinceSequenceNumber(Database db, long sinceSequenceNumber)
        {
            IList<MobileAppObject> mol = new List<MobileAppObject>();
            IQueryable<TJob> tq = null;

            // A positive value returns every later row, archived or complete included; zero or
            // less returns only active rows, so 0 gives active jobs numbered 0 or more.
            if (sinceSequenceNumber > 0)
            {
                tq = (from ttable in db.JobTable where ttable.SequenceNumber > sinceSequenceNumber select ttable);
            }
            else
            {
                tq = (from ttable in db.JobTable where ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false && ttable.IsComplete == false select ttable);
            }

            if (tq != null)
            {
                foreach (TJob t in tq)
                    mol.Add(new Job(db, t));
            }
            return mol;
        }

        internal override IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, long sinceSequenceNumber, long maxResultCount, out long topReturnedSequenceNumber)
        {
            // If no rows come back, the caller gets its own starting number back.
            topReturnedSequenceNumber = sinceSequenceNumber;

            IList<MobileAppObject> mol = new List<MobileAppObject>();
            IQueryable<TJob> tq = null;

            if (sinceSequenceNumber > 0)
            {
                // Ordered by sequence number so that Take keeps the lowest maxResultCount rows and
                // the last entry carries the highest number in the page.
                tq = ((from ttable in db.JobTable where ttable.SequenceNumber > sinceSequenceNumber orderby ttable.SequenceNumber select ttable)).Take((int)maxResultCount);
            }
            else
            {
                tq = ((from ttable in db.JobTable where ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false && ttable.IsComplete == false orderby ttable.SequenceNumber select ttable)).Take((int)maxResultCount);
            }

            if (tq != null)
            {
                foreach (TJob t in tq)
                    mol.Add(new Job(db, t));
                // For example, with since 100, max 2 and rows numbered 101, 105 and 110, rows 101
                // and 105 are returned and topReturnedSequenceNumber becomes 105 for the next
                // call.
                if (mol.Count > 0) topReturnedSequenceNumber = ((Job)mol[mol.Count - 1]).SequenceNumber;
            }

            return mol;
        }


	}
}
