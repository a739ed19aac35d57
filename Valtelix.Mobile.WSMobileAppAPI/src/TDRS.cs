/*
 * Maps one row of tblDRS to an object through LINQ to SQL attributes, so a DataContext can query,
 * insert and update it as a TDRS. Each mapped column is a plain auto-property with no validation,
 * so whatever value a caller sets is what gets stored. Copy overwrites every mapped property from
 * another TDRS, and Clear resets every mapped property to a fixed empty value, which lets one
 * instance be refilled or reused. Both override members of TMobileAppObject, so code holding only
 * the base type can copy or reset a record without knowing its concrete class.
 */
namespace Valtelix.Mobile.WSMobileAppAPI
{
    using System;
    using System.Data.SqlTypes;
    using System.Net.NetworkInformation;
    using System.Data.Linq;
    using System.Linq.Expressions;
    using System.Data.Linq.Mapping;

	/// <summary>
	/// The Table attribute binds the class to tblDRS, and each property below carries a Column
	/// attribute naming its column; only attributed properties take part in LINQ to SQL reads and
	/// writes.
	/// </summary>
	[Table(Name = "tblDRS")]
	internal class TDRS : TMobileAppObject
	{
		#region "Table fields"
		/// <summary>
		/// IsDbGenerated tells LINQ to SQL that the database assigns DRSPK, so it is left out of
		/// the INSERT and read back into the object after SubmitChanges; a value set here before an
		/// insert is not sent.
		/// </summary>
		[Column(IsPrimaryKey = true, Name = "DRSPK", IsDbGenerated = true)]
		public Int32 DRSPK { get; set; }
		/// <summary>
		/// DRSGUID, like EODGUID and DataUUID, is an ordinary Guid column rather than a generated
		/// one, so the caller has to assign it; Clear puts it back to Guid.Empty.
		/// </summary>
		[Column(Name = "DRSGUID")]
		public Guid DRSGUID { get; set; }
		[Column(Name = "TSequence")]
		public Int32 TSequence { get; set; }
		[Column(Name = "IsArchived")]
		public Boolean IsArchived { get; set; }
		[Column(Name = "EODGUID")]
		public Guid EODGUID { get; set; }
		[Column(Name = "JobFK")]
		public Int32 JobFK { get; set; }
		[Column(Name = "DRSNo")]
		public String DRSNo { get; set; }
		[Column(Name = "OrderNo")]
		public String OrderNo { get; set; }
		[Column(Name = "JobCode")]
		public String JobCode { get; set; }
		[Column(Name = "OperativeFK")]
		public Int32 OperativeFK { get; set; }
		[Column(Name = "IsWeekendWork")]
		public Boolean IsWeekendWork { get; set; }
		[Column(Name = "IsNightWork")]
		public Boolean IsNightWork { get; set; }
		[Column(Name = "IsSiteInstruction")]
		public Boolean IsSiteInstruction { get; set; }
		[Column(Name = "SiteInstructionNo")]
		public String SiteInstructionNo { get; set; }
		[Column(Name = "IsDrying")]
		public Boolean IsDrying { get; set; }
		[Column(Name = "PersonInstructing")]
		public String PersonInstructing { get; set; }
		[Column(Name = "StartDateTime")]
		public DateTime StartDateTime { get; set; }
		[Column(Name = "FinishDateTime")]
		public DateTime FinishDateTime { get; set; }
		/// <summary>
		/// These three keys are Int32? so the column can hold NULL; Clear sets them to null rather
		/// than 0.
		/// </summary>
		[Column(Name = "WeatherConditionFK")]
		public Int32? WeatherConditionFK { get; set; }
		[Column(Name = "SurfaceConditionFK")]
		public Int32? SurfaceConditionFK { get; set; }
		[Column(Name = "SurfaceTypeFK")]
		public Int32? SurfaceTypeFK { get; set; }
		[Column(Name = "WeatherConditionOther")]
		public String WeatherConditionOther { get; set; }
		[Column(Name = "SurfaceConditionOther")]
		public String SurfaceConditionOther { get; set; }
		[Column(Name = "SurfaceTypeOther")]
		public String SurfaceTypeOther { get; set; }
		[Column(Name = "InspectorName")]
		public String InspectorName { get; set; }
		[Column(Name = "CustomerName")]
		public String CustomerName { get; set; }
		[Column(Name = "IsJobComplete")]
		public Boolean IsJobComplete { get; set; }
		[Column(Name = "HoursOnSite")]
		public Int32 HoursOnSite { get; set; }
		[Column(Name = "MinutesOnSite")]
		public Int32 MinutesOnSite { get; set; }
		[Column(Name = "Notes")]
		public String Notes { get; set; }
		/// <summary>
		/// The temperature, humidity and adhesion readings are kept as strings, so this class
		/// neither parses nor range-checks them and the text supplied is stored as it stands.
		/// </summary>
		[Column(Name = "AmbientTemperatureStart")]
		public String AmbientTemperatureStart { get; set; }
		[Column(Name = "AmbientTemperatureFinish")]
		public String AmbientTemperatureFinish { get; set; }
		[Column(Name = "SurfaceTemperatureStart")]
		public String SurfaceTemperatureStart { get; set; }
		[Column(Name = "SurfaceTemperatureFinish")]
		public String SurfaceTemperatureFinish { get; set; }
		[Column(Name = "ResinTemperatureStart")]
		public String ResinTemperatureStart { get; set; }
		[Column(Name = "ResinTemperatureFinish")]
		public String ResinTemperatureFinish { get; set; }
		[Column(Name = "HotAntiskidTemperatureStart")]
		public String HotAntiskidTemperatureStart { get; set; }
		[Column(Name = "HotAntiskidTemperatureFinish")]
		public String HotAntiskidTemperatureFinish { get; set; }
		[Column(Name = "DewPointTemperature")]
		public String DewPointTemperature { get; set; }
		[Column(Name = "TrafficManagementSuppliedBy")]
		public String TrafficManagementSuppliedBy { get; set; }
		[Column(Name = "IsLooseChippingSigns")]
		public Boolean IsLooseChippingSigns { get; set; }
		[Column(Name = "RelativeHumidity")]
		public String RelativeHumidity { get; set; }
		[Column(Name = "AdhesionTest")]
		public String AdhesionTest { get; set; }
		[Column(Name = "DataUUID")]
		public Guid DataUUID { get; set; }
		[Column(Name = "DateModified")]
		public DateTime DateModified { get; set; }
		#endregion

