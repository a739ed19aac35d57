/*
 * Maps one labour variation reason row to an object and loads, saves, removes and lists such
 * reasons through a LINQ to SQL database context. Save inserts a new row built from the current
 * one when the key is zero or less, so the database assigns the key. Otherwise it re-reads the
 * stored row, copies the current values onto it and submits. The list methods return unarchived
 * reasons by key, modified date or sequence number; the deletion list returns only archived ones,
 * and the incremental sequence query includes them. Reasons have no child rows, so Load and Remove
 * touch only this one table.
 */
namespace Valtelix.Mobile.WSMobileAppAPI
{
	using System;
	using System.Collections.Generic;
	using System.Data.Linq;
	using System.Linq;
	using System.Linq.Expressions;

	public class LabourVariationReason : MobileAppObject {

        internal override void SetDirection() {
            mobileAppDirection = EMobileAppDirection.ClientToMobile;
        }

		/// <summary>
		/// Backing row for all properties; Load and Save swap in other instances.
		/// </summary>
		private TLabourVariationReason tLabourVariationReason = new TLabourVariationReason();

		/// <summary>
		/// Zero until the first Save, and Save treats zero or less as a new reason.
		/// </summary>
		public int Token {
			get { return tLabourVariationReason.LabourVariationReasonPK; }
		}

		public string Reason {
			get { return tLabourVariationReason.Reason; }
			set { tLabourVariationReason.Reason = value; }
		}

		public bool IsArchived {
			get { return tLabourVariationReason.IsArchived; }
			set { tLabourVariationReason.IsArchived = value; }
		}

        public long SequenceNumber {
			get { return tLabourVariationReason.SequenceNumber; }
			set { tLabourVariationReason.SequenceNumber = value; }
		}

		/// <summary>
		/// Read-only because Save sets it to the local time.
		/// </summary>
		public DateTime DateModified {
			get { return tLabourVariationReason.DateModified; }
		}

        public byte[] TStamp {
            get { return tLabourVariationReason.TStamp; }
        }

 		public LabourVariationReason() {
		}

		public LabourVariationReason(int token)
			: base(token) {
		}

		public LabourVariationReason(int token, DatabaseManager dbm)
			: base(token, dbm) {
		}

		internal LabourVariationReason(Database db, TLabourVariationReason tmao)
			: base(db, tmao) {
		}

		internal LabourVariationReason(Database db, int token)
			: base(db, token) {
		}

		/// <summary>
		/// For example, key 7 gives "7 - " followed by the reason text.
		/// </summary>
		public override string ToString() {
			return string.Format("{0} - {1}", Token, Reason);
		}

		// Load the MobileObject from existing tmo
		internal override void Load(Database db, TMobileAppObject tmao) {
			// Keeps the passed row itself, so property sets change that tracked row.
			tLabourVariationReason = (TLabourVariationReason)tmao;
		}

		// Load the MobileObject from tmo identified by token
		internal override void Load(Database db, int token) {
			IQueryable<TLabourVariationReason> tq = null;

			// The key lookup matches at most one row; none leaves the object unchanged.
			tq = (from ttable in db.LabourVariationReasonTable where ttable.LabourVariationReasonPK == token select ttable);
			if (tq != null) {
				foreach (TLabourVariationReason t in tq)
					Load(db, t);
			}
		}

		// Save the passed in MobileObject
		internal override int Save(Database db) {
			if (Token <= 0) {
				// New
				TLabourVariationReason tNew = new TLabourVariationReason(tLabourVariationReason);
                tNew.DateModified = DateTime.Now;
				db.LabourVariationReasonTable.InsertOnSubmit(tNew);
				// Submitting fills the database-generated key, so Token returns it from the next
				// line on.
				db.WS_DRS.SubmitChanges();
				tLabourVariationReason = tNew;
			}
			else {
				// Update
				TLabourVariationReason tWork = null;

				IQueryable<TLabourVariationReason> tq = null;

				// Fetches the tracked row by key so the changes land on an instance the context
				// will write.
				tq = (from ttable in db.LabourVariationReasonTable where ttable.LabourVariationReasonPK == this.Token select ttable);
				if (tq != null) {
					foreach (TLabourVariationReason t in tq)
						tWork = t;
				}

				// If the row was deleted meanwhile, tWork is null, nothing is written, and the
				// object keeps its current values.
				if (tWork != null) {
					tWork.Copy(tLabourVariationReason);
					// Overwrites the copied DateModified with the local time.
					tWork.DateModified = DateTime.Now;
				}
				db.WS_DRS.SubmitChanges();
				// Only a found row replaces the current one.
				if (tWork != null)
					tLabourVariationReason = tWork;
			}
			return Token;
		}

