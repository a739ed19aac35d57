using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    ///<summary>
    ///Create a new DRS object for the API to read and write. Once data has been added to the object call .Save to add the DRS to the Valtelix Mobile Database.
    ///</summary>
    public class DRS : MobileAppObject
    {
        /// <summary>
        /// Holds the row for this report. Every scalar property reads and writes straight through
        /// it, and Load swaps it for the row fetched from the database.
        /// </summary>
        private TDRS tDRS = new TDRS();
        /// <summary>
        /// Lookup objects are kept apart from the row. Only their Token is written back to the
        /// foreign key columns when Save runs.
        /// </summary>
        private Job _Job = null;
        private Operative _Operative = null;
        private WeatherCondition _WeatherCondition = null;
        private SurfaceCondition _SurfaceCondition = null;
        private SurfaceType _SurfaceType = null;
        /// <summary>
        /// These lists start empty so a new report can be saved without any child items. Load
        /// replaces each one with a fresh list built from the database.
        /// </summary>
        private IList<DataInfo> _DataInfos = new List<DataInfo>();
        private IList<DRSLocation> _DRSLocations = new List<DRSLocation>();
        private IList<DRSMaterial> _DRSMaterials = new List<DRSMaterial>();
        private IList<DRSOperative> _DRSOperatives = new List<DRSOperative>();
        private IList<DRSPlant> _DRSPlants = new List<DRSPlant>();
        private IList<DRSVehicle> _DRSVehicles = new List<DRSVehicle>();
        private IList<DRSWaitingTime> _DRSWaitingTimes = new List<DRSWaitingTime>();

        ///<summary>
        /// Create a new DRS object
        ///</summary>
        public DRS()
            : base()
        { }
        ///<summary>
        /// Create a DRS object for a specific token
        ///</summary>
        public DRS(int token)
            : base(token)
        { }
        ///<summary>
        /// Create a DRS object for a specific token and Database Manager
        ///</summary>
        public DRS(int token, DatabaseManager dbm)
            : base(token, dbm)
        { }

        /// <summary>
        /// Used by the list methods to wrap a row that has already been fetched. No second query is
        /// needed to build the report.
        /// </summary>
        internal DRS(Database db, TDRS tmao)
            : base(db, tmao)
        { }
        internal DRS(Database db, int token)
            : base(db, token)
        { }
        ///<summary>
        /// Load a DRS for a specific GUID and sequence
        ///</summary>
        public DRS(Guid tGuid, int tSequence)
            : base(tGuid, tSequence)
        { }
        ///<summary>
        /// Load a DRS for a specific GUID and sequence using a specific Database Manager
        ///</summary>
        public DRS(Guid tGuid, int tSequence, DatabaseManager dbm)
            : base(tGuid, tSequence, dbm)
        { }

        /// <summary>
        /// Display information about the DRS in the format: "{Token} - {DRSGUID}/{DRSSequence}"
        /// </summary>
        /// <returns>A string which describes your DRS</returns>
        public override string ToString()
        {
            // Example: token 12 with sequence 3 shows as "12 - {guid}/3".
            return string.Format("{0} - {1}/{2}", Token, DRSGUID, TSequence);
        }

        /// <summary>
        /// Reports travel from the mobile device to the client side.
        /// </summary>
        internal override void SetDirection() { mobileAppDirection = EMobileAppDirection.MobileToClient; }
        /// <summary>
        /// This is the token for the DRS. In the database this is the primary key.
        /// </summary>
        public int Token { get { return tDRS.DRSPK; } set { tDRS.DRSPK = value; } }
        /// <summary>
        /// The Tsequence of the DRS.
        /// </summary>
        public int TSequence { get { return tDRS.TSequence; } set { tDRS.TSequence = value; } }
        /// <summary>
        /// Indicates whether the DRS has been archived or not.
        /// </summary>
        public bool IsArchived { get { return tDRS.IsArchived; } set { tDRS.IsArchived = value; } }
        /// <summary>
        /// the GUID of the DRS.
        /// </summary>
        public string DRSGUID { get { return FromGuid(tDRS.DRSGUID); } set { tDRS.DRSGUID = ToGuid(value); } }
        /// <summary>
        /// This could be null or empty, this value is not implemented yet (v1.0.18.0)
        /// </summary>
        public string EODGUID { get { return FromGuid(tDRS.EODGUID); } set { tDRS.EODGUID = ToGuid(value); } }
        /// <summary>
        /// This could be null or empty, this value is not implemented yet (v1.0.18.0)
        /// </summary>
        public string DRSNo { get { return tDRS.DRSNo; } set { tDRS.DRSNo = value; } }
        /// <summary>
        /// This could be null, this value is not implemented yet (v1.0.18.0)
        /// </summary>
        public Job Job { get { return _Job; } set { _Job = value; } }
        /// <summary>
        /// This is the order number. This is stored against the DRS and not the job.
        /// </summary>
        public string OrderNo { get { return tDRS.OrderNo; } set { tDRS.OrderNo = value; } }
        /// <summary>
        /// I dont think this field is used anymore, rather the OrderNo.
        /// </summary>
        public string JobCode { get { return tDRS.JobCode; } set { tDRS.JobCode = value; } }
        /// <summary>
        /// The operative who is the foreman on the DRS.
        /// </summary>
        public Operative Operative { get { return _Operative; } set { _Operative = value; } }
        /// <summary>
        /// flag which indicates if the work was done on a weekend
        /// </summary>
        public bool IsWeekendWork { get { return tDRS.IsWeekendWork; } set { tDRS.IsWeekendWork = value; } }
        /// <summary>
        /// Flag which indicates if the work was done at night
        /// </summary>
        public bool IsNightWork { get { return tDRS.IsNightWork; } set { tDRS.IsNightWork = value; } }
        /// <summary>
        /// Could be null, this value is not implemented yet (v1.0.18.0)
        /// </summary>
        public bool IsSiteInstruction { get { return tDRS.IsSiteInstruction; } set { tDRS.IsSiteInstruction = value; } }
        /// <summary>
        /// Could be null, this value is not implemented yet (v1.0.18.0)
        /// </summary>
        public string SiteInstructionNo { get { return tDRS.SiteInstructionNo; } set { tDRS.SiteInstructionNo = value; } }
        /// <summary>
        /// Flag which indicates if this work is drying.
        /// </summary>
        public bool IsDrying { get { return tDRS.IsDrying; } set { tDRS.IsDrying = value; } }
        /// <summary>
        /// Name of the person who instructed the work
        /// </summary>
        public string PersonInstructing { get { return tDRS.PersonInstructing; } set { tDRS.PersonInstructing = value; } }
        /// <summary>
        /// the date and time the DRS work started.
        /// </summary>
        public DateTime StartDateTime { get { return tDRS.StartDateTime; } set { tDRS.StartDateTime = value; } }
        /// <summary>
        /// the date and time the DRS work finished.
        /// </summary>
        public DateTime FinishDateTime { get { return tDRS.FinishDateTime; } set { tDRS.FinishDateTime = value; } }
        /// <summary>
        /// This could be null or empty, this value is not implemented yet (v1.0.18.0). 
        /// </summary>
        public WeatherCondition WeatherCondition { get { return _WeatherCondition; } set { _WeatherCondition = value; } }
        /// <summary>
        /// This could be null or empty, this value is not implemented yet (v1.0.18.0). 
        /// </summary>
        public SurfaceCondition SurfaceCondition { get { return _SurfaceCondition; } set { _SurfaceCondition = value; } }
        /// <summary>
        /// This could be null or empty, this value is not implemented yet (v1.0.18.0). 
        /// </summary>
        public SurfaceType SurfaceType { get { return _SurfaceType; } set { _SurfaceType = value; } }
        /// <summary>
        /// Free field for describing the weather condition.
        /// </summary>
        public string WeatherConditionOther { get { return tDRS.WeatherConditionOther; } set { tDRS.WeatherConditionOther = value; } }
        /// <summary>
        /// Free field for describing the surface condition.
        /// </summary>
        public string SurfaceConditionOther { get { return tDRS.SurfaceConditionOther; } set { tDRS.SurfaceConditionOther = value; } }
        /// <summary>
        /// Free field for describing the surface type.
        /// </summary>
        public string SurfaceTypeOther { get { return tDRS.SurfaceTypeOther; } set { tDRS.SurfaceTypeOther = value; } }
        /// <summary>
        /// Name of the Inspector
        /// </summary>
        public string InspectorName { get { return tDRS.InspectorName; } set { tDRS.InspectorName = value; } }
        /// <summary>
        /// Name of the customer.
        /// </summary>
        public string CustomerName { get { return tDRS.CustomerName; } set { tDRS.CustomerName = value; } }
        /// <summary>
        /// Flag which indicates if the work is complete.
        /// </summary>
        public bool IsJobComplete { get { return tDRS.IsJobComplete; } set { tDRS.IsJobComplete = value; } }
        /// <summary>
        /// The hours on site.
        /// </summary>
        public int HoursOnSite { get { return tDRS.HoursOnSite; } set { tDRS.HoursOnSite = value; } }
        /// <summary>
        /// The minutes on site.
        /// </summary>
        public int MinutesOnSite { get { return tDRS.MinutesOnSite; } set { tDRS.MinutesOnSite = value; } }
        /// <summary>
        /// Free type for notes.
        /// </summary>
        public string Notes { get { return tDRS.Notes; } set { tDRS.Notes = value; } }
        /// <summary>
        /// The ambient temperature at the start of the DRS. Currently just stored as a string. This might change in the future.
        /// </summary>
        public string AmbientTemperatureStart { get { return tDRS.AmbientTemperatureStart; } set { tDRS.AmbientTemperatureStart = value; } }
        /// <summary>
        /// The ambient temperature at the end of the DRS. Currently just stored as a string. This might change in the future.
        /// </summary>
        public string AmbientTemperatureFinish { get { return tDRS.AmbientTemperatureFinish; } set { tDRS.AmbientTemperatureFinish = value; } }
        /// <summary>
        /// The surface temperature at the start of the DRS. Currently just stored as a string. This might change in the future.
        /// </summary>
        public string SurfaceTemperatureStart { get { return tDRS.SurfaceTemperatureStart; } set { tDRS.SurfaceTemperatureStart = value; } }
        /// <summary>
        /// The surface temperature at the end of the DRS. Currently just stored as a string. This might change in the future.
        /// </summary>
        public string SurfaceTemperatureFinish { get { return tDRS.SurfaceTemperatureFinish; } set { tDRS.SurfaceTemperatureFinish = value; } }
        /// <summary>
        /// The resin temperature at the start of the DRS. Currently just stored as a string. This might change in the future.
        /// </summary>
        public string ResinTemperatureStart { get { return tDRS.ResinTemperatureStart; } set { tDRS.ResinTemperatureStart = value; } }
        /// <summary>
        /// The resin temperature at the end of the DRS. Currently just stored as a string. This might change in the future.
        /// </summary>
        public string ResinTemperatureFinish { get { return tDRS.ResinTemperatureFinish; } set { tDRS.ResinTemperatureFinish = value; } }
        /// <summary>
        /// The hot antiskid temperature at the start of the DRS. Currently just stored as a string. This might change in the future.
        /// </summary>
        public string HotAntiskidTemperatureStart { get { return tDRS.HotAntiskidTemperatureStart; } set { tDRS.HotAntiskidTemperatureStart = value; } }
        /// <summary>
        /// The hot antiskid temperature at the end of the DRS. Currently just stored as a string. This might change in the future.
        /// </summary>
        public string HotAntiskidTemperatureFinish { get { return tDRS.HotAntiskidTemperatureFinish; } set { tDRS.HotAntiskidTemperatureFinish = value; } }
        /// <summary>
        /// Held as a string like the other temperature fields, so no numeric check is made here.
        /// </summary>
        public string DewPointTemperature { get { return tDRS.DewPointTemperature; } set { tDRS.DewPointTemperature = value; } }
        /// <summary>
        /// If TM is used for this work, this field will indicate who supplied the traffic management.
        /// </summary>
        public string TrafficManagementSuppliedBy { get { return tDRS.TrafficManagementSuppliedBy; } set { tDRS.TrafficManagementSuppliedBy = value; } }
        /// <summary>
        /// Flag which indicates if chipping was loose at the end of the application.
        /// </summary>
        public bool IsLooseChippingSigns { get { return tDRS.IsLooseChippingSigns; } set { tDRS.IsLooseChippingSigns = value; } }
        /// <summary>
        /// the relative humidity
        /// </summary>
        public string RelativeHumidity { get { return tDRS.RelativeHumidity; } set { tDRS.RelativeHumidity = value; } }
        /// <summary>
        /// the adhession value in psi
        /// </summary>
        public string AdhesionTest { get { return tDRS.AdhesionTest; } set { tDRS.AdhesionTest = value; } }
        /// <summary>
        /// This is used when linking to photos for this DRS
        /// </summary>
        public string DataUUID { get { return FromGuid(tDRS.DataUUID); } set { tDRS.DataUUID = ToGuid(value); } }
        /// <summary>
        /// The date the object was modified.
        /// </summary>
        public DateTime DateModified { get { return tDRS.DateModified; } }

        /// <summary>
        /// the DataInfo object for this DRS. This is a List of DataInfo items because unknown records can be created.
        /// DataInfo is the details of a picture which have been taken and shows linking and bits of description etc.
        /// </summary>
        public IList<DataInfo> DataInfos { get { return _DataInfos; } }
        /// <summary>
        /// list of location items for this DRS. 
        /// </summary>
        public IList<DRSLocation> DRSLocations { get { return _DRSLocations; } set { _DRSLocations = value; } }
        /// <summary>
        /// List of material items for this DRS.
        /// </summary>
        public IList<DRSMaterial> DRSMaterials { get { return _DRSMaterials; } set { _DRSMaterials = value; } }
        /// <summary>
        /// List of operative items for this DRS.
        /// </summary>
        public IList<DRSOperative> DRSOperatives { get { return _DRSOperatives; } set { _DRSOperatives = value; } }
        /// <summary>
        /// List of plant items for this DRS.
        /// </summary>
        public IList<DRSPlant> DRSPlants { get { return _DRSPlants; } set { _DRSPlants = value; } }
        /// <summary>
        /// List of vehicle items for this DRS
        /// </summary>
        public IList<DRSVehicle> DRSVehicles { get { return _DRSVehicles; } set { _DRSVehicles = value; } }
        /// <summary>
        /// List of waiting time items for this DRS.
        /// </summary>
        public IList<DRSWaitingTime> DRSWaitingTimes { get { return _DRSWaitingTimes; } set { _DRSWaitingTimes = value; } }

        /// <summary>
        /// Builds the report from a fetched row and then queries each child table by this row's
        /// key. The lookup fields are cleared first so that values from an earlier load are not
        /// left behind when a foreign key is now zero or null.
        /// </summary>
        internal override void Load(Database db, TMobileAppObject tmao)
        {
            tDRS = (TDRS)tmao;
            _Job = null;
            _Operative = null;
            _WeatherCondition = null;
            _SurfaceCondition = null;
            _SurfaceType = null;

            // A foreign key of zero or less means no link, and that lookup object stays null. The
            // nullable keys only compare above zero when they hold a value, so reading .Value is
            // reached only when one is present.
            if (tDRS.JobFK > 0) _Job = new Job(db, tDRS.JobFK);
            if (tDRS.OperativeFK > 0) _Operative = new Operative(db, tDRS.OperativeFK);
            if (tDRS.WeatherConditionFK > 0) _WeatherCondition = new WeatherCondition(db, tDRS.WeatherConditionFK.Value);
            if (tDRS.SurfaceConditionFK > 0) _SurfaceCondition = new SurfaceCondition(db, tDRS.SurfaceConditionFK.Value);
            if (tDRS.SurfaceTypeFK > 0) _SurfaceType = new SurfaceType(db, tDRS.SurfaceTypeFK.Value);

            // Photos are linked through DataUUID and not through DRSPK. Every DataInfo row that
            // shares the report's UUID is attached to it, and none when it is empty.
            _DataInfos = new List<DataInfo>();
            IQueryable<TDataInfo> qDataInfo = null;
            if (tDRS.DataUUID != Guid.Empty)
                qDataInfo = from ttable in db.DataInfoTable where ttable.UUID == tDRS.DataUUID select ttable;
            if (qDataInfo != null)
            {
                foreach (TDataInfo ttable in qDataInfo)
                    _DataInfos.Add(new DataInfo(db, ttable));
            }
            // Each child list is rebuilt from rows whose DRSFK equals this report's key. Items
            // added in memory but not saved are dropped.
            _DRSLocations = new List<DRSLocation>();
            IQueryable<TDRSLocation> qDRSLocation = null;
            qDRSLocation = from ttable in db.DRSLocationTable where ttable.DRSFK == tDRS.DRSPK select ttable;
            if (qDRSLocation != null)
            {
                foreach (TDRSLocation ttable in qDRSLocation)
                    _DRSLocations.Add(new DRSLocation(db, ttable));
            }
            _DRSMaterials = new List<DRSMaterial>();
            IQueryable<TDRSMaterial> qDRSMaterial = null;
            qDRSMaterial = from ttable in db.DRSMaterialTable where ttable.DRSFK == tDRS.DRSPK select ttable;
            if (qDRSMaterial != null)
            {
                foreach (TDRSMaterial ttable in qDRSMaterial)
                    _DRSMaterials.Add(new DRSMaterial(db, ttable));
            }
            _DRSOperatives = new List<DRSOperative>();
            IQueryable<TDRSOperative> qDRSOperative = null;
            qDRSOperative = from ttable in db.DRSOperativeTable where ttable.DRSFK == tDRS.DRSPK select ttable;
            if (qDRSOperative != null)
            {
                foreach (TDRSOperative ttable in qDRSOperative)
                    _DRSOperatives.Add(new DRSOperative(db, ttable));
            }
            _DRSPlants = new List<DRSPlant>();
            IQueryable<TDRSPlant> qDRSPlant = null;
            qDRSPlant = from ttable in db.DRSPlantTable where ttable.DRSFK == tDRS.DRSPK select ttable;
            if (qDRSPlant != null)
            {
                foreach (TDRSPlant ttable in qDRSPlant)
                    _DRSPlants.Add(new DRSPlant(db, ttable));
            }
            _DRSVehicles = new List<DRSVehicle>();
            IQueryable<TDRSVehicle> qDRSVehicle = null;
            qDRSVehicle = from ttable in db.DRSVehicleTable where ttable.DRSFK == tDRS.DRSPK select ttable;
            if (qDRSVehicle != null)
            {
                foreach (TDRSVehicle ttable in qDRSVehicle)
                    _DRSVehicles.Add(new DRSVehicle(db, ttable));
            }
            _DRSWaitingTimes = new List<DRSWaitingTime>();
            IQueryable<TDRSWaitingTime> qDRSWaitingTime = null;
            qDRSWaitingTime = from ttable in db.DRSWaitingTimeTable where ttable.DRSFK == tDRS.DRSPK select ttable;
            if (qDRSWaitingTime != null)
            {
                foreach (TDRSWaitingTime ttable in qDRSWaitingTime)
                    _DRSWaitingTimes.Add(new DRSWaitingTime(db, ttable));
            }
        }

        /// <summary>
        /// If no row matches the token, nothing is loaded and the object keeps its current state.
        /// </summary>
        internal override void Load(Database db, int token)
        {
            IQueryable<TDRS> q = null;
            q = from ttable in db.DRSTable where ttable.DRSPK == token select ttable;
            if (q != null)
            {
                // DRSPK is the primary key, so this loop runs at most once.
                foreach (TDRS ttable in q)
                    Load(db, ttable);
            }
        }

        /// <summary>
        /// Matches on GUID and sequence together. If several rows matched, the last row enumerated
        /// would win, because each pass reloads the object.
        /// </summary>
        internal override void Load(Database db, Guid tGuid, int tSequence)
        {
            IQueryable<TDRS> q = null;
            q = from ttable in db.DRSTable where ttable.DRSGUID == tGuid && ttable.TSequence == tSequence select ttable;
            if (q != null)
            {
                foreach (TDRS ttable in q)
                    Load(db, ttable);
            }
        }

        /// <summary>
        /// A Token of zero or less means the report is new and gets inserted. Otherwise the stored
        /// row is updated in place. Returns the key the report ends up with.
        /// </summary>
        internal override int Save(Database db)
        {
            if (Token <= 0)
            {
                // A copy is inserted, not tDRS itself, so the entity handed to the data context is
                // separate from the one this object keeps.
                TDRS ttmp = new TDRS(tDRS);
                ttmp.DateModified = DateTime.Now;
                // On insert an unset Job or Operative is stored as 0, while the condition and type
                // lookups are stored as null. The two kinds of column take different forms of "no
                // link".
                ttmp.JobFK = _Job != null ? _Job.Token : 0;
                ttmp.OperativeFK = _Operative != null ? _Operative.Token : 0;
                if (_WeatherCondition != null && _WeatherCondition.Token > 0) ttmp.WeatherConditionFK = _WeatherCondition.Token; else ttmp.WeatherConditionFK = null;
                if (_SurfaceCondition != null && _SurfaceCondition.Token > 0) ttmp.SurfaceConditionFK = _SurfaceCondition.Token; else ttmp.SurfaceConditionFK = null ;
                if (_SurfaceType != null && _SurfaceType.Token > 0) ttmp.SurfaceTypeFK = _SurfaceType.Token; else ttmp.SurfaceTypeFK = null;
                db.DRSTable.InsertOnSubmit(ttmp);
                // The insert has to be submitted first so the database-generated DRSPK exists
                // before the children are stamped with it.
                db.WS_DRS.SubmitChanges();
                SetListObjectsForSave(db, ttmp);
                // Copies the generated key back so that Token and any later Save treat the report
                // as existing.
                tDRS.DRSPK = ttmp.DRSPK;
            }
            else
            {
                TDRS ttmp = null;
                IQueryable<TDRS> q = null;
                q = from ttable in db.DRSTable where ttable.DRSPK == Token select ttable;
                // Takes the stored row so changes are tracked by the context. If no row is found,
                // nothing is saved and an exception is thrown.
                if (q != null) { foreach (TDRS ttable in q) ttmp = ttable; }
                if (ttmp == null)
                    throw new Exception("Cannot save DRS: no row matches its Token");
                if (ttmp != null)
                {
                    // Copy writes every scalar value from this object over the stored row,
                    // including the key and the modified date. The foreign keys and DateModified
                    // are then set again below.
                    ttmp.Copy(tDRS);
                    // JobFK is set again on update from the current Job, as on insert.
                    ttmp.JobFK = _Job != null ? _Job.Token : 0;
                    ttmp.OperativeFK = _Operative != null ? _Operative.Token : 0;

                    if (_WeatherCondition != null && _WeatherCondition.Token > 0) ttmp.WeatherConditionFK = _WeatherCondition.Token; else ttmp.WeatherConditionFK = null;
                    if (_SurfaceCondition != null && _SurfaceCondition.Token > 0) ttmp.SurfaceConditionFK = _SurfaceCondition.Token; else ttmp.SurfaceConditionFK = null;
                    if (_SurfaceType != null && _SurfaceType.Token > 0) ttmp.SurfaceTypeFK = _SurfaceType.Token; else ttmp.SurfaceTypeFK = null;

                    ttmp.DateModified = DateTime.Now;
                }
                // Submits the update before the children are saved, so they are written against
                // the current parent row.
                db.WS_DRS.SubmitChanges();
                SetListObjectsForSave(db, ttmp);
            }
            return Token;
        }

        /// <summary>
        /// Gives each child the parent's key and saves it. A child that already belongs to another
        /// report throws, and no item in that list or any later list is saved. Children saved
        /// earlier in the run stay saved.
        /// </summary>
        private void SetListObjectsForSave(Database db, TDRS tSave)
        {
            foreach (DRSLocation item in _DRSLocations)
            {
                // A DRSFK of 0 marks an item that has no parent yet. Reattaching to the same
                // report is allowed, so saving twice does not throw.
                if ((item.DRSFK != 0) && (item.DRSFK != tSave.DRSPK))
                    throw new Exception("object DRSLocation already has a parent object");
                item.DRSFK = tSave.DRSPK;
                item.Save(db);
            }
            foreach (DRSMaterial item in _DRSMaterials)
            {
                if ((item.DRSFK != 0) && (item.DRSFK != tSave.DRSPK))
                    throw new Exception("object DRSMaterial already has a parent object");
                item.DRSFK = tSave.DRSPK;
                item.Save(db);
            }
            foreach (DRSOperative item in _DRSOperatives)
            {
                if ((item.DRSFK != 0) && (item.DRSFK != tSave.DRSPK))
                    throw new Exception("object DRSOperative already has a parent object");
                item.DRSFK = tSave.DRSPK;
                item.Save(db);
            }
            foreach (DRSPlant item in _DRSPlants)
            {
                if ((item.DRSFK != 0) && (item.DRSFK != tSave.DRSPK))
                    throw new Exception("object DRSPlant already has a parent object");
                item.DRSFK = tSave.DRSPK;
                item.Save(db);
            }
            foreach (DRSVehicle item in _DRSVehicles)
            {
                if ((item.DRSFK != 0) && (item.DRSFK != tSave.DRSPK))
                    throw new Exception("object DRSVehicle already has a parent object");
                item.DRSFK = tSave.DRSPK;
                item.Save(db);
            }
            foreach (DRSWaitingTime item in _DRSWaitingTimes)
            {
                if ((item.DRSFK != 0) && (item.DRSFK != tSave.DRSPK))
                    throw new Exception("object DRSWaitingTime already has a parent object");
                item.DRSFK = tSave.DRSPK;
                item.Save(db);
            }
        }

        /// <summary>
        /// Removes children before the parent row so no child rows are left pointing at a deleted
        /// report. Only the children held in memory are removed, so the report needs loading first.
        /// </summary>
        internal override void Remove(Database db)
        {
            foreach (DataInfo item in _DataInfos)
                item.Remove(db);
            foreach (DRSLocation item in _DRSLocations)
                item.Remove(db);
            foreach (DRSMaterial item in _DRSMaterials)
                item.Remove(db);
            foreach (DRSOperative item in _DRSOperatives)
                item.Remove(db);
            foreach (DRSPlant item in _DRSPlants)
                item.Remove(db);
            foreach (DRSVehicle item in _DRSVehicles)
                item.Remove(db);
            foreach (DRSWaitingTime item in _DRSWaitingTimes)
                item.Remove(db);
            db.DRSTable.DeleteOnSubmit(tDRS);
            db.WS_DRS.SubmitChanges();
        }

        /// <summary>
        /// Picks only archived reports whose last change is on or before the cutoff. Reports that
        /// are not archived are never returned here, whatever their age.
        /// </summary>
        internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
        {
            IList<MobileAppObject> tList = new List<MobileAppObject>();
            IQueryable<TDRS> q = null;
            q = from ttable in db.DRSTable where ttable.DateModified <= olderThanModifiedDate && ttable.IsArchived == true select ttable;
            if (q != null) { foreach (TDRS ttable in q) tList.Add(new DRS(db, ttable)); }
            return tList;
        }

        /// <summary>
        /// Lists only reports that are not archived. Each one is fully loaded with its lookups and
        /// child lists.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> tList = new List<MobileAppObject>();
            IQueryable<TDRS> q = null;
            q = from ttable in db.DRSTable where ttable.IsArchived == false select ttable;
            if (q != null) { foreach (TDRS ttable in q) tList.Add(new DRS(db, ttable)); }
            return tList;
        }

        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> tList = new List<MobileAppObject>();
            IQueryable<TDRS> q = null;
            // The range includes sinceToken itself, so passing the last token seen returns that
            // report again.
            q = from ttable in db.DRSTable where ttable.DRSPK >= sinceToken && ttable.IsArchived == false select ttable;
            if (q != null) { foreach (TDRS ttable in q) tList.Add(new DRS(db, ttable)); }
            return tList;
        }

        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> tList = new List<MobileAppObject>();
            IQueryable<TDRS> q = null;
            // Includes reports modified exactly at the given time, so the same cutoff can return a
            // report twice across calls.
            q = from ttable in db.DRSTable where ttable.DateModified >= sinceModifiedDate && ttable.IsArchived == false select ttable;
            if (q != null) { foreach (TDRS ttable in q) tList.Add(new DRS(db, ttable)); }
            return tList;
        }

    }
}
