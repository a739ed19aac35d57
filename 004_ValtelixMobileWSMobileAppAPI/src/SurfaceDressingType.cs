/*
 * Represents one row of the surface dressing type table and implements the MobileAppObject load,
 * save, remove and list operations for it. DressingType, IsArchived and SequenceNumber read and
 * write the row object kept in the private field, and Token, DateModified and TStamp only read it.
 * Save picks between insert and update by whether Token is above zero, submits through db.WS_DRS
 * at once, and then repoints the field to the row that was written. Every list method runs a
 * single query on the table and returns each row wrapped in a SurfaceDressingType built with the
 * (db, row) constructor, filtered by archive state, key, modification date or sequence number.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class SurfaceDressingType : MobileAppObject
    {
        /// <summary>
        /// Stores ClientToMobile in the inherited mobileAppDirection field, marking this type's
        /// data direction.
        /// </summary>
        internal override void SetDirection() { mobileAppDirection = EMobileAppDirection.ClientToMobile; }

        // properties
        public int Token { get { return tSurfaceDressingType.SurfaceDressingTypePK; } }

        public string DressingType
        {
            get { return tSurfaceDressingType.DressingType; }
            set { tSurfaceDressingType.DressingType = value; }
        }

        public bool IsArchived
        {
            get { return tSurfaceDressingType.IsArchived; }
            set { tSurfaceDressingType.IsArchived = value; }
        }

        public long SequenceNumber
        {
            get { return tSurfaceDressingType.SequenceNumber; }
            set { tSurfaceDressingType.SequenceNumber = value; }
        }

        /// <summary>
        /// Read-only here; Save is what sets DateModified, to DateTime.Now, on both its insert and
        /// update paths.
        /// </summary>
        public DateTime DateModified { get { return tSurfaceDressingType.DateModified; } }
        public byte[] TStamp { get { return tSurfaceDressingType.TStamp; } }

        // fields
        private TSurfaceDressingType tSurfaceDressingType = new TSurfaceDressingType();

        // constructors
        #region --- constructors ---
        public SurfaceDressingType() : base()
        {
        }
        public SurfaceDressingType(int token)
            : base(token)
        {
        }
        public SurfaceDressingType(int token, DatabaseManager dbm)
            : base(token, dbm)
        {
        }
        #endregion

        // internal constructor
        internal SurfaceDressingType(Database db, TSurfaceDressingType tmao)
            : base(db, tmao)
        {
        }
        internal SurfaceDressingType(Database db, int token) : base(db, token) { }

        #region --- ToString() ---

        public override string ToString()
        {
            // For example, Token 12 with dressing type "Chip" gives "12 - Chip".
            return string.Format("{0} - {1}", Token, DressingType);
        }
        #endregion

        #region --- Load ---
        internal override void Load(Database db, TMobileAppObject tmao)
        {
            // Replaces the held row with the given object; if tmao is a different row type the
            // cast throws InvalidCastException.
            tSurfaceDressingType = (TSurfaceDressingType)tmao;
        }

        internal override void Load(Database db, int token)
        {
            IQueryable<TSurfaceDressingType> tSurfaceDressingTypeQuery = null;

            tSurfaceDressingTypeQuery = from ttable in db.SurfaceDressingTypeTable where ttable.SurfaceDressingTypePK == token select ttable;
            if (tSurfaceDressingTypeQuery != null)
            {
                // Loads each matching row in turn, so the last of several wins and an unmatched
                // key leaves the held row untouched.
                foreach (TSurfaceDressingType tmao in tSurfaceDressingTypeQuery)
                {
                    this.Load(db, tmao);
                }
            }
        }
        #endregion
        #region --- Save ---
        internal override int Save(Database db)
        {
            // Zero or less means the held row has no stored key yet, so a new row is inserted; any
            // positive key goes to the update path.
            if (this.Token <= 0)
            {
                // The queued row is a new object built from the held one, so the held object is
                // not itself queued for insert.
                TSurfaceDressingType tNewSurfaceDressingType = new TSurfaceDressingType(this.tSurfaceDressingType);
                tNewSurfaceDressingType.DateModified = DateTime.Now;
                db.SurfaceDressingTypeTable.InsertOnSubmit(tNewSurfaceDressingType);
                // The queued insert is written only by SubmitChanges; after it the field holds the
                // submitted object, so Token and TStamp come from that object.
                db.WS_DRS.SubmitChanges();
                this.tSurfaceDressingType = tNewSurfaceDressingType;
            }
            else
            {
                TSurfaceDressingType tOldSurfaceDressingType = null;
                IQueryable<TSurfaceDressingType> tSurfaceDressingTypeQuery = null;

                tSurfaceDressingTypeQuery = from ttable in db.SurfaceDressingTypeTable where ttable.SurfaceDressingTypePK == this.Token select ttable;
                if (tSurfaceDressingTypeQuery != null)
                {
                    // Keeps the last row returned for the key; tOldSurfaceDressingType remains
                    // null when no row has it.
                    foreach (TSurfaceDressingType tRow in tSurfaceDressingTypeQuery)
                    {
                        tOldSurfaceDressingType = tRow;
                    }
                }

                if (tOldSurfaceDressingType != null)
                {
                    // Values flow from the held row onto the row the query returned, and
                    // DateModified is set after the copy so the new time is the one submitted.
                    tOldSurfaceDressingType.Copy(this.tSurfaceDressingType);
                    tOldSurfaceDressingType.DateModified = DateTime.Now;
                }
                // Runs even when no row matched, and then nothing from this object reaches the
                // table.
                db.WS_DRS.SubmitChanges();
                // If no row matched the token, the row object held so far is kept.
                if (tOldSurfaceDressingType != null)
                    this.tSurfaceDressingType = tOldSurfaceDressingType;
            }
            // Returns the key of the held row after saving; after an insert this is the key held
            // by the submitted object.
            return this.Token;
        }
        #endregion
        #region --- Remove ---
        internal override void Remove(Database db)
        {
            // Queues for deletion the object now in the field, the one Load or Save last placed
            // there, and submits immediately.
            db.SurfaceDressingTypeTable.DeleteOnSubmit(this.tSurfaceDressingType);
            db.WS_DRS.SubmitChanges();
        }
        #endregion

        #region --- GetListForDeletion ---
        internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
        {
            IList<MobileAppObject> tList = new List<MobileAppObject>();
            IQueryable<TSurfaceDressingType> tQuery = null;

            // Archived rows only, with an inclusive date test, so a row whose DateModified equals
            // olderThanModifiedDate is included.
            tQuery = from ttable in db.SurfaceDressingTypeTable where ttable.DateModified <= olderThanModifiedDate && ttable.IsArchived == true select ttable;
            if (tQuery != null)
            {
                foreach (TSurfaceDressingType tItem in tQuery)
                {
                    tList.Add(new SurfaceDressingType(db, tItem));
                }
            }

            return tList;
        }
        #endregion

        #region --- GetList ---
        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> tList = new List<MobileAppObject>();
            IQueryable<TSurfaceDressingType> tQuery = null;

            // Returns every row that is not archived, with no ordering.
            tQuery = from ttable in db.SurfaceDressingTypeTable where ttable.IsArchived == false select ttable;
            if (tQuery != null)
            {
                foreach (TSurfaceDressingType tItem in tQuery)
                {
                    tList.Add(new SurfaceDressingType(db, tItem));
                }
            }

            return tList;
        }
        #endregion

        #region --- GetList by Token ---
        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> tList = new List<MobileAppObject>();
            IQueryable<TSurfaceDressingType> tQuery = null;

            // Keys are compared inclusively: sinceToken 4 returns non-archived rows keyed 4 and
            // up.
            tQuery = from ttable in db.SurfaceDressingTypeTable where ttable.SurfaceDressingTypePK >= sinceToken && ttable.IsArchived == false select ttable;
            if (tQuery != null)
            {
                foreach (TSurfaceDressingType tItem in tQuery)
                {
                    tList.Add(new SurfaceDressingType(db, tItem));
                }
            }

            return tList;
        }
        #endregion

        #region --- GetList by SinceModifiedDate ---
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> tList = new List<MobileAppObject>();
            IQueryable<TSurfaceDressingType> tQuery = null;

            // The comparison is inclusive, so a row stamped exactly at sinceModifiedDate appears
            // again when the same date is passed.
            tQuery = from ttable in db.SurfaceDressingTypeTable where ttable.DateModified >= sinceModifiedDate && ttable.IsArchived == false select ttable;
            if (tQuery != null)
            {
                foreach (TSurfaceDressingType tItem in tQuery)
                {
                    tList.Add(new SurfaceDressingType(db, tItem));
                }
            }

            return tList;
        }
        #endregion

        #region --- GetCMListSinceSequenceNumber ---
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumber(Database db, Int64 sinceSequenceNumber)
        {
            IList<MobileAppObject> tList = new List<MobileAppObject>();
            IQueryable<TSurfaceDressingType> tQuery = null;

            // Two modes: above zero, rows strictly after the number in any archive state; zero or
            // below, only non-archived rows from the number up. For example, 30 returns sequence
            // 31 and above including archived rows, while 0 returns all non-archived rows numbered
            // 0 or more.
            if (sinceSequenceNumber > 0)
            {
                tQuery = from ttable in db.SurfaceDressingTypeTable where ttable.SequenceNumber > sinceSequenceNumber select ttable;
            }
            else
            {
                tQuery = from ttable in db.SurfaceDressingTypeTable where ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false select ttable;
            }

            if (tQuery != null)
            {
                foreach (TSurfaceDressingType tItem in tQuery)
                {
                    tList.Add(new SurfaceDressingType(db, tItem));
                }
            }

            return tList;
        }
        #endregion

        #region --- GetCMListSinceSequenceNumberEx ---
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, Int64 sinceSequenceNumber, Int64 maxResultCount, out Int64 topReturnedSequenceNumber)
        {
            // Starts as the caller's number, which is what comes back when the page is empty.
            topReturnedSequenceNumber = sinceSequenceNumber;

            IList<MobileAppObject> tList = new List<MobileAppObject>();
            IQueryable<TSurfaceDressingType> tQuery = null;

            if (sinceSequenceNumber > 0)
            {
                tQuery = from ttable in db.SurfaceDressingTypeTable where ttable.SequenceNumber > sinceSequenceNumber orderby ttable.SequenceNumber select ttable;
                // Ordering by SequenceNumber ahead of Take means each page holds the lowest
                // numbers beyond the start; maxResultCount is converted to int for Take.
                tQuery = tQuery.Take((int)maxResultCount);
            }
            else
            {
                tQuery = from ttable in db.SurfaceDressingTypeTable where ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false orderby ttable.SequenceNumber select ttable;
                tQuery = tQuery.Take((int)maxResultCount);
            }

            if (tQuery != null)
            {
                foreach (TSurfaceDressingType tItem in tQuery)
                {
                    tList.Add(new SurfaceDressingType(db, tItem));
                }
                // The ascending order puts the highest number last: start 200, max 2, rows 201,
                // 203, 210 give 201 and 203 and report 203, and a call with 203 then returns 210.
                if (tList.Count > 0)
                    topReturnedSequenceNumber = ((SurfaceDressingType)tList[tList.Count - 1]).SequenceNumber;
            }

            return tList;
        }
        #endregion
    }
}