		// Remove the passed in MobileObject
		internal override void Remove(Database db) {
			// Remove LabourVariationReason object
			db.LabourVariationReasonTable.DeleteOnSubmit(tLabourVariationReason);

			// The delete takes effect here; DeleteOnSubmit alone only queues it.
			db.WS_DRS.SubmitChanges();
		}

        // Gets the main object table for deletion
        internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
        {
            IList<MobileAppObject> mol = new List<MobileAppObject>();
            IQueryable<TLabourVariationReason> tq = null;

            // Only archived reasons modified on or before the cutoff are candidates.
            tq = (from ttable in db.LabourVariationReasonTable where ttable.DateModified <= olderThanModifiedDate && ttable.IsArchived == true select ttable);
            if (tq != null)
            {
                foreach (TLabourVariationReason t in tq)
                    mol.Add(new LabourVariationReason(db, t));
            }
            return mol;
        }

		// Get all objects of this type in mobile
		internal override IList<MobileAppObject> GetList(Database db) {
			IList<MobileAppObject> mol = new List<MobileAppObject>();
			IQueryable<TLabourVariationReason> tq = null;

			tq = (from ttable in db.LabourVariationReasonTable where ttable.IsArchived==false select ttable);
			if (tq != null) {
				foreach (TLabourVariationReason t in tq)
					mol.Add(new LabourVariationReason(db, t));
			}
			return mol;
		}

		// Get all objects of the this type above the specified token
		internal override IList<MobileAppObject> GetList(Database db, int sinceToken) {
			IList<MobileAppObject> mol = new List<MobileAppObject>();
			IQueryable<TLabourVariationReason> tq = null;

			// Inclusive: sinceToken 5 returns unarchived reasons keyed 5 and above.
			tq = (from ttable in db.LabourVariationReasonTable where ttable.LabourVariationReasonPK >= sinceToken && ttable.IsArchived == false select ttable);
			if (tq != null) {
				foreach (TLabourVariationReason t in tq)
					mol.Add(new LabourVariationReason(db, t));
			}
			return mol;
		}

		// Get all objects of the this type modified since specified modified date
		internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate) {
			IList<MobileAppObject> mol = new List<MobileAppObject>();
			IQueryable<TLabourVariationReason> tq = null;

			// Inclusive bound on DateModified, unarchived reasons only.
			tq = (from ttable in db.LabourVariationReasonTable where ttable.DateModified >= sinceModifiedDate && ttable.IsArchived == false select ttable);
			if (tq != null) {
				foreach (TLabourVariationReason t in tq)
					mol.Add(new LabourVariationReason(db, t));
			}
			return mol;
		}

        internal override IList<MobileAppObject> GetCMListSinceSequenceNumber(Database db, long sinceSequenceNumber)
        {
            IList<MobileAppObject> mol = new List<MobileAppObject>();
            IQueryable<TLabourVariationReason> tq = null;

            // A positive value returns every later row, archived ones included; zero or less
            // returns unarchived rows numbered at least the given value.
            if (sinceSequenceNumber > 0)
            {
                tq = (from ttable in db.LabourVariationReasonTable where ttable.SequenceNumber > sinceSequenceNumber select ttable);
            }
            else
            {
                tq = (from ttable in db.LabourVariationReasonTable where ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false select ttable);
            }

            if (tq != null)
            {
                foreach (TLabourVariationReason t in tq)
                    mol.Add(new LabourVariationReason(db, t));
            }
            return mol;
        }

        internal override IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, long sinceSequenceNumber, long maxResultCount, out long topReturnedSequenceNumber)
        {
            // Returned unchanged when the page is empty, so a repeat call starts from the same
            // point.
            topReturnedSequenceNumber = sinceSequenceNumber;

            IList<MobileAppObject> mol = new List<MobileAppObject>();
            IQueryable<TLabourVariationReason> tq = null;

            if (sinceSequenceNumber > 0)
            {
                // Sorted ascending before Take, so the page holds the lowest numbers above the
                // start and its last entry holds the highest.
                tq = ((from ttable in db.LabourVariationReasonTable where ttable.SequenceNumber > sinceSequenceNumber orderby ttable.SequenceNumber select ttable)).Take((int)maxResultCount);
            }
            else
            {
                tq = ((from ttable in db.LabourVariationReasonTable where ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false orderby ttable.SequenceNumber select ttable)).Take((int)maxResultCount);
            }

            if (tq != null)
            {
                foreach (TLabourVariationReason t in tq)
                    mol.Add(new LabourVariationReason(db, t));
                // For example, with since 0, max 3 and unarchived rows numbered 0, 4, 9 and 12,
                // the first three are returned and the output becomes 9.
                if (mol.Count > 0) topReturnedSequenceNumber = ((LabourVariationReason)mol[mol.Count - 1]).SequenceNumber;
            }

            return mol;
        }
	}
}
