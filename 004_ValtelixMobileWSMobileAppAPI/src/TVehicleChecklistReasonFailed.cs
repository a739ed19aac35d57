/*
 * Maps one row of tblVehicleChecklistReasonFailed for LINQ to SQL and supplies the Copy and Clear
 * overrides from TMobileAppObject.
 */
#pragma warning disable 1591

using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;


namespace Valtelix.Mobile.WSMobileAppAPI
{
	[Table(Name="tblVehicleChecklistReasonFailed")]
	internal class TVehicleChecklistReasonFailed : TMobileAppObject
	{
		public TVehicleChecklistReasonFailed()
		{
		}
		
		public TVehicleChecklistReasonFailed(TMobileAppObject mo): base(mo)
		{
		}
		

		/// <summary>
		/// Takes key, reason text, archive flag, sequence and date from mo, but leaves TStamp on
		/// this instance untouched.
		/// </summary>
		public override void Copy(TMobileAppObject mo) 
		{
			this.VehicleChecklistReasonFailedPK = ((TVehicleChecklistReasonFailed)mo).VehicleChecklistReasonFailedPK;
			this.Reason = ((TVehicleChecklistReasonFailed)mo).Reason;
			this.IsArchived = ((TVehicleChecklistReasonFailed)mo).IsArchived;
			this.SequenceNumber = ((TVehicleChecklistReasonFailed)mo).SequenceNumber;
			this.DateModified = ((TVehicleChecklistReasonFailed)mo).DateModified;
		}

		public override void Clear() 
		{
			this.VehicleChecklistReasonFailedPK = 0;
			this.Reason = "";
			this.IsArchived = false;
			this.SequenceNumber = 0;
			this.DateModified = System.DateTime.MinValue;
			// Unlike Copy, Clear also drops TStamp, back to null.
			this.TStamp = null;
		}
		
		
		[Column(IsPrimaryKey=true,  Name="VehicleChecklistReasonFailedPK", IsDbGenerated=true)]
		public int VehicleChecklistReasonFailedPK {get; set; }

		[Column(Name="Reason")]
		public string Reason {get; set; }

		[Column(Name="IsArchived")]
		public bool IsArchived {get; set; }

		[Column(Name="SequenceNumber")]
		public long SequenceNumber {get; set; }

		[Column(Name="DateModified")]
		public System.DateTime DateModified {get; set; }

		/// <summary>
		/// Marked IsDbGenerated, so LINQ to SQL never sends this column on insert and takes its
		/// value from the database instead.
		/// </summary>
		[Column(Name="TStamp", IsDbGenerated=true)]
		public byte[] TStamp {get; set; }
	}
}

#pragma warning restore 1591
