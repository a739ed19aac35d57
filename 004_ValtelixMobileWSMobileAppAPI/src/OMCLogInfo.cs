/*
 * Presents a stored log summary row from OMC_LogInfoTable (date, exception type, error level and
 * packet size, without text or source) as a read-only object. All properties read from one private
 * record, which Load replaces either from a passed row or by looking up its LogID. Save inserts a
 * copy only while Token is zero or below and then takes over the assigned key, so each object is
 * stored at most once. The GetList overloads wrap every row at or after a key or log date.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class OMCLogInfo : MobileAppObject
    {
        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.MobileToClient;
        }

        private TLogInfo tLogInfo = new TLogInfo();

        public long Token { get { return tLogInfo.LogID; } }
        public DateTime Date { get { return tLogInfo.LogDate; } }
        public string Type { get { return tLogInfo.LogException; } }
        public int Level { get { return tLogInfo.LogErrorLevel; } }
        public long PacketSize { get { return tLogInfo.LogPacketSize; } }

        public OMCLogInfo() { }
        public OMCLogInfo(long token) : base(token) { }
        public OMCLogInfo(long token, DatabaseManager dbm) : base(token, dbm) { }
        internal OMCLogInfo(Database db, TLogInfo tmao) : base(db, tmao) { }
        internal OMCLogInfo(Database db, long token) : base(db, token) { }

        internal override void Load(Database db, TMobileAppObject tmao)
        {
            tLogInfo = (TLogInfo)tmao;
        }
        internal override void Load(Database db, long token)
        {
            IQueryable<TLogInfo> tqo = null;
            // If no row has this LogID, the record set at construction is kept unchanged.
            tqo = from ttable in db.OMC_LogInfoTable
                  where ttable.LogID == token
                  select ttable;
            if (tqo != null)
            {
                foreach (TLogInfo to in tqo)
                    Load(db, to);
            }
        }
        internal override int Save(Database db)
        {
            if (Token <= 0)
            {
                // The held record is not inserted itself; the key given to the inserted copy is
                // copied back so Token becomes positive.
                TLogInfo tSave = new TLogInfo(tLogInfo);
                db.OMC_LogInfoTable.InsertOnSubmit(tSave);
                db.OMC.SubmitChanges();
                tLogInfo.LogID = tSave.LogID;
            }
            else
            {
                throw new Exception("GeoLocation objects are write once");
            }

            return -1;
        }
        internal override void Remove(Database db)
        {
            db.OMC_LogInfoTable.DeleteOnSubmit(tLogInfo);
            db.OMC.SubmitChanges();
        }
        internal override IList<MobileAppObject> GetList(Database db, long sinceToken)
        {
            IList<MobileAppObject> tList = new List<MobileAppObject>();

            IQueryable<TLogInfo> tqo = null;
            // Keys are matched inclusively: sinceToken 25 returns LogIDs 25, 26 and so on,
            // unordered.
            tqo = from ttable in db.OMC_LogInfoTable
                  where ttable.LogID >= sinceToken
                  select ttable;
            if (tqo != null)
            {
                foreach (TLogInfo to in tqo)
                    tList.Add(new OMCLogInfo(db, to));
            }

            return tList;
        }
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> tList = new List<MobileAppObject>();

            IQueryable<TLogInfo> tqo = null;
            // Uses the same inclusive bound on LogDate, so a row stamped exactly at
            // sinceModifiedDate is included.
            tqo = from ttable in db.OMC_LogInfoTable
                  where ttable.LogDate >= sinceModifiedDate
                  select ttable;
            if (tqo != null)
            {
                foreach (TLogInfo to in tqo)
                    tList.Add(new OMCLogInfo(db, to));
            }

            return tList;
        }

    }
}
