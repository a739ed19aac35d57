/*
 * Wraps one daily report row (TDRS) in a DRS object that the mobile API loads, saves, lists and
 * removes through a LINQ to SQL Database context, and maps the tblEndOfDay table as TEndOfDay.
 * Scalar properties read and write straight through to the tDRS row, while the related Job,
 * Operative and condition objects live in separate fields and become foreign keys only when Save
 * runs. Load rebuilds those objects and the six side-object lists from the database, and Save
 * writes the parent row first and then stamps each side object with the parent key before saving
 * it. Remove deletes the loaded DataInfos and side objects before the parent row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using System.Data.Common;

namespace Valtelix.Mobile.WSMobileAppAPI
{
	/// <summary>
	/// A DRS is edited in memory and sent to the database only through Save, which inserts when
	/// Token is zero or below and updates otherwise.
	/// </summary>
	public class DRS : MobileAppObject
	{
        #region TMobileAppObject related code

        /// <summary>
        /// Backing row for every pass-through property; Load replaces it with the row read from the
        /// database, so values set before a Load are lost.
        /// </summary>
        private TDRS tDRS = new TDRS();
		/// <summary>
		/// Related objects are kept as wrappers rather than keys; Save turns each into its foreign
		/// key column, using 0 or null when the object is missing.
		/// </summary>
		private Job _Job = null;
		private Operative _Operative = null;
		private WeatherCondition _WeatherCondition = null;
		private SurfaceCondition _SurfaceCondition = null;
		private SurfaceType _SurfaceType = null;

		//These can't be directly added to TMobileAppObject until TDataInfo has been constructed, so save as underlying guid in TMobileAppObject
		private IList<DataInfo> _DataInfos = new List<DataInfo>();

		//Side objects
		private IList<DRSLocation> _DRSLocations = new List<DRSLocation>();
		private IList<DRSMaterial> _DRSMaterials = new List<DRSMaterial>();
		private IList<DRSOperative> _DRSOperatives = new List<DRSOperative>();
		private IList<DRSPlant> _DRSPlants = new List<DRSPlant>();
		private IList<DRSVehicle> _DRSVehicles = new List<DRSVehicle>();
		private IList<DRSWaitingTime> _DRSWaitingTimes = new List<DRSWaitingTime>();

		/// <summary>
		/// Marks DRS data as flowing from the mobile side to the client.
		/// </summary>
		internal override void SetDirection()
		{
			mobileAppDirection = EMobileAppDirection.MobileToClient;
		}

		/// <summary>
		/// Token is the row's primary key; a value of zero or below means the report has not been
		/// inserted yet, and Save uses that to choose between insert and update.
		/// </summary>
		public int Token
		{
			get { return tDRS.DRSPK; }
			set { tDRS.DRSPK = value; }
		}
		public int TSequence
		{
			get { return tDRS.TSequence; }
			set { tDRS.TSequence = value; }
		}
		public bool IsArchived
		{
			get { return tDRS.IsArchived; }
			set { tDRS.IsArchived = value; }
		}
		/// <summary>
		/// DRSGUID is stored as a Guid on the row and exposed as a string through FromGuid and
		/// ToGuid; the load-by-guid path matches it together with TSequence.
		/// </summary>
		public string DRSGUID
		{
			get { return FromGuid(tDRS.DRSGUID); }
			set { tDRS.DRSGUID = ToGuid(value); }
		}
		public string EODGUID
		{
			get { return FromGuid(tDRS.EODGUID); }
			set { tDRS.EODGUID = ToGuid(value); }
		}
		public string DRSNo
		{
			get { return tDRS.DRSNo; }
			set { tDRS.DRSNo = value; }
		}
		/// <summary>
		/// Setting Job changes only the field; the JobFK column on the row is written from
		/// Job.Token on the next Save, and a null Job saves as 0.
		/// </summary>
		public Job Job
		{
			get { return _Job; }
			set { _Job = value; }
		}
		public string OrderNo
		{
			get { return tDRS.OrderNo; }
			set { tDRS.OrderNo = value; }
		}
		public string JobCode
		{
			get { return tDRS.JobCode; }
			set { tDRS.JobCode = value; }
		}
		public Operative Operative
		{
			get { return _Operative; }
			set { _Operative = value; }
		}
		public bool IsWeekendWork
		{
			get { return tDRS.IsWeekendWork; }
			set { tDRS.IsWeekendWork = value; }
		}
		public bool IsNightWork
		{
			get { return tDRS.IsNightWork; }
			set { tDRS.IsNightWork = value; }
		}
		public bool IsSiteInstruction
		{
			get { return tDRS.IsSiteInstruction; }
			set { tDRS.IsSiteInstruction = value; }
		}
		public string SiteInstructionNo
		{
			get { return tDRS.SiteInstructionNo; }
			set { tDRS.SiteInstructionNo = value; }
		}
		public bool IsDrying
		{
			get { return tDRS.IsDrying; }
			set { tDRS.IsDrying = value; }
		}
		public string PersonInstructing
		{
			get { return tDRS.PersonInstructing; }
			set { tDRS.PersonInstructing = value; }
		}
		public DateTime StartDateTime
		{
			get { return tDRS.StartDateTime; }
			set { tDRS.StartDateTime = value; }
		}
		public DateTime FinishDateTime
		{
			get { return tDRS.FinishDateTime; }
			set { tDRS.FinishDateTime = value; }
		}
		public WeatherCondition WeatherCondition
		{
			get { return _WeatherCondition; }
			set { _WeatherCondition = value; }
		}
		public SurfaceCondition SurfaceCondition
		{
			get { return _SurfaceCondition; }
			set { _SurfaceCondition = value; }
		}
		public SurfaceType SurfaceType
		{
			get { return _SurfaceType; }
			set { _SurfaceType = value; }
		}
		public string WeatherConditionOther
		{
			get { return tDRS.WeatherConditionOther; }
			set { tDRS.WeatherConditionOther = value; }
		}
		public string SurfaceConditionOther
		{
			get { return tDRS.SurfaceConditionOther; }
			set { tDRS.SurfaceConditionOther = value; }
		}
		public string SurfaceTypeOther
		{
			get { return tDRS.SurfaceTypeOther; }
			set { tDRS.SurfaceTypeOther = value; }
		}
		public string InspectorName
		{
			get { return tDRS.InspectorName; }
			set { tDRS.InspectorName = value; }
		}
		public string CustomerName
		{
			get { return tDRS.CustomerName; }
			set { tDRS.CustomerName = value; }
		}
		public bool IsJobComplete
		{
			get { return tDRS.IsJobComplete; }
			set { tDRS.IsJobComplete = value; }
		}
		public int HoursOnSite
		{
			get { return tDRS.HoursOnSite; }
			set { tDRS.HoursOnSite = value; }
		}
		public int MinutesOnSite
		{
			get { return tDRS.MinutesOnSite; }
			set { tDRS.MinutesOnSite = value; }
		}
		public string Notes
		{
			get { return tDRS.Notes; }
			set { tDRS.Notes = value; }
		}
		public string AmbientTemperatureStart
		{
			get { return tDRS.AmbientTemperatureStart; }
			set { tDRS.AmbientTemperatureStart = value; }
		}
		public string AmbientTemperatureFinish
		{
			get { return tDRS.AmbientTemperatureFinish; }
			set { tDRS.AmbientTemperatureFinish = value; }
		}
		public string SurfaceTemperatureStart
		{
			get { return tDRS.SurfaceTemperatureStart; }
			set { tDRS.SurfaceTemperatureStart = value; }
		}
		public string SurfaceTemperatureFinish
		{
			get { return tDRS.SurfaceTemperatureFinish; }
			set { tDRS.SurfaceTemperatureFinish = value; }
		}
		public string ResinTemperatureStart
		{
			get { return tDRS.ResinTemperatureStart; }
			set { tDRS.ResinTemperatureStart = value; }
		}
		public string ResinTemperatureFinish
		{
			get { return tDRS.ResinTemperatureFinish; }
			set { tDRS.ResinTemperatureFinish = value; }
		}
		public string HotAntiskidTemperatureStart
		{
			get { return tDRS.HotAntiskidTemperatureStart; }
			set { tDRS.HotAntiskidTemperatureStart = value; }
		}
		public string HotAntiskidTemperatureFinish
		{
			get { return tDRS.HotAntiskidTemperatureFinish; }
			set { tDRS.HotAntiskidTemperatureFinish = value; }
		}
		public string DewPointTemperature
		{
			get { return tDRS.DewPointTemperature; }
			set { tDRS.DewPointTemperature = value; }
		}
		public string TrafficManagementSuppliedBy
		{
			get { return tDRS.TrafficManagementSuppliedBy; }
			set { tDRS.TrafficManagementSuppliedBy = value; }
		}
		public bool IsLooseChippingSigns
		{
			get { return tDRS.IsLooseChippingSigns; }
			set { tDRS.IsLooseChippingSigns = value; }
		}
		public string RelativeHumidity
		{
			get { return tDRS.RelativeHumidity; }
			set { tDRS.RelativeHumidity = value; }
		}
		public string AdhesionTest
		{
			get { return tDRS.AdhesionTest; }
			set { tDRS.AdhesionTest = value; }
		}
		/// <summary>
		/// DataUUID is the key that DataInfo rows are matched on in Load, not DRSPK, so reports
		/// sharing a DataUUID share the same DataInfos.
		/// </summary>
		public string DataUUID 
		{ 
			get { return FromGuid(tDRS.DataUUID); }
			set { tDRS.DataUUID = ToGuid(value); }
		}
		/// <summary>
		/// Read-only here; Save stamps DateModified with DateTime.Now on the row it writes, and the
		/// date-based GetList and GetListForDeletion filter on it.
		/// </summary>
		public DateTime DateModified 
		{ 
			get { return tDRS.DateModified; } 
		}
		/// <summary>
		/// Filled only by Load, with no setter; Save does not write these entries, but Remove
		/// deletes each one.
		/// </summary>
		public IList<DataInfo> DataInfos 
		{
			get { return _DataInfos; }
		}

		//Side objects
		public IList<DRSLocation> DRSLocations
		{
			get { return _DRSLocations; }
			set { _DRSLocations = value; }
		}
		public IList<DRSMaterial> DRSMaterials
		{
			get { return _DRSMaterials; }
			set { _DRSMaterials = value; }
		}
		public IList<DRSOperative> DRSOperatives
		{
			get { return _DRSOperatives; }
			set { _DRSOperatives = value; }
		}
		public IList<DRSPlant> DRSPlants
		{
			get { return _DRSPlants; }
			set { _DRSPlants = value; }
		}
		public IList<DRSVehicle> DRSVehicles
		{
			get { return _DRSVehicles; }
			set { _DRSVehicles = value; }
		}
		public IList<DRSWaitingTime> DRSWaitingTimes
		{
			get { return _DRSWaitingTimes; }
			set { _DRSWaitingTimes = value; }
		}

        #endregion

        #region constructors
        /// <summary>
        /// The constructors pass their arguments to MobileAppObject; the Database overloads are
        /// internal and are used by the list queries below to wrap rows they have just read.
        /// </summary>
        public DRS() : base()
        {
        }

        public DRS(int token) : base(token)
        {
        }
        public DRS(int token, DatabaseManager dbm) : base(token, dbm)
        {
        }
        internal DRS(Database db, TDRS tmao) : base(db, tmao)
        {
        }
        internal DRS(Database db, int token) : base(db, token)
        {
        }
		public DRS(Guid tGuid, int tSequence) : base(tGuid, tSequence)
        {
        }
		public DRS(Guid tGuid, int tSequence, DatabaseManager dbm) : base(tGuid, tSequence, dbm)
		{
		}
		#endregion

		/// <summary>
		/// For Token 12 and TSequence 3, this gives "12 - " followed by the DRSGUID string, then
		/// "/3".
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0} - {1}/{2}", Token, DRSGUID, TSequence);
		}

		#region TMobileAppObject abstract methods

		/// <summary>
		/// Adopts tmao as the backing row and rebuilds every related object and side list from it,
		/// so the same DRS instance can be reloaded without keeping any earlier state.
		/// </summary>
		internal override void Load(Database db, TMobileAppObject tmao)
		{
			tDRS = (TDRS)tmao;
			// The related objects are cleared first so that a key of zero or null on the new row
			// leaves them null rather than holding objects from a previous load.
			_Job = null;
			_Operative = null;
			_WeatherCondition = null;
			_SurfaceCondition = null;
			_SurfaceType = null;
			
			// JobFK and OperativeFK are plain ints, where 0 or below means no link; the three
			// condition keys below are nullable, so both null and zero or below mean no link.
			if (tDRS.JobFK > 0)
			{
				_Job = new Job(db, tDRS.JobFK);
			}
			if (tDRS.OperativeFK > 0)
			{
				_Operative = new Operative(db, tDRS.OperativeFK);
			}
			if (tDRS.WeatherConditionFK != null && tDRS.WeatherConditionFK > 0)
			{
				_WeatherCondition = new WeatherCondition(db, tDRS.WeatherConditionFK.Value);
			}
			if (tDRS.SurfaceConditionFK != null && tDRS.SurfaceConditionFK > 0)
			{
				_SurfaceCondition = new SurfaceCondition(db, tDRS.SurfaceConditionFK.Value);
			}
			if (tDRS.SurfaceTypeFK != null && tDRS.SurfaceTypeFK > 0)
			{
				_SurfaceType = new SurfaceType(db, tDRS.SurfaceTypeFK.Value);
			}

			#region DataInfos
			// Data infos are matched on the report's DataUUID, not on its primary key; every row
			// that shares that UUID is loaded, and none when it is empty.
			_DataInfos = new List<DataInfo>();
			IQueryable<TDataInfo> res_DataInfos = null;
			if (tDRS.DataUUID != Guid.Empty)
				res_DataInfos = from ttable in db.DataInfoTable
							  where ttable.UUID == tDRS.DataUUID
							  select ttable;
			if (res_DataInfos != null)
			{
				foreach(TDataInfo ttable in res_DataInfos)
				{
					_DataInfos.Add(new DataInfo(db, ttable));
				}
			}
			#endregion
	
			//Load side objects
			#region DRSLocation
			_DRSLocations = new List<DRSLocation>();
			// Each side table is queried by DRSFK equal to this report's DRSPK. On a row that has
			// not been inserted, DRSPK is 0, so only child rows with a DRSFK of 0 would match.
			IQueryable<TDRSLocation> resDRSLocations = null;
			resDRSLocations = from ttable in db.DRSLocationTable
							 where ttable.DRSFK == tDRS.DRSPK
							 select ttable;

			if (resDRSLocations != null)
			{
				foreach(TDRSLocation ttable in resDRSLocations)
				{
					_DRSLocations.Add(new DRSLocation(db, ttable));
				}
			}
			#endregion
			#region DRSMaterial
			_DRSMaterials = new List<DRSMaterial>();
			IQueryable<TDRSMaterial> resDRSMaterials = null;
			resDRSMaterials = from ttable in db.DRSMaterialTable
							 where ttable.DRSFK == tDRS.DRSPK
							 select ttable;

			if (resDRSMaterials != null)
			{
				foreach(TDRSMaterial ttable in resDRSMaterials)
				{
					_DRSMaterials.Add(new DRSMaterial(db, ttable));
				}
			}
			#endregion
			#region DRSOperative
			_DRSOperatives = new List<DRSOperative>();
			IQueryable<TDRSOperative> resDRSOperatives = null;
			resDRSOperatives = from ttable in db.DRSOperativeTable
							 where ttable.DRSFK == tDRS.DRSPK
							 select ttable;

			if (resDRSOperatives != null)
			{
				foreach(TDRSOperative ttable in resDRSOperatives)
				{
					_DRSOperatives.Add(new DRSOperative(db, ttable));
				}
			}
			#endregion
			#region DRSPlant
			_DRSPlants = new List<DRSPlant>();
			IQueryable<TDRSPlant> resDRSPlants = null;
			resDRSPlants = from ttable in db.DRSPlantTable
							 where ttable.DRSFK == tDRS.DRSPK
							 select ttable;

			if (resDRSPlants != null)
			{
				foreach(TDRSPlant ttable in resDRSPlants)
				{
					_DRSPlants.Add(new DRSPlant(db, ttable));
				}
			}
			#endregion
			#region DRSVehicle
			_DRSVehicles = new List<DRSVehicle>();
			IQueryable<TDRSVehicle> resDRSVehicles = null;
			resDRSVehicles = from ttable in db.DRSVehicleTable
							 where ttable.DRSFK == tDRS.DRSPK
							 select ttable;

			if (resDRSVehicles != null)
			{
				foreach(TDRSVehicle ttable in resDRSVehicles)
				{
					_DRSVehicles.Add(new DRSVehicle(db, ttable));
				}
			}
			#endregion
			#region DRSWaitingTime
			_DRSWaitingTimes = new List<DRSWaitingTime>();
			IQueryable<TDRSWaitingTime> resDRSWaitingTimes = null;
			resDRSWaitingTimes = from ttable in db.DRSWaitingTimeTable
							 where ttable.DRSFK == tDRS.DRSPK
							 select ttable;

			if (resDRSWaitingTimes != null)
			{
				foreach(TDRSWaitingTime ttable in resDRSWaitingTimes)
				{
					_DRSWaitingTimes.Add(new DRSWaitingTime(db, ttable));
				}
			}
			#endregion
		}

		/// <summary>
		/// Looks the report up by primary key. If no row matches, nothing is loaded and the object
		/// keeps its current state.
		/// </summary>
		internal override void Load(Database db, int token)
		{
			IQueryable<TDRS> searchRes = null;

			searchRes = from ttable in db.DRSTable
					   where ttable.DRSPK == token
					   select ttable;

			if (searchRes != null)
			{
				// Each matching row is passed to Load(db, row), so the last row enumerated is the
				// one left loaded.
				foreach (TDRS ttable in searchRes)
				{
					Load(db, ttable);
				}
			}
		}

		/// <summary>
		/// Looks a report up by DRSGUID and TSequence together. If none match, the object is
		/// unchanged; if several match, each is loaded in turn and the last one wins.
		/// </summary>
		internal override void Load(Database db, Guid tGuid, int tSequence)
		{
			IQueryable<TDRS> searchRes = null;

			searchRes = from ttable in db.DRSTable
					   where (ttable.DRSGUID == tGuid) && (ttable.TSequence == tSequence)
					   select ttable;

			if (searchRes != null)
			{
				foreach (TDRS ttable in searchRes)
				{
					Load(db, ttable);
				}
			}
		}

		/// <summary>
		/// Writes the parent row and then all six side lists, and returns Token, which after an
		/// insert is the new primary key.
		/// </summary>
		internal override int Save(Database db)
		{
			TDRS tSave;
			// A Token of zero or below takes the insert path; any positive Token must match an
			// existing row, or the update path throws.
			if (Token <= 0)
			{
				// The insert is made from a new TDRS built from tDRS, so InsertOnSubmit is given
				// tSave rather than tDRS itself.
				tSave = new TDRS(tDRS);
				tSave.DateModified = DateTime.Now;

				// Job and Operative become 0 when absent. Their Token is copied even when it is 0
				// or below, unlike the nullable keys below.
				tSave.JobFK = _Job != null ? _Job.Token : 0;

				tSave.OperativeFK = _Operative != null ? _Operative.Token : 0;

				// A condition object that is missing, or that has never been saved (Token 0 or
				// below), is written as a null key; for example, a WeatherCondition with Token 0
				// gives WeatherConditionFK = null.
				if (_WeatherCondition == null || _WeatherCondition.Token <= 0)
					tSave.WeatherConditionFK = null;
				else
					tSave.WeatherConditionFK = _WeatherCondition.Token;

				if (_SurfaceCondition == null || _SurfaceCondition.Token <= 0)
					tSave.SurfaceConditionFK = null;
				else
					tSave.SurfaceConditionFK = _SurfaceCondition.Token;

				if (_SurfaceType == null || _SurfaceType.Token <= 0)
					tSave.SurfaceTypeFK = null;
				else
					tSave.SurfaceTypeFK = _SurfaceType.Token;


				// The row is queued on DRSTable and submitted through WS_DRS before the side
				// objects are saved, so that tSave.DRSPK already holds the key the children are
				// stamped with.
				db.DRSTable.InsertOnSubmit(tSave);
				db.WS_DRS.SubmitChanges();

				SetListObjectsForSave(db, tSave);

				// Copying the new key back makes Token positive, so a second Save on this object
				// updates the same row instead of inserting another.
				tDRS.DRSPK = tSave.DRSPK;
			}
			else
			{
				tSave = null;
				IQueryable<TDRS> searchRes = null;

				// The update path re-reads the row by Token so that the context tracks the
				// instance it changes.
				searchRes = from ttable in db.DRSTable
						   where ttable.DRSPK == Token
						   select ttable;

				if (searchRes != null)
				{
					foreach (TDRS ttable in searchRes)
					{
						tSave = ttable;
					}
				}
	
				// A positive Token with no matching row, for example a row deleted since Load, is
				// an error here rather than a silent insert.
				if (tSave == null)
					throw new Exception("Cannot save DRS: no row matches its Token");
				if (tSave != null)
				{
					// Copy moves the wrapper's column values onto the tracked row. The key lines
					// that follow then set the related-object columns from the current wrapper
					// fields.
					tSave.Copy(tDRS);
					tSave.JobFK = _Job != null ? _Job.Token : 0;
					tSave.OperativeFK = _Operative != null ? _Operative.Token : 0;

					if (_WeatherCondition == null || _WeatherCondition.Token <= 0)
						tSave.WeatherConditionFK = null;
					else
						tSave.WeatherConditionFK = _WeatherCondition.Token;

					if (_SurfaceCondition == null || _SurfaceCondition.Token <= 0)
						tSave.SurfaceConditionFK = null;
					else
						tSave.SurfaceConditionFK = _SurfaceCondition.Token;

					if (_SurfaceType == null || _SurfaceType.Token <= 0)
						tSave.SurfaceTypeFK = null;
					else
						tSave.SurfaceTypeFK = _SurfaceType.Token;


					tSave.DateModified = DateTime.Now;

				}
				// Parent changes are submitted before the side objects, as in the insert path. If
				// a side object then throws, the parent update has already been written.
				db.WS_DRS.SubmitChanges();

				SetListObjectsForSave(db, tSave);
			}

			return Token;
		}

		/// <summary>
		/// Gives every item in the six side lists this report's DRSPK and saves it. An item with a
		/// DRSFK of 0 is new and gets adopted; an item with a DRSFK equal to this key is saved
		/// again.
		/// </summary>
		private void SetListObjectsForSave(Database db, TDRS tSave)
		{
			//Save side objects
			foreach (DRSLocation obj in _DRSLocations)
			{
				// An item that already belongs to another report is refused. For example, an item
				// with DRSFK 5 in the list of a report with DRSPK 7 throws, and items saved before
				// it in the same call stay saved.
				if (obj.DRSFK != 0 && obj.DRSFK != tSave.DRSPK)
					throw new System.Exception("object DRSLocation already has a parent object");

				obj.DRSFK = tSave.DRSPK;
				obj.Save(db);
			}

			foreach (DRSMaterial obj in _DRSMaterials)
			{
				if (obj.DRSFK != 0 && obj.DRSFK != tSave.DRSPK)
					throw new System.Exception("object DRSMaterial already has a parent object");

				obj.DRSFK = tSave.DRSPK;
				obj.Save(db);
			}

			foreach (DRSOperative obj in _DRSOperatives)
			{
				if (obj.DRSFK != 0 && obj.DRSFK != tSave.DRSPK)
					throw new System.Exception("object DRSOperative already has a parent object");

				obj.DRSFK = tSave.DRSPK;
				obj.Save(db);
			}

			foreach (DRSPlant obj in _DRSPlants)
			{
				if (obj.DRSFK != 0 && obj.DRSFK != tSave.DRSPK)
					throw new System.Exception("object DRSPlant already has a parent object");

				obj.DRSFK = tSave.DRSPK;
				obj.Save(db);
			}

			foreach (DRSVehicle obj in _DRSVehicles)
			{
				if (obj.DRSFK != 0 && obj.DRSFK != tSave.DRSPK)
					throw new System.Exception("object DRSVehicle already has a parent object");

				obj.DRSFK = tSave.DRSPK;
				obj.Save(db);
			}

			foreach (DRSWaitingTime obj in _DRSWaitingTimes)
			{
				if (obj.DRSFK != 0 && obj.DRSFK != tSave.DRSPK)
					throw new System.Exception("object DRSWaitingTime already has a parent object");

				obj.DRSFK = tSave.DRSPK;
				obj.Save(db);
			}

		}

		/// <summary>
		/// Deletes only what the in-memory lists hold, so Load must have run first or side rows in
		/// the database are left behind. Children go before the parent so that none is left
		/// pointing at a deleted report.
		/// </summary>
		internal override void Remove(Database db)
		{
			foreach (DataInfo di in _DataInfos)
				di.Remove(db);

			//Remove side objects 
			foreach (DRSLocation obj in _DRSLocations)
				obj.Remove(db);

			foreach (DRSMaterial obj in _DRSMaterials)
				obj.Remove(db);

			foreach (DRSOperative obj in _DRSOperatives)
				obj.Remove(db);

			foreach (DRSPlant obj in _DRSPlants)
				obj.Remove(db);

			foreach (DRSVehicle obj in _DRSVehicles)
				obj.Remove(db);

			foreach (DRSWaitingTime obj in _DRSWaitingTimes)
				obj.Remove(db);

			// tDRS must be the row this context loaded for DeleteOnSubmit to apply to it; the
			// submit goes through WS_DRS, as in Save.
			db.DRSTable.DeleteOnSubmit(tDRS);
			db.WS_DRS.SubmitChanges();
		}

		/// <summary>
		/// Returns archived reports whose DateModified is at or before the cutoff. The comparison
		/// is inclusive, so a report modified exactly at olderThanModifiedDate is included.
		/// </summary>
		internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
		{
			IList<MobileAppObject> ret = new List<MobileAppObject>();

			IQueryable<TDRS> searchRes = null;

			// Both conditions must hold; an unarchived report is never returned here, however old
			// it is.
			searchRes = from ttable in db.DRSTable
						where ttable.DateModified <= olderThanModifiedDate
						   && ttable.IsArchived == true
						select ttable;

			if (searchRes != null)
			{
				foreach (TDRS ttable in searchRes)
				{
					ret.Add(new DRS(db, ttable));
				}
			}

			return ret;
		}
		
		/// <summary>
		/// Returns every report not yet archived, each wrapped in a new DRS built from its row.
		/// </summary>
		internal override IList<MobileAppObject> GetList(Database db)
		{
			IList<MobileAppObject> ret = new List<MobileAppObject>();

			IQueryable<TDRS> searchRes = null;

			searchRes = from ttable in db.DRSTable
						where ttable.IsArchived == false
						select ttable;

			if (searchRes != null)
			{
				foreach (TDRS ttable in searchRes)
				{
					ret.Add(new DRS(db, ttable));
				}
			}
			
			return ret;
		}
		/// <summary>
		/// Returns unarchived reports whose key is at least sinceToken; the bound is inclusive, so
		/// with sinceToken 40 the report with key 40 is returned too.
		/// </summary>
		internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
		{
			IList<MobileAppObject> ret = new List<MobileAppObject>();

			IQueryable<TDRS> searchRes = null;

			searchRes = from ttable in db.DRSTable
						where ttable.DRSPK >= sinceToken
							&& ttable.IsArchived == false
						select ttable;

			if (searchRes != null)
			{
				foreach (TDRS ttable in searchRes)
				{
					ret.Add(new DRS(db, ttable));
				}
			}

			return ret;
		}

		/// <summary>
		/// Returns unarchived reports modified at or after sinceModifiedDate, inclusive; Save sets
		/// DateModified to DateTime.Now on each write, which brings a saved report back into this
		/// range.
		/// </summary>
		internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
		{
			IList<MobileAppObject> ret = new List<MobileAppObject>();

			IQueryable<TDRS> searchRes = null;

			searchRes = from ttable in db.DRSTable
						where ttable.DateModified >= sinceModifiedDate
							&& ttable.IsArchived == false
						select ttable;

			if (searchRes != null)
			{
				foreach (TDRS ttable in searchRes)
				{
					ret.Add(new DRS(db, ttable));
				}
			}

			return ret;
		}
		#endregion
	}

    #region TMobileAppObject table classes

    /// <summary>
    /// LINQ to SQL mapping of the tblEndOfDay table. The setters only store the value, with no
    /// change notifications.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name = "tblEndOfDay")]
    internal class TEndOfDay : TMobileAppObject
    {
        #region Table members

        /// <summary>
        /// The backing fields hold the column values. OperativeFK and TimesheetFK are non-nullable
        /// ints, so a missing link can only be stored as a number such as 0.
        /// </summary>
        private int _EndOfDayPK;

        private System.Guid _EODGUID;
        private int _TSequence;
        private bool _IsArchived;
        private System.DateTime _EODDate;
        private int _OperativeFK;
        private int _TimesheetFK;
        private string _MaterialMismatch;
        private System.DateTime _DateModified;


    /// <summary>
    /// The key is generated by the database on insert (IsDbGenerated), so a value set before insert
    /// is not what ends up stored.
    /// </summary>
    [global::System.Data.Linq.Mapping.ColumnAttribute(IsPrimaryKey = true, Name = "EndOfDayPK", IsDbGenerated = true)]
    public int EndOfDayPK
    {
			get
			{
				return this._EndOfDayPK;
			}
			set
			{
				if ((this._EndOfDayPK != value))
				{
					this._EndOfDayPK = value;
				}
			}
		}
    
    [global::System.Data.Linq.Mapping.ColumnAttribute(Name="EODGUID")]
    public System.Guid EODGUID
    {
        get
        {
            return this._EODGUID;
        }
        set
        {
            if ((this._EODGUID != value))
            {
                this._EODGUID = value;
            }
        }
    }
    
    [global::System.Data.Linq.Mapping.ColumnAttribute(Name="TSequence")]
    public int TSequence
    {
        get
        {
            return this._TSequence;
        }
        set
        {
            if ((this._TSequence != value))
            {
                this._TSequence = value;
            }
        }
    }
    
    [global::System.Data.Linq.Mapping.ColumnAttribute(Name="IsArchived")]
    public bool IsArchived
    {
        get
        {
            return this._IsArchived;
        }
        set
        {
            if ((this._IsArchived != value))
            {
                this._IsArchived = value;
            }
        }
    }
    
    [global::System.Data.Linq.Mapping.ColumnAttribute(Name="EODDate")]
    public System.DateTime EODDate
    {
        get
        {
            return this._EODDate;
        }
        set
        {
            if ((this._EODDate != value))
            {
                this._EODDate = value;
            }
        }
    }
    
    [global::System.Data.Linq.Mapping.ColumnAttribute(Name="OperativeFK")]
    public int OperativeFK
    {
        get
        {
            return this._OperativeFK;
        }
        set
        {
            if ((this._OperativeFK != value))
            {
                this._OperativeFK = value;
            }
        }
    }
    
    [global::System.Data.Linq.Mapping.ColumnAttribute(Name="TimesheetFK")]
    public int TimesheetFK
    {
        get
        {
            return this._TimesheetFK;
        }
        set
        {
            if ((this._TimesheetFK != value))
            {
                this._TimesheetFK = value;
            }
        }
    }
    
    [global::System.Data.Linq.Mapping.ColumnAttribute(Name="MaterialMismatch")]
    public string MaterialMismatch
    {
        get
        {
            return this._MaterialMismatch;
        }
        set
        {
            if ((this._MaterialMismatch != value))
            {
                this._MaterialMismatch = value;
            }
        }
    }
    
    [global::System.Data.Linq.Mapping.ColumnAttribute(Name="DateModified")]
    public System.DateTime DateModified
    {
        get
        {
            return this._DateModified;
        }
        set
        {
            if ((this._DateModified != value))
            {
                this._DateModified = value;
            }
        }
    }
        #endregion Table members

        #region Constructors

        public TEndOfDay() :
                base()
        {
        }

        public TEndOfDay(TMobileAppObject mo) : base(mo)
        {
        }
        #endregion

        #region TMobileAppObject abstract methods

        /// <summary>
        /// Casts mo to TEndOfDay, so passing any other TMobileAppObject type throws
        /// InvalidCastException. Every column, the primary key included, is overwritten from mo.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            this.EndOfDayPK = ((TEndOfDay)mo).EndOfDayPK;
            this.EODGUID = ((TEndOfDay)mo).EODGUID;
            this.TSequence = ((TEndOfDay)mo).TSequence;
            this.IsArchived = ((TEndOfDay)mo).IsArchived;
            this.EODDate = ((TEndOfDay)mo).EODDate;
            this.OperativeFK = ((TEndOfDay)mo).OperativeFK;
            this.TimesheetFK = ((TEndOfDay)mo).TimesheetFK;
            this.MaterialMismatch = ((TEndOfDay)mo).MaterialMismatch;
            this.DateModified = ((TEndOfDay)mo).DateModified;

        }

        /// <summary>
        /// Resets every column to a default: 0, false, Guid.Empty, DateTime.MinValue, and an empty
        /// MaterialMismatch rather than null.
        /// </summary>
        public override void Clear()
        {
            this.EndOfDayPK = 0;
            this.EODGUID = System.Guid.Empty;
            this.TSequence = 0;
            this.IsArchived = false;
            this.EODDate = DateTime.MinValue;
            this.OperativeFK = 0;
            this.TimesheetFK = 0;
            this.MaterialMismatch = "";
            this.DateModified = DateTime.MinValue;

        }

        #endregion TMobileAppObject abstract methods
    }

    #endregion
}
