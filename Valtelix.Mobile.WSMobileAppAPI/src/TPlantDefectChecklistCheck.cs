/*
 * Maps the tblPlantDefectChecklistCheck table for LINQ to SQL, with one property per column and a
 * primary key generated by the database. Copy and Clear move values between row objects: the
 * wrapper's Save uses Copy to push edited values onto the tracked row. Clear resets every column
 * to 0, Guid.Empty or DateTime.MinValue.
 */
using System;
using System.Data.Linq.Mapping;
using System.Web.Configuration;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    [Table(Name = "tblPlantDefectChecklistCheck")]
    internal class TPlantDefectChecklistCheck : TMobileAppObject
    {
        /// <summary>
        /// Stays 0 until an insert is submitted and the database assigns the key.
        /// </summary>
        private int _PlantDefectChecklistCheckPK;
        private Guid _PlantDefectChecklistCheckGUID;
        private int _TSequence;

        private int _EndOfDayFK;
        /// <summary>
        /// Foreign keys use 0 for "no related row". The wrapper stores 0 for a null relation and
        /// loads nothing for a key of zero or less.
        /// </summary>
        private int _PlantFK;
        private int _OperativeFK;
        private int _VehicleFK;

        private DateTime _PlantDefectChecklistDate;
        private DateTime _DateModified;

        /// <summary>
        /// IsDbGenerated makes LINQ to SQL fill this property after an insert is submitted; the
        /// wrapper's Save reads it back from here.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "PlantDefectChecklistCheckPK", IsDbGenerated = true)]
        public int PlantDefectChecklistCheckPK
        {
            get { return _PlantDefectChecklistCheckPK; }
            set { _PlantDefectChecklistCheckPK = value; }
        }

        [Column(Name = "PlantDefectChecklistCheckGUID")]
        public Guid PlantDefectChecklistCheckGUID
        {
            get { return this._PlantDefectChecklistCheckGUID; }
            set { this._PlantDefectChecklistCheckGUID = value; }
        }

        [Column(Name = "TSequence")]
        public int TSequence
        {
            get { return _TSequence; }
            set { _TSequence = value; }
        }

        [Column(Name = "EndOfDayFK")]
        public int EndOfDayFK
        {
            get { return _EndOfDayFK; }
            set { _EndOfDayFK = value; }
        }

        [Column(Name = "PlantFK")]
        public int PlantFK
        {
            get { return _PlantFK; }
            set { _PlantFK = value; }
        }

        [Column(Name = "OperativeFK")]
        public int OperativeFK
        {
            get { return _OperativeFK; }
            set { _OperativeFK = value; }
        }

        [Column(Name = "VehicleFK")]
        public int VehicleFK
        {
            get { return _VehicleFK; }
            set { _VehicleFK = value; }
        }

        [Column(Name = "PlantDefectChecklistDate")]
        public DateTime PlantDefectChecklistDate
        {
            get { return _PlantDefectChecklistDate; }
            set { _PlantDefectChecklistDate = value; }
        }

        [Column(Name = "DateModified")]
        public DateTime DateModified
        {
            get { return _DateModified; }
            set { _DateModified = value; }
        }

        public TPlantDefectChecklistCheck()
            : base()
        {
        }

        public TPlantDefectChecklistCheck(TMobileAppObject mo)
            : base(mo)
        {
        }

        /// <summary>
        /// Casts mo to this type, so any other TMobileAppObject subtype throws
        /// InvalidCastException. Every column is copied, including the key, so the target takes on
        /// the source's key.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            this.PlantDefectChecklistCheckPK = ((TPlantDefectChecklistCheck)mo).PlantDefectChecklistCheckPK;
            this.PlantDefectChecklistCheckGUID = ((TPlantDefectChecklistCheck)mo).PlantDefectChecklistCheckGUID;
            this.TSequence = ((TPlantDefectChecklistCheck)mo).TSequence;
            this.PlantFK = ((TPlantDefectChecklistCheck)mo).PlantFK;
            this.EndOfDayFK = ((TPlantDefectChecklistCheck)mo).EndOfDayFK;
            this.OperativeFK = ((TPlantDefectChecklistCheck)mo).OperativeFK;
            this.VehicleFK = ((TPlantDefectChecklistCheck)mo).VehicleFK;
            this.PlantDefectChecklistDate = ((TPlantDefectChecklistCheck)mo).PlantDefectChecklistDate;
            this.DateModified = ((TPlantDefectChecklistCheck)mo).DateModified;
        }

        /// <summary>
        /// After Clear the key is 0, which the wrapper's Token treats as unsaved, so its next Save
        /// would insert.
        /// </summary>
        public override void Clear()
        {
            this.PlantDefectChecklistCheckPK = 0;
            this.PlantDefectChecklistCheckGUID = Guid.Empty;
            this.TSequence = 0;
            this.PlantFK = 0;
            this.EndOfDayFK = 0;
            this.OperativeFK = 0;
            this.VehicleFK = 0;
            this.PlantDefectChecklistDate = DateTime.MinValue;
            this.DateModified = DateTime.MinValue;
        }
    }
}
