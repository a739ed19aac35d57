/*
 * Wraps one non-productive-job row (TNonProductiveJob) as a MobileAppObject. The properties read
 * and write the held row, and the overrides load, save and list rows from
 * db.NonProductiveJobTable. Save inserts when Token is zero or less and otherwise updates the
 * stored row with the same key, stamping DateModified in both cases. The list queries split rows
 * by IsArchived: the live lists leave archived rows out, and the deletion list takes only archived
 * ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class NonProductiveJob : MobileAppObject
    {
        /// <summary>
        /// Held row that every property reads and writes. It starts as a fresh instance so the
        /// properties work before any load, and Load and Save replace it.
        /// </summary>
        TNonProductiveJob tNonProductiveJob = new TNonProductiveJob();

        /// <summary>
        /// Sets this type's direction to ClientToMobile.
        /// </summary>
        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.ClientToMobile;
        }

        public NonProductiveJob()
        {
        }

        public NonProductiveJob(int token)
            : base(token)
        {
        }

        public NonProductiveJob(int token, DatabaseManager dbm)
            : base(token, dbm)
        {
        }

        internal NonProductiveJob(Database db, TNonProductiveJob tmao)
            : base(db, tmao)
        {
        }

        internal NonProductiveJob(Database db, int token)
            : base(db, token)
        {
        }

        #region AccessMethods

        /// <summary>
        /// Read-only view of the row's primary key. Save treats a value of zero or less as a row
        /// not yet stored.
        /// </summary>
        public int Token
        {
            get { return tNonProductiveJob.NonProductiveJobPK; }
        }

        public int JobFK
        {
            get { return tNonProductiveJob.JobFK; }
            set { tNonProductiveJob.JobFK = value; }
        }

        public bool IsArchived
        {
            get { return tNonProductiveJob.IsArchived; }
            set { tNonProductiveJob.IsArchived = value; }
        }

        public long SequenceNumber
        {
            get { return tNonProductiveJob.SequenceNumber; }
            set { tNonProductiveJob.SequenceNumber = value; }
        }

        /// <summary>
        /// Read-only here. Save stamps it with DateTime.Now on every insert and update, and the
        /// date-based queries filter on it.
        /// </summary>
        public DateTime DateModified
        {
            get { return tNonProductiveJob.DateModified; }
        }

        public byte[] TStamp
        {
            get { return tNonProductiveJob.TStamp; }
        }
        #endregion

        public override string ToString()
        {
            return string.Format("{0} - {1}", Token, "");
        }

        internal override void Load(Database db, TMobileAppObject tmao)
        {
            this.tNonProductiveJob = (TNonProductiveJob)tmao;
        }

        /// <summary>
        /// Each matching row goes through Load(db, row), so the field ends as the last match. If no
        /// row has this key, the held row is left as it was.
        /// </summary>
        internal override void Load(Database db, int token)
        {
            var nonProductiveJobQuery = from ttable in db.NonProductiveJobTable
                                        where ttable.NonProductiveJobPK == token
                                        select ttable;

            foreach (TNonProductiveJob tnonProductiveJob in nonProductiveJobQuery)
                Load(db, tnonProductiveJob);

        }

        internal override int Save(Database db)
        {
            // Insert path: a new TNonProductiveJob is built from the held row, given the
            // timestamp, queued and submitted. It then becomes the held row, so Token returns the
            // key it holds after the submit.
            if (Token <= 0)
            {
                // insert new table
                TNonProductiveJob updateNonProductiveJob = new TNonProductiveJob(tNonProductiveJob);
                updateNonProductiveJob.DateModified = DateTime.Now;
                db.NonProductiveJobTable.InsertOnSubmit(updateNonProductiveJob);
                db.WS_DRS.SubmitChanges();
                tNonProductiveJob = updateNonProductiveJob;
            }
            else
            {
                // update
                TNonProductiveJob updateNonProductiveJob = null;
                // Update path: fetch the stored row with this key. If none exists, nothing is
                // changed, SubmitChanges still runs, and the held row and Token stay as they were.
                var nonProductionJobQuery = from ttable in db.NonProductiveJobTable
                                       where ttable.NonProductiveJobPK == this.Token
                                       select ttable;
                foreach (TNonProductiveJob tnonProductiveJob in nonProductionJobQuery)
                    updateNonProductiveJob = tnonProductiveJob;

                if (updateNonProductiveJob != null)
                {
                    // Copy is called on the tracked row with the held row as its argument before
                    // the timestamp is set, so the stamp from this save is the one submitted.
                    updateNonProductiveJob.Copy(tNonProductiveJob);
                    updateNonProductiveJob.DateModified = DateTime.Now;
                }
                db.WS_DRS.SubmitChanges();
                // Swapping in the tracked row keeps later saves and reads on the instance the
                // context tracks.
                if (updateNonProductiveJob != null)
                    tNonProductiveJob = updateNonProductiveJob;
            }
            return Token;
        }

        internal override void Remove(Database db)
        {
            db.WS_DRS.SubmitChanges();
        }

        /// <summary>
        /// Deletion candidates are archived rows whose DateModified is at or before the cutoff, so
        /// a row modified exactly at the cutoff is included.
        /// </summary>
        internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
        {
            IList<MobileAppObject> tnonProductiveJobList = new List<MobileAppObject>();
            var nonProductiveJobStorageQuery = from ttable in db.NonProductiveJobTable
                                               where ttable.DateModified <= olderThanModifiedDate
                                               && ttable.IsArchived == true
                                               select ttable;

            foreach (TNonProductiveJob tnonProductiveJob in nonProductiveJobStorageQuery)
                tnonProductiveJobList.Add(new NonProductiveJob(db, tnonProductiveJob));

            return tnonProductiveJobList;
        }

        /// <summary>
        /// Returns every non-archived row, each wrapped through the internal constructor that takes
        /// a row.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> tnonProductiveJobList = new List<MobileAppObject>();
            var nonProductiveJobQuery = from ttable in db.NonProductiveJobTable
                                        where ttable.IsArchived == false
                                  select ttable;

            foreach (TNonProductiveJob tnonProductiveJob in nonProductiveJobQuery)
                tnonProductiveJobList.Add(new NonProductiveJob(db, tnonProductiveJob));

            return tnonProductiveJobList;
        }

        /// <summary>
        /// The key filter is inclusive: with sinceToken 10, non-archived rows with key 10, 11 and
        /// up are returned.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> tnonProductiveJobList = new List<MobileAppObject>();
            var nonProductiveJobQuery = from ttable in db.NonProductiveJobTable
                                        where ttable.NonProductiveJobPK >= sinceToken
                                           && ttable.IsArchived == false
                                       select ttable;

            foreach (TNonProductiveJob tnonProductiveJob in nonProductiveJobQuery)
                tnonProductiveJobList.Add(new NonProductiveJob(db, tnonProductiveJob));

            return tnonProductiveJobList;
        }

        /// <summary>
        /// Inclusive on DateModified, so a row stamped exactly at sinceModifiedDate is returned
        /// again. Archived rows are left out.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> tnonProductiveJobList = new List<MobileAppObject>();
            var nonProductiveJobQuery = from ttable in db.NonProductiveJobTable
                                        where ttable.DateModified >= sinceModifiedDate
                                           && ttable.IsArchived == false
                                       select ttable;

            foreach (TNonProductiveJob tnonProductiveJob in nonProductiveJobQuery)
                tnonProductiveJobList.Add(new NonProductiveJob(db, tnonProductiveJob));

            return tnonProductiveJobList;
        }
    }
}
