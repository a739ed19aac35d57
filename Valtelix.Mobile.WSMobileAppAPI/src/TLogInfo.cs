/*
 * Maps the Log table a second time with only five of its columns, leaving out LogText and
 * LogSource, so LINQ to SQL queries through it read just the ID, exception, level, date and packet
 * size. Copy and Clear work like those of TLog on this smaller set.
 */
using System;
using System.Data.SqlClient;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// TLogInfo - Class a light version of TLog
    /// </summary>
    [Table(Name = "Log")]
    class TLogInfo : TMobileAppObject
    {
        long _LogID = 0;
        string _LogException;
        int _LogErrorLevel = 0;
        DateTime _LogDate = DateTime.MinValue;
        long _LogPacketSize = 0;

        /// <summary>
        /// This is the same key as in TLog, assigned by the database on insert, so rows read
        /// through either class share LogID values.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "LogID", IsDbGenerated = true)]
        public long LogID
        {
            get { return _LogID; }
            set { _LogID = value; }
        }

        [Column(Name = "LogException")]
        public string LogException
        {
            get { return _LogException; }
            set { _LogException = value; ; }
        }

        [Column(Name = "LogErrorLevel")]
        public int LogErrorLevel
        {
            get { return _LogErrorLevel; }
            set { _LogErrorLevel = value; ; }
        }

        [Column(Name = "LogDate")]
        public DateTime LogDate
        {
            get { return _LogDate; }
            set { _LogDate = value; }
        }

        [Column(Name = "LogPacketSize")]
        public long LogPacketSize
        {
            get { return _LogPacketSize; }
            set { _LogPacketSize = value; }
        }

        public TLogInfo() { }

        public TLogInfo(TMobileAppObject mo) : base(mo) { }

        public override void Copy(TMobileAppObject mo)
        {
            // mo must be a TLogInfo; a TLog fails this cast with InvalidCastException, even though
            // it maps the same table.
            this.LogID = ((TLogInfo)mo).LogID;
            this.LogException = ((TLogInfo)mo).LogException;
            this.LogErrorLevel = ((TLogInfo)mo).LogErrorLevel;
            this.LogDate = ((TLogInfo)mo).LogDate;
            this.LogPacketSize = ((TLogInfo)mo).LogPacketSize;
        }

        public override void Clear()
        {
            this.LogID = 0;
            // The empty string is not null, so a cleared object differs from a new one, whose
            // LogException starts null.
            this.LogException = "";
            this.LogErrorLevel = 0;
            this.LogDate = DateTime.MinValue;
            this.LogPacketSize = 0;
        }
    }
}
