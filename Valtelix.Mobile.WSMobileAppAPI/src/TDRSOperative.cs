/*
 * Maps one row of the tblDRSOperative table for LINQ to SQL: an operative's start and finish
 * times, hours, minutes, bonus and variation reason recorded against a DRS key. Copy and Clear
 * override TMobileAppObject members to transfer or reset all thirteen mapped columns, and the
 * database generates the integer key on insert.
 */
using System;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    [TableAttribute(Name = "tblDRSOperative")]
    internal class TDRSOperative : TMobileAppObject
    {
        public TDRSOperative() { }

        public TDRSOperative(TMobileAppObject mo) : base(mo)
        {
          
        }

        private int _dRSOperativePK;
        /// <summary>
        /// GUID column held alongside the database-generated integer key; nothing in this class
        /// generates it.
        /// </summary>
        private Guid _dRSOperativeGUID;
        private int _tSequence;
        private int _dRSFK;
        private int _operativeFK;
        private DateTime _starttime;
        private DateTime _finishtime;
        /// <summary>
        /// Hours and Minutes are separate stored columns and are not computed from StartTime and
        /// FinishTime here.
        /// </summary>
        private int _hours;
        private int _minutes;
        /// <summary>
        /// Nullable, so a row without a labour variation reason stores NULL; Clear sets it back to
        /// null.
        /// </summary>
        private int? _labourvariationreasonfk;
        private string _variationreason;
        private decimal _bonus;
        private DateTime _datemodified;
       
        [Column(IsPrimaryKey = true, Name = "DRSOperativePK", IsDbGenerated = true)]
        public int DRSOperativePK
        {
            get { return _dRSOperativePK; }
            set { _dRSOperativePK = value; }
        }

        [Column(Name = "DRSOperativeGUID")]
        public Guid DRSOperativeGUID
        {
            get { return _dRSOperativeGUID; }
            set { _dRSOperativeGUID = value; }
        }

        [Column(Name = "TSequence")]
        public int TSequence
        {
            get { return _tSequence; }
            set { _tSequence = value; }
        }

        [Column(Name = "DRSFK")]
        public int DRSFK
        {
            get { return _dRSFK; }
            set { _dRSFK = value; }
        }

        [Column(Name = "OperativeFK")]
        public int OperativeFK
        {
            get { return _operativeFK; }
            set { _operativeFK = value; }
        }

        [Column(Name = "StartTime")]
        public DateTime StartTime
        {
            get { return _starttime; }
            set { _starttime = value; }
        }

        [Column(Name = "FinishTime")]
        public DateTime FinishTime
        {
            get { return _finishtime; }
            set { _finishtime = value; }
        }

        [Column(Name = "Hours")]
        public int Hours
        {
            get { return _hours; }
            set { _hours = value; }
        }

        [Column(Name = "Minutes")]
        public int Minutes
        {
            get { return _minutes; }
            set { _minutes = value; }
        }

        [Column(Name = "LabourVariationReasonFK")]
        public int? LabourVariationReasonFK
        {
            get { return _labourvariationreasonfk; }
            set { _labourvariationreasonfk = value; }
        }

        [Column(Name = "VariationReason")]
        public string VariationReason
        {
            get { return _variationreason; }
            set { _variationreason = value; }
        }

        [Column(Name = "Bonus")]
        public decimal Bonus
        {
            get { return _bonus; }
            set { _bonus = value; }
        }

        [Column(Name = "DateModified")]
        public DateTime DateModified
        {
            get { return _datemodified; }
            set { _datemodified = value; }
        }

        /// <summary>
        /// Copies every mapped column from mo, including the key and GUID, so afterwards both
        /// objects describe the same row; mo must be a TDRSOperative or the cast throws
        /// InvalidCastException.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            DRSOperativePK = ((TDRSOperative)mo).DRSOperativePK;
            DRSOperativeGUID = ((TDRSOperative)mo).DRSOperativeGUID;
            TSequence = ((TDRSOperative)mo).TSequence;
            DRSFK = ((TDRSOperative)mo).DRSFK;
            OperativeFK = ((TDRSOperative)mo).OperativeFK;
            StartTime = ((TDRSOperative)mo).StartTime;
            FinishTime = ((TDRSOperative)mo).FinishTime;
            Hours = ((TDRSOperative)mo).Hours;
            Minutes = ((TDRSOperative)mo).Minutes;
            LabourVariationReasonFK = ((TDRSOperative)mo).LabourVariationReasonFK;
            VariationReason = ((TDRSOperative)mo).VariationReason;
            Bonus = ((TDRSOperative)mo).Bonus;
            DateModified = ((TDRSOperative)mo).DateModified;

        }

        /// <summary>
        /// Resets to defaults: numbers to 0, the GUID to Guid.Empty, both times and DateModified to
        /// DateTime.MinValue, the reason key to null and the reason text to an empty string.
        /// </summary>
        public override void Clear()
        {
            DRSOperativePK = 0;
            DRSOperativeGUID = Guid.Empty;
            TSequence = 0;
            DRSFK = 0;
            OperativeFK = 0;
            StartTime = DateTime.MinValue;
            FinishTime = DateTime.MinValue;
            Hours = 0;
            Minutes = 0;
            LabourVariationReasonFK = null;
            VariationReason = "";
            Bonus = 0;
            DateModified = DateTime.MinValue;
        }
    }
}
