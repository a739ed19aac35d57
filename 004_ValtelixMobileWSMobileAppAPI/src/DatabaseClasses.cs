/*
 * Reads connection settings for two SQL Server databases, builds a LINQ to SQL DataContext for
 * each and exposes typed tables over them, plus one mapped entity class. DatabaseCredentials fills
 * eight strings either from the application's Settings or from appSettings plus a
 * "MessagingDatabases" section chosen by a caller-supplied key. DatabaseManager hands those
 * credentials to Database, which formats one connection string per database: the WS_DRS context
 * backs most tables and the OMC context backs the OMC_-prefixed ones. Each table property is
 * created on first access and cached for the life of its Database instance, and disposing the
 * DatabaseManager closes whichever of the two connections is open. TStockTakeDescription maps one
 * table's columns and supports field-by-field Copy and Clear through its base type.
 */
namespace Valtelix.Mobile.WSMobileAppAPI
{
    using System;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;

    /// <summary>
    /// Holds server, database name, user and password for both the WS_DRS and OMC databases; the
    /// two constructors differ only in where these eight values come from, and Database reads them
    /// through the internal properties to build its connection strings.
    /// </summary>
    public class DatabaseCredentials
    {
        /// <summary>
        /// Settings-based source: every value comes from Properties.Settings.Default, so the result
        /// is the same for each instance until those settings change.
        /// </summary>
        public DatabaseCredentials()
        {
            this.WS_DRS_DatabaseServer = Properties.Settings.Default.WS_DRS_Server;
            this.WS_DRS_DatabaseName = Properties.Settings.Default.WS_DRS_Database;
            this.WS_DRS_DatabaseUser = Properties.Settings.Default.WS_DRS_User;
            // An empty stored password is kept as "" and never reaches
            // ValtelixCrypto.DecryptString; any non-empty value is passed through it, so the
            // setting must hold whatever form DecryptString accepts.
            this.WS_DRS_DatabasePassword = Properties.Settings.Default.WS_DRS_Password.Length == 0 ? "" : ValtelixCrypto.DecryptString(Properties.Settings.Default.WS_DRS_Password);
            this.OMC_DatabaseServer = Properties.Settings.Default.OMC_Server;
            this.OMC_DatabaseName = Properties.Settings.Default.OMC_Database;
            this.OMC_DatabaseUser = Properties.Settings.Default.OMC_User;
            // Same empty-means-empty rule as the WS_DRS password above, applied to the OMC
            // password setting.
            this.OMC_DatabasePassword = Properties.Settings.Default.OMC_Password.Length == 0 ? "" : ValtelixCrypto.DecryptString(Properties.Settings.Default.OMC_Password);
        }

        /// <summary>
        /// Configuration-file source: the OMC values come from fixed appSettings keys, and the
        /// WS_DRS values come from the "MessagingDatabases" entry whose key equals
        /// webAassembleyName. If no key matches, the four WS_DRS properties stay null, and Database
        /// then formats them as empty strings in its connection string.
        /// </summary>
        public DatabaseCredentials(string webAassembleyName)
        {
            this.OMC_DatabaseServer = System.Configuration.ConfigurationManager.AppSettings["Server"];
            this.OMC_DatabaseName = System.Configuration.ConfigurationManager.AppSettings["ManagementDatabase"];
            this.OMC_DatabaseUser = System.Configuration.ConfigurationManager.AppSettings["User"];
            // Unlike the Settings constructor, the "Password" app setting is always passed to
            // DecryptString, even when it is empty.
            this.OMC_DatabasePassword = ValtelixCrypto.DecryptString(System.Configuration.ConfigurationManager.AppSettings["Password"]);

            System.Collections.Specialized.NameValueCollection MessagingDatabases;
            // The section is cast to NameValueCollection, so it must exist and be declared with a
            // handler that yields that type; when the section is absent the result is null and the
            // Count check on the next lines fails.
            MessagingDatabases = (System.Collections.Specialized.NameValueCollection)System.Configuration.ConfigurationManager.GetSection("MessagingDatabases");

            for (int i = 0; i < MessagingDatabases.Count; i++)
            {
                // Key comparison uses string ==, which is ordinal and case-sensitive, so "App" and
                // "app" select different entries.
                if (MessagingDatabases.GetKey(i) == webAassembleyName)
                {
                    // The value packs four fields separated by '|'. For example
                    // "srv|dbname|usr|pwd" gives [0] = "srv" as server, [1] = "dbname" as
                    // database, [2] = "usr" as user and [3] = "pwd" passed to DecryptString. Extra
                    // fields after the fourth are ignored, and fewer than four throws
                    // IndexOutOfRangeException.
                    string[] ConnectionString = MessagingDatabases[i].Split('|');

                    this.WS_DRS_DatabaseServer = ConnectionString[0];
                    this.WS_DRS_DatabaseName = ConnectionString[1];
                    this.WS_DRS_DatabaseUser = ConnectionString[2];
                    this.WS_DRS_DatabasePassword = ValtelixCrypto.DecryptString(ConnectionString[3]);

                    // Stops at the first matching key, so any later entry with the same key never
                    // takes effect.
                    break;
                }
            }
        }
        /// <summary>
        /// Internal so that only code in this assembly, such as Database, can read or overwrite the
        /// resolved values.
        /// </summary>
        internal string WS_DRS_DatabaseName { set; get; }
        internal string WS_DRS_DatabaseServer { set; get; }
        internal string WS_DRS_DatabaseUser { set; get; }
        internal string WS_DRS_DatabasePassword { set; get; }

