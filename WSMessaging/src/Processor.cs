/*
 * Turns incoming mobile-app messages into JSON replies and stores images sent from devices, with
 * JGlobal holding the JSON key strings for the records exchanged. Process opens a DatabaseManager
 * whose credentials come from the executing assembly's name, sets the static MobileAppAPI.IsMtoC
 * flag, and uses header.Type to pick one JSONBuilder call whose result it returns.
 * WriteImageToDatabase skips records whose DataInfo token is nonzero, fills in default
 * descriptions and file types, and passes a Data object to MobileAppAPI.SetMobileObject. Both
 * methods log failures; the image path returns false, while Process rethrows.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Diagnostics;
using WeldaVia;
using Jayrock.Json;
using Valtelix.Mobile.WSMobileAppAPI;

namespace WSMessaging
{
    /// <summary>
    /// String constants grouped by name prefix, with each group listing the field keys of one
    /// record kind; the class has no state or behaviour. Because these are const, C# copies their
    /// values into every assembly that references them at compile time, so changing a value means
    /// rebuilding those callers too.
    /// </summary>
    public class JGlobal
    {
        // JSON Strings / contants
        public const string drs_ = "DRS";
        /// <summary>
        /// Field keys of the DRS group, whose root name "DRS" is drs_ just above; here and in later
        /// groups, members with an a after the prefix hold plural keys such as DRSLocations.
        /// </summary>
        public const string drs_DRSGUID = "DRSGUID";
        /// <summary>
        /// Most groups declare their own TSequence member with this same value; they are separate
        /// constants, so editing one leaves the others unchanged.
        /// </summary>
        public const string drs_TSequence = "TSequence";
        public const string drs_EODGUID = "EODGUID";
        public const string drs_JobId = "JobId";
        public const string drs_DRSNo = "DRSNo";
        public const string drs_OrderNo = "OrderNo";
        public const string drs_JobCode = "JobCode";
        public const string drs_OperativeId = "OperativeId";
        public const string drs_IsWeekendWork = "IsWeekendWork";
        public const string drs_IsNightWork = "IsNightWork";
        public const string drs_IsSiteInstruction = "IsSiteInstruction";
        public const string drs_SiteInstructionNo = "SiteInstructionNo";
        public const string drs_IsDrying = "IsDrying";
        public const string drs_PersonInstructing = "PersonInstructing";
        public const string drs_StartDateTime = "StartDateTime";
        public const string drs_FinishDateTime = "FinishDateTime";
        public const string drs_WeatherConditionId = "WeatherConditionId";
        public const string drs_SurfaceConditionId = "SurfaceConditionId";
        public const string drs_SurfaceTypeId = "SurfaceTypeId";
        public const string drs_WeatherConditionOther = "WeatherConditionOther";
        public const string drs_SurfaceConditionOther = "SurfaceConditionOther";
        public const string drs_SurfaceTypeOther = "SurfaceTypeOther";
        public const string drs_InspectorName = "InspectorName";
        public const string drs_CustomerName = "CustomerName";
        public const string drs_IsJobComplete = "IsJobComplete";
        public const string drs_HoursOnSite = "HoursOnSite";
        public const string drs_MinutesOnSite = "MinutesOnSite";
        public const string drs_Notes = "Notes";
        public const string drs_AmbientTemperatureStart = "AmbientTemperatureStart";
        public const string drs_AmbientTemperatureFinish = "AmbientTemperatureFinish";
        public const string drs_SurfaceTemperatureStart = "SurfaceTemperatureStart";
        public const string drs_SurfaceTemperatureFinish = "SurfaceTemperatureFinish";
        public const string drs_ResinTemperatureStart = "ResinTemperatureStart";
        public const string drs_ResinTemperatureFinish = "ResinTemperatureFinish";
        public const string drs_HotAntiskidTemperatureStart = "HotAntiskidTemperatureStart";
        public const string drs_HotAntiskidTemperatureFinish = "HotAntiskidTemperatureFinish";
        public const string drs_DewPointTemperature = "DewPointTemperature";
        public const string drs_TrafficManagementSuppliedBy = "TrafficManagementSuppliedBy";
        public const string drs_IsLooseChippingSigns = "IsLooseChippingSigns";
        public const string drs_RelativeHumidity = "RelativeHumidity";
        public const string drs_AdhesionTest = "AdhesionTest";
        /// <summary>
        /// DataUUID also appears as a key in the drspowra_ and t_ groups, each declared separately.
        /// </summary>
        public const string drs_DataUUID = "DataUUID";
        /// <summary>
        /// The six plural keys from here down sit under the DRS root, and the drsl_ group adds one
        /// more, DRSRoadliningItems, for entries nested inside a location.
        /// </summary>
        public const string drs_aDRSLocations = "DRSLocations";
        public const string drs_aDRSMaterials = "DRSMaterials";
        public const string drs_aDRSOperatives = "DRSOperatives";
        public const string drs_aDRSPlants = "DRSPlants";
        public const string drs_aDRSVehicles = "DRSVehicles";
        public const string drs_aDRSWaitingTimes = "DRSWaitingTimes";

        /// <summary>
        /// Location keys; drsl_DRSPOWRiskAssessment is a singular key, and its fields are the
        /// drspowra_ group further down.
        /// </summary>
        public const string drsl_DRSLocationGUID = "DRSLocationGUID";
        public const string drsl_TSequence = "TSequence";
        public const string drsl_Location = "Location";
        public const string drsl_Junction = "Junction";
        public const string drsl_RoadNumber = "RoadNumber";
        public const string drsl_Town = "Town";
        public const string drsl_AdditionalInformation = "AdditionalInformation";
        public const string drsl_LongitudeCoordinate = "LongitudeCoordinate";
        public const string drsl_LatitudeCoordinate = "LatitudeCoordinate";
        public const string drsl_SurfaceDressingTypeId = "SurfaceDressingTypeId";
        public const string drsl_IsNewSurface = "IsNewSurface";
        public const string drsl_IsComplete = "IsComplete";
        public const string drsl_ChippingSize = "ChippingSize";
        public const string drsl_DRSPOWRiskAssessment = "DRSPOWRiskAssessment";
        public const string drsl_aDRSRoadliningItems = "DRSRoadliningItems";

        public const string drsm_DRSMaterialGUID = "DRSMaterialGUID";
        public const string drsm_TSequence = "TSequence";
        public const string drsm_MaterialId = "MaterialId";
        public const string drsm_NonStockedMaterial = "NonStockedMaterial";
        public const string drsm_Quantity = "Quantity";
        public const string drsm_BatchNo = "BatchNo";
        public const string drsm_StockLocationId = "StockLocationId";

        public const string drso_DRSOperativeGUID = "DRSOperativeGUID";
        public const string drso_TSequence = "TSequence";
        public const string drso_OperativeId = "OperativeId";
        public const string drso_StartTime = "StartTime";
        public const string drso_FinishTime = "FinishTime";
        public const string drso_Hours = "Hours";
        public const string drso_Minutes = "Minutes";
        public const string drso_LabourVariationReasonId = "LabourVariationReasonId";
        public const string drso_VariationReason = "VariationReason";
        public const string drso_Bonus = "Bonus";

        public const string drsp_DRSPlantGUID = "DRSPlantGUID";
        public const string drsp_TSequence = "TSequence";
        public const string drsp_PlantId = "PlantId";
        public const string drsp_UseageHours = "UseageHours";

        /// <summary>
        /// Risk-assessment keys, whose plural key DRSPOWRiskAssessmentResults leads to the
        /// drspowrar_ result fields declared straight after.
        /// </summary>
        public const string drspowra_DRSPOWRiskAssessmentGUID = "DRSPOWRiskAssessmentGUID";
        public const string drspowra_TSequence = "TSequence";
        public const string drspowra_OperativeId = "OperativeId";
        public const string drspowra_RiskAssessmentDate = "RiskAssessmentDate";
        public const string drspowra_DataUUID = "DataUUID";
        public const string drspowra_aDRSPOWRiskAssessmentResults = "DRSPOWRiskAssessmentResults";
        public const string drspowrar_DRSPOWRiskAssessmentResultGUID = "DRSPOWRiskAssessmentResultGUID";
        public const string drspowrar_TSequence = "TSequence";
        public const string drspowrar_ReasonFailed = "ReasonFailed";
        public const string drspowrar_POWRiskAssessmentId = "POWRiskAssessmentId";
        public const string drspowrar_POWRiskAssessmentStatus = "POWRiskAssessmentStatus";

        public const string drsri_DRSRoadliningItemGUID = "DRSRoadliningItemGUID";
        public const string drsri_TSequence = "TSequence";
        public const string drsri_RoadliningItemId = "RoadliningItemId";
        public const string drsri_Quantity = "Quantity";
        public const string drsri_RoadliningItemDescription = "RoadliningItemDescription";

        public const string drsv_DRSVehicleGUID = "DRSVehicleGUID";
        public const string drsv_TSequence = "TSequence";
        public const string drsv_VehicleId = "VehicleId";
        public const string drsv_StartMileage = "StartMileage";
        public const string drsv_FinishMileage = "FinishMileage";

        public const string drswt_DRSWaitingTimeGUID = "DRSWaitingTimeGUID";
        public const string drswt_TSequence = "TSequence";
        public const string drswt_WaitingTimeReasonId = "WaitingTimeReasonId";
        public const string drswt_OtherWaitingTimeReason = "OtherWaitingTimeReason";
        public const string drswt_Hours = "Hours";
        public const string drswt_Minutes = "Minutes";

        /// <summary>
        /// Root name of the end-of-day group, alongside drs_ and st_ as the only members that hold
        /// a root name rather than a field key; its plural keys include DRSs and ExpectedDRSs.
        /// </summary>
        public const string eod_ = "EndOfDay";
        public const string eod_EODGUID = "EODGUID";
        public const string eod_TSequence = "TSequence";
        public const string eod_EODDate = "EODDate";
        public const string eod_OperativeId = "OperativeId";
        public const string eod_Timesheet = "Timesheet";
        public const string eod_MaterialMismatch = "MaterialMismatch";
        public const string eod_aVehicleMaterials = "VehicleMaterials";
        public const string eod_aVehicleChecklistChecks = "VehicleChecklistChecks";
        public const string eod_aPlantDefectChecklistChecks = "PlantDefectChecklistChecks";
        public const string eod_aExpectedDRSs = "ExpectedDRSs";
        public const string eod_aDRSs = "DRSs";

        /// <summary>
        /// Keys of an expected-DRS entry, which carries both a DRS and an end-of-day identifier
        /// plus a TSequence for each.
        /// </summary>
        public const string eodedrs_EndOfDayExpectedDRSGUID = "EndOfDayExpectedDRSGUID";
        public const string eodedrs_TSequence = "TSequence";
        public const string eodedrs_DRSGUID = "EODGUID";
        public const string eodedrs_EODGUID = "DRSGUID";
        public const string eodedrs_DRSTSequence = "DRSTSequence";
        public const string eodedrs_EODTSequence = "EODTSequence";

        public const string ir_IncidentReportGUID = "IncidentReportGUID";
        public const string ir_TSequence = "TSequence";
        public const string ir_IncidentDate = "IncidentDate";
        public const string ir_IncidentId = "IncidentId";
        public const string ir_OtherIncident = "OtherIncident";
        
        /// <summary>
        /// In this group the values end in FK (VehicleFK, MaterialFK, EODFK) while the member names
        /// end in Id, so a search for the key seen in a message has to use the value.
        /// </summary>
        public const string vm_VehicleId = "VehicleFK";
        public const string vm_MaterialId = "MaterialFK";
        public const string vm_TruckQuantity = "TruckQuantity";
        public const string vm_BoilerQuantity = "BoilerQuantity";
        public const string vm_StartOfDay = "StartOfDay";
        public const string vm_EODId = "EODFK";

        public const string pdcc_PlantDefectChecklistCheckGUID = "PlantDefectChecklistCheckGUID";
        public const string pdcc_TSequence = "TSequence";
        public const string pdcc_PlantId = "PlantId";
        public const string pdcc_VehicleId = "VehicleId";
        public const string pdcc_OperativeId = "OperativeId";
        public const string pdcc_PlantDefectChecklistDate = "PlantDefectChecklistDate";
        public const string pdcc_aPlantDefectChecklistDefects = "PlantDefectChecklistDefects";

        public const string pdcd_PlantDefectChecklistDefectGUID = "PlantDefectChecklistDefectGUID";
        public const string pdcd_TSequence = "TSequence";
        public const string pdcd_PlantDefectChecklistId = "PlantDefectChecklistId";
        public const string pdcd_PlantDefectOther = "PlantDefectOther";

        /// <summary>
        /// Timesheet keys; t_aIncidentReports and t_aTimesheetDRSOperatives lead to the ir_ and
        /// tdrso_ groups.
        /// </summary>
        public const string t_TimesheetGUID = "TimesheetGUID";
        public const string t_TSequence = "TSequence";
        public const string t_OperativeId = "OperativeId";
        public const string t_TimesheetDate = "TimesheetDate";
        public const string t_TotalHours = "TotalHours";
        public const string t_TotalMinutes = "TotalMinutes";
        public const string t_IsStoppedByPolice = "IsStoppedByPolice";
        public const string t_StoppedByPolice = "StoppedByPolice";
        public const string t_IsCashBasis = "IsCashBasis";
        public const string t_CashBasis = "CashBasis";
        public const string t_Notes = "Notes";
        public const string t_DataUUID = "DataUUID";
        public const string t_aIncidentReports = "IncidentReports";
        public const string t_aTimesheetDRSOperatives = "TimesheetDRSOperatives";
        public const string t_IsClaimSubstance = "IsClaimSubstance";
        public const string t_IsRestDay = "IsRestDay";
        public const string t_RestDayReason = "RestDayReason";

        public const string tdrso_TimesheetDRSOperativeGUID = "TimesheetDRSOperativeGUID";
        public const string tdrso_TSequence = "TSequence";
        public const string tdrso_DRSOperativeGUID = "DRSOperativeGUID";
        public const string tdrso_IsClaimSubstance = "IsClaimSubstance";

        public const string vcc_VehicleChecklistCheckGUID = "VehicleChecklistCheckGUID";
        public const string vcc_TSequence = "TSequence";
        public const string vcc_VehicleId = "VehicleId";
        public const string vcc_OperativeId = "OperativeId";
        public const string vcc_VehicleChecklistDate = "VehicleChecklistDate";
        public const string vcc_aVehicleChecklistCheckResults = "VehicleChecklistCheckResults";

        public const string vccr_VehicleChecklistCheckResultGUID = "VehicleChecklistCheckResultGUID";
        public const string vccr_TSequence = "TSequence";
        public const string vccr_IsPass = "IsPass";
        public const string vccr_VehicleChecklistReasonFailedId = "VehicleChecklistReasonFailedId";
        public const string vccr_OtherReasonFailed = "OtherReasonFailed";
        public const string vccr_VehicleChecklistId = "VehicleChecklistId";

        public const string st_ = "StockTake";
        public const string st_StockTakeGUID = "StockTakeGUID";
        public const string st_TSequence = "TSequence";
        public const string st_StockTakeDate = "StockTakeDate";
        public const string st_Reference = "Reference";
        /// <summary>
        /// As with vm_, these values differ from the member names: StockLocationId maps to DepotFK
        /// and OperativeId to UserFK.
        /// </summary>
        public const string st_StockLocationId = "DepotFK";
        public const string st_VehicleId = "VehicleFK";
        public const string st_StockTakeDescriptionId = "StockTakeDescriptionFK";
        public const string st_OperativeId = "UserFK";
        public const string st_aStockTakeLine = "StockTakeLine";

        /// <summary>
        /// The value spells Stocktake with a lower-case t, unlike the member name and
        /// st_StockTakeGUID; the value is what appears in messages.
        /// </summary>
        public const string stl_StockTakeLineGUID = "StocktakeLineGUID";
        public const string stl_TSequence = "TSequence";
        public const string stl_MaterialId = "MaterialFK";
        public const string stl_Quantity = "Quantity";
    }

    /// <summary>
    /// Has no instance fields, so every call builds and disposes its own DatabaseManager; the only
    /// shared state it touches is the static MobileAppAPI.IsMtoC flag.
    /// </summary>
    public class Processor : IProcessor
    {
        #region ConstructorDeconstructor
        /// <summary>
        /// Nothing to initialise, since each method gets everything it needs from its arguments.
        /// </summary>
        public Processor()
        {
        }
        #endregion

        #region DatabaseInteraction
        /// <summary>
        /// metaData must hold the keys DataGUID, TSequence, DataType, Title, UUID, Description and
        /// FileType; the Dictionary indexer throws KeyNotFoundException for a missing one, which
        /// the catch turns into false. OriginDatabase is used only for logging, and the method
        /// returns true both when it stores the image and when the record already exists.
        /// </summary>
        public bool WriteImageToDatabase(Byte[] imageData, Dictionary<String, String> metaData, Database OriginDatabase)
        {
            // The using block disposes the manager on every exit path, including the early
            // duplicate return and the catch.
            using (DatabaseManager dbMngr = new DatabaseManager(new DatabaseCredentials(Assembly.GetExecutingAssembly().GetName().Name)))
            {
                // Declared outside the try so that the duplicate branch and the catch can both
                // assign it.
                StackFrame sF;
                try
                {
                    // if the data already exists do not overwrite it
                    DataInfo existingData = new DataInfo(new Guid(metaData["DataGUID"]), JSONBuilder.parseInt32(metaData["TSequence"]), dbMngr);
                    // The lookup above keys on the GUID and TSequence pair; a malformed DataGUID
                    // makes new Guid throw FormatException, which ends in the catch and returns
                    // false.
                    int token = existingData.Token;
                    // A nonzero token counts as "already stored". The method logs at level 2 and
                    // still returns true, so a resent image is absorbed and the stored copy is
                    // left untouched.
                    if (token != 0)
                    {
                        // Frame 1 is the method that called this one, and passing true requests
                        // file and line information, so the log entry points at the caller.
                        sF = new StackFrame(1, true);
                        Log.addLog("Cannot add data object, it already exists in the database", string.Format("DataGUID:{0}, TSequence:{1}", metaData["DataGUID"], metaData["TSequence"]), 2, DateTime.Now, sF, OriginDatabase);
                        return true;
                    }

                    // Set before SetMobileObject runs, as Process also does for each request,
                    // because the flag is static on MobileAppAPI rather than tied to this call.
                    MobileAppAPI.IsMtoC = true;
                    Data data = new Data();
                    data.RawData = imageData;
                    // Enum.Parse takes a member name or a numeric string. An unknown name throws
                    // ArgumentException and ends in the catch, while an undefined number parses
                    // quietly and matches no case in the switch below.
                    data.DataType = (EDataType)Enum.Parse(typeof(EDataType), metaData["DataType"]);
                    data.DataGUID = metaData["DataGUID"];
                    data.Title = metaData["Title"];
                    data.UUID = metaData["UUID"];
                    data.Description = metaData["Description"];
                    data.FileType = metaData["FileType"];
                    // Parsed again here with int.Parse, while the lookup above used
                    // JSONBuilder.parseInt32 on the same entry. For example, "7" gives 7;
                    // non-numeric or out-of-range text throws and returns false.
                    data.TSequence = int.Parse(metaData["TSequence"]);

                    // The switch runs only when a field is blank, and each field gets its default
                    // only if that field is null or empty. A CameraImage with Description "Kerb
                    // damage" and an empty FileType keeps its description and has only FileType
                    // filled in. Data types not listed keep their blank values.
                    if (data.Description == null || data.Description == "" || data.FileType == null || data.FileType == "")
                    {
                        switch (data.DataType)
                        {
                            // Each case follows the same pattern: a per-type default Description
                            // and a per-type default FileType.
                            case EDataType.CustomerSignature:
                                if (data.Description == null || data.Description == "")
                                    data.Description = "Customer Signature From Device";
                                if (data.FileType == null || data.FileType == "")
                                    data.FileType = "Customer Signature";
                                break;
                            case EDataType.InspectorSignature:
                                if (data.Description == null || data.Description == "")
                                    data.Description = "Inspector Signature From Device";
                                if (data.FileType == null || data.FileType == "")
                                    data.FileType = "Inspector Signature";
                                break;
                            case EDataType.CameraImage:
                                if (data.Description == null || data.Description == "")
                                    data.Description = "Camera Image From Device";
                                if (data.FileType == null || data.FileType == "")
                                    data.FileType = "Camera Signature";
                                break;
                            case EDataType.SketchImage:
                                if (data.Description == null || data.Description == "")
                                    data.Description = "Sketch Image From Device";
                                if (data.FileType == null || data.FileType == "")
                                    data.FileType = "Sketch Image";
                                break;
                            case EDataType.OperativeSignatureDRS:
                                if (data.Description == null || data.Description == "")
                                    data.Description = "Operative Signature From Device";
                                if (data.FileType == null || data.FileType == "")
                                    data.FileType = "Operative Signature (DRS)";
                                break;
                            case EDataType.OperativeSignatureTimesheet:
                                if (data.Description == null || data.Description == "")
                                    data.Description = "Operative Signature Timesheet From Device";
                                if (data.FileType == null || data.FileType == "")
                                    data.FileType = "Operative Signature (Timesheet)";
                                break;
                            case EDataType.OperativeSignaturePOWChecklist:
                                if (data.Description == null || data.Description == "")
                                    data.Description = "Operative Signature POW Checklist From Device";
                                if (data.FileType == null || data.FileType == "")
                                    data.FileType = "Operative Signature (POW)";
                                break;
                        }
                    }

                    // The same manager that checked for a duplicate is used for the save; true is
                    // returned only if this call does not throw.
                    MobileAppAPI.SetMobileObject(data, dbMngr);
                    return true;
                }
                catch (Exception ex)
                {
                    // Any failure from parsing, lookup or saving is logged at level 2 with the
                    // full exception text and then swallowed as false, unlike Process, which
                    // rethrows.
                    sF = new StackFrame(1, true);
                    Log.addLog("Error adding data object", ex.ToString(), 2, DateTime.Now, sF, OriginDatabase);
                    return false;
                }
            }
        }
        #endregion

        /// <summary>
        /// Main processing activity
        /// </summary>
        public JsonObject Process(MessageHeader header, JsonObject JSONBundle, Database odb)
        {
            // Stays null unless a case below assigns it, so an unrecognised header.Type, or a
            // TableSeq request whose TableName is missing or not listed, sends null back to the
            // caller.
            JsonObject JSONObject = null;

            // Built from the same assembly-name credentials as in WriteImageToDatabase; one
            // manager serves whichever JSONBuilder call is selected and is disposed when the using
            // block ends.
            using (Valtelix.Mobile.WSMobileAppAPI.DatabaseManager dbMngr = new Valtelix.Mobile.WSMobileAppAPI.DatabaseManager(new Valtelix.Mobile.WSMobileAppAPI.DatabaseCredentials(Assembly.GetExecutingAssembly().GetName().Name)))
            {
                try
                {
                    // Set on every request before any JSONBuilder call, since the flag is static
                    // and shared with the image path.
                    Valtelix.Mobile.WSMobileAppAPI.MobileAppAPI.IsMtoC = true;
                    // C# matches string switch labels exactly and case-sensitively, so "getjobs"
                    // falls through to a null result. Most cases pass the header, the bundle, this
                    // manager and odb to JSONBuilder.
                    switch (header.Type)
                    {
                        // Takes the same path as a TableSeq request whose TableName is ALL_TABLES,
                        // minus the bundle check.
                        case "GetGlobalSeqNumber": JSONObject = JSONBuilder.getSequenceNumber("ALL_TABLES", header, dbMngr); break;
                        case "GetDataSeqs": JSONObject = JSONBuilder.getSequenceNumbers(header, dbMngr); break;
                        case "TableSeq":
                            // Without a TableName entry the case breaks with JSONObject still
                            // null.
                            if (JSONBundle.Contains("TableName"))
                            {
                                String tableName = JSONBundle["TableName"].ToString();
                                switch (tableName)
                                {
                                    // Only the table names stacked here reach getSequenceNumber;
                                    // any other name returns null, so a new table needs its name
                                    // added to this list. Stacking empty case labels is the one
                                    // fall-through C# allows.
                                    case "ALL_TABLES":
                                    case "Incident":
                                    case "Job":
                                    case "LabourVariationReason":
                                    case "Material":
                                    case "Operative":
                                    case "Plant":
                                    case "PlantDefectChecklist":
                                    case "PersonInstructing":
                                    case "POWRiskAssessment":
                                    case "RoadliningItem":
                                    case "StockLocation":
                                    case "StockTakeDescription":
                                    case "SurfaceCondition":
                                    case "SurfaceDressingType":
                                    case "SurfaceType":
                                    case "Vehicle":
                                    case "VehicleChecklist":
                                    case "VehicleChecklistReasonFailed":
                                    case "WaitingTimeReason":
                                    case "WeatherCondition":
                                        JSONObject = JSONBuilder.getSequenceNumber(tableName, header, dbMngr);
                                        break;
                                }
                            }
                            break;
                        // The Get cases all take the same shape: a JSONBuilder getAll method
                        // receives the bundle along with odb, which the catch below also uses for
                        // logging.
                        case "GetIncidents": JSONObject = JSONBuilder.getAllIncident(header, JSONBundle, dbMngr, odb); break;
                        case "GetJobs": JSONObject = JSONBuilder.getAllJob(header, JSONBundle, dbMngr, odb); break;
                        case "GetLabourVariationReasons": JSONObject = JSONBuilder.getAllLabourVariationReason(header, JSONBundle, dbMngr, odb); break;
                        case "GetMaterials": JSONObject = JSONBuilder.getAllMaterial(header, JSONBundle, dbMngr, odb); break;
                        case "GetOperatives": JSONObject = JSONBuilder.getAllOperative(header, JSONBundle, dbMngr, odb); break;
                        case "GetPlants": JSONObject = JSONBuilder.getAllPlant(header, JSONBundle, dbMngr, odb); break;
                        case "GetPlantDefectChecklists": JSONObject = JSONBuilder.getAllPlantDefectChecklist(header, JSONBundle, dbMngr, odb); break;
                        case "GetPOWRiskAssessments": JSONObject = JSONBuilder.getAllPOWRiskAssessment(header, JSONBundle, dbMngr, odb); break;
                        case "GetRoadliningItems": JSONObject = JSONBuilder.getAllRoadliningItem(header, JSONBundle, dbMngr, odb); break;
                        case "GetStockLocations": JSONObject = JSONBuilder.getAllStockLocation(header, JSONBundle, dbMngr, odb); break;
                        case "GetSurfaceConditions": JSONObject = JSONBuilder.getAllSurfaceCondition(header, JSONBundle, dbMngr, odb); break;
                        case "GetSurfaceDressingTypes": JSONObject = JSONBuilder.getAllSurfaceDressingType(header, JSONBundle, dbMngr, odb); break;
                        case "GetSurfaceTypes": JSONObject = JSONBuilder.getAllSurfaceType(header, JSONBundle, dbMngr, odb); break;
                        case "GetVehicles": JSONObject = JSONBuilder.getAllVehicle(header, JSONBundle, dbMngr, odb); break;
                        case "GetVehicleChecklists": JSONObject = JSONBuilder.getAllVehicleChecklist(header, JSONBundle, dbMngr, odb); break;
                        case "GetVehicleChecklistReasonFaileds": JSONObject = JSONBuilder.getAllVehicleChecklistReasonFailed(header, JSONBundle, dbMngr, odb); break;
                        case "GetWaitingTimeReasons": JSONObject = JSONBuilder.getAllWaitingTimeReason(header, JSONBundle, dbMngr, odb); break;
                        case "GetWeatherConditions": JSONObject = JSONBuilder.getAllWeatherCondition(header, JSONBundle, dbMngr, odb); break;
                        // The three Send types, down to SendStockTake, pass the bundle to
                        // JSONBuilder receive methods instead of getAll methods; case order has no
                        // effect because the labels are mutually exclusive.
                        case "SendDRS": JSONObject = JSONBuilder.receiveDRS(header, JSONBundle, dbMngr, odb); break;
                        case "SendEndOfDay": JSONObject = JSONBuilder.receiveEndOfDay(header, JSONBundle, dbMngr, odb); break;
                        case "GetDRSNumber": JSONObject = JSONBuilder.getAllDRSNumber(header, JSONBundle, dbMngr, odb); break;
                        case "GetPersonInstructings": JSONObject = JSONBuilder.getAllPersonInstructing(header, JSONBundle, dbMngr, odb); break;
                        case "GetStockTakeDescriptions": JSONObject = JSONBuilder.getAllStockTakeDescription(header, JSONBundle, dbMngr, odb); break;
                        case "SendStockTake": JSONObject = JSONBuilder.receiveStockTake(header, JSONBundle, dbMngr, odb); break;
                    }
                }
                catch (Exception ex)
                {
                    // Logged at level 3 here, compared with level 2 for failures in
                    // WriteImageToDatabase.
                    StackFrame sF = new StackFrame(1, true);
                    Log.addLog("ERROR in Process", ex.ToString(), 3, DateTime.Now, sF, odb);
                    // A bare throw keeps the original stack trace. The using block still disposes
                    // the manager, and the exception then reaches the caller of Process.
                    throw;
                }
            }

            // Reached only after the using block has disposed the manager, so the result is
            // returned once the database work is closed.
            return JSONObject;
        }
    }
}
