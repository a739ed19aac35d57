/*
 * Maps one row of tblVehicleChecklistCheckResult to a record through System.Data.Linq.Mapping
 * attributes, with each property bound to the column of the same name. The base constructors route
 * through the overrides here: the parameterless one calls Clear to reset every field, and the
 * copying one calls Copy to take every column from another record. Copy includes the primary key,
 * so a copy addresses the same row as its source.
 */
namespace Valtelix.Mobile.WSMobileAppAPI
{
    using System;
    using System.Data.Linq.Mapping;

	[Table(Name="tblVehicleChecklistCheckResult")]
	internal class TVehicleChecklistCheckResult : TMobileAppObject
	{
        private int _VehicleChecklistCheckResultPK;
        private System.Guid _VehicleChecklistCheckResultGUID;
        private int _TSequence;
        private int _VehicleChecklistCheckFK;
        private int _VehicleChecklistFK;
        private bool _IsPass;
        private System.Nullable<int> _VehicleChecklistReasonFailedFK;
        private string _OtherReasonFailed;
        private System.DateTime _DateModified;

        /// <summary>
        /// The database generates this key on insert, so a new record keeps the 0 set by Clear
        /// until the row is submitted.
        /// </summary>
        [Column(IsPrimaryKey=true, Name="VehicleChecklistCheckResultPK", IsDbGenerated = true)]
        public int VehicleChecklistCheckResultPK
        {
            get { return this._VehicleChecklistCheckResultPK; }
            set { this._VehicleChecklistCheckResultPK = value; }
        }

        [Column(Name="VehicleChecklistCheckResultGUID")]
        public System.Guid VehicleChecklistCheckResultGUID
        {
            get { return this._VehicleChecklistCheckResultGUID; }
            set { this._VehicleChecklistCheckResultGUID = value; }
        }

        [Column(Name="TSequence")]
        public int TSequence
        {
            get { return this._TSequence; }
            set { this._TSequence = value; }
        }

        [Column(Name="VehicleChecklistCheckFK")]
        public int VehicleChecklistCheckFK
        {
            get { return this._VehicleChecklistCheckFK; }
            set { this._VehicleChecklistCheckFK = value; }
        }

        [Column(Name="VehicleChecklistFK")]
        public int VehicleChecklistFK
        {
            get { return this._VehicleChecklistFK; }
            set { this._VehicleChecklistFK = value; }
        }

        [Column(Name="IsPass")]
        public bool IsPass
        {
            get { return this._IsPass; }
            set { this._IsPass = value; }
        }

        /// <summary>
        /// Nullable, unlike the other foreign keys, so a result can carry no failure reason; Clear
        /// resets it to null.
        /// </summary>
        [Column(Name="VehicleChecklistReasonFailedFK")]
        public System.Nullable<int> VehicleChecklistReasonFailedFK
        {
            get { return this._VehicleChecklistReasonFailedFK; }
            set { this._VehicleChecklistReasonFailedFK = value; }
        }

        /// <summary>
        /// Free-text column; Clear sets it to an empty string, not null.
        /// </summary>
        [Column(Name="OtherReasonFailed")]
        public string OtherReasonFailed
        {
            get { return this._OtherReasonFailed; }
            set { this._OtherReasonFailed = value; }
        }

        [Column(Name="DateModified")]
        public System.DateTime DateModified
        {
            get { return this._DateModified; }
            set { this._DateModified = value; }
        }

        /// <summary>
        /// Ends up in Clear through the base constructor, which is what gives these fields their
        /// starting values since they have no initializers.
        /// </summary>
        public TVehicleChecklistCheckResult()
            : base()
        {
        }

        public TVehicleChecklistCheckResult(TMobileAppObject mo)
            : base(mo)
        {
        }
		
        /// <summary>
        /// Casts mo to this type on every line, so a record of another TMobileAppObject subclass
        /// throws InvalidCastException at the first assignment and a null source throws
        /// NullReferenceException; with a valid source all nine columns are overwritten.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            this.VehicleChecklistCheckResultPK = ((TVehicleChecklistCheckResult)(mo)).VehicleChecklistCheckResultPK;
            this.VehicleChecklistCheckResultGUID = ((TVehicleChecklistCheckResult)(mo)).VehicleChecklistCheckResultGUID;
            this.TSequence = ((TVehicleChecklistCheckResult)(mo)).TSequence;
            this.VehicleChecklistCheckFK = ((TVehicleChecklistCheckResult)(mo)).VehicleChecklistCheckFK;
            this.VehicleChecklistFK = ((TVehicleChecklistCheckResult)(mo)).VehicleChecklistFK;
            this.IsPass = ((TVehicleChecklistCheckResult)(mo)).IsPass;
            this.VehicleChecklistReasonFailedFK = ((TVehicleChecklistCheckResult)(mo)).VehicleChecklistReasonFailedFK;
            this.OtherReasonFailed = ((TVehicleChecklistCheckResult)(mo)).OtherReasonFailed;
            this.DateModified = ((TVehicleChecklistCheckResult)(mo)).DateModified;
        }

        /// <summary>
        /// Sets the starting values: zero for keys and sequence, Guid.Empty, false for IsPass, a
        /// null reason key, empty text and DateTime.MinValue for DateModified.
        /// </summary>
        public override void Clear()
        {
            this.VehicleChecklistCheckResultPK = 0;
            this.VehicleChecklistCheckResultGUID = Guid.Empty;
            this.TSequence = 0;
            this.VehicleChecklistCheckFK = 0;
            this.VehicleChecklistFK = 0;
            this.IsPass = false;
            this.VehicleChecklistReasonFailedFK = null;
            this.OtherReasonFailed = "";
            this.DateModified = System.DateTime.MinValue;
        }
	}
}
