/*
 * Wraps one surface dressing type row, held in a TSurfaceDressingType, in the shared
 * MobileAppObject contract. Properties read and write through that held row. Load fills the row
 * from a given row or by key, Save inserts or updates it through db and then adopts the stored
 * row, and Remove deletes it. The list methods query db.SurfaceDressingTypeTable by archive flag,
 * key, modified date or sequence number, and wrap each match in a new instance through the
 * internal (Database, row) constructor. What the properties return depends on which Load or Save
 * ran last.
 */
using System.Collections.Generic;
using System.Linq;
using System;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class SurfaceDressingType : MobileAppObject
    {
        /// <summary>
        /// Every property reads or writes this row. It starts as a new empty row, so a freshly
        /// built instance can be read and saved before any Load, and Load or Save later replace it.
        /// </summary>
        private TSurfaceDressingType tSurfaceDressingType = new TSurfaceDressingType();

        internal override void SetDirection()
        {
            // Marks this type as flowing from the client to the mobile side.
            mobileAppDirection = EMobileAppDirection.ClientToMobile;
        }

        /// <summary>
        /// Key of the held row. Save treats a value of zero or less as a row not yet stored and
        /// inserts it.
        /// </summary>
        public int Token
        {
            get { return tSurfaceDressingType.SurfaceDressingTypePK; }
        }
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
        /// DateModified and TStamp have no setter. DateModified changes only inside Save, which
        /// sets it to the local DateTime.Now.
        /// </summary>
        public DateTime DateModified
        {
            get { return tSurfaceDressingType.DateModified; }
        }
        public byte[] TStamp
        {
            get { return tSurfaceDressingType.TStamp; }
        }

        public SurfaceDressingType()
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
		
        internal SurfaceDressingType(Database db, TSurfaceDressingType tmao)
            : base(db, tmao)
        {
        }
		
        internal SurfaceDressingType(Database db, int token)
            : base(db, token)
        {
        }

        /// <summary>
        /// Formats the key and the name, so key 7 with DressingType "Chip" gives "7 - Chip".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} - {1}", Token, DressingType);
        }

        internal override void Load(Database db, TMobileAppObject tmao)
        {
            tSurfaceDressingType = (TSurfaceDressingType)tmao;
        }

        /// <summary>
        /// Adopts each row whose key matches. With duplicates the last row read wins, and with no
        /// match the held row stays as it was.
        /// </summary>
        internal override void Load(Database db, int token)
        {
            IQueryable<TSurfaceDressingType> tempCol = null;
            tempCol = db.SurfaceDressingTypeTable.Where(ttable => ttable.SurfaceDressingTypePK == token);

            if (tempCol != null)
            {
                foreach (TSurfaceDressingType tmao in tempCol)
                    Load(db, tmao);
            }
        }

        /// <summary>
        /// Returns Token as read after the submit, from whichever row is held at that point.
        /// </summary>
        internal override int Save(Database db)
        {
            if (Token <= 0)
            {
                // Inserts a copy built from the held row rather than the held row itself, stamps
                // it with the current time, and adopts it only after SubmitChanges has run.
                TSurfaceDressingType tempTT = new TSurfaceDressingType(tSurfaceDressingType);
                tempTT.DateModified = DateTime.Now;
                db.SurfaceDressingTypeTable.InsertOnSubmit(tempTT);
                db.WS_DRS.SubmitChanges();
                tSurfaceDressingType = tempTT;
            }
            else
            {
                TSurfaceDressingType tempTT = null;
                IQueryable<TSurfaceDressingType> tempCol = null;
                tempCol = db.SurfaceDressingTypeTable.Where(ttable => ttable.SurfaceDressingTypePK == Token);

                if (tempCol != null)
                {
                    // Keeps the last matching row. That fetched row, not the held one, receives
                    // the copied values and the new time, so the change is applied to the record
                    // read from db.
                    foreach (TSurfaceDressingType tmao in tempCol)
                        tempTT = tmao;
                }
                if (tempTT != null)
                {
                    tempTT.Copy(tSurfaceDressingType);
                    tempTT.DateModified = DateTime.Now;
                }
                // Runs whether or not a row matched.
                db.WS_DRS.SubmitChanges();
                // If no stored row had this key, nothing is written and the held row is kept as it
                // was.
                if (tempTT != null)
                    tSurfaceDressingType = tempTT;
            }
            return Token;
        }

        internal override void Remove(Database db)
        {
            // Deletes the held row instance and submits at once, so the object should hold a
            // stored row from Load or Save first.
            db.SurfaceDressingTypeTable.DeleteOnSubmit(tSurfaceDressingType);
            db.WS_DRS.SubmitChanges();
        }

        internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
        {
            IList<MobileAppObject> tempCol = new List<MobileAppObject>();
            IQueryable<TSurfaceDressingType> tempColInit = null;
            // Selects only archived rows modified at or before the cutoff. The comparison is
            // inclusive.
            tempColInit = db.SurfaceDressingTypeTable.Where(ttable => ttable.DateModified <= olderThanModifiedDate && ttable.IsArchived == true);

            if (tempColInit != null)
            {
                foreach (TSurfaceDressingType tmao in tempColInit)
                    tempCol.Add(new SurfaceDressingType(db, tmao));
            }

            return tempCol;
        }

        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> tempCol = new List<MobileAppObject>();
            IQueryable<TSurfaceDressingType> tempColInit = null;
            // Returns every non-archived row, in no set order.
            tempColInit = db.SurfaceDressingTypeTable.Where(ttable => ttable.IsArchived == false);
		
            if (tempColInit != null)
            {
                foreach (TSurfaceDressingType tmao in tempColInit)
                    tempCol.Add(new SurfaceDressingType(db, tmao));
            }

            return tempCol;
        }

        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> tempCol = new List<MobileAppObject>();
            IQueryable<TSurfaceDressingType> tempColInit = null;
            // Inclusive on the key, so the row whose key equals sinceToken is returned again.
            tempColInit = db.SurfaceDressingTypeTable.Where(ttable => ttable.SurfaceDressingTypePK >= sinceToken && ttable.IsArchived == false);

            if (tempColInit != null)
            {
                foreach (TSurfaceDressingType tmao in tempColInit)
                    tempCol.Add(new SurfaceDressingType(db, tmao));
            }

            return tempCol;
        }

        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> tempCol = new List<MobileAppObject>();
            IQueryable<TSurfaceDressingType> tempColInit = null;
            // Also inclusive, so a row modified exactly at sinceModifiedDate is included.
            tempColInit = db.SurfaceDressingTypeTable.Where(ttable => ttable.DateModified >= sinceModifiedDate && ttable.IsArchived == false);

            if (tempColInit != null)
            {
                foreach (TSurfaceDressingType tmao in tempColInit)
                    tempCol.Add(new SurfaceDressingType(db, tmao));
            }

            return tempCol;
        }

        internal override IList<MobileAppObject> GetCMListSinceSequenceNumber(Database db, long sinceSequenceNumber)
        {
            IList<MobileAppObject> tempCol = new List<MobileAppObject>();
            IQueryable<TSurfaceDressingType> tempColInit = null;
            // A positive value returns rows strictly after it, archived ones included. Zero or
            // less returns rows from that value up, but only those not archived.
            if (sinceSequenceNumber > 0)
            {
                tempColInit = db.SurfaceDressingTypeTable.Where(ttable => ttable.SequenceNumber > sinceSequenceNumber);
            }
            else
            {
                tempColInit = db.SurfaceDressingTypeTable.Where(ttable => ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false);
            }
		
            if (tempColInit != null)
            {
                foreach (TSurfaceDressingType tmao in tempColInit)
                    tempCol.Add(new SurfaceDressingType(db, tmao));
            }
            return tempCol;
        }

        internal override IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, long sinceSequenceNumber, long maxResultCount, out long topReturnedSequenceNumber)
        {
            IList<MobileAppObject> tempCol = new List<MobileAppObject>();
            IQueryable<TSurfaceDressingType> tempColInit = null;
            // If nothing comes back, the out value stays at sinceSequenceNumber, so feeding it
            // back asks for the same range again.
            topReturnedSequenceNumber = sinceSequenceNumber;
            if (sinceSequenceNumber > 0)
            {
                // Sorted ascending and capped at maxResultCount, so the last item holds the
                // highest sequence number returned.
                tempColInit = db.SurfaceDressingTypeTable.Where(ttable => ttable.SequenceNumber > sinceSequenceNumber).OrderBy(ttable => ttable.SequenceNumber).Take((int)maxResultCount);
            }
            else
            {
                tempColInit = db.SurfaceDressingTypeTable.Where(ttable => ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false).OrderBy(ttable => ttable.SequenceNumber).Take((int)maxResultCount);
            }
            if (tempColInit != null)
            {
                foreach (TSurfaceDressingType tmao in tempColInit)
                    tempCol.Add(new SurfaceDressingType(db, tmao));
                // Example: since 40, with stored 41, 42, 45 and 50 and a max of 3, this returns
                // 41, 42 and 45 and reports 45. The next call from 45 returns 50.
                if (tempCol.Count > 0)
                    topReturnedSequenceNumber = ((SurfaceDressingType)tempCol[tempCol.Count - 1]).SequenceNumber;
            }
            return tempCol;
        }
    }
}
