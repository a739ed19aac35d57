/*
 * Maps one row of tblDRSNumber through LINQ to SQL, pairing the DRSNo text with DRSGUID, DeviceID,
 * an archive flag and an Int64 SequenceNumber. Copy and Clear override TMobileAppObject, so
 * records can be copied or reset through the base type.
 */
namespace Valtelix.Mobile.WSMobileAppAPI
{
    using System;
    using System.Data.SqlTypes;
    using System.Net.NetworkInformation;
    using System.Data.Linq;
    using System.Linq.Expressions;
    using System.Data.Linq.Mapping;

	[Table(Name = "tblDRSNumber")]
	internal class TDRSNumber : TMobileAppObject
	{
		#region "Table fields"
		[Column(IsPrimaryKey = true, Name = "DRSNumberPK", IsDbGenerated = true)]
		public Int32 DRSNumberPK { get; set; }
		[Column(Name = "DRSNo")]
		public String DRSNo { get; set; }
		[Column(Name = "DRSGUID")]
		public Guid DRSGUID { get; set; }
		[Column(Name = "DeviceID")]
		public String DeviceID { get; set; }
		[Column(Name = "IsArchived")]
		public Boolean IsArchived { get; set; }
		[Column(Name = "SequenceNumber")]
		public Int64 SequenceNumber { get; set; }
		[Column(Name = "DateModified")]
		public DateTime DateModified { get; set; }
		/// <summary>
		/// TStamp is marked database-generated, so LINQ to SQL leaves it out of inserts and fills
		/// it from the database instead.
		/// </summary>
		[Column(Name = "TStamp", IsDbGenerated = true)]
		public Byte[] TStamp { get; set; }
		#endregion

		public TDRSNumber() {
		}

		/// <summary>
		/// Copy constructor (casting version).
		/// </summary>
		/// <param name="mo">Source object</param>
		public TDRSNumber(TMobileAppObject mo) : base(mo) {
		}

		/// <summary>
		/// Common copy (generic version).
		/// </summary>
		/// <param name="mo">Source object</param>
		public override void Copy(TMobileAppObject mo) {
			// Copies seven mapped properties, including DRSNumberPK, but not TStamp, so the target
			// keeps its own TStamp. A null mo or one that is not a TDRSNumber makes this first
			// line throw NullReferenceException.
			this.DRSNumberPK = (mo as TDRSNumber).DRSNumberPK;
			this.DRSNo = (mo as TDRSNumber).DRSNo;
			this.DRSGUID = (mo as TDRSNumber).DRSGUID;
			this.DeviceID = (mo as TDRSNumber).DeviceID;
			this.IsArchived = (mo as TDRSNumber).IsArchived;
			this.SequenceNumber = (mo as TDRSNumber).SequenceNumber;
			this.DateModified = (mo as TDRSNumber).DateModified;
		}

		/// <summary>
		/// Unlike TDRS.Clear, strings are reset to null here, and TStamp is reset to null as well.
		/// </summary>
		public override void Clear() {
			this.DRSNumberPK = 0;
			this.DRSNo = null;
			this.DRSGUID = Guid.Empty;
			this.DeviceID = null;
			this.IsArchived = false;
			this.SequenceNumber = 0;
			this.DateModified = DateTime.MinValue;
			this.TStamp = null;
		}
	} // TDRSNumber

}  // Namespace