        /// <summary>
        /// The OMC group mirrors the WS_DRS group; only the constructors decide which configuration
        /// source fills each group.
        /// </summary>
        internal string OMC_DatabaseName { set; get; }
        internal string OMC_DatabaseServer { set; get; }
        internal string OMC_DatabaseUser { set; get; }
        internal string OMC_DatabasePassword { set; get; }
    }

    /// <summary>
    /// Owns one Database and ties its lifetime to a using block or an explicit Dispose call; its
    /// constructor builds both DataContexts.
    /// </summary>
    public class DatabaseManager : IDisposable
    {
        /// <summary>
        /// Other code in the assembly reaches the tables through this property; it is settable, so
        /// Dispose null-checks it before closing.
        /// </summary>
        internal Database db { get; set; }

        /// <summary>
        /// Set once Dispose has run, so further Dispose calls skip all work.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Building Database here only creates the two DataContexts from formatted connection
        /// strings; LINQ to SQL opens a connection when a query or SubmitChanges first needs it.
        /// </summary>
        public DatabaseManager(DatabaseCredentials dc)
        {
            db = new Database(dc);
        }

        /// <summary>
        /// Standard dispose pattern: disposing is true when called from Dispose(), and only then
        /// are the connections closed. With false, only the flag is set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                // Connections are touched only on the managed path, because they are other managed
                // objects.
                if (disposing)
                {
                    if (db != null)
                        db.CloseDatabases();
                }

