/*
 * Maps one row of the surface condition table onto the MobileAppObject operations for loading,
 * saving, removing and listing. Condition, IsArchived and SequenceNumber pass straight through to
 * the row object in the private field, and Token, DateModified and TStamp are read-only views of
 * it. Saving either inserts a copy of the held row or copies its values onto the stored row with
 * the same key, and then submits through db.WS_DRS before the field is repointed. The list queries
 * filter on archive state, key, modification date or sequence number, and each result row becomes
 * a new SurfaceCondition built with the (db, row) constructor.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class SurfaceCondition : MobileAppObject
    {
        /// <summary>
        /// Stores ClientToMobile in the inherited mobileAppDirection field for this type.
        /// </summary>
        internal override void SetDirection() { mobileAppDirection = EMobileAppDirection.ClientToMobile; }

        // properties
        public int Token { get { return tSurfaceCondition.SurfaceConditionPK; } }

        public string Condition
        {
            get { return tSurfaceCondition.Condition; }
            set { tSurfaceCondition.Condition = value; }
        }

        public bool IsArchived
        {
            get { return tSurfaceCondition.IsArchived; }
            set { tSurfaceCondition.IsArchived = value; }
        }

        public long SequenceNumber
        {
            get { return tSurfaceCondition.SequenceNumber; }
            set { tSurfaceCondition.SequenceNumber = value; }
        }

        /// <summary>
        /// There is no setter; Save overwrites DateModified with DateTime.Now when inserting and
        /// when updating.
        /// </summary>
        public DateTime DateModified { get { return tSurfaceCondition.DateModified; } }
        public byte[] TStamp { get { return tSurfaceCondition.TStamp; } }

        // fields
        private TSurfaceCondition tSurfaceCondition = new TSurfaceCondition();

        // constructors
        #region --- constructors ---
        public SurfaceCondition() : base()
        {
        }
        public SurfaceCondition(int token)
            : base(token)
        {
        }
        public SurfaceCondition(int token, DatabaseManager dbm)
            : base(token, dbm)
        {
        }
        #endregion

        // internal constructor
        internal SurfaceCondition(Database db, TSurfaceCondition tmao)
            : base(db, tmao)
        {
        }
        internal SurfaceCondition(Database db, int token) : base(db, token) { }

        #region --- ToString() ---

        public override string ToString()
        {
            // For example, Token 3 with condition "Wet" gives "3 - Wet".
            return string.Format("{0} - {1}", Token, Condition);
        }
        #endregion

        #region --- Load ---
        internal override void Load(Database db, TMobileAppObject tmao)
        {
            // The held row is swapped for the given one; a tmao of another row type makes the cast
            // throw InvalidCastException.
            tSurfaceCondition = (TSurfaceCondition)tmao;
        }

        internal override void Load(Database db, int token)
        {
            IQueryable<TSurfaceCondition> tSurfaceConditionQuery = null;

            tSurfaceConditionQuery = from ttable in db.SurfaceConditionTable where ttable.SurfaceConditionPK == token select ttable;
            if (tSurfaceConditionQuery != null)
            {
                // With no matching row the held row is left as it was; with more than one, each is
                // loaded in turn and the last remains.
                foreach (TSurfaceCondition tmao in tSurfaceConditionQuery)
                {
                    this.Load(db, tmao);
                }
            }
        }
        #endregion
        #region --- Save ---
        internal override int Save(Database db)
        {
            // Token comes from the held row's key, so zero or less means the row has no stored key
            // yet and takes the insert path.
            if (this.Token <= 0)
            {
                // A new row object built from the held one is what gets queued, not the held
                // object itself.
                TSurfaceCondition tNewSurfaceCondition = new TSurfaceCondition(this.tSurfaceCondition);
                tNewSurfaceCondition.DateModified = DateTime.Now;
                db.SurfaceConditionTable.InsertOnSubmit(tNewSurfaceCondition);
                // The submit has to follow InsertOnSubmit for the row to be written; only
                // afterwards does the field switch to the submitted object, which Token then
                // reads.
                db.WS_DRS.SubmitChanges();
                this.tSurfaceCondition = tNewSurfaceCondition;
            }
            else
            {
                TSurfaceCondition tOldSurfaceCondition = null;
                IQueryable<TSurfaceCondition> tSurfaceConditionQuery = null;

                tSurfaceConditionQuery = from ttable in db.SurfaceConditionTable where ttable.SurfaceConditionPK == this.Token select ttable;
                if (tSurfaceConditionQuery != null)
                {
                    // Walks every row matching the key and keeps the last; tOldSurfaceCondition
                    // stays null when nothing matches.
                    foreach (TSurfaceCondition tRow in tSurfaceConditionQuery)
                    {
                        tOldSurfaceCondition = tRow;
                    }
                }

                if (tOldSurfaceCondition != null)
                {
                    // Copies from the held row onto the row the query returned, then stamps
                    // DateModified so the copy cannot overwrite the new time.
                    tOldSurfaceCondition.Copy(this.tSurfaceCondition);
                    tOldSurfaceCondition.DateModified = DateTime.Now;
                }
                // Submits even when no row matched, in which case this object's values are not
                // written anywhere.
                db.WS_DRS.SubmitChanges();
                // If no row matched the token, the row object held so far is kept.
                if (tOldSurfaceCondition != null)
                    this.tSurfaceCondition = tOldSurfaceCondition;
            }
            // Returns the key read from the held row after the save, which for an insert is the
            // key the submitted object holds.
            return this.Token;
        }
        #endregion
        #region --- Remove ---
        internal override void Remove(Database db)
        {
            // Deletes through the object currently in the field, so which row is removed depends
            // on the last Load or Save; the submit follows immediately.
            db.SurfaceConditionTable.DeleteOnSubmit(this.tSurfaceCondition);
            db.WS_DRS.SubmitChanges();
        }
        #endregion

        #region --- GetListForDeletion ---
        internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
        {
            IList<MobileAppObject> tList = new List<MobileAppObject>();
            IQueryable<TSurfaceCondition> tQuery = null;

            // Only archived rows qualify, and the date test is inclusive: a row stamped exactly at
            // olderThanModifiedDate is returned.
            tQuery = from ttable in db.SurfaceConditionTable where ttable.DateModified <= olderThanModifiedDate && ttable.IsArchived == true select ttable;
            if (tQuery != null)
            {
                foreach (TSurfaceCondition tItem in tQuery)
                {
                    tList.Add(new SurfaceCondition(db, tItem));
                }
            }

            return tList;
        }
        #endregion

        #region --- GetList ---
        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> tList = new List<MobileAppObject>();
            IQueryable<TSurfaceCondition> tQuery = null;

            // Returns all non-archived rows, in no stated order.
            tQuery = from ttable in db.SurfaceConditionTable where ttable.IsArchived == false select ttable;
            if (tQuery != null)
            {
                foreach (TSurfaceCondition tItem in tQuery)
                {
                    tList.Add(new SurfaceCondition(db, tItem));
                }
            }

            return tList;
        }
        #endregion

        #region --- GetList by Token ---
        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> tList = new List<MobileAppObject>();
            IQueryable<TSurfaceCondition> tQuery = null;

            // The bound is inclusive: sinceToken 8 returns non-archived rows with keys 8 and
            // above.
            tQuery = from ttable in db.SurfaceConditionTable where ttable.SurfaceConditionPK >= sinceToken && ttable.IsArchived == false select ttable;
            if (tQuery != null)
            {
                foreach (TSurfaceCondition tItem in tQuery)
                {
                    tList.Add(new SurfaceCondition(db, tItem));
                }
            }

            return tList;
        }
        #endregion

        #region --- GetList by SinceModifiedDate ---
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> tList = new List<MobileAppObject>();
            IQueryable<TSurfaceCondition> tQuery = null;

            // A row whose DateModified equals sinceModifiedDate is included, so it can come back
            // on a repeated call with the same date.
            tQuery = from ttable in db.SurfaceConditionTable where ttable.DateModified >= sinceModifiedDate && ttable.IsArchived == false select ttable;
            if (tQuery != null)
            {
                foreach (TSurfaceCondition tItem in tQuery)
                {
                    tList.Add(new SurfaceCondition(db, tItem));
                }
            }

            return tList;
        }
        #endregion

        #region --- GetCMListSinceSequenceNumber ---
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumber(Database db, Int64 sinceSequenceNumber)
        {
            IList<MobileAppObject> tList = new List<MobileAppObject>();
            IQueryable<TSurfaceCondition> tQuery = null;

            // Above zero the bound is strict and archived rows are kept; at zero or below the
            // bound is inclusive and archived rows are dropped. For example, 20 returns sequence
            // 21 and up whatever their archive state, while -1 returns every non-archived row
            // numbered -1 or more.
            if (sinceSequenceNumber > 0)
            {
                tQuery = from ttable in db.SurfaceConditionTable where ttable.SequenceNumber > sinceSequenceNumber select ttable;
            }
            else
            {
                tQuery = from ttable in db.SurfaceConditionTable where ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false select ttable;
            }

            if (tQuery != null)
            {
                foreach (TSurfaceCondition tItem in tQuery)
                {
                    tList.Add(new SurfaceCondition(db, tItem));
                }
            }

            return tList;
        }
        #endregion

        #region --- GetCMListSinceSequenceNumberEx ---
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, Int64 sinceSequenceNumber, Int64 maxResultCount, out Int64 topReturnedSequenceNumber)
        {
            // Preset so that an empty page reports the same number the caller passed in.
            topReturnedSequenceNumber = sinceSequenceNumber;

            IList<MobileAppObject> tList = new List<MobileAppObject>();
            IQueryable<TSurfaceCondition> tQuery = null;

            if (sinceSequenceNumber > 0)
            {
                tQuery = from ttable in db.SurfaceConditionTable where ttable.SequenceNumber > sinceSequenceNumber orderby ttable.SequenceNumber select ttable;
                // Take is applied after ordering by SequenceNumber, so a page holds the smallest
                // numbers past the start; maxResultCount is cast down to int.
                tQuery = tQuery.Take((int)maxResultCount);
            }
            else
            {
                tQuery = from ttable in db.SurfaceConditionTable where ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false orderby ttable.SequenceNumber select ttable;
                tQuery = tQuery.Take((int)maxResultCount);
            }

            if (tQuery != null)
            {
                foreach (TSurfaceCondition tItem in tQuery)
                {
                    tList.Add(new SurfaceCondition(db, tItem));
                }
                // The order makes the last item the highest number: start 50, max 2, rows 51, 55,
                // 60 give 51 and 55 and report 55, so a following call with 55 picks up 60.
                if (tList.Count > 0)
                    topReturnedSequenceNumber = ((SurfaceCondition)tList[tList.Count - 1]).SequenceNumber;
            }

            return tList;
        }
        #endregion
    }
}