		/// <summary>
		/// Sets nothing, so properties start at their CLR defaults (null strings, zero numbers,
		/// false flags, Guid.Empty, DateTime.MinValue), unlike Clear, which gives every string a
		/// non-null empty value.
		/// </summary>
		public TDRS() {
		}

		/// <summary>
		/// Copy constructor (casting version).
		/// </summary>
		/// <param name="mo">Source object</param>
		public TDRS(TMobileAppObject mo) : base(mo) {
		}

		/// <summary>
		/// Common copy (generic version).
		/// </summary>
		/// <param name="mo">Source object</param>
		public override void Copy(TMobileAppObject mo) {
			// Every line casts mo with as; if mo is null or not a TDRS the cast yields null and
			// this first read throws NullReferenceException before any property has changed. All
			// 45 mapped properties are copied, including the primary key DRSPK, so the target
			// takes on the source's row identity.
			this.DRSPK = (mo as TDRS).DRSPK;
			this.DRSGUID = (mo as TDRS).DRSGUID;
			this.TSequence = (mo as TDRS).TSequence;
			this.IsArchived = (mo as TDRS).IsArchived;
			this.EODGUID = (mo as TDRS).EODGUID;
			this.JobFK = (mo as TDRS).JobFK;
			this.DRSNo = (mo as TDRS).DRSNo;
			this.OrderNo = (mo as TDRS).OrderNo;
			this.JobCode = (mo as TDRS).JobCode;
			this.OperativeFK = (mo as TDRS).OperativeFK;
			this.IsWeekendWork = (mo as TDRS).IsWeekendWork;
			this.IsNightWork = (mo as TDRS).IsNightWork;
			this.IsSiteInstruction = (mo as TDRS).IsSiteInstruction;
			this.SiteInstructionNo = (mo as TDRS).SiteInstructionNo;
			this.IsDrying = (mo as TDRS).IsDrying;
			this.PersonInstructing = (mo as TDRS).PersonInstructing;
			this.StartDateTime = (mo as TDRS).StartDateTime;
			this.FinishDateTime = (mo as TDRS).FinishDateTime;
			this.WeatherConditionFK = (mo as TDRS).WeatherConditionFK;
			this.SurfaceConditionFK = (mo as TDRS).SurfaceConditionFK;
			this.SurfaceTypeFK = (mo as TDRS).SurfaceTypeFK;
			this.WeatherConditionOther = (mo as TDRS).WeatherConditionOther;
			this.SurfaceConditionOther = (mo as TDRS).SurfaceConditionOther;
			this.SurfaceTypeOther = (mo as TDRS).SurfaceTypeOther;
			this.InspectorName = (mo as TDRS).InspectorName;
			this.CustomerName = (mo as TDRS).CustomerName;
			this.IsJobComplete = (mo as TDRS).IsJobComplete;
			this.HoursOnSite = (mo as TDRS).HoursOnSite;
			this.MinutesOnSite = (mo as TDRS).MinutesOnSite;
			this.Notes = (mo as TDRS).Notes;
			this.AmbientTemperatureStart = (mo as TDRS).AmbientTemperatureStart;
			this.AmbientTemperatureFinish = (mo as TDRS).AmbientTemperatureFinish;
			this.SurfaceTemperatureStart = (mo as TDRS).SurfaceTemperatureStart;
			this.SurfaceTemperatureFinish = (mo as TDRS).SurfaceTemperatureFinish;
			this.ResinTemperatureStart = (mo as TDRS).ResinTemperatureStart;
			this.ResinTemperatureFinish = (mo as TDRS).ResinTemperatureFinish;
			this.HotAntiskidTemperatureStart = (mo as TDRS).HotAntiskidTemperatureStart;
			this.HotAntiskidTemperatureFinish = (mo as TDRS).HotAntiskidTemperatureFinish;
			this.DewPointTemperature = (mo as TDRS).DewPointTemperature;
			this.TrafficManagementSuppliedBy = (mo as TDRS).TrafficManagementSuppliedBy;
			this.IsLooseChippingSigns = (mo as TDRS).IsLooseChippingSigns;
			this.RelativeHumidity = (mo as TDRS).RelativeHumidity;
			this.AdhesionTest = (mo as TDRS).AdhesionTest;
			this.DataUUID = (mo as TDRS).DataUUID;
			this.DateModified = (mo as TDRS).DateModified;
		}

		/// <summary>
		/// Resets each of the 45 mapped properties: numbers to 0, flags to false, strings to an
		/// empty string, GUIDs to Guid.Empty, dates to DateTime.MinValue and the three nullable
		/// keys to null. Because DRSPK returns to 0, a cleared object no longer carries its row
		/// key.
		/// </summary>
		public override void Clear() {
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
	} // TDRS

}  // Namespace
