/*
 * Maps two database tables, tblDRS and tblDRSNumber, onto LINQ to SQL entity classes, each
 * deriving from TMobileAppObject. Every column is a plain auto-property tagged with a Column
 * attribute, so LINQ to SQL reads and writes rows straight into these properties. Each class
 * overrides Copy, which pulls field values from another instance of the same type, and Clear,
 * which resets fields to fixed defaults. Callers use Copy to push values into a tracked entity
 * before submitting, and Clear to reset an instance.
 */
using System;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
	/// <summary>
	/// Entity for one tblDRS row; the Column names match the property names one to one, so renaming
	/// a property needs the Name kept to still hit the same column.
	/// </summary>
	[Table(Name = "tblDRS")]
	internal class TDRS : TMobileAppObject
	{
		/// <summary>
		/// IsDbGenerated tells LINQ to SQL to leave this out of INSERT and read the new key back
		/// after SubmitChanges, so a value set here before inserting is not written.
		/// </summary>
		[Column(IsPrimaryKey = true, Name = "DRSPK", IsDbGenerated = true)]
		public int DRSPK { get; set; }

		[Column(Name = "DRSGUID")]
		public Guid DRSGUID { get; set; }

		[Column(Name = "TSequence")]
		public int TSequence { get; set; }

		[Column(Name = "IsArchived")]
		public bool IsArchived { get; set; }

		[Column(Name = "EODGUID")]
		public Guid EODGUID { get; set; }

		[Column(Name = "JobFK")]
		public int JobFK { get; set; }

		[Column(Name = "DRSNo")]
		public string DRSNo { get; set; }

		[Column(Name = "OrderNo")]
		public string OrderNo { get; set; }

		[Column(Name = "JobCode")]
		public string JobCode { get; set; }

		[Column(Name = "OperativeFK")]
		public int OperativeFK { get; set; }

		[Column(Name = "IsWeekendWork")]
		public bool IsWeekendWork { get; set; }

		[Column(Name = "IsNightWork")]
		public bool IsNightWork { get; set; }

		[Column(Name = "IsSiteInstruction")]
		public bool IsSiteInstruction { get; set; }

		[Column(Name = "SiteInstructionNo")]
		public string SiteInstructionNo { get; set; }

		[Column(Name = "IsDrying")]
		public bool IsDrying { get; set; }

		[Column(Name = "PersonInstructing")]
		public string PersonInstructing { get; set; }

		[Column(Name = "StartDateTime")]
		public DateTime StartDateTime { get; set; }

		[Column(Name = "FinishDateTime")]
		public DateTime FinishDateTime { get; set; }

		/// <summary>
		/// The three lookup keys are nullable so a row can have no lookup chosen; the matching
		/// "Other" text columns below are separate strings and nothing here ties one to the other.
		/// </summary>
		[Column(Name = "WeatherConditionFK")]
		public int? WeatherConditionFK { get; set; }

		[Column(Name = "SurfaceConditionFK")]
		public int? SurfaceConditionFK { get; set; }

		[Column(Name = "SurfaceTypeFK")]
		public int? SurfaceTypeFK { get; set; }

		[Column(Name = "WeatherConditionOther")]
		public string WeatherConditionOther { get; set; }

		[Column(Name = "SurfaceConditionOther")]
		public string SurfaceConditionOther { get; set; }

		[Column(Name = "SurfaceTypeOther")]
		public string SurfaceTypeOther { get; set; }

		[Column(Name = "InspectorName")]
		public string InspectorName { get; set; }

		[Column(Name = "CustomerName")]
		public string CustomerName { get; set; }

		[Column(Name = "IsJobComplete")]
		public bool IsJobComplete { get; set; }

		[Column(Name = "HoursOnSite")]
		public int HoursOnSite { get; set; }

		[Column(Name = "MinutesOnSite")]
		public int MinutesOnSite { get; set; }

		[Column(Name = "Notes")]
		public string Notes { get; set; }

		/// <summary>
		/// Temperatures, humidity and the adhesion test are stored as text, so no parsing or range
		/// check happens in this class.
		/// </summary>
		[Column(Name = "AmbientTemperatureStart")]
		public string AmbientTemperatureStart { get; set; }

		[Column(Name = "AmbientTemperatureFinish")]
		public string AmbientTemperatureFinish { get; set; }

		[Column(Name = "SurfaceTemperatureStart")]
		public string SurfaceTemperatureStart { get; set; }

		[Column(Name = "SurfaceTemperatureFinish")]
		public string SurfaceTemperatureFinish { get; set; }

		[Column(Name = "ResinTemperatureStart")]
		public string ResinTemperatureStart { get; set; }

		[Column(Name = "ResinTemperatureFinish")]
		public string ResinTemperatureFinish { get; set; }

		[Column(Name = "HotAntiskidTemperatureStart")]
		public string HotAntiskidTemperatureStart { get; set; }

		[Column(Name = "HotAntiskidTemperatureFinish")]
		public string HotAntiskidTemperatureFinish { get; set; }

		[Column(Name = "DewPointTemperature")]
		public string DewPointTemperature { get; set; }

		[Column(Name = "TrafficManagementSuppliedBy")]
		public string TrafficManagementSuppliedBy { get; set; }

		[Column(Name = "IsLooseChippingSigns")]
		public bool IsLooseChippingSigns { get; set; }

		[Column(Name = "RelativeHumidity")]
		public string RelativeHumidity { get; set; }

		[Column(Name = "AdhesionTest")]
		public string AdhesionTest { get; set; }

		[Column(Name = "DataUUID")]
		public Guid DataUUID { get; set; }

		[Column(Name = "DateModified")]
		public DateTime DateModified { get; set; }

		/// <summary>
		/// LINQ to SQL needs a parameterless constructor to build entities when it reads rows.
		/// </summary>
		public TDRS() { }

		/// <summary>
		/// Hands the source object to the base constructor; what that does with it is decided in
		/// TMobileAppObject.
		/// </summary>
		public TDRS(TMobileAppObject mo)
			: base(mo)
		{ }

		/// <summary>
		/// Overwrites every mapped column with the source's values, the primary key DRSPK included;
		/// each line casts mo to TDRS, so passing any other TMobileAppObject type throws
		/// InvalidCastException on the first line, before any field changes.
		/// </summary>
		public override void Copy(TMobileAppObject mo)
		{
			this.DRSPK = ((TDRS)mo).DRSPK;
			this.DRSGUID = ((TDRS)mo).DRSGUID;
			this.TSequence = ((TDRS)mo).TSequence;
			this.IsArchived = ((TDRS)mo).IsArchived;
			this.EODGUID = ((TDRS)mo).EODGUID;
			this.JobFK = ((TDRS)mo).JobFK;
			this.DRSNo = ((TDRS)mo).DRSNo;
			this.OrderNo = ((TDRS)mo).OrderNo;
			this.JobCode = ((TDRS)mo).JobCode;
			this.OperativeFK = ((TDRS)mo).OperativeFK;
			this.IsWeekendWork = ((TDRS)mo).IsWeekendWork;
			this.IsNightWork = ((TDRS)mo).IsNightWork;
			this.IsSiteInstruction = ((TDRS)mo).IsSiteInstruction;
			this.SiteInstructionNo = ((TDRS)mo).SiteInstructionNo;
			this.IsDrying = ((TDRS)mo).IsDrying;
			this.PersonInstructing = ((TDRS)mo).PersonInstructing;
			this.StartDateTime = ((TDRS)mo).StartDateTime;
			this.FinishDateTime = ((TDRS)mo).FinishDateTime;
			this.WeatherConditionFK = ((TDRS)mo).WeatherConditionFK;
			this.SurfaceConditionFK = ((TDRS)mo).SurfaceConditionFK;
			this.SurfaceTypeFK = ((TDRS)mo).SurfaceTypeFK;
			this.WeatherConditionOther = ((TDRS)mo).WeatherConditionOther;
			this.SurfaceConditionOther = ((TDRS)mo).SurfaceConditionOther;
			this.SurfaceTypeOther = ((TDRS)mo).SurfaceTypeOther;
			this.InspectorName = ((TDRS)mo).InspectorName;
			this.CustomerName = ((TDRS)mo).CustomerName;
			this.IsJobComplete = ((TDRS)mo).IsJobComplete;
			this.HoursOnSite = ((TDRS)mo).HoursOnSite;
			this.MinutesOnSite = ((TDRS)mo).MinutesOnSite;
			this.Notes = ((TDRS)mo).Notes;
			this.AmbientTemperatureStart = ((TDRS)mo).AmbientTemperatureStart;
			this.AmbientTemperatureFinish = ((TDRS)mo).AmbientTemperatureFinish;
			this.SurfaceTemperatureStart = ((TDRS)mo).SurfaceTemperatureStart;
			this.SurfaceTemperatureFinish = ((TDRS)mo).SurfaceTemperatureFinish;
			this.ResinTemperatureStart = ((TDRS)mo).ResinTemperatureStart;
			this.ResinTemperatureFinish = ((TDRS)mo).ResinTemperatureFinish;
			this.HotAntiskidTemperatureStart = ((TDRS)mo).HotAntiskidTemperatureStart;
			this.HotAntiskidTemperatureFinish = ((TDRS)mo).HotAntiskidTemperatureFinish;
			this.DewPointTemperature = ((TDRS)mo).DewPointTemperature;
			this.TrafficManagementSuppliedBy = ((TDRS)mo).TrafficManagementSuppliedBy;
			this.IsLooseChippingSigns = ((TDRS)mo).IsLooseChippingSigns;
			this.RelativeHumidity = ((TDRS)mo).RelativeHumidity;
			this.AdhesionTest = ((TDRS)mo).AdhesionTest;
			this.DataUUID = ((TDRS)mo).DataUUID;
			this.DateModified = ((TDRS)mo).DateModified;
		}
		/// <summary>
		/// Resets to fixed defaults: keys and counts to 0, Guids to Guid.Empty, dates to
		/// DateTime.MinValue, the three nullable lookups to null and every string to "" rather than
		/// null.
		/// </summary>
		public override void Clear()
		{
			this.DRSPK = 0;
			this.EODGUID = Guid.Empty;
			this.TSequence = 0;
			this.IsArchived = false;
			this.DRSGUID = Guid.Empty;
			this.JobFK = 0;
			this.DRSNo = "";
			this.OrderNo = "";
			this.JobCode = "";
			this.OperativeFK = 0;
			this.IsWeekendWork = false;
			this.IsNightWork = false;
			this.IsSiteInstruction = false;
			this.SiteInstructionNo = "";
			this.IsDrying = false;
			this.PersonInstructing = "";
			this.StartDateTime = DateTime.MinValue;
			this.FinishDateTime = DateTime.MinValue;
			this.WeatherConditionFK = null;
			this.SurfaceConditionFK = null;
			this.SurfaceTypeFK = null;
			this.WeatherConditionOther = "";
			this.SurfaceConditionOther = "";
			this.SurfaceTypeOther = "";
			this.InspectorName = "";
			this.CustomerName = "";
			this.IsJobComplete = false;
			this.HoursOnSite = 0;
			this.MinutesOnSite = 0;
			this.Notes = "";
			this.AmbientTemperatureStart = "";
			this.AmbientTemperatureFinish = "";
			this.SurfaceTemperatureStart = "";
			this.SurfaceTemperatureFinish = "";
			this.ResinTemperatureStart = "";
			this.ResinTemperatureFinish = "";
			this.HotAntiskidTemperatureStart = "";
			this.HotAntiskidTemperatureFinish = "";
			this.DewPointTemperature = "";
			this.TrafficManagementSuppliedBy = "";
			this.IsLooseChippingSigns = false;
			this.RelativeHumidity = "";
			this.AdhesionTest = "";
			this.DataUUID = Guid.Empty;
			this.DateModified = DateTime.MinValue;
		}
	}

	/// <summary>
	/// Entity for one tblDRSNumber row, pairing a DRSNo with a DRSGUID, a device string and a
	/// 64-bit sequence number.
	/// </summary>
	[Table(Name = "tblDRSNumber")]
	internal class TDRSNumber : TMobileAppObject
	{
		[Column(IsPrimaryKey = true, Name = "DRSNumberPK", IsDbGenerated = true)]
		public int DRSNumberPK { get; set; }
		[Column(Name = "DRSNo")]
        public string DRSNo {get; set;}
		[Column(Name = "DRSGUID")]
		public Guid DRSGUID { get; set; }
		[Column(Name = "DeviceID")]
		public string DeviceID { get; set; }
		[Column(Name = "IsArchived")]
		public bool IsArchived { get; set; }
		/// <summary>
		/// Int64 here, unlike the int TSequence on TDRS, so the column must be a 64-bit integer
		/// type for the mapping to load.
		/// </summary>
		[Column(Name = "SequenceNumber")]
		public Int64 SequenceNumber { get; set; }
		[Column(Name = "DateModified")]
		public DateTime DateModified { get; set; }
		/// <summary>
		/// Filled by the database on insert and read back by LINQ to SQL; it is not marked
		/// IsVersion, so this mapping does not use it for the update check.
		/// </summary>
		[Column(Name = "TStamp", IsDbGenerated = true)]
		public byte[] TStamp { get; set; }

		public TDRSNumber() { }

		public TDRSNumber(TMobileAppObject mo)
			: base(mo)
		{ }

		/// <summary>
		/// Copies all columns except TStamp, so after Copy this instance keeps its own TStamp
		/// value.
		/// </summary>
		public override void Copy(TMobileAppObject mo)
		{
			this.DRSNumberPK = ((TDRSNumber)mo).DRSNumberPK;
			this.DRSNo = ((TDRSNumber)mo).DRSNo;
			this.DRSGUID = ((TDRSNumber)mo).DRSGUID;
			this.DeviceID = ((TDRSNumber)mo).DeviceID;
			this.IsArchived = ((TDRSNumber)mo).IsArchived;
			this.SequenceNumber = ((TDRSNumber)mo).SequenceNumber;
			this.DateModified = ((TDRSNumber)mo).DateModified;
		}
		/// <summary>
		/// Unlike TDRS.Clear, strings are reset to null here, not "", and TStamp is also cleared.
		/// </summary>
		public override void Clear()
		{
			this.DRSNumberPK = 0;
			this.DRSNo = null;
			this.DRSGUID = Guid.Empty;
			this.DeviceID = null;
			this.IsArchived = false;
			this.SequenceNumber = 0;
			this.DateModified = DateTime.MinValue;
			this.TStamp = null;
		}
	}
}
