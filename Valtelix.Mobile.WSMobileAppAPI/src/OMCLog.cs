/*
 * Wraps one row of the OMC log table as a device-to-office log entry and exposes its columns as
 * read-only properties. The wrapped row either comes in through the internal constructor or is
 * fetched by key in Load, which swaps it in place. Save inserts a copy of the row and reads its
 * new key back, so Token turns positive and a second Save throws. The GetList overloads wrap every
 * row at or above a key or date bound in a new OMCLog.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Xml.Serialization;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// Full device log entry, including text and source, sent from mobile to office; insert only,
    /// like OMCLogInfo.
    /// </summary>
    public class OMCLog : MobileAppObject
    {
        internal override void SetDirection()
        {
            mobileAppDirection= EMobileAppDirection.MobileToClient;
        }
        public long Token { get { return tLog.LogID; } }
        public DateTime Date { get { return tLog.LogDate; } }
        public string Type { get { return tLog.LogException; } }
        public string Text { get { return tLog.LogText; } }
        public string Source { get { return tLog.LogSource; } }
        public int Level { get { return tLog.LogErrorLevel; } }
        public long PacketSize { get { return tLog.LogPacketSize; } }
        #region Fields
        /// <summary>
        /// Starts as an empty row, so Token reads as the default key until Load replaces the row or
        /// Save fills the key in; Save treats zero or less as unsaved.
        /// </summary>
        private TLog tLog = new TLog();
        #endregion
        #region CTORS
        public OMCLog() : base() { }
        public OMCLog(long token) : base(token) { }
        internal OMCLog(Database db, TLog tmao) : base(db, tmao) { }
        internal OMCLog(Database db, long token) : base(db, token) { }
        #endregion
        #region Internal Populate
        internal override void Load(Database db, TMobileAppObject tmao)
        {
            tLog = (TLog)tmao;
        }
        internal override void Load(Database db, long token)
        {
            IQueryable<TLog> tt = null;
            tt = from ttable in db.OMC_LogTable where ttable.LogID == token select ttable;
            if (tt != null)
            {
                // Each matching row is passed to the row-taking Load, which replaces the field; if
                // nothing matches, the empty default row stays and Token reads as zero.
                foreach (var tLog in tt) this.Load(db, tLog);
            }
        }
        #endregion

        #region internal save
        /// <summary>
        /// Write once: inserts an unsaved row and copies back its key; saving again throws. Always
        /// returns -1.
        /// </summary>
        internal override int Save(Database db)
        {
            if (Token <= 0)
            {
                TLog tSave;
                // InsertOnSubmit is given the copy, not the held row, so only the key read back
                // below changes the held row.
                tSave = new TLog(tLog);
                db.OMC_LogTable.InsertOnSubmit(tSave);
                // The insert runs here, and after it the database-assigned key can be read from
                // tSave.
                db.OMC.SubmitChanges();
                tLog.LogID = tSave.LogID;
            }
            else
                throw new Exception("GeoLocation objects are write once");
            return -1;
        }
        #endregion
        #region Remove

        internal override void Remove(Database db)
        {
             db.OMC_LogTable.DeleteOnSubmit(tLog);
            db.OMC.SubmitChanges();
        }

        #region Internal GetList
        internal override IList<MobileAppObject> GetList(Database db, long sinceToken)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TLog> tt = null;
            // Inclusive bound; a caller passing the last seen LogID gets that row again.
            tt = from ttable in db.OMC_LogTable where ttable.LogID >= sinceToken select ttable;
            if (tt != null)
            {
                // Rows are wrapped through the row-taking constructor rather than fetched again by
                // key.
                foreach (var tLog in tt) list.Add(new OMCLog(db, tLog));
            }
            return list;
        }
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> list = new List<MobileAppObject>();
            IQueryable<TLog> tt = null;
            // Inclusive bound: rows logged exactly at sinceModifiedDate are returned again if the
            // caller reuses the last date it saw.
            tt = from ttable in db.OMC_LogTable where ttable.LogDate >= sinceModifiedDate select ttable;
            if (tt != null)
            {
                foreach (var tLog in tt) list.Add(new OMCLog(db, tLog));
            }
            return list;
        }
        #endregion        
        #endregion
    }
}
