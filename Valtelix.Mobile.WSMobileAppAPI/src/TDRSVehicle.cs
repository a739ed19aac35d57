/*
 * Maps the tblDRSVehicle table for LINQ to SQL, one property per column, and serves as the record
 * that DRSVehicle wraps. The key column is generated by the database, so it is filled in only
 * after an insert is submitted. Copy moves every column, key included, from another record of the
 * same type, which DRSVehicle uses to push its held values onto the tracked row before an update.
 * Clear resets every column to its empty value.
 */
using System;
using System.Data.SqlClient;
using System.Data.Linq.Mapping;
using System.Data.Linq;
using System.Linq.Expressions;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// No Storage member is named on the columns, so LINQ to SQL reads and writes through the
    /// property setters; with no change notification it detects updates by comparing against the
    /// values it saw when the row was loaded.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name = "tblDRSVehicle")]
    internal class TDRSVehicle : TMobileAppObject
    {
        private int _DRSVehiclePK;
        private System.Guid _DRSVehicleGUID;
        private int _TSequence;
        private int _DRSFK;
        private int _VehicleFK;
        private int _StartMileage;
        private int _FinishMileage;
        private System.DateTime _DateModified;

        /// <summary>
        /// IsDbGenerated means the value is left out of the insert and read back after
        /// SubmitChanges; a new record keeps 0 until then.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(IsPrimaryKey = true, Name = "DRSVehiclePK", IsDbGenerated = true)]
        public int DRSVehiclePK
        {
            get
            {
                return _DRSVehiclePK;
            }
            set
            {
                _DRSVehiclePK = value;
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "DRSVehicleGUID")]
        public System.Guid DRSVehicleGUID
        {
            get
            {
                return this._DRSVehicleGUID;
            }
            set
            {
                this._DRSVehicleGUID = value;
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "TSequence")]
        public int TSequence
        {
            get
            {
                return this._TSequence;
            }
            set
            {
                this._TSequence = value;
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "DRSFK")]
        public int DRSFK
        {
            get
            {
                return this._DRSFK;
            }
            set
            {
                this._DRSFK = value;
            }
        }

        /// <summary>
        /// Holds the key of the linked vehicle, 0 when there is none; DRSVehicle sets it from its
        /// Vehicle object on every save.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "VehicleFK")]
        public int VehicleFK
        {
            get
            {
                return this._VehicleFK;
            }
            set
            {
                this._VehicleFK = value;
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "StartMileage")]
        public int StartMileage
        {
            get
            {
                return this._StartMileage;
            }
            set
            {
                this._StartMileage = value;
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "FinishMileage")]
        public int FinishMileage
        {
            get
            {
                return this._FinishMileage;
            }
            set
            {
                this._FinishMileage = value;
            }
        }

        /// <summary>
        /// Set from DateTime.Now on each insert or update made through DRSVehicle.Save, and used by
        /// the date-bounded list query.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "DateModified")]
        public System.DateTime DateModified
        {
            get
            {
                return this._DateModified;
            }
            set
            {
                this._DateModified = value;
            }
        }

        #region constructors

        public TDRSVehicle()
        {
        }

        /// <summary>
        /// Builds a record from another through the base constructor; DRSVehicle.Save uses it to
        /// make the object it inserts.
        /// </summary>
        public TDRSVehicle(TMobileAppObject mo)
            : base(mo)
        {
        }

        #endregion

        /// <summary>
        /// Casts the source to TDRSVehicle for every column, so passing any other record type
        /// throws an InvalidCastException before anything is copied.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            this.DRSVehiclePK = ((TDRSVehicle)mo).DRSVehiclePK;
            this.DRSVehicleGUID = ((TDRSVehicle)mo).DRSVehicleGUID;
            this.TSequence = ((TDRSVehicle)mo).TSequence;
            this.DRSFK = ((TDRSVehicle)mo).DRSFK;
            this.VehicleFK = ((TDRSVehicle)mo).VehicleFK;
            this.StartMileage = ((TDRSVehicle)mo).StartMileage;
            this.FinishMileage = ((TDRSVehicle)mo).FinishMileage;
            this.DateModified = ((TDRSVehicle)mo).DateModified;
        }

        /// <summary>
        /// Resets to a new record's state: key 0, which DRSVehicle would treat as unsaved, plus the
        /// empty GUID and the minimum date.
        /// </summary>
        public override void Clear()
        {
            this.DRSVehiclePK = 0;
            this.DRSVehicleGUID = Guid.Empty;
            this.TSequence = 0;
            this.DRSFK = 0;
            this.VehicleFK = 0;
            this.StartMileage = 0;
            this.FinishMileage = 0;
            this.DateModified = DateTime.MinValue;
        }
    }
}
