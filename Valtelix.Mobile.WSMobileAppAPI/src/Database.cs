/*
 * Opens two LINQ to SQL DataContexts, WS_DRS and OMC, from one set of credentials, and exposes
 * each mapped table through a read-only property. Each property asks its context for the Table<T>
 * the first time it is read and caches it in a private field. Tables without a prefix come from
 * WS_DRS, and the eight OMC_ tables come from OMC. Callers create an instance, query or change
 * data through the table properties, and then call CloseDatabases, which closes whichever of the
 * two connections is still open. Cached fields are never reset, so each table stays bound to the
 * context that was current when it was first read.
 */
using System.Data;
using System.Data.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// An instance holds change tracking and connections for two separate databases, so it suits a
    /// single unit of work. The class declares no IDisposable, so CloseDatabases is the only
    /// cleanup it offers, and callers must invoke it themselves.
    /// </summary>
    internal class Database
    {
        /// <summary>
        /// Backs every table property without the OMC_ prefix. The setter is public, but replacing
        /// the context after a table has been read leaves that table's cached field pointing at the
        /// old context, because a field is only filled while it is null.
        /// </summary>
        public DataContext WS_DRS { get; set; }
        /// <summary>
        /// Backs only the eight OMC_ table properties. Entities read from these tables are tracked
        /// by this context alone, so their changes must be saved through OMC.SubmitChanges and not
        /// through WS_DRS.
        /// </summary>
        public DataContext OMC { get; set; }

        /// <summary>
        /// Cache fields for the lazily fetched tables. Null means the table has not been requested
        /// yet, and once a field is assigned nothing in the class clears it for the life of the
        /// instance.
        /// </summary>
        Table<TEndOfDay> tEndOfDay = null;
        Table<TEndOfDayExpectedDRS> tEndOfDayExpectedDRS = null;
        Table<TDRS> tDRS = null;
        Table<TDataInfo> tDataInfo = null;
        Table<TData> tData = null;
        Table<TDRSLocation> tDRSLocation = null;
        Table<TDRSMaterial> tDRSMaterial = null;
        Table<TDRSOperative> tDRSOperative = null;
        Table<TDRSPlant> tDRSPlant = null;
        Table<TDRSPOWRiskAssessment> tDRSPOWRiskAssessment = null;
        Table<TDRSPOWRiskAssessmentResult> tDRSPOWRiskAssessmentResult = null;
        Table<TDRSRoadliningItem> tDRSRoadliningItem = null;
        Table<TDRSVehicle> tDRSVehicle = null;
        Table<TDRSWaitingTime> tDRSWaitingTime = null;
        Table<TIncident> tIncident = null;
        Table<TIncidentReport> tIncidentReport = null;
        Table<TJob> tJob = null;
        Table<TLabourVariationReason> tLabourVariationReason = null;
        Table<TMaterial> tMaterial = null;
        Table<TMobileUser> tMobileUser = null;
        Table<TOperative> tOperative = null;
        Table<TPlant> tPlant = null;
        Table<TPlantDefectChecklist> tPlantDefectChecklist = null;
        Table<TPlantDefectChecklistCheck> tPlantDefectChecklistCheck = null;
        /// <summary>
        /// The field name contains "Check" but it holds the TPlantDefectChecklistDefect table. It
        /// matches the PlantDefectChecklistCheckDefectTable property, so renaming one requires
        /// renaming the other.
        /// </summary>
        Table<TPlantDefectChecklistDefect> tPlantDefectChecklistCheckDefect = null;
        Table<TPOWRiskAssessment> tPOWRiskAssessment = null;
        Table<TRoadliningItem> tRoadliningItem = null;
        Table<TScheduleOfRates> tScheduleOfRates = null;
        Table<TStockLocation> tStockLocation = null;
        Table<TSurfaceCondition> tSurfaceCondition = null;
        Table<TSurfaceDressingType> tSurfaceDressingType = null;
        Table<TSurfaceType> tSurfaceType = null;
        Table<TTimesheet> tTimesheet = null;
        Table<TTimesheetDRSOperative> tTimesheetDRSOperative = null;
        Table<TVehicle> tVehicle = null;
        Table<TVehicleChecklist> tVehicleChecklist = null;
        Table<TVehicleChecklistCheck> tVehicleChecklistCheck = null;
        Table<TVehicleChecklistCheckResult> tVehicleChecklistCheckResult = null;
        Table<TVehicleChecklistReasonFailed> tVehicleChecklistReasonFailed = null;
        Table<TVehiclePlant> tVehiclePlant = null;
        Table<TWaitingTimeReason> tWaitingTimeReason = null;
        Table<TWeatherCondition> tWeatherCondition = null;
        Table<TMaterialStockLocation> tMaterialStockLocation = null;
        Table<TSequence> tSequence = null;
        Table<TDRSNumber> tDRSNumber = null;
        Table<TPersonInstructing> tPersonInstructing = null;
        Table<TNonProductiveJob> tNonProductiveJob = null;
        Table<TStockTakeDescription> tStockTakeDescription = null;
        Table<TStockTake> tStockTake = null;
        Table<TStockTakeLine> tStockTakeLine = null;
        Table<TVehicleMaterial> tVehicleMaterial = null;
        /// <summary>
        /// The fields from here down are filled from the OMC context, not WS_DRS. The geo location
        /// field is declared first here even though its property comes last, and the order has no
        /// effect.
        /// </summary>
        Table<TGeoLocation> tOMC_GeoLocationTable = null;
        Table<TLog> tOMC_LogTable = null;
        Table<TLogInfo> tOMC_LogInfoTable = null;
        Table<TTableSeqs> tOMC_TableSeqsTable = null;
        Table<TWhiteList> tOMC_WhiteListTable = null;
        Table<TUsers> tOMC_UsersTable = null;
        Table<TApplication> tOMC_ApplicationTable = null;
        Table<TApplicationUsers> tOMC_ApplicationUsersTable = null;

        /// <summary>
        /// Builds both contexts from the four server, catalog, user and password values that the
        /// credentials object carries for each database. Creating a DataContext does not by itself
        /// run a query; its connection is used once a query or SubmitChanges needs it.
        /// </summary>
        public Database(DatabaseCredentials dc)
        {
            // With server "srv", catalog "db", user "u" and password "p", the format yields
            // "Server=srv;initial catalog=db;user=u;Password=p". Values are inserted exactly as
            // they are, so a value holding a semicolon or equals sign would be read as part of the
            // key/value syntax.
            WS_DRS = new DataContext(string.Format("Server={0};initial catalog={1};user={2};Password={3}", dc.WS_DRS_DatabaseServer, dc.WS_DRS_DatabaseName, dc.WS_DRS_DatabaseUser, dc.WS_DRS_DatabasePassword));
            // Uses the same format with the OMC_ fields. The two contexts never share a connection
            // or a change set, so an update that touches both databases is two separate saves.
            OMC = new DataContext(string.Format("Server={0};initial catalog={1};user={2};Password={3}", dc.OMC_DatabaseServer, dc.OMC_DatabaseName, dc.OMC_DatabaseUser, dc.OMC_DatabasePassword));

        }

        /// <summary>
        /// Same setup as the other constructor, but the credentials come from a DatabaseCredentials
        /// created with its parameterless constructor.
        /// </summary>
        public Database()
        {
            // Whatever values that constructor leaves in the eight properties go straight into the
            // connection strings below, without any check here.
            DatabaseCredentials dc = new DatabaseCredentials();
            WS_DRS = new DataContext(string.Format("Server={0};initial catalog={1};user={2};Password={3}", dc.WS_DRS_DatabaseServer, dc.WS_DRS_DatabaseName, dc.WS_DRS_DatabaseUser, dc.WS_DRS_DatabasePassword));
            OMC = new DataContext(string.Format("Server={0};initial catalog={1};user={2};Password={3}", dc.OMC_DatabaseServer, dc.OMC_DatabaseName, dc.OMC_DatabaseUser, dc.OMC_DatabasePassword));
        }

        /// <summary>
        /// Sets the pattern every table property follows. It checks the cache field, calls GetTable
        /// on the owning context only when the field is null, and returns the cached instance.
        /// GetTable needs the entity type to be mapped to a table, or LINQ to SQL throws.
        /// </summary>
        public Table<TEndOfDay> EndOfDayTable
        {
            get
            {
                // Without this null check each read would call GetTable again. Keeping the first
                // result means repeated reads give the same Table<T> object, so queries and
                // pending inserts share one reference.
                if (tEndOfDay == null)
                    tEndOfDay = WS_DRS.GetTable<TEndOfDay>();

                // Returning the table does not run a query. LINQ expressions built on it run
                // against WS_DRS only when they are enumerated.
                return tEndOfDay;
            }
        }
        public Table<TEndOfDayExpectedDRS> EndOfDayExpectedDRSTable
        {
            get
            {
                if (tEndOfDayExpectedDRS == null)
                    tEndOfDayExpectedDRS = WS_DRS.GetTable<TEndOfDayExpectedDRS>();

                return tEndOfDayExpectedDRS;
            }
        }
        /// <summary>
        /// Like every other non-OMC_ property, this fetches from WS_DRS, so DRS rows and their
        /// related location, material, operative, plant and vehicle rows share one change set and
        /// can be saved in one SubmitChanges call.
        /// </summary>
        public Table<TDRS> DRSTable
        {
            get
            {
                if (tDRS == null)
                    tDRS = WS_DRS.GetTable<TDRS>();

                return tDRS;
            }
        }
        public Table<TDataInfo> DataInfoTable
        {
            get
            {
                if (tDataInfo == null)
                    tDataInfo = WS_DRS.GetTable<TDataInfo>();

                return tDataInfo;
            }
        }
        /// <summary>
        /// Fetches TData, which is separate from TDataInfo above. Each has its own cache field, so
        /// reading one does not fill the other.
        /// </summary>
        public Table<TData> DataTable
        {
            get
            {
                if (tData == null)
                    tData = WS_DRS.GetTable<TData>();

                return tData;
            }
        }
        public Table<TDRSLocation> DRSLocationTable
        {
            get
            {
                if (tDRSLocation == null)
                    tDRSLocation = WS_DRS.GetTable<TDRSLocation>();

                return tDRSLocation;
            }
        }
        public Table<TDRSMaterial> DRSMaterialTable
        {
            get
            {
                if (tDRSMaterial == null)
                    tDRSMaterial = WS_DRS.GetTable<TDRSMaterial>();

                return tDRSMaterial;
            }
        }
        public Table<TDRSOperative> DRSOperativeTable
        {
            get
            {
                if (tDRSOperative == null)
                    tDRSOperative = WS_DRS.GetTable<TDRSOperative>();

                return tDRSOperative;
            }
        }
        public Table<TDRSPlant> DRSPlantTable
        {
            get
            {
                if (tDRSPlant == null)
                    tDRSPlant = WS_DRS.GetTable<TDRSPlant>();

                return tDRSPlant;
            }
        }
        public Table<TDRSPOWRiskAssessment> DRSPOWRiskAssessmentTable
        {
            get
            {
                if (tDRSPOWRiskAssessment == null)
                    tDRSPOWRiskAssessment = WS_DRS.GetTable<TDRSPOWRiskAssessment>();

                return tDRSPOWRiskAssessment;
            }
        }
        /// <summary>
        /// Result rows for DRS risk assessments come from the same WS_DRS context as
        /// DRSPOWRiskAssessmentTable, so both can be changed and submitted together.
        /// </summary>
        public Table<TDRSPOWRiskAssessmentResult> DRSPOWRiskAssessmentResultTable
        {
            get
            {
                if (tDRSPOWRiskAssessmentResult == null)
                    tDRSPOWRiskAssessmentResult = WS_DRS.GetTable<TDRSPOWRiskAssessmentResult>();

                return tDRSPOWRiskAssessmentResult;
            }
        }
        public Table<TDRSRoadliningItem> DRSRoadliningItemTable
        {
            get
            {
                if (tDRSRoadliningItem == null)
                    tDRSRoadliningItem = WS_DRS.GetTable<TDRSRoadliningItem>();

                return tDRSRoadliningItem;
            }
        }
        public Table<TDRSVehicle> DRSVehicleTable
        {
            get
            {
                if (tDRSVehicle == null)
                    tDRSVehicle = WS_DRS.GetTable<TDRSVehicle>();

                return tDRSVehicle;
            }
        }
        public Table<TDRSWaitingTime> DRSWaitingTimeTable
        {
            get
            {
                if (tDRSWaitingTime == null)
                    tDRSWaitingTime = WS_DRS.GetTable<TDRSWaitingTime>();

                return tDRSWaitingTime;
            }
        }
        public Table<TIncident> IncidentTable
        {
            get
            {
                if (tIncident == null)
                    tIncident = WS_DRS.GetTable<TIncident>();

                return tIncident;
            }
        }
        public Table<TIncidentReport> IncidentReportTable
        {
            get
            {
                if (tIncidentReport == null)
                    tIncidentReport = WS_DRS.GetTable<TIncidentReport>();

                return tIncidentReport;
            }
        }
        public Table<TJob> JobTable
        {
            get
            {
                if (tJob == null)
                    tJob = WS_DRS.GetTable<TJob>();

                return tJob;
            }
        }
        public Table<TLabourVariationReason> LabourVariationReasonTable
        {
            get
            {
                if (tLabourVariationReason == null)
                    tLabourVariationReason = WS_DRS.GetTable<TLabourVariationReason>();

                return tLabourVariationReason;
            }
        }
        public Table<TMaterial> MaterialTable
        {
            get
            {
                if (tMaterial == null)
                    tMaterial = WS_DRS.GetTable<TMaterial>();

                return tMaterial;
            }
        }
        public Table<TMobileUser> MobileUserTable
        {
            get
            {
                if (tMobileUser == null)
                    tMobileUser = WS_DRS.GetTable<TMobileUser>();

                return tMobileUser;
            }
        }
        public Table<TOperative> OperativeTable
        {
            get
            {
                if (tOperative == null)
                    tOperative = WS_DRS.GetTable<TOperative>();

                return tOperative;
            }
        }
        public Table<TPlant> PlantTable
        {
            get
            {
                if (tPlant == null)
                    tPlant = WS_DRS.GetTable<TPlant>();

                return tPlant;
            }
        }
        public Table<TPlantDefectChecklist> PlantDefectChecklistTable
        {
            get
            {
                if (tPlantDefectChecklist == null)
                    tPlantDefectChecklist = WS_DRS.GetTable<TPlantDefectChecklist>();

                return tPlantDefectChecklist;
            }
        }
        public Table<TPlantDefectChecklistCheck> PlantDefectChecklistCheckTable
        {
            get
            {
                if (tPlantDefectChecklistCheck == null)
                    tPlantDefectChecklistCheck = WS_DRS.GetTable<TPlantDefectChecklistCheck>();

                return tPlantDefectChecklistCheck;
            }
        }
        /// <summary>
        /// Fetches TPlantDefectChecklistDefect into the field whose name includes "Check". The
        /// property name follows the field, not the entity type.
        /// </summary>
        public Table<TPlantDefectChecklistDefect> PlantDefectChecklistCheckDefectTable
        {
            get
            {
                if (tPlantDefectChecklistCheckDefect == null)
                    tPlantDefectChecklistCheckDefect = WS_DRS.GetTable<TPlantDefectChecklistDefect>();

                return tPlantDefectChecklistCheckDefect;
            }
        }
        public Table<TPOWRiskAssessment> POWRiskAssessmentTable
        {
            get
            {
                if (tPOWRiskAssessment == null)
                    tPOWRiskAssessment = WS_DRS.GetTable<TPOWRiskAssessment>();

                return tPOWRiskAssessment;
            }
        }
        public Table<TRoadliningItem> RoadliningItemTable
        {
            get
            {
                if (tRoadliningItem == null)
                    tRoadliningItem = WS_DRS.GetTable<TRoadliningItem>();

                return tRoadliningItem;
            }
        }
        public Table<TScheduleOfRates> ScheduleOfRatesTable
        {
            get
            {
                if (tScheduleOfRates == null)
                    tScheduleOfRates = WS_DRS.GetTable<TScheduleOfRates>();

                return tScheduleOfRates;
            }
        }
        public Table<TStockLocation> StockLocationTable
        {
            get
            {
                if (tStockLocation == null)
                    tStockLocation = WS_DRS.GetTable<TStockLocation>();

                return tStockLocation;
            }
        }
        public Table<TSurfaceCondition> SurfaceConditionTable
        {
            get
            {
                if (tSurfaceCondition == null)
                    tSurfaceCondition = WS_DRS.GetTable<TSurfaceCondition>();

                return tSurfaceCondition;
            }
        }
        public Table<TSurfaceDressingType> SurfaceDressingTypeTable
        {
            get
            {
                if (tSurfaceDressingType == null)
                    tSurfaceDressingType = WS_DRS.GetTable<TSurfaceDressingType>();

                return tSurfaceDressingType;
            }
        }
        public Table<TSurfaceType> SurfaceTypeTable
        {
            get
            {
                if (tSurfaceType == null)
                    tSurfaceType = WS_DRS.GetTable<TSurfaceType>();

                return tSurfaceType;
            }
        }
        /// <summary>
        /// Timesheets and the TTimesheetDRSOperative link rows below both come from WS_DRS, so
        /// edits to both are saved by one SubmitChanges on that context.
        /// </summary>
        public Table<TTimesheet> TimesheetTable
        {
            get
            {
                if (tTimesheet == null)
                    tTimesheet = WS_DRS.GetTable<TTimesheet>();

                return tTimesheet;
            }
        }
        public Table<TTimesheetDRSOperative> TimesheetDRSOperativeTable
        {
            get
            {
                if (tTimesheetDRSOperative == null)
                    tTimesheetDRSOperative = WS_DRS.GetTable<TTimesheetDRSOperative>();

                return tTimesheetDRSOperative;
            }
        }
        public Table<TVehicle> VehicleTable
        {
            get
            {
                if (tVehicle == null)
                    tVehicle = WS_DRS.GetTable<TVehicle>();

                return tVehicle;
            }
        }
        public Table<TVehicleChecklist> VehicleChecklistTable
        {
            get
            {
                if (tVehicleChecklist == null)
                    tVehicleChecklist = WS_DRS.GetTable<TVehicleChecklist>();

                return tVehicleChecklist;
            }
        }
        public Table<TVehicleChecklistCheck> VehicleChecklistCheckTable
        {
            get
            {
                if (tVehicleChecklistCheck == null)
                    tVehicleChecklistCheck = WS_DRS.GetTable<TVehicleChecklistCheck>();

                return tVehicleChecklistCheck;
            }
        }
        public Table<TVehicleChecklistCheckResult> VehicleChecklistCheckResultTable
        {
            get
            {
                if (tVehicleChecklistCheckResult == null)
                    tVehicleChecklistCheckResult = WS_DRS.GetTable<TVehicleChecklistCheckResult>();

                return tVehicleChecklistCheckResult;
            }
        }
        public Table<TVehicleChecklistReasonFailed> VehicleChecklistReasonFailedTable
        {
            get
            {
                if (tVehicleChecklistReasonFailed == null)
                    tVehicleChecklistReasonFailed = WS_DRS.GetTable<TVehicleChecklistReasonFailed>();

                return tVehicleChecklistReasonFailed;
            }
        }
        public Table<TVehiclePlant> VehiclePlantTable
        {
            get
            {
                if (tVehiclePlant == null)
                    tVehiclePlant = WS_DRS.GetTable<TVehiclePlant>();

                return tVehiclePlant;
            }
        }
        public Table<TWaitingTimeReason> WaitingTimeReasonTable
        {
            get
            {
                if (tWaitingTimeReason == null)
                    tWaitingTimeReason = WS_DRS.GetTable<TWaitingTimeReason>();

                return tWaitingTimeReason;
            }
        }
        public Table<TWeatherCondition> WeatherConditionTable
        {
            get
            {
                if (tWeatherCondition == null)
                    tWeatherCondition = WS_DRS.GetTable<TWeatherCondition>();

                return tWeatherCondition;
            }
        }
        public Table<TMaterialStockLocation> MaterialStockLocationTable
        {
            get
            {
                if (tMaterialStockLocation == null)
                    tMaterialStockLocation = WS_DRS.GetTable<TMaterialStockLocation>();

                return tMaterialStockLocation;
            }
        }
        /// <summary>
        /// TSequence is read from WS_DRS. It is a different table from TTableSeqs, which
        /// OMC_TableSeqsTable reads from the OMC database.
        /// </summary>
        public Table<TSequence> SequenceTable
        {
            get
            {
                if (tSequence == null)
                    tSequence = WS_DRS.GetTable<TSequence>();

                return tSequence;
            }
        }
        public Table<TDRSNumber> DRSNumberTable
        {
            get
            {
                if (tDRSNumber == null)
                    tDRSNumber = WS_DRS.GetTable<TDRSNumber>();

                return tDRSNumber;
            }
        }
        public Table<TPersonInstructing> PersonInstructingTable
        {
            get
            {
                if (tPersonInstructing == null)
                    tPersonInstructing = WS_DRS.GetTable<TPersonInstructing>();

                return tPersonInstructing;
            }
        }
        public Table<TNonProductiveJob> NonProductiveJobTable
        {
            get
            {
                if (tNonProductiveJob == null)
                    tNonProductiveJob = WS_DRS.GetTable<TNonProductiveJob>();

                return tNonProductiveJob;
            }
        }
        
        /// <summary>
        /// The three stock-take tables from here follow the same lazy pattern on WS_DRS and are
        /// fetched independently, each only when its own property is first read.
        /// </summary>
        public Table<TStockTakeDescription> StockTakeDescriptionTable
        {
            get
            {
                if (tStockTakeDescription == null)
                    tStockTakeDescription = WS_DRS.GetTable<TStockTakeDescription>();

                return tStockTakeDescription;
            }
        }

        public Table<TStockTake> StockTakeTable
        {
            get
            {
                if (tStockTake == null)
                    tStockTake = WS_DRS.GetTable<TStockTake>();

                return tStockTake;
            }
        }

        public Table<TStockTakeLine> StockTakeLineTable
        {
            get
            {
                if (tStockTakeLine == null)
                    tStockTakeLine = WS_DRS.GetTable<TStockTakeLine>();

                return tStockTakeLine;
            }
        }

        public Table<TVehicleMaterial> VehicleMaterialTable
        {
            get
            {
                if (tVehicleMaterial == null)
                    tVehicleMaterial = WS_DRS.GetTable<TVehicleMaterial>();

                return tVehicleMaterial;
            }
        }

        /// <summary>
        /// From here on, the properties call OMC.GetTable instead of WS_DRS.GetTable. Moving a
        /// property between the two groups changes which database its rows are read from and saved
        /// to.
        /// </summary>
        public Table<TLog> OMC_LogTable
        {
            get
            {
                if (tOMC_LogTable == null)
                    tOMC_LogTable = OMC.GetTable<TLog>();

                return tOMC_LogTable;
            }
        }

        /// <summary>
        /// Log info rows live in OMC beside the log rows above, so the two can be saved together
        /// through OMC.
        /// </summary>
        public Table<TLogInfo> OMC_LogInfoTable
        {
            get
            {
                if (tOMC_LogInfoTable == null)
                    tOMC_LogInfoTable = OMC.GetTable<TLogInfo>();

                return tOMC_LogInfoTable;
            }
        }

        /// <summary>
        /// Fetches TTableSeqs from OMC. Because its cache field is filled only once, a change to
        /// the OMC property after the first read is not reflected here.
        /// </summary>
        public Table<TTableSeqs> OMC_TableSeqsTable
        {
            get
            {
                if (tOMC_TableSeqsTable == null)
                    tOMC_TableSeqsTable = OMC.GetTable<TTableSeqs>();

                return tOMC_TableSeqsTable;
            }
        }

        /// <summary>
        /// The white list table is read from OMC like the user and application tables below. Its
        /// cache field starts null until the first read.
        /// </summary>
        public Table<TWhiteList> OMC_WhiteListTable
        {
            get
            {
                if (tOMC_WhiteListTable == null)
                    tOMC_WhiteListTable = OMC.GetTable<TWhiteList>();

                return tOMC_WhiteListTable;
            }
        }

        public Table<TUsers> OMC_UsersTable
        {
            get
            {
                if (tOMC_UsersTable == null)
                    tOMC_UsersTable = OMC.GetTable<TUsers>();

                return tOMC_UsersTable;
            }
        }

        public Table<TApplication> OMC_ApplicationTable
        {
            get
            {
                if (tOMC_ApplicationTable == null)
                    tOMC_ApplicationTable = OMC.GetTable<TApplication>();

                return tOMC_ApplicationTable;
            }
        }

        /// <summary>
        /// The application users table sits in the same OMC context as OMC_UsersTable and
        /// OMC_ApplicationTable, so queries that join the three run against one connection.
        /// </summary>
        public Table<TApplicationUsers> OMC_ApplicationUsersTable
        {
            get
            {
                if (tOMC_ApplicationUsersTable == null)
                    tOMC_ApplicationUsersTable = OMC.GetTable<TApplicationUsers>();

                return tOMC_ApplicationUsersTable;
            }
        }

        /// <summary>
        /// The geo location property comes last even though its field is declared first among the
        /// OMC fields. It still reads from OMC through the same lazy pattern.
        /// </summary>
        public Table<TGeoLocation> OMC_GeoLocationTable
        {
            get
            {
                if (tOMC_GeoLocationTable == null)
                    tOMC_GeoLocationTable = OMC.GetTable<TGeoLocation>();

                return tOMC_GeoLocationTable;
            }
        }

        /// <summary>
        /// Closes the connection behind each context if it is open. It does not dispose either
        /// DataContext, drop any cached table or discard unsaved changes, so call SubmitChanges
        /// first if pending changes must be kept.
        /// </summary>
        public void CloseDatabases()
        {
            // Only a connection in the Open state is closed. A connection that is closed, broken
            // or in another state is left as it is, and WS_DRS is handled before OMC.
            if (WS_DRS.Connection.State == ConnectionState.Open)
                WS_DRS.Connection.Close();
            // This check is independent of the one above, so OMC is still closed when the WS_DRS
            // connection was not open. If the WS_DRS close throws, this line is never reached.
            if (OMC.Connection.State == ConnectionState.Open)
                OMC.Connection.Close();
        }
    }

}
