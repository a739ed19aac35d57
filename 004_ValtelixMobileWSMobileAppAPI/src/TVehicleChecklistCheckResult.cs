/*
 * Maps one row of tblVehicleChecklistCheckResult for LINQ to SQL, with each property bound to the
 * column of the same name. It also supplies the Copy and Clear overrides from TMobileAppObject.
 * Copy lets an already tracked row take every value from another instance. Clear resets the row to
 * defaults, setting the nullable reason key to null rather than 0.
 */
#pragma warning disable 1591

using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;


namespace Valtelix.Mobile.WSMobileAppAPI
{
	[Table(Name="tblVehicleChecklistCheckResult")]
	internal class TVehicleChecklistCheckResult : TMobileAppObject
	{
		public TVehicleChecklistCheckResult()
		{
		}
		
		public TVehicleChecklistCheckResult(TMobileAppObject mo): base(mo)
		{
		}
		

		/// <summary>
		/// Casts mo to this type, so passing any other TMobileAppObject throws
		/// InvalidCastException. Every mapped column is overwritten, primary key and both foreign
		/// keys included, so a caller copying onto a tracked row must set any fields it computes
		/// itself afterwards.
		/// </summary>
		public override void Copy(TMobileAppObject mo) 
		{
			this.VehicleChecklistCheckResultPK = ((TVehicleChecklistCheckResult)mo).VehicleChecklistCheckResultPK;
			this.VehicleChecklistCheckResultGUID = ((TVehicleChecklistCheckResult)mo).VehicleChecklistCheckResultGUID;
			this.TSequence = ((TVehicleChecklistCheckResult)mo).TSequence;
			this.VehicleChecklistCheckFK = ((TVehicleChecklistCheckResult)mo).VehicleChecklistCheckFK;
			this.VehicleChecklistFK = ((TVehicleChecklistCheckResult)mo).VehicleChecklistFK;
			this.IsPass = ((TVehicleChecklistCheckResult)mo).IsPass;
			this.VehicleChecklistReasonFailedFK = ((TVehicleChecklistCheckResult)mo).VehicleChecklistReasonFailedFK;
			this.OtherReasonFailed = ((TVehicleChecklistCheckResult)mo).OtherReasonFailed;
			this.DateModified = ((TVehicleChecklistCheckResult)mo).DateModified;
		}

		public override void Clear() 
		{
			this.VehicleChecklistCheckResultPK = 0;
			this.VehicleChecklistCheckResultGUID = System.Guid.Empty;
			this.TSequence = 0;
			this.VehicleChecklistCheckFK = 0;
			this.VehicleChecklistFK = 0;
			this.IsPass = false;
			this.VehicleChecklistReasonFailedFK = null;
			this.OtherReasonFailed = "";
			this.DateModified = System.DateTime.MinValue;
		}
		
		
		/// <summary>
		/// IsDbGenerated makes LINQ to SQL leave this column out of inserts and fill it from the
		/// database once SubmitChanges completes, which is how a new result gets its key.
		/// </summary>
		[Column(IsPrimaryKey=true,  Name="VehicleChecklistCheckResultPK", IsDbGenerated=true)]
		public int VehicleChecklistCheckResultPK {get; set; }

		[Column(Name="VehicleChecklistCheckResultGUID")]
		public System.Guid VehicleChecklistCheckResultGUID {get; set; }

		[Column(Name="TSequence")]
		public int TSequence {get; set; }

		[Column(Name="VehicleChecklistCheckFK")]
		public int VehicleChecklistCheckFK {get; set; }

		[Column(Name="VehicleChecklistFK")]
		public int VehicleChecklistFK {get; set; }

		[Column(Name="IsPass")]
		public bool IsPass {get; set; }

		[Column(Name="VehicleChecklistReasonFailedFK")]
		public int? VehicleChecklistReasonFailedFK {get; set; }

		[Column(Name="OtherReasonFailed")]
		public string OtherReasonFailed {get; set; }

		[Column(Name="DateModified")]
		public System.DateTime DateModified {get; set; }
		
	}
}

#pragma warning restore 1591
