/*
 * Wraps one database row for a failed vehicle checklist reason and carries it through loading,
 * saving, removing and listing. All of these work on db.VehicleChecklistReasonFailedTable and
 * commit through db.WS_DRS.SubmitChanges. The only state is the held row: every property reads or
 * writes it, and Token is its primary key. A Token of 0 or less therefore marks an unsaved object,
 * and Save chooses between insert and update on that basis. The list methods wrap each matching
 * row in a new instance through the (db, row) constructor.
 */
namespace Valtelix.Mobile.WSMobileAppAPI
{
    using System;
    using System.Linq;
    using System.Data.Linq.Mapping;
    using System.Collections;
    using System.Collections.Generic;

    public class VehicleChecklistReasonFailed : MobileAppObject
    {
        #region TMobileAppObject definition
        /// <summary>
        /// This starts as a blank row so the properties work before any load. Token then reads 0,
        /// which makes Save insert rather than update.
        /// </summary>
        private TVehicleChecklistReasonFailed tVehicleChecklistReasonFailed = new TVehicleChecklistReasonFailed();
        #endregion

        #region Initialization
        internal override void SetDirection()
        {
            this.mobileAppDirection = EMobileAppDirection.ClientToMobile;
        }

        public VehicleChecklistReasonFailed()
            : base()
        {
        }

        public VehicleChecklistReasonFailed(int token)
            : base(token)
        {
        }

        public VehicleChecklistReasonFailed(int token, DatabaseManager dbm)
            : base(token, dbm)
        {
        }
        #endregion

        #region Constructors
        internal VehicleChecklistReasonFailed(Database db, TVehicleChecklistReasonFailed tmao)
            : base(db, tmao)
        {
        }

        internal VehicleChecklistReasonFailed(Database db, int token)
            : base(db, token)
        {
        }
        #endregion

        #region base TMobileAppObject overrides
        public override string ToString()
        {
            // For example, a row with key 12 and reason "Flat tyre" prints as "12 - Flat tyre".
            return string.Format("{0} - {1}", this.Token, this.Reason);
        }
        #endregion

        #region Abstract class implementations
        /// <summary>
        /// Adopts the given row object itself rather than copying its values. A row of any other
        /// type makes the cast throw.
        /// </summary>
        internal override void Load(Database db, TMobileAppObject tmao)
        {
            this.tVehicleChecklistReasonFailed = (TVehicleChecklistReasonFailed)tmao;
        }

        /// <summary>
        /// Each match is passed to Load(db, row), so the last match wins. With no match, the held
        /// row stays as it was, and Token stays unchanged.
        /// </summary>
        internal override void Load(Database db, int token)
        {
            IQueryable<TVehicleChecklistReasonFailed> results = null;
            results = db.VehicleChecklistReasonFailedTable.Where(ttable => ttable.VehicleChecklistReasonFailedPK == token);
            if (results != null)
            {
                foreach (TVehicleChecklistReasonFailed result in results)
                    this.Load(db, result);
            }
        }

        /// <summary>
        /// Returns Token after the submit. After an insert, this is the key the database just
        /// generated, not the 0 the object had before.
        /// </summary>
        internal override int Save(Database db)
        {
            TVehicleChecklistReasonFailed result = null;

            if (this.Token <= 0)
            {
                // A new row is built from the held one, inserted and submitted. It then replaces
                // the held row, so Token and TStamp now come from the stored record.
                result = new TVehicleChecklistReasonFailed(this.tVehicleChecklistReasonFailed);
                result.DateModified = DateTime.Now;
                db.VehicleChecklistReasonFailedTable.InsertOnSubmit(result);
                db.WS_DRS.SubmitChanges();
                this.tVehicleChecklistReasonFailed = result;
            }
            else
            {
                result = null;
                IQueryable<TVehicleChecklistReasonFailed> rs = null;

                rs = db.VehicleChecklistReasonFailedTable.Where(ttable => ttable.VehicleChecklistReasonFailedPK == this.Token);
                if (rs != null)
                {
                    // The filter is on the primary key, so at most one row is expected. The loop
                    // simply keeps the last one.
                    foreach (TVehicleChecklistReasonFailed r in rs)
                        result = r;
                }

                // When no stored row matches, nothing is changed and the held row is kept as it
                // is, so the object stays usable.
                if (result != null)
                {
                    // The held values are copied onto the tracked stored row so that SubmitChanges
                    // writes them. DateModified is set after Copy, so the saved row carries the
                    // save time whatever Copy brought over.
                    result.Copy(this.tVehicleChecklistReasonFailed);
                    result.DateModified = DateTime.Now;
                }
                // This runs even when no row matched. In that case this method has queued no
                // change.
                db.WS_DRS.SubmitChanges();
                if (result != null)
                    this.tVehicleChecklistReasonFailed = result;
            }
            return this.Token;
        }

        internal override void Remove(Database db)
        {
            // Deletes the held row and commits at once. The object itself keeps its values and
            // Token afterwards.
            db.VehicleChecklistReasonFailedTable.DeleteOnSubmit(tVehicleChecklistReasonFailed);
            db.WS_DRS.SubmitChanges();
        }

        /// <summary>
        /// Returns archived rows whose DateModified is at or before the cutoff, inclusive. Rows
        /// that are not archived are never returned here, however old they are.
        /// </summary>
        internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
        {
            IList<MobileAppObject> results = new List<MobileAppObject>();
            IQueryable<TVehicleChecklistReasonFailed> rs = null;

            rs = db.VehicleChecklistReasonFailedTable.Where(ttable => ttable.DateModified <= olderThanModifiedDate && ttable.IsArchived == true);
            if (rs != null)
            {
                foreach (TVehicleChecklistReasonFailed r in rs)
                    results.Add(new VehicleChecklistReasonFailed(db, r));
            }
            return results;
        }

