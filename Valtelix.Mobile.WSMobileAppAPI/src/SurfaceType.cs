/*
 * Wraps one surface type row, held in a TSurfaceType, in the MobileAppObject contract. Its
 * properties read and write that row directly. Load takes a row, or looks one up by key. Save
 * either inserts a copy or updates the stored match, then adopts the saved row. Remove deletes the
 * held row. Each list method filters db.SurfaceTypeTable and turns every match into a new
 * SurfaceType through the internal (Database, row) constructor, so the caller receives fresh
 * instances rather than this one.
 */
using System.Collections.Generic;
using System.Linq;
using System;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class SurfaceType : MobileAppObject
    {
        /// <summary>
        /// Backing row for all properties. It is created empty so a new instance can be used at
        /// once, and it is swapped out by Load and Save.
        /// </summary>
        private TSurfaceType tSurfaceType = new TSurfaceType();

        internal override void SetDirection()
        {
            // Sets the flow for this type to client-to-mobile.
            mobileAppDirection = EMobileAppDirection.ClientToMobile;
        }

        /// <summary>
        /// Key taken from the held row. A value of zero or less sends Save down the insert path.
        /// </summary>
        public int Token
        {
            get { return tSurfaceType.SurfaceTypePK; }
        }
        public string Surface
        {
            get { return tSurfaceType.Surface; }
            set { tSurfaceType.Surface = value; }
        }
        public bool IsArchived
        {
            get { return tSurfaceType.IsArchived; }
            set { tSurfaceType.IsArchived = value; }
        }
        public long SequenceNumber
        {
            get { return tSurfaceType.SequenceNumber; }
            set { tSurfaceType.SequenceNumber = value; }
        }
        /// <summary>
        /// DateModified and TStamp are read-only here. Save alone refreshes DateModified, using
        /// local time.
        /// </summary>
        public DateTime DateModified
        {
            get { return tSurfaceType.DateModified; }
        }
        public byte[] TStamp
        {
            get { return tSurfaceType.TStamp; }
        }

        public SurfaceType()
        {
        }
		
        public SurfaceType(int token)
            : base(token)
        {
        }
		
        public SurfaceType(int token, DatabaseManager dbm)
            : base(token, dbm)
        {
        }
		
        internal SurfaceType(Database db, TSurfaceType tmao)
            : base(db, tmao)
        {
        }
		
        internal SurfaceType(Database db, int token)
            : base(db, token)
        {
        }

        /// <summary>
        /// Key and surface name joined by " - ", so key 3 with Surface "Gravel" prints "3 -
        /// Gravel".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} - {1}", Token, Surface);
        }

        internal override void Load(Database db, TMobileAppObject tmao)
        {
            tSurfaceType = (TSurfaceType)tmao;
        }

        /// <summary>
        /// Each matching row is adopted in turn, so the last one read wins. If nothing matches, the
        /// previous row is kept.
        /// </summary>
        internal override void Load(Database db, int token)
        {
            IQueryable<TSurfaceType> tempCol = null;
            tempCol = db.SurfaceTypeTable.Where(ttable => ttable.SurfaceTypePK == token);

            if (tempCol != null)
            {
                foreach (TSurfaceType tmao in tempCol)
                    Load(db, tmao);
            }
        }

        /// <summary>
        /// The returned Token comes from the row held after the submit.
        /// </summary>
        internal override int Save(Database db)
        {
            if (Token <= 0)
            {
                // A copy of the held row is stamped with the current time, queued for insert,
                // submitted, and only then made the held row.
                TSurfaceType tempTT = new TSurfaceType(tSurfaceType);
                tempTT.DateModified = DateTime.Now;
                db.SurfaceTypeTable.InsertOnSubmit(tempTT);
                db.WS_DRS.SubmitChanges();
                tSurfaceType = tempTT;
            }
            else
            {
                TSurfaceType tempTT = null;
                IQueryable<TSurfaceType> tempCol = null;
                tempCol = db.SurfaceTypeTable.Where(ttable => ttable.SurfaceTypePK == Token);

                if (tempCol != null)
                {
                    // Ends with the last row read for this key. The held values are then copied
                    // onto that fetched row instead of the held row.
                    foreach (TSurfaceType tmao in tempCol)
                        tempTT = tmao;
                }
                if (tempTT != null)
                {
                    tempTT.Copy(tSurfaceType);
                    tempTT.DateModified = DateTime.Now;
                }
                // Submits even when no row was found.
                db.WS_DRS.SubmitChanges();
                // If no stored row had this key, nothing is written and the held row is kept.
                if (tempTT != null)
                    tSurfaceType = tempTT;
            }
            return Token;
        }

        internal override void Remove(Database db)
        {
            // Queues the held row instance for deletion and submits straight away, so it should
            // hold a stored row first.
            db.SurfaceTypeTable.DeleteOnSubmit(tSurfaceType);
            db.WS_DRS.SubmitChanges();
        }

        internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
        {
            IList<MobileAppObject> tempCol = new List<MobileAppObject>();
            IQueryable<TSurfaceType> tempColInit = null;
            // Archived rows modified at or before the cutoff, inclusive.
            tempColInit = db.SurfaceTypeTable.Where(ttable => ttable.DateModified <= olderThanModifiedDate && ttable.IsArchived == true);

            if (tempColInit != null)
            {
                foreach (TSurfaceType tmao in tempColInit)
                    tempCol.Add(new SurfaceType(db, tmao));
            }

            return tempCol;
        }

        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> tempCol = new List<MobileAppObject>();
            IQueryable<TSurfaceType> tempColInit = null;
            // All rows not archived, with no ordering applied.
            tempColInit = db.SurfaceTypeTable.Where(ttable => ttable.IsArchived == false);
		
            if (tempColInit != null)
            {
                foreach (TSurfaceType tmao in tempColInit)
                    tempCol.Add(new SurfaceType(db, tmao));
            }

            return tempCol;
        }

        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> tempCol = new List<MobileAppObject>();
            IQueryable<TSurfaceType> tempColInit = null;
            // Keys from sinceToken upward, with sinceToken itself included.
            tempColInit = db.SurfaceTypeTable.Where(ttable => ttable.SurfaceTypePK >= sinceToken && ttable.IsArchived == false);

            if (tempColInit != null)
            {
                foreach (TSurfaceType tmao in tempColInit)
                    tempCol.Add(new SurfaceType(db, tmao));
            }

            return tempCol;
        }

        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> tempCol = new List<MobileAppObject>();
            IQueryable<TSurfaceType> tempColInit = null;
            // Rows modified at or after sinceModifiedDate and not archived.
            tempColInit = db.SurfaceTypeTable.Where(ttable => ttable.DateModified >= sinceModifiedDate && ttable.IsArchived == false);

            if (tempColInit != null)
            {
                foreach (TSurfaceType tmao in tempColInit)
                    tempCol.Add(new SurfaceType(db, tmao));
            }

            return tempCol;
        }

        internal override IList<MobileAppObject> GetCMListSinceSequenceNumber(Database db, long sinceSequenceNumber)
        {
            IList<MobileAppObject> tempCol = new List<MobileAppObject>();
            IQueryable<TSurfaceType> tempColInit = null;
            // A positive value gives rows strictly past it, archived or not. Zero or below gives
            // only non-archived rows from that value up.
            if (sinceSequenceNumber > 0)
            {
                tempColInit = db.SurfaceTypeTable.Where(ttable => ttable.SequenceNumber > sinceSequenceNumber);
            }
            else
            {
                tempColInit = db.SurfaceTypeTable.Where(ttable => ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false);
            }
		
            if (tempColInit != null)
            {
                foreach (TSurfaceType tmao in tempColInit)
                    tempCol.Add(new SurfaceType(db, tmao));
            }
            return tempCol;
        }

        internal override IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, long sinceSequenceNumber, long maxResultCount, out long topReturnedSequenceNumber)
        {
            IList<MobileAppObject> tempCol = new List<MobileAppObject>();
            IQueryable<TSurfaceType> tempColInit = null;
            // Defaults the out value to the input, which is what a caller gets back when no row is
            // returned.
            topReturnedSequenceNumber = sinceSequenceNumber;
            if (sinceSequenceNumber > 0)
            {
                // Ascending order plus the cap means the final item carries the largest sequence
                // number in the batch.
                tempColInit = db.SurfaceTypeTable.Where(ttable => ttable.SequenceNumber > sinceSequenceNumber).OrderBy(ttable => ttable.SequenceNumber).Take((int)maxResultCount);
            }
            else
            {
                tempColInit = db.SurfaceTypeTable.Where(ttable => ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false).OrderBy(ttable => ttable.SequenceNumber).Take((int)maxResultCount);
            }
            if (tempColInit != null)
            {
                foreach (TSurfaceType tmao in tempColInit)
                    tempCol.Add(new SurfaceType(db, tmao));
                // Example: since 0, with non-archived rows at 5, 9 and 12 and a max of 2, this
                // returns 5 and 9 and reports 9. A follow-up call from 9 then takes the strict
                // branch and returns 12.
                if (tempCol.Count > 0)
                    topReturnedSequenceNumber = ((SurfaceType)tempCol[tempCol.Count - 1]).SequenceNumber;
            }
            return tempCol;
        }
    }
}
