/*
 * Maps one row of tblTimesheet to a LINQ to SQL entity through Column attributes on private
 * backing fields. Copy overwrites every mapped value from another instance, the key included, and
 * Clear returns every one of them to a fixed default. The Timesheet wrapper holds one of these as
 * its data, inserts a new instance built from it, and copies it onto the fetched row on update.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    [Table(Name = "tblTimesheet")]
    internal class TTimesheet : TMobileAppObject
    {
        #region Table Attribuutjes

        private int _TimesheetPK;
        /// <summary>
        /// TimesheetPK is assigned by the database on insert; Timesheet treats a key of 0 or less
        /// as a row that has not been saved yet and takes its insert path.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "TimesheetPK", IsDbGenerated = true)]
        public int TimesheetPK
        {
            get { return _TimesheetPK; }
            set { _TimesheetPK = value; }
        }

        private System.Guid _TimesheetGUID;
        /// <summary>
        /// Together with TSequence, TimesheetGUID picks out a row in Timesheet's Guid-and-sequence
        /// Load, the GUID naming a group and TSequence the order within it.
        /// </summary>
        [Column(Name = "TimesheetGUID")]
        public System.Guid TimesheetGUID
        {
            get { return _TimesheetGUID; }
            set { _TimesheetGUID = value; }
        }

        private int _TSequence;
        [Column(Name = "TSequence")]
        public int TSequence
        {
            get { return _TSequence; }
            set { _TSequence = value; }
        }

        private int _OperativeFK;
        /// <summary>
        /// OperativeFK stores only the key; Timesheet turns it into an Operative only when it is
        /// above 0 and writes 0 back when no Operative is set.
        /// </summary>
        [Column(Name = "OperativeFK")]
        public int OperativeFK
        {
            get { return _OperativeFK; }
            set { _OperativeFK = value; }
        }

        private System.DateTime _TimesheetDate;
        [Column(Name = "TimesheetDate")]
        public System.DateTime TimesheetDate
        {
            get { return _TimesheetDate; }
            set { _TimesheetDate = value; }
        }

        private int _TotalHours;
        /// <summary>
        /// TotalHours and TotalMinutes are stored as separate integers and nothing here relates one
        /// to the other.
        /// </summary>
        [Column(Name = "TotalHours")]
        public int TotalHours
        {
            get { return _TotalHours; }
            set { _TotalHours = value; }
        }

        private int _TotalMinutes;
        [Column(Name = "TotalMinutes")]
        public int TotalMinutes
        {
            get { return _TotalMinutes; }
            set { _TotalMinutes = value; }
        }

        private bool _IsStoppedByPolice;
        [Column(Name = "IsStoppedByPolice")]
        public bool IsStoppedByPolice
        {
            get { return _IsStoppedByPolice; }
            set { _IsStoppedByPolice = value; }
        }

        private string _StoppedByPolice;
        [Column(Name = "StoppedByPolice")]
        public string StoppedByPolice
        {
            get { return _StoppedByPolice; }
            set { _StoppedByPolice = value; }
        }

        private bool _IsCashBasis;
        [Column(Name = "IsCashBasis")]
        public bool IsCashBasis
        {
            get { return _IsCashBasis; }
            set { _IsCashBasis = value; }
        }

        private string _CashBasis;
        [Column(Name = "CashBasis")]
        public string CashBasis
        {
            get { return _CashBasis; }
            set { _CashBasis = value; }
        }

        private string _Notes;
        [Column(Name = "Notes")]
        public string Notes
        {
            get { return _Notes; }
            set { _Notes = value; }
        }

        private bool _IsClaimSubstance;
        [Column(Name = "IsClaimSubstance")]
        public bool IsClaimSubstance
        {
            get { return _IsClaimSubstance; }
            set { _IsClaimSubstance = value; }
        }

        private System.Guid _DataUUID;
        /// <summary>
        /// DataUUID links to DataInfo rows through their UUID column; when it is Guid.Empty,
        /// Timesheet loads no DataInfo rows at all.
        /// </summary>
        [Column(Name = "DataUUID")]
        public System.Guid DataUUID
        {
            get { return _DataUUID; }
            set { _DataUUID = value; }
        }

        private System.DateTime _DateModified;
        /// <summary>
        /// Timesheet sets DateModified to DateTime.Now on each insert and update, and its GetList
        /// by date compares against this column.
        /// </summary>
        [Column(Name = "DateModified")]
        public System.DateTime DateModified
        {
            get { return _DateModified; }
            set { _DateModified = value; }
        }

        private bool _IsRestDay;
        [Column(Name = "IsRestDay")]
        public bool IsRestDay
        {
            get { return _IsRestDay; }
            set { _IsRestDay = value; }
        }

        private string _RestDayReason;
        [Column(Name = "RestDayReason")]
        public string RestDayReason
        {
            get { return _RestDayReason; }
            set { _RestDayReason = value; }
        }


        #endregion



        public TTimesheet() { }
        public TTimesheet(TMobileAppObject mo) : base(mo) { }

        public override void Copy(TMobileAppObject mo)
        {
			// All mapped fields, the key included, are taken from mo; the cast throws
			// InvalidCastException for any other subtype. Timesheet.Save overwrites OperativeFK
			// and DateModified after calling this, so the values copied for those two do not last.
			TimesheetPK = ((TTimesheet)mo).TimesheetPK;
            TimesheetGUID = ((TTimesheet)mo).TimesheetGUID;
            TSequence = ((TTimesheet)mo).TSequence;
            OperativeFK = ((TTimesheet)mo).OperativeFK;
            TimesheetDate = ((TTimesheet)mo).TimesheetDate;
            TotalHours = ((TTimesheet)mo).TotalHours;
            TotalMinutes = ((TTimesheet)mo).TotalMinutes;
            IsStoppedByPolice = ((TTimesheet)mo).IsStoppedByPolice;
            StoppedByPolice = ((TTimesheet)mo).StoppedByPolice;
            IsCashBasis = ((TTimesheet)mo).IsCashBasis;
            CashBasis = ((TTimesheet)mo).CashBasis;
            Notes = ((TTimesheet)mo).Notes;
            IsClaimSubstance = ((TTimesheet)mo).IsClaimSubstance;
            DataUUID = ((TTimesheet)mo).DataUUID;
            DateModified = ((TTimesheet)mo).DateModified;
            IsRestDay = ((TTimesheet)mo).IsRestDay;
            RestDayReason = ((TTimesheet)mo).RestDayReason;
        }

        public override void Clear()
        {
			// Strings become "" rather than null, Guids become Guid.Empty and the date
			// DateTime.MinValue, so a cleared instance has TimesheetPK 0 and counts as unsaved in
			// Timesheet.Save.
			TimesheetPK = 0;
            TSequence = 0;
            TimesheetGUID = Guid.Empty;
            OperativeFK = 0;
            TimesheetDate = DateTime.MinValue;
            TotalHours = 0;
            TotalMinutes = 0;
            IsStoppedByPolice = false;
            StoppedByPolice = "";
            IsCashBasis = false;
            CashBasis = "";
            Notes = "";
            IsClaimSubstance = false;
            DataUUID = Guid.Empty;
            DateModified = DateTime.MinValue;
            IsRestDay = false;
            RestDayReason = "";
        }
    }
}
