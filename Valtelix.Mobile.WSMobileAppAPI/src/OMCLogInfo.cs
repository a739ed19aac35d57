/*
 * Wraps one log row from the OMC log table as a mobile app object that flows from mobile to
 * client, exposing its id, date, exception text, error level and packet size as read-only
 * properties over a single held row. A row is either handed in directly or looked up by id, and
 * rows can be listed by a minimum id or a minimum date. Saving inserts a copy of the held row once
 * and then takes over the generated id; saving a record that already has an id throws.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Xml.Serialization;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class OMCLogInfo : MobileAppObject
    {
        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.MobileToClient;
        }
        public long Token { get { return tLogInfo.LogID; } }
        public DateTime Date { get { return tLogInfo.LogDate; } }
        public string Type { get { return tLogInfo.LogException; } }
        public int Level { get { return tLogInfo.LogErrorLevel; } }
        public long PacketSize { get { return tLogInfo.LogPacketSize; } }
        #region Fields
        private TLogInfo tLogInfo = new TLogInfo();
        #endregion
        #region CTORS
        public OMCLogInfo() : base() { }
        public OMCLogInfo(long token) : base(token) { }
        public OMCLogInfo(long token, DatabaseManager dbm) : base(token, dbm) { }
        internal OMCLogInfo(Database db, TLogInfo tmao) : base(db, tmao) { }
        internal OMCLogInfo(Database db, long token) : base(db, token) { }
        #endregion
        #region Internal Populate
        internal override void Load(Database db, TMobileAppObject tmao)
        {
            tLogInfo = (TLogInfo)tmao;
        }
        internal override void Load(Database db, long token)
        {
            IQueryable<TLogInfo> tt = null;
            // The loop variable shadows the field. Each matching row is passed to the other Load
            // overload, so with a unique id at most one row is adopted, and with no match the held
            // row is left unchanged.
            tt = from ttable in db.OMC_LogInfoTable where ttable.LogID == token select ttable;
            if (tt != null)
            {
                foreach (var tLogInfo in tt) this.Load(db, tLogInfo);
            }
        }
        #endregion

        #region internal save
        internal override int Save(Database db)
        {
            // Only unsaved records (id zero or less) are inserted. The row is copied into a fresh
            // entity before the insert, and after SubmitChanges the id read back from that entity
            // is written into the held row so Token reports it.
            if (Token <= 0)
            {
                TLogInfo tSave;
                tSave = new TLogInfo(tLogInfo);
                db.OMC_LogInfoTable.InsertOnSubmit(tSave);
                db.OMC.SubmitChanges();
                tLogInfo.LogID = tSave.LogID;
            }
            else
                throw new Exception("GeoLocation objects are write once");
            // Returns -1 whenever no exception is thrown, not the new id; read Token for that.
            return -1;
        }
        #endregion
        #region Remove

        internal override void Remove(Database db)
        {
             db.OMC_LogInfoTable.DeleteOnSubmit(tLogInfo);
            db.OMC.SubmitChanges();
        }

        #region Internal GetList
        internal override IList<MobileAppObject> GetList(Database db, long sinceToken)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TLogInfo> tt = null;
            // The bound is inclusive: a sinceToken of 5 returns the row with id 5 as well as later
            // ones.
            tt = from ttable in db.OMC_LogInfoTable where ttable.LogID >= sinceToken select ttable;
            if (tt != null)
            {
                foreach (var tLogInfo in tt) list.Add(new OMCLogInfo(db, tLogInfo));
            }
            return list;
        }
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TLogInfo> tt = null;
            // The date bound is inclusive too; each row becomes its own OMCLogInfo through the
            // row-taking constructor.
            tt = from ttable in db.OMC_LogInfoTable where ttable.LogDate >= sinceModifiedDate select ttable;
            if (tt != null)
            {
                foreach (var tLogInfo in tt) list.Add(new OMCLogInfo(db, tLogInfo));
            }
            return list;
        }
        #endregion        
        #endregion
    }
}
