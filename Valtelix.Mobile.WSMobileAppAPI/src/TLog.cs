/*
 * Maps a full row of the Log table to an object for LINQ to SQL; the row holds exception text,
 * message, error level, date, source and packet size. Copy takes every column from another TLog,
 * and Clear blanks them, setting strings to empty rather than null. TLogInfo maps the same table
 * with fewer columns.
 */
using System;
using System.Data.SqlClient;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// TLog - Class for encapsulating Log
    /// </summary>
    [Table(Name = "Log")]
    class TLog : TMobileAppObject
    {
        long _LogID = 0;
        string _LogException;
        string _LogText;
        int _LogErrorLevel = 0;
        /// <summary>
        /// MinValue marks a log date not yet set, both on a new instance and after Clear.
        /// </summary>
        DateTime _LogDate = DateTime.MinValue;
        string _LogSource;
        long _LogPacketSize = 0;


        /// <summary>
        /// The database assigns LogID on insert and LINQ to SQL writes it back after submit, so new
        /// entries start at 0.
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
            set { _LogException = value; }
        }

        [Column(Name = "LogText")]
        public string LogText
        {
            get { return _LogText; }
            set { _LogText = value; }
        }

        [Column(Name = "LogErrorLevel")]
        public int LogErrorLevel
        {
            get { return _LogErrorLevel; }
            set { _LogErrorLevel = value; }
        }

        [Column(Name = "LogDate")]
        public DateTime LogDate
        {
            get { return _LogDate; }
            set { _LogDate = value; }
        }

        [Column(Name = "LogSource")]
        public string LogSource
        {
            get { return _LogSource; }
            set { _LogSource = value; }
        }

        [Column(Name = "LogPacketSize")]
        public long LogPacketSize
        {
            get { return _LogPacketSize; }
            set { _LogPacketSize = value; }
        }

        public TLog() { }

        public TLog(TMobileAppObject mo) : base(mo) { }

        public override void Copy(TMobileAppObject mo)
        {
            // Each line casts mo to TLog, so passing any other type throws InvalidCastException
            // here, with no field changed.
            this.LogID = ((TLog)mo).LogID;
            this.LogException = ((TLog)mo).LogException;
            this.LogText = ((TLog)mo).LogText;
            this.LogErrorLevel = ((TLog)mo).LogErrorLevel;
            this.LogDate = ((TLog)mo).LogDate;
            this.LogSource = ((TLog)mo).LogSource;
            this.LogPacketSize = ((TLog)mo).LogPacketSize;
        }

        public override void Clear()
        {
            this.LogID = 0;
            // A new instance leaves the string fields null, while Clear sets them to empty
            // strings, so the two states differ for null checks.
            this.LogException = "";
            this.LogText = "";
            this.LogErrorLevel = 0;
            this.LogDate = DateTime.MinValue;
            this.LogSource = "";
            this.LogPacketSize = 0;
        }
    }
}