                // The flag is set on both paths, so a later call does nothing even if the first
                // one had disposing false.
                disposed = true;
            }
        }

        /// <summary>
        /// Public entry point used by using blocks; calling it twice is harmless because of the
        /// disposed flag.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Removes this object from the finalization queue once its cleanup has run.
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Wraps the two DataContexts and lazily creates and caches typed Table objects over them.
    /// Every table property checks its backing field for null, calls GetTable on the matching
    /// context once and returns the same Table instance afterwards.
    /// </summary>
    internal class Database
    {
        /// <summary>
        /// Context for the WS_DRS database; every table property up to VehicleMaterialTable is
        /// taken from it.
        /// </summary>
        public DataContext WS_DRS {get; set;}
        public DataContext OMC { get; set; }

        /// <summary>
        /// Formats a connection string per database from the given credentials. With server "S",
        /// catalog "D", user "U" and password "P" the result is "Server=S;initial
        /// catalog=D;user=U;Password=P"; a null value formats as empty, for example
        /// "Server=;initial catalog=D;...".
        /// </summary>
        public Database(DatabaseCredentials dc)
        {
            // Because the fields are joined with ';' and '=', a value that itself holds one of
            // those characters changes how the connection string is parsed.
            WS_DRS = new DataContext(string.Format("Server={0};initial catalog={1};user={2};Password={3}", dc.WS_DRS_DatabaseServer, dc.WS_DRS_DatabaseName, dc.WS_DRS_DatabaseUser, dc.WS_DRS_DatabasePassword));
            OMC = new DataContext(string.Format("Server={0};initial catalog={1};user={2};Password={3}", dc.OMC_DatabaseServer, dc.OMC_DatabaseName, dc.OMC_DatabaseUser, dc.OMC_DatabasePassword));
        }

        /// <summary>
        /// Same as the credential-taking constructor, but always uses the Settings-based
        /// DatabaseCredentials source instead of appSettings.
        /// </summary>
        public Database()
        {
            // Building credentials here reads Properties.Settings and runs non-empty passwords
            // through DecryptString, so each parameterless Database does that work again.
            DatabaseCredentials dc = new DatabaseCredentials();

            WS_DRS = new DataContext(string.Format("Server={0};initial catalog={1};user={2};Password={3}", dc.WS_DRS_DatabaseServer, dc.WS_DRS_DatabaseName, dc.WS_DRS_DatabaseUser, dc.WS_DRS_DatabasePassword));
            OMC = new DataContext(string.Format("Server={0};initial catalog={1};user={2};Password={3}", dc.OMC_DatabaseServer, dc.OMC_DatabaseName, dc.OMC_DatabaseUser, dc.OMC_DatabasePassword));
        }

        /// <summary>
        /// Backing field for EndOfDayTable; it stays null until the getter first runs and is then
        /// reused for every later call on this instance.
        /// </summary>
        private Table<TEndOfDay> tEndOfDay = null;
        public Table<TEndOfDay> EndOfDayTable
        {
            get
            {
                // GetTable is keyed by the entity type, so the context must be able to map
                // TEndOfDay from its attributes; a mapping problem surfaces here on first access.
                if (this.tEndOfDay == null)
                    this.tEndOfDay = this.WS_DRS.GetTable<TEndOfDay>();

                return this.tEndOfDay;
            }
        }
        private Table<TEndOfDayExpectedDRS> tEndOfDayExpectedDRS = null;
        public Table<TEndOfDayExpectedDRS> EndOfDayExpectedDRSTable
        {
            get
            {
                if (this.tEndOfDayExpectedDRS == null)
                    this.tEndOfDayExpectedDRS = this.WS_DRS.GetTable<TEndOfDayExpectedDRS>();

                return this.tEndOfDayExpectedDRS;
            }
        }
        private Table<TDRS> tDRS = null;
        public Table<TDRS> DRSTable
        {
            get
            {
                if (this.tDRS == null)
                    this.tDRS = this.WS_DRS.GetTable<TDRS>();

                return this.tDRS;
            }
        }
        private Table<TDataInfo> tDataInfo = null;
        public Table<TDataInfo> DataInfoTable
        {
            get
            {
                if (this.tDataInfo == null)
                    this.tDataInfo = this.WS_DRS.GetTable<TDataInfo>();

                return this.tDataInfo;
            }
        }
        private Table<TData> tData = null;
        public Table<TData> DataTable
        {
            get
            {
                if (this.tData == null)
                    this.tData = this.WS_DRS.GetTable<TData>();

                return this.tData;
            }
        }
        private Table<TDRSLocation> tDRSLocation = null;
        public Table<TDRSLocation> DRSLocationTable
        {
            get
            {
                if (this.tDRSLocation == null)
                    this.tDRSLocation = this.WS_DRS.GetTable<TDRSLocation>();

                return this.tDRSLocation;
            }
        }
        /// <summary>
        /// Like every WS_DRS table here, this Table is tied to the WS_DRS context, so inserts or
        /// deletes queued on it are sent only when that context's SubmitChanges runs.
        /// </summary>
        private Table<TDRSMaterial> tDRSMaterial = null;
        public Table<TDRSMaterial> DRSMaterialTable
        {
            get
            {
                if (this.tDRSMaterial == null)
                    this.tDRSMaterial = this.WS_DRS.GetTable<TDRSMaterial>();

                return this.tDRSMaterial;
            }
        }
        private Table<TDRSOperative> tDRSOperative = null;
        public Table<TDRSOperative> DRSOperativeTable
        {
            get
            {
                if (this.tDRSOperative == null)
                    this.tDRSOperative = this.WS_DRS.GetTable<TDRSOperative>();

                return this.tDRSOperative;
            }
        }
        private Table<TDRSPlant> tDRSPlant = null;
        public Table<TDRSPlant> DRSPlantTable
        {
            get
            {
                if (this.tDRSPlant == null)
                    this.tDRSPlant = this.WS_DRS.GetTable<TDRSPlant>();

                return this.tDRSPlant;
            }
        }
        private Table<TDRSPOWRiskAssessment> tDRSPOWRiskAssessment = null;
        public Table<TDRSPOWRiskAssessment> DRSPOWRiskAssessmentTable
        {
            get
            {
                if (this.tDRSPOWRiskAssessment == null)
                    this.tDRSPOWRiskAssessment = this.WS_DRS.GetTable<TDRSPOWRiskAssessment>();

                return this.tDRSPOWRiskAssessment;
            }
        }
        private Table<TDRSPOWRiskAssessmentResult> tDRSPOWRiskAssessmentResult = null;
        public Table<TDRSPOWRiskAssessmentResult> DRSPOWRiskAssessmentResultTable
        {
            get
            {
                if (this.tDRSPOWRiskAssessmentResult == null)
                    this.tDRSPOWRiskAssessmentResult = this.WS_DRS.GetTable<TDRSPOWRiskAssessmentResult>();

                return this.tDRSPOWRiskAssessmentResult;
            }
        }
        private Table<TDRSRoadliningItem> tDRSRoadliningItem = null;
        public Table<TDRSRoadliningItem> DRSRoadliningItemTable
        {
            get
            {
                if (this.tDRSRoadliningItem == null)
                    this.tDRSRoadliningItem = this.WS_DRS.GetTable<TDRSRoadliningItem>();

                return this.tDRSRoadliningItem;
            }
        }
        private Table<TDRSVehicle> tDRSVehicle = null;
        public Table<TDRSVehicle> DRSVehicleTable
        {
            get
            {
                if (this.tDRSVehicle == null)
                    this.tDRSVehicle = this.WS_DRS.GetTable<TDRSVehicle>();

                return this.tDRSVehicle;
            }
        }
        private Table<TDRSWaitingTime> tDRSWaitingTime = null;
        public Table<TDRSWaitingTime> DRSWaitingTimeTable
        {
            get
            {
                if (this.tDRSWaitingTime == null)
                    this.tDRSWaitingTime = this.WS_DRS.GetTable<TDRSWaitingTime>();

                return this.tDRSWaitingTime;
            }
        }
        private Table<TIncident> tIncident = null;
        public Table<TIncident> IncidentTable
        {
            get
            {
                if (this.tIncident == null)
                    this.tIncident = this.WS_DRS.GetTable<TIncident>();

                return this.tIncident;
            }
        }
        private Table<TIncidentReport> tIncidentReport = null;
        public Table<TIncidentReport> IncidentReportTable
        {
            get
            {
                if (this.tIncidentReport == null)
                    this.tIncidentReport = this.WS_DRS.GetTable<TIncidentReport>();

                return this.tIncidentReport;
            }
        }
        private Table<TJob> tJob = null;
        public Table<TJob> JobTable
        {
            get
            {
                if (this.tJob == null)
                    this.tJob = this.WS_DRS.GetTable<TJob>();

                return this.tJob;
            }
        }
        private Table<TLabourVariationReason> tLabourVariationReason = null;
        public Table<TLabourVariationReason> LabourVariationReasonTable
        {
            get
            {
                if (this.tLabourVariationReason == null)
                    this.tLabourVariationReason = this.WS_DRS.GetTable<TLabourVariationReason>();

                return this.tLabourVariationReason;
            }
        }
        private Table<TMaterial> tMaterial = null;
        public Table<TMaterial> MaterialTable
        {
            get
            {
                if (this.tMaterial == null)
                    this.tMaterial = this.WS_DRS.GetTable<TMaterial>();

                return this.tMaterial;
            }
        }
        private Table<TMobileUser> tMobileUser = null;
        public Table<TMobileUser> MobileUserTable
        {
            get
            {
                if (this.tMobileUser == null)
                    this.tMobileUser = this.WS_DRS.GetTable<TMobileUser>();

                return this.tMobileUser;
            }
        }
        private Table<TOperative> tOperative = null;
        public Table<TOperative> OperativeTable
        {
            get
            {
                if (this.tOperative == null)
                    this.tOperative = this.WS_DRS.GetTable<TOperative>();

                return this.tOperative;
            }
        }
        private Table<TPlant> tPlant = null;
        public Table<TPlant> PlantTable
        {
            get
            {
                if (this.tPlant == null)
                    this.tPlant = this.WS_DRS.GetTable<TPlant>();

                return this.tPlant;
            }
        }
        private Table<TPlantDefectChecklist> tPlantDefectChecklist = null;
        public Table<TPlantDefectChecklist> PlantDefectChecklistTable
        {
            get
            {
                if (this.tPlantDefectChecklist == null)
                    this.tPlantDefectChecklist = this.WS_DRS.GetTable<TPlantDefectChecklist>();

                return this.tPlantDefectChecklist;
            }
        }
        private Table<TPlantDefectChecklistCheck> tPlantDefectChecklistCheck = null;
        public Table<TPlantDefectChecklistCheck> PlantDefectChecklistCheckTable
        {
            get
            {
                if (this.tPlantDefectChecklistCheck == null)
                    this.tPlantDefectChecklistCheck = this.WS_DRS.GetTable<TPlantDefectChecklistCheck>();

                return this.tPlantDefectChecklistCheck;
            }
        }
        /// <summary>
        /// The field and property names say CheckDefect while the entity type is
        /// TPlantDefectChecklistDefect; callers use the property name
        /// PlantDefectChecklistCheckDefectTable.
        /// </summary>
        private Table<TPlantDefectChecklistDefect> tPlantDefectChecklistCheckDefect = null;
        public Table<TPlantDefectChecklistDefect> PlantDefectChecklistCheckDefectTable
        {
            get
            {
                if (this.tPlantDefectChecklistCheckDefect == null)
                    this.tPlantDefectChecklistCheckDefect = this.WS_DRS.GetTable<TPlantDefectChecklistDefect>();

                return this.tPlantDefectChecklistCheckDefect;
            }
        }
        private Table<TPOWRiskAssessment> tPOWRiskAssessment = null;
        public Table<TPOWRiskAssessment> POWRiskAssessmentTable
        {
            get
            {
                if (this.tPOWRiskAssessment == null)
                    this.tPOWRiskAssessment = this.WS_DRS.GetTable<TPOWRiskAssessment>();

                return this.tPOWRiskAssessment;
            }
        }
        private Table<TRoadliningItem> tRoadliningItem = null;
        public Table<TRoadliningItem> RoadliningItemTable
        {
            get
            {
                if (this.tRoadliningItem == null)
                    this.tRoadliningItem = this.WS_DRS.GetTable<TRoadliningItem>();

                return this.tRoadliningItem;
            }
        }
        private Table<TScheduleOfRates> tScheduleOfRates = null;
        public Table<TScheduleOfRates> ScheduleOfRatesTable
        {
            get
            {
                if (this.tScheduleOfRates == null)
                    this.tScheduleOfRates = this.WS_DRS.GetTable<TScheduleOfRates>();

                return this.tScheduleOfRates;
            }
        }
        private Table<TStockLocation> tStockLocation = null;
        public Table<TStockLocation> StockLocationTable
        {
            get
            {
                if (this.tStockLocation == null)
                    this.tStockLocation = this.WS_DRS.GetTable<TStockLocation>();

                return this.tStockLocation;
            }
        }
        private Table<TSurfaceCondition> tSurfaceCondition = null;
        public Table<TSurfaceCondition> SurfaceConditionTable
        {
            get
            {
                if (this.tSurfaceCondition == null)
                    this.tSurfaceCondition = this.WS_DRS.GetTable<TSurfaceCondition>();

                return this.tSurfaceCondition;
            }
        }
        private Table<TSurfaceDressingType> tSurfaceDressingType = null;
        public Table<TSurfaceDressingType> SurfaceDressingTypeTable
        {
            get
            {
                if (this.tSurfaceDressingType == null)
                    this.tSurfaceDressingType = this.WS_DRS.GetTable<TSurfaceDressingType>();

                return this.tSurfaceDressingType;
            }
        }
        private Table<TSurfaceType> tSurfaceType = null;
        public Table<TSurfaceType> SurfaceTypeTable
        {
            get
            {
                if (this.tSurfaceType == null)
                    this.tSurfaceType = this.WS_DRS.GetTable<TSurfaceType>();

                return this.tSurfaceType;
            }
        }
        private Table<TTimesheet> tTimesheet = null;
        public Table<TTimesheet> TimesheetTable
        {
            get
            {
                if (this.tTimesheet == null)
                    this.tTimesheet = this.WS_DRS.GetTable<TTimesheet>();

                return this.tTimesheet;
            }
        }
        private Table<TTimesheetDRSOperative> tTimesheetDRSOperative = null;
        public Table<TTimesheetDRSOperative> TimesheetDRSOperativeTable
        {
            get
            {
                if (this.tTimesheetDRSOperative == null)
                    this.tTimesheetDRSOperative = this.WS_DRS.GetTable<TTimesheetDRSOperative>();

                return this.tTimesheetDRSOperative;
            }
        }
        private Table<TVehicle> tVehicle = null;
        public Table<TVehicle> VehicleTable
        {
            get
            {
                if (this.tVehicle == null)
                    this.tVehicle = this.WS_DRS.GetTable<TVehicle>();

                return this.tVehicle;
            }
        }
        private Table<TVehicleChecklist> tVehicleChecklist = null;
        public Table<TVehicleChecklist> VehicleChecklistTable
        {
            get
            {
                if (this.tVehicleChecklist == null)
                    this.tVehicleChecklist = this.WS_DRS.GetTable<TVehicleChecklist>();

                return this.tVehicleChecklist;
            }
        }
        private Table<TVehicleChecklistCheck> tVehicleChecklistCheck = null;
        public Table<TVehicleChecklistCheck> VehicleChecklistCheckTable
        {
            get
            {
                if (this.tVehicleChecklistCheck == null)
                    this.tVehicleChecklistCheck = this.WS_DRS.GetTable<TVehicleChecklistCheck>();

                return this.tVehicleChecklistCheck;
            }
        }
        private Table<TVehicleChecklistCheckResult> tVehicleChecklistCheckResult = null;
        public Table<TVehicleChecklistCheckResult> VehicleChecklistCheckResultTable
        {
            get
            {
                if (this.tVehicleChecklistCheckResult == null)
                    this.tVehicleChecklistCheckResult = this.WS_DRS.GetTable<TVehicleChecklistCheckResult>();

                return this.tVehicleChecklistCheckResult;
            }
        }
        private Table<TVehicleChecklistReasonFailed> tVehicleChecklistReasonFailed = null;
        public Table<TVehicleChecklistReasonFailed> VehicleChecklistReasonFailedTable
        {
            get
            {
                if (this.tVehicleChecklistReasonFailed == null)
                    this.tVehicleChecklistReasonFailed = this.WS_DRS.GetTable<TVehicleChecklistReasonFailed>();

                return this.tVehicleChecklistReasonFailed;
            }
        }
        private Table<TVehiclePlant> tVehiclePlant = null;
        public Table<TVehiclePlant> VehiclePlantTable
        {
            get
            {
                if (this.tVehiclePlant == null)
                    this.tVehiclePlant = this.WS_DRS.GetTable<TVehiclePlant>();

                return this.tVehiclePlant;
            }
        }
        private Table<TWaitingTimeReason> tWaitingTimeReason = null;
        public Table<TWaitingTimeReason> WaitingTimeReasonTable
        {
            get
            {
                if (this.tWaitingTimeReason == null)
                    this.tWaitingTimeReason = this.WS_DRS.GetTable<TWaitingTimeReason>();

                return this.tWaitingTimeReason;
            }
        }
        private Table<TWeatherCondition> tWeatherCondition = null;
        public Table<TWeatherCondition> WeatherConditionTable
        {
            get
            {
                if (this.tWeatherCondition == null)
                    this.tWeatherCondition = this.WS_DRS.GetTable<TWeatherCondition>();

                return this.tWeatherCondition;
            }
        }
        private Table<TMaterialStockLocation> tMaterialStockLocation = null;
        public Table<TMaterialStockLocation> MaterialStockLocationTable
        {
            get
            {
                if (this.tMaterialStockLocation == null)
                    this.tMaterialStockLocation = this.WS_DRS.GetTable<TMaterialStockLocation>();

                return this.tMaterialStockLocation;
            }
        }
        /// <summary>
        /// The cached Table keeps a reference to the same DataContext for the life of this
        /// Database, so a query on it after CloseDatabases needs the context to open a connection
        /// again.
        /// </summary>
        private Table<TSequence> tSequence = null;
        public Table<TSequence> SequenceTable
        {
            get
            {
                if (this.tSequence == null)
                    this.tSequence = this.WS_DRS.GetTable<TSequence>();

                return this.tSequence;
            }
        }
        private Table<TDRSNumber> tDRSNumber = null;
        public Table<TDRSNumber> DRSNumberTable
        {
            get
            {
                if (this.tDRSNumber == null)
                    this.tDRSNumber = this.WS_DRS.GetTable<TDRSNumber>();

                return this.tDRSNumber;
            }
        }
        private Table<TPersonInstructing> tPersonInstructing = null;
        public Table<TPersonInstructing> PersonInstructingTable
        {
            get
            {
                if (this.tPersonInstructing == null)
                    this.tPersonInstructing = this.WS_DRS.GetTable<TPersonInstructing>();

                return this.tPersonInstructing;
            }
        }
        private Table<TNonProductiveJob> tNonProductiveJob = null;
        public Table<TNonProductiveJob> NonProductiveJobTable
        {
            get
            {
                if (this.tNonProductiveJob == null)
                    this.tNonProductiveJob = this.WS_DRS.GetTable<TNonProductiveJob>();

                return this.tNonProductiveJob;
            }
        }
        private Table<TStockTakeDescription> tStockTakeDescription = null;
        public Table<TStockTakeDescription> StockTakeDescriptionTable
        {
            get
            {
                if (this.tStockTakeDescription == null)
                    this.tStockTakeDescription = this.WS_DRS.GetTable<TStockTakeDescription>();

                return this.tStockTakeDescription;
            }
        }
        private Table<TStockTake> tStockTake = null;
        public Table<TStockTake> StockTakeTable
        {
            get
            {
                if (this.tStockTake == null)
                    this.tStockTake = this.WS_DRS.GetTable<TStockTake>();

                return this.tStockTake;
            }
        }
        private Table<TStockTakeLine> tStockTakeLine = null;
        public Table<TStockTakeLine> StockTakeLineTable
        {
            get
            {
                if (this.tStockTakeLine == null)
                    this.tStockTakeLine = this.WS_DRS.GetTable<TStockTakeLine>();

                return this.tStockTakeLine;
            }
        }
        private Table<TVehicleMaterial> tVehicleMaterial = null;
        public Table<TVehicleMaterial> VehicleMaterialTable
        {
            get
            {
                if (this.tVehicleMaterial == null)
                    this.tVehicleMaterial = this.WS_DRS.GetTable<TVehicleMaterial>();

                return this.tVehicleMaterial;
            }
        }
        /// <summary>
        /// From here to the end of the class, each table is taken from the OMC context rather than
        /// WS_DRS, so changes to these tables are sent by OMC.SubmitChanges, separately from any
        /// WS_DRS changes.
        /// </summary>
        private Table<TLog> tOMC_LogTable = null;
        public Table<TLog> OMC_LogTable
        {
            get
            {
                if (this.tOMC_LogTable == null)
                    this.tOMC_LogTable = this.OMC.GetTable<TLog>();

                return this.tOMC_LogTable;
            }
        }
        private Table<TLogInfo> tOMC_LogInfoTable = null;
        public Table<TLogInfo> OMC_LogInfoTable
        {
            get
            {
                if (this.tOMC_LogInfoTable == null)
                    this.tOMC_LogInfoTable = this.OMC.GetTable<TLogInfo>();

                return this.tOMC_LogInfoTable;
            }
        }
        /// <summary>
        /// Entity type TTableSeqs, mapped to the OMC database; unlike the WS_DRS properties, its
        /// name carries the OMC_ prefix on both field and property.
        /// </summary>
        private Table<TTableSeqs> tOMC_TableSeqsTable = null;
        public Table<TTableSeqs> OMC_TableSeqsTable
        {
            get
            {
                if (this.tOMC_TableSeqsTable == null)
                    this.tOMC_TableSeqsTable = this.OMC.GetTable<TTableSeqs>();

                return this.tOMC_TableSeqsTable;
            }
        }
        private Table<TWhiteList> tOMC_WhiteListTable = null;
        public Table<TWhiteList> OMC_WhiteListTable
        {
            get
            {
                if (this.tOMC_WhiteListTable == null)
                    this.tOMC_WhiteListTable = this.OMC.GetTable<TWhiteList>();

                return this.tOMC_WhiteListTable;
            }
        }
        private Table<TUsers> tOMC_UsersTable = null;
        public Table<TUsers> OMC_UsersTable
        {
            get
            {
                if (this.tOMC_UsersTable == null)
                    this.tOMC_UsersTable = this.OMC.GetTable<TUsers>();

                return this.tOMC_UsersTable;
            }
        }
        private Table<TApplication> tOMC_ApplicationTable = null;
        public Table<TApplication> OMC_ApplicationTable
        {
            get
            {
                if (this.tOMC_ApplicationTable == null)
                    this.tOMC_ApplicationTable = this.OMC.GetTable<TApplication>();

                return this.tOMC_ApplicationTable;
            }
        }
        private Table<TApplicationUsers> tOMC_ApplicationUsersTable = null;
        public Table<TApplicationUsers> OMC_ApplicationUsersTable
        {
            get
            {
                if (this.tOMC_ApplicationUsersTable == null)
                    this.tOMC_ApplicationUsersTable = this.OMC.GetTable<TApplicationUsers>();

                return this.tOMC_ApplicationUsersTable;
            }
        }
        /// <summary>
        /// Last OMC table; like the others, it is cached after the first GetTable call.
        /// </summary>
        private Table<TGeoLocation> tOMC_GeoLocationTable = null;
        public Table<TGeoLocation> OMC_GeoLocationTable
        {
            get
            {
                if (this.tOMC_GeoLocationTable == null)
                    this.tOMC_GeoLocationTable = this.OMC.GetTable<TGeoLocation>();

                return this.tOMC_GeoLocationTable;
            }
        }

        /// <summary>
        /// Closes each context's connection only when its State is Open, so a connection that was
        /// never opened or is already closed is left as it is. Called from DatabaseManager.Dispose.
        /// </summary>
        public void CloseDatabases()
        {
            // WS_DRS is checked first; the two checks are independent, so one closed connection
            // does not stop the other from being closed.
            if (this.WS_DRS.Connection.State == System.Data.ConnectionState.Open)
                this.WS_DRS.Connection.Close();

            if (this.OMC.Connection.State == System.Data.ConnectionState.Open)
                this.OMC.Connection.Close();
        }
    }

    /// <summary>
    /// Maps this class to table "tblStockTakeDescription"; each [Column] property maps to the
    /// column named in its attribute.
    /// </summary>
    [Table(Name = "tblStockTakeDescription")]
    class TStockTakeDescription : TMobileAppObject
    {
        /// <summary>
        /// IsDbGenerated means LINQ to SQL leaves this value out of the INSERT and reads the
        /// database value back into the object after SubmitChanges.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "StockTakeDescriptionPK", IsDbGenerated = true)]
        public int StockTakeDescriptionPK { set; get; }
        [Column(Name = "StockTakeDescriptionName")]
        public string StockTakeDescriptionName { set; get; }
        [Column(Name = "IsArchived")]
        public bool IsArchived { set; get; }
        [Column(Name = "SequenceNumber")]
        public Int64 SequenceNumber { set; get; }
        [Column(Name = "DateModified")]
        public DateTime DateModified { set; get; }
        /// <summary>
        /// Also database-generated, so it is filled from the database after an insert and never
        /// written by this code; Copy leaves it untouched.
        /// </summary>
        [Column(Name = "TStamp", IsDbGenerated = true)]
        public byte[] TStamp { set; get; }

        /// <summary>
        /// Delegates all work to the base class default constructor.
        /// </summary>
        public TStockTakeDescription() : base() { }

        /// <summary>
        /// Passes mo to the base class constructor.
        /// </summary>
        public TStockTakeDescription(TMobileAppObject mo) : base(mo) { }

        /// <summary>
        /// Copies five fields from mo into this instance. mo must be a TStockTakeDescription; any
        /// other TMobileAppObject makes the cast throw InvalidCastException before any field
        /// changes. TStamp is not copied, so this object keeps its own value.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            // The primary key is copied too, so after Copy both objects carry the same
            // StockTakeDescriptionPK.
            this.StockTakeDescriptionPK = ((TStockTakeDescription)mo).StockTakeDescriptionPK;
            this.StockTakeDescriptionName = ((TStockTakeDescription)mo).StockTakeDescriptionName;
            this.IsArchived = ((TStockTakeDescription)mo).IsArchived;
            this.SequenceNumber = ((TStockTakeDescription)mo).SequenceNumber;
            this.DateModified = ((TStockTakeDescription)mo).DateModified;
        }

        /// <summary>
        /// Resets every mapped field to a fixed empty value: 0 for numbers, "" for the name, false
        /// for the flag, DateTime.MinValue for the date and null for the stamp.
        /// </summary>
        public override void Clear()
        {
            this.StockTakeDescriptionPK = 0;
            this.StockTakeDescriptionName = "";
            this.IsArchived = false;
            this.SequenceNumber = 0;
            // DateTime.MinValue is year 1, which lies below the range of the SQL datetime type, so
            // a cleared object sent as-is to a datetime column is rejected there.
            this.DateModified = DateTime.MinValue;
            // Unlike Copy, Clear also resets TStamp, so a cleared object carries no stamp value at
            // all.
            TStamp = null;
        }
    }
}
