/*
 * Exposes one stored log entry (date, exception type, text, source, error level and packet size)
 * as a read-only object over OMC_LogTable. The private record is the single source for every
 * property, and Load swaps it in from a row or a key lookup. Save inserts a copy only while Token
 * is zero or below and then adopts the new key. The GetList overloads wrap each row at or after a
 * given key or log date.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class OMCLog : MobileAppObject
    {
        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.MobileToClient;
        }

        private TLog tLog = new TLog();

        public long Token { get { return tLog.LogID; } }
        public DateTime Date { get { return tLog.LogDate; } }
        public string Type { get { return tLog.LogException; } }
        public string Text { get { return tLog.LogText; } }
        public string Source { get { return tLog.LogSource; } }
        public int Level { get { return tLog.LogErrorLevel; } }
        public long PacketSize { get { return tLog.LogPacketSize; } }

        public OMCLog() { }
        public OMCLog(long token) : base(token) { }
        internal OMCLog(Database db, TLog tmao) : base(db, tmao) { }
        internal OMCLog(Database db, long token) : base(db, token) { }

        internal override void Load(Database db, TMobileAppObject tmao)
        {
            tLog = (TLog)tmao;
        }
        internal override void Load(Database db, long token)
        {
            IQueryable<TLog> tqo = null;
            // With no matching LogID the held record stays as it was; each match is passed to the
            // record overload in turn.
            tqo = from ttable in db.OMC_LogTable
                  where ttable.LogID == token
                  select ttable;
            if (tqo != null)
            {
                foreach (TLog to in tqo)
                    Load(db, to);
            }
        }
        internal override int Save(Database db)
        {
            if (Token <= 0)
            {
                // The copy is inserted, not the held record, and its key is copied back
                // afterwards, so a second Save on this object throws.
                TLog tSave = new TLog(tLog);
                db.OMC_LogTable.InsertOnSubmit(tSave);
                db.OMC.SubmitChanges();
                tLog.LogID = tSave.LogID;
            }
            else
            {
                throw new Exception("GeoLocation objects are write once");
            }

            return -1;
        }
        internal override void Remove(Database db)
        {
            db.OMC_LogTable.DeleteOnSubmit(tLog);
            db.OMC.SubmitChanges();
        }
        internal override IList<MobileAppObject> GetList(Database db, long sinceToken)
        {
            IList<MobileAppObject> tList = new List<MobileAppObject>();

            IQueryable<TLog> tqo = null;
            tqo = from ttable in db.OMC_LogTable
                  where ttable.LogID >= sinceToken
                  select ttable;
            if (tqo != null)
            {
                foreach (TLog to in tqo)
                    tList.Add(new OMCLog(db, to));
            }

            return tList;
        }
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> tList = new List<MobileAppObject>();

            IQueryable<TLog> tqo = null;
            // Inclusive on LogDate: entries written exactly at sinceModifiedDate are returned; the
            // result may be empty and has no set order.
            tqo = from ttable in db.OMC_LogTable
                  where ttable.LogDate >= sinceModifiedDate
                  select ttable;
            if (tqo != null)
            {
                foreach (TLog to in tqo)
                    tList.Add(new OMCLog(db, to));
            }

            return tList;
        }

    }
}