        /// <summary>
        /// Returns every row that is not archived, in no specified order.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> results = new List<MobileAppObject>();
            IQueryable<TVehicleChecklistReasonFailed> rs = null;

            rs = db.VehicleChecklistReasonFailedTable.Where(ttable => ttable.IsArchived == false);
            if (rs != null)
            {
                foreach (TVehicleChecklistReasonFailed r in rs)
                    results.Add(new VehicleChecklistReasonFailed(db, r));
            }
            return results;
        }

        /// <summary>
        /// The bound is inclusive. For example, sinceToken 5 returns non-archived rows with keys 5,
        /// 6, 7 and so on.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> results = new List<MobileAppObject>();
            IQueryable<TVehicleChecklistReasonFailed> rs = null;

            rs = db.VehicleChecklistReasonFailedTable.Where(ttable => ttable.VehicleChecklistReasonFailedPK >= sinceToken && ttable.IsArchived == false);
            if (rs != null)
            {
                foreach (TVehicleChecklistReasonFailed r in rs)
                    results.Add(new VehicleChecklistReasonFailed(db, r));
            }
            return results;
        }

        /// <summary>
        /// Returns non-archived rows modified at or after the given time, inclusive of that exact
        /// moment.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> results = new List<MobileAppObject>();
            IQueryable<TVehicleChecklistReasonFailed> rs = null;

            rs = db.VehicleChecklistReasonFailedTable.Where(ttable => ttable.DateModified >= sinceModifiedDate && ttable.IsArchived == false);
            if (rs != null)
            {
                foreach (TVehicleChecklistReasonFailed r in rs)
                    results.Add(new VehicleChecklistReasonFailed(db, r));
            }
            return results;
        }

        /// <summary>
        /// With a positive value, this returns rows with a strictly higher sequence number,
        /// archived rows included. With 0 or less, it returns only non-archived rows. For example,
        /// 0 returns every non-archived row whose sequence number is 0 or more.
        /// </summary>
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumber(Database db, long sinceSequenceNumber)
        {
            IList<MobileAppObject> results = new List<MobileAppObject>();
            IQueryable<TVehicleChecklistReasonFailed> rs = null;

            if (sinceSequenceNumber > 0)
            {
                rs = db.VehicleChecklistReasonFailedTable.Where(ttable => ttable.SequenceNumber > sinceSequenceNumber);
            }
            else
            {
                rs = db.VehicleChecklistReasonFailedTable.Where(ttable => ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false);
            }

            if (rs != null)
            {
                foreach (TVehicleChecklistReasonFailed r in rs)
                    results.Add(new VehicleChecklistReasonFailed(db, r));
            }
            return results;
        }

        /// <summary>
        /// Uses the same filters as GetCMListSinceSequenceNumber, but sorts ascending by
        /// SequenceNumber and takes at most maxResultCount rows, so a caller can page through them.
        /// For example, since 100 with max 3 over rows 101, 104, 110 and 120 returns 101, 104 and
        /// 110 and sets the out value to 110. The next call with 110 then returns 120.
        /// </summary>
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, long sinceSequenceNumber, long maxResultCount, out long topReturnedSequenceNumber)
        {
            // The out value starts at the input, so an empty result hands back the same number. A
            // caller that repeats the call then gets no progress and no gap.
            topReturnedSequenceNumber = sinceSequenceNumber;
            IList<MobileAppObject> results = new List<MobileAppObject>();
            IQueryable<TVehicleChecklistReasonFailed> rs = null;

            if (sinceSequenceNumber > 0)
            {
                rs = db.VehicleChecklistReasonFailedTable.Where(ttable => ttable.SequenceNumber > sinceSequenceNumber).OrderBy(ttable => ttable.SequenceNumber).Take((int)maxResultCount);
            }
            else
            {
                rs = db.VehicleChecklistReasonFailedTable.Where(ttable => ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false).OrderBy(ttable => ttable.SequenceNumber).Take((int)maxResultCount);
            }

            if (rs != null)
            {
                foreach (TVehicleChecklistReasonFailed r in rs)
                    results.Add(new VehicleChecklistReasonFailed(db, r));
                if (results.Count > 0)
                    topReturnedSequenceNumber = ((VehicleChecklistReasonFailed)results[results.Count - 1]).SequenceNumber;
            }
            return results;
        }
        #endregion

        #region Class properties
        /// <summary>
        /// Read-only: the key of the held row. It is 0 until Save inserts the row or Load finds it.
        /// </summary>
        public int Token
        {
            get { return this.tVehicleChecklistReasonFailed.VehicleChecklistReasonFailedPK; }
        }

        public string Reason
        {
            get { return tVehicleChecklistReasonFailed.Reason; }
            set { tVehicleChecklistReasonFailed.Reason = value; }
        }

        public bool IsArchived
        {
            get { return tVehicleChecklistReasonFailed.IsArchived; }
            set { tVehicleChecklistReasonFailed.IsArchived = value; }
        }

        public Int64 SequenceNumber
        {
            get { return tVehicleChecklistReasonFailed.SequenceNumber; }
            set { tVehicleChecklistReasonFailed.SequenceNumber = value; }
        }

        /// <summary>
        /// Read-only. Only Save sets it, to the current local time.
        /// </summary>
        public DateTime DateModified
        {
            get { return this.tVehicleChecklistReasonFailed.DateModified; }
        }

        public byte[] TStamp
        {
            get { return this.tVehicleChecklistReasonFailed.TStamp; }
        }
        #endregion
    }
}
