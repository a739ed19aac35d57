/*
 * Exercises how the server stores device submissions: daily report sheets, end-of-day records,
 * stock takes and uploaded pictures. Each test sends a JSON message through DownloadTests.Send, or
 * form fields and bytes through WeldaVia.MessageHandler.Upload. It then reads the stored objects
 * back through MobileAppAPI and compares chosen fields as object arrays. xUnit builds a new
 * instance for every test, so the constructor rebuilds the databases before each one. The JSON
 * fixtures are written with single quotes and turned into double quotes before sending. The
 * end-of-day fixture embeds the sheet fixture, so both share the same GUIDs.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using Jayrock.Json;
using Valtelix.Mobile.WSMobileAppAPI;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The devices' submissions, through Processor.Process and WriteImageToDatabase as the host
    /// calls them, read back through the library.
    /// </summary>
    public class SubmissionTests
    {
        /// <summary>
        /// Runs before every test, because xUnit creates one instance per test. The order matters:
        /// TestDatabases.Create deletes and recreates the database files first, so the two calls
        /// after it work on fresh files rather than on rows left by an earlier test.
        /// </summary>
        public SubmissionTests()
        {
            TestDatabases.Create();
            HostTests.Enrol();
            DownloadTests.PushReferenceData();
        }

        /// <summary>
        /// GUID of the sheet in the default fixtures. DRS() uses it unless given another, and
        /// EndOfDay embeds that same sheet. The tests expect it back on the stored sheet and on the
        /// end of day's ExpectedDRSs and DRSs.
        /// </summary>
        internal const string DRSGUID = "6f1c2d3e-4a5b-4c6d-8e7f-901a2b3c4d5e";

        /// <summary>
        /// Builds the SendDRS message for one sheet with one child of each kind. Every Id in it is
        /// 1, and the tests expect each to come back as Token 1 on the object it links to. The text
        /// is written with single quotes, and every apostrophe becomes a double quote at the end,
        /// so no value may contain an apostrophe without breaking the JSON. The string must start
        /// with the seven characters {'DRS': and end with a single closing brace, because EndOfDay
        /// cuts out the inner object by those counts.
        /// </summary>
        internal static string DRS(string guid = DRSGUID)
        {
            return ("{'DRS':{'DRSGUID':'" + guid + "','TSequence':1,'EODGUID':'7a000000-0000-4000-8000-000000000001','JobId':1,'DRSNo':'','OrderNo':'PO-7','JobCode':'J1','OperativeId':1,"
                + "'IsWeekendWork':true,'IsNightWork':false,'IsSiteInstruction':true,'SiteInstructionNo':'SI-3','IsDrying':false,'PersonInstructing':'Inspector Lee',"
                + "'StartDateTime':'2026-05-01T07:30:00','FinishDateTime':'2026-05-01T16:00:00','WeatherConditionId':1,'SurfaceConditionId':1,'SurfaceTypeId':1,"
                + "'WeatherConditionOther':'','SurfaceConditionOther':'','SurfaceTypeOther':'','InspectorName':'Lee','CustomerName':'County','IsJobComplete':true,"
                + "'HoursOnSite':8,'MinutesOnSite':30,'Notes':'Done','AmbientTemperatureStart':'9','AmbientTemperatureFinish':'14','SurfaceTemperatureStart':'8',"
                + "'SurfaceTemperatureFinish':'15','ResinTemperatureStart':'','ResinTemperatureFinish':'','HotAntiskidTemperatureStart':'','HotAntiskidTemperatureFinish':'',"
                + "'DewPointTemperature':'3','TrafficManagementSuppliedBy':'Us','IsLooseChippingSigns':true,'RelativeHumidity':'70','AdhesionTest':'Pass',"
                + "'DataUUID':'8b000000-0000-4000-8000-000000000002',"
                + "'DRSLocations':[{'DRSLocationGUID':'9c000000-0000-4000-8000-000000000003','TSequence':1,'Location':'High St','Junction':'J4','RoadNumber':'A38',"
                + "'Town':'Derby','AdditionalInformation':'','LongitudeCoordinate':'-1.47','LatitudeCoordinate':'52.92','SurfaceDressingTypeId':1,'IsNewSurface':true,"
                + "'ChippingSize':'6.5','IsComplete':true,"
                + "'DRSPOWRiskAssessment':{'DRSPOWRiskAssessmentGUID':'ad000000-0000-4000-8000-000000000004','TSequence':1,'OperativeId':1,'RiskAssessmentDate':'2026-05-01T07:00:00',"
                + "'DataUUID':'be000000-0000-4000-8000-000000000005','DRSPOWRiskAssessmentResults':[{'DRSPOWRiskAssessmentResultGUID':'cf000000-0000-4000-8000-000000000006',"
                + "'TSequence':1,'ReasonFailed':'','POWRiskAssessmentId':1,'POWRiskAssessmentStatus':1}]},"
                + "'DRSRoadliningItems':[{'DRSRoadliningItemGUID':'d0000000-0000-4000-8000-000000000007','TSequence':1,'Quantity':'12.5','RoadliningItemDescription':'Give way','RoadliningItemId':1}]}],"
                + "'DRSMaterials':[{'DRSMaterialGUID':'e1000000-0000-4000-8000-000000000008','TSequence':1,'MaterialId':1,'NonStockedMaterial':'','Quantity':'40','BatchNo':'B-9','StockLocationId':1}],"
                + "'DRSOperatives':[{'DRSOperativeGUID':'f2000000-0000-4000-8000-000000000009','TSequence':1,'StartTime':'2026-05-01T07:30:00','FinishTime':'2026-05-01T16:00:00',"
                + "'Hours':8,'Minutes':30,'LabourVariationReasonId':1,'OperativeId':1,'VariationReason':'','Bonus':'10.5'}],"
                + "'DRSPlants':[{'DRSPlantGUID':'03000000-0000-4000-8000-00000000000a','TSequence':1,'UseageHours':'3.5','PlantId':1}],"
                + "'DRSVehicles':[{'DRSVehicleGUID':'14000000-0000-4000-8000-00000000000b','TSequence':1,'VehicleId':1,'StartMileage':1000,'FinishMileage':1042}],"
                + "'DRSWaitingTimes':[{'DRSWaitingTimeGUID':'25000000-0000-4000-8000-00000000000c','TSequence':1,'WaitingTimeReasonId':1,'OtherWaitingTimeReason':'','Hours':0,'Minutes':45}]}}").Replace('\'', '"');
        }

        /// <summary>
        /// End-of-day message whose EODGUID equals the EODGUID inside the sheet fixture. Its
        /// TimesheetDRSOperatives entry points at the sheet's DRSOperativeGUID, so the tests can
        /// check that both links resolve. The literal [DRS] is a placeholder that EndOfDay replaces
        /// with the sheet object. EODFK is sent as 0, and the test expects it back as the stored
        /// day's Token.
        /// </summary>
        internal const string EndOfDayJson = "{'EndOfDay':{'EODGUID':'7a000000-0000-4000-8000-000000000001','TSequence':1,'EODDate':'2026-05-01T17:00:00','OperativeId':1,'MaterialMismatch':'None',"
            + "'Timesheet':{'TimesheetGUID':'36000000-0000-4000-8000-00000000000d','TSequence':1,'OperativeId':1,'TimesheetDate':'2026-05-01T00:00:00','TotalHours':8,'TotalMinutes':30,"
            + "'IsStoppedByPolice':false,'StoppedByPolice':'','IsCashBasis':true,'CashBasis':'Cash','Notes':'Long day','DataUUID':'47000000-0000-4000-8000-00000000000e',"
            + "'IsClaimSubstance':true,'IsRestDay':false,'RestDayReason':'',"
            + "'IncidentReports':[{'IncidentReportGUID':'58000000-0000-4000-8000-00000000000f','TSequence':1,'IncidentDate':'2026-05-01T11:00:00','IncidentId':1,'OtherIncident':''}],"
            + "'TimesheetDRSOperatives':[{'TimesheetDRSOperativeGUID':'69000000-0000-4000-8000-000000000010','TSequence':1,'IsClaimSubstance':true,'DRSOperativeGUID':'f2000000-0000-4000-8000-000000000009'}]},"
            + "'VehicleMaterials':[{'VehicleFK':1,'MaterialFK':1,'TruckQuantity':'100.5','BoilerQuantity':'20','StartOfDay':1,'EODFK':0}],"
            + "'VehicleChecklistChecks':[{'VehicleChecklistCheckGUID':'7a000000-0000-4000-8000-000000000011','TSequence':1,'VehicleId':1,'OperativeId':1,'VehicleChecklistDate':'2026-05-01T07:00:00',"
            + "'VehicleChecklistCheckResults':[{'VehicleChecklistCheckResultGUID':'8b000000-0000-4000-8000-000000000012','TSequence':1,'IsPass':false,'VehicleChecklistReasonFailedId':1,'OtherReasonFailed':'','VehicleChecklistId':1}]}],"
            + "'PlantDefectChecklistChecks':[{'PlantDefectChecklistCheckGUID':'9c000000-0000-4000-8000-000000000013','TSequence':1,'PlantId':1,'VehicleId':1,'OperativeId':1,'PlantDefectChecklistDate':'2026-05-01T07:05:00',"
            + "'PlantDefectChecklistDefects':[{'PlantDefectChecklistDefectGUID':'ad000000-0000-4000-8000-000000000014','TSequence':1,'PlantDefectChecklistId':1,'PlantDefectOther':'Oil'}]}],"
            + "'ExpectedDRSs':[{'EndOfDayExpectedDRSGUID':'be000000-0000-4000-8000-000000000015','TSequence':1,'EODGUID':'6f1c2d3e-4a5b-4c6d-8e7f-901a2b3c4d5e','DRSTSequence':1,'DRSGUID':'7a000000-0000-4000-8000-000000000001','EODTSequence':1}],"
            + "'DRSs':[DRS]}}";

        /// <summary>
        /// Stock-take message with one line. The test expects DepotFK back as the StockLocation
        /// token and UserFK back as the Operative token. It also expects the quantity string 55.5
        /// back as the decimal 55.5m.
        /// </summary>
        internal const string StockTakeJson = "{'StockTake':{'StockTakeGUID':'cf000000-0000-4000-8000-000000000016','TSequence':1,'Reference':'Weekly count','DepotFK':1,'VehicleFK':1,'StockTakeDescriptionFK':1,'UserFK':1,"
            + "'StockTakeDate':'2026-05-02T09:00:00','StockTakeLine':[{'StocktakeLineGUID':'d0000000-0000-4000-8000-000000000017','TSequence':1,'Quantity':'55.5','MaterialFK':1}]}}";

        internal static string EndOfDay()
        {
            // Cuts the sheet's inner object out of the SendDRS message and wraps it in brackets to
            // fill the DRSs array. Substring(7, Length - 8) drops the seven-character prefix
            // {"DRS": and the final brace. For a message of length 1000, it keeps characters 7
            // through 998, which is 992 in all. DRS() already uses double quotes, so the last
            // Replace only converts the end-of-day part.
            return EndOfDayJson.Replace("[DRS]", "[" + DRS().Substring(7, DRS().Length - 8) + "]").Replace('\'', '"');
        }

        [Fact]
        public void SendDRSStoresTheSheetWithAllItsChildren()
        {
            // Send returns the reply as a JsonObject, and Success must be OK. Single below then
            // requires GetDRSList to hold exactly this one sheet, which the per-test rebuild of
            // the databases allows.
            Assert.Equal("OK", DownloadTests.Send("SendDRS", DRS())["Success"]);

            DRS drs = MobileAppAPI.GetDRSList().Cast<DRS>().Single();
            // Only a subset of the sheet's fields is compared. Each Id that was sent is checked
            // through the Token of the object it links to. Temperatures and humidity, sent as
            // strings, are expected back as the same strings.
            Assert.Equal(new object[] { DRSGUID, 1, "7a000000-0000-4000-8000-000000000001", "J1", "PO-7", 1, 1, true, "SI-3", "Inspector Lee", new DateTime(2026, 5, 1, 7, 30, 0), new DateTime(2026, 5, 1, 16, 0, 0), 1, 1, 1, "Lee", "County", true, 8, 30, "Done", "9", "15", "Us", true, "70", "Pass", "8b000000-0000-4000-8000-000000000002" },
                         new object[] { drs.DRSGUID, drs.TSequence, drs.EODGUID, drs.JobCode, drs.OrderNo, drs.Job.Token, drs.Operative.Token, drs.IsWeekendWork, drs.SiteInstructionNo, drs.PersonInstructing, drs.StartDateTime, drs.FinishDateTime, drs.WeatherCondition.Token, drs.SurfaceCondition.Token, drs.SurfaceType.Token, drs.InspectorName, drs.CustomerName, drs.IsJobComplete, drs.HoursOnSite, drs.MinutesOnSite, drs.Notes, drs.AmbientTemperatureStart, drs.SurfaceTemperatureFinish, drs.TrafficManagementSuppliedBy, drs.IsLooseChippingSigns, drs.RelativeHumidity, drs.AdhesionTest, drs.DataUUID });
            DRSLocation location = drs.DRSLocations.Single();
            // ChippingSize is sent as the string 6.5 and expected back as the decimal 6.5m, while
            // the coordinates stay strings.
            Assert.Equal(new object[] { "High St", "J4", "A38", "Derby", "-1.47", "52.92", 1, true, 6.5m, true }, new object[] { location.Location, location.Junction, location.RoadNumber, location.Town, location.LongitudeCoordinate, location.LatitudeCoordinate, location.SurfaceDressingType.Token, location.IsNewSurface, location.ChippingSize, location.IsComplete });
            DRSRoadliningItem roadlining = location.DRSRoadliningItems.Single();
            // The roadlining Quantity follows the same rule: the string 12.5 comes back as 12.5m.
            Assert.Equal(new object[] { 1, "Give way", 12.5m }, new object[] { roadlining.RoadliningItem.Token, roadlining.RoadliningItemDescription, roadlining.Quantity });
            DRSPOWRiskAssessment pow = location.DRSPOWRiskAssessment;
            // The risk assessment is a single object on the location rather than a list, so it is
            // read directly; only its results form a list.
            Assert.Equal(new object[] { "ad000000-0000-4000-8000-000000000004", 1, new DateTime(2026, 5, 1, 7, 0, 0) }, new object[] { pow.DRSPOWRiskAssessmentGUID, pow.Operative.Token, pow.RiskAssessmentDate });
            Assert.Equal(1, pow.DRSPOWRiskAssessmentResults.Single().POWRiskAssessment.Token);
            DRSMaterial material = drs.DRSMaterials.Single();
            Assert.Equal(new object[] { 1, 40m, "B-9", 1 }, new object[] { material.Material.Token, material.Quantity, material.BatchNo, material.StockLocation.Token });
            DRSOperative operative = drs.DRSOperatives.Single();
            // Bonus arrives as the string 10.5 and is expected as 10.5m. Hours and Minutes, sent
            // as numbers, stay ints.
            Assert.Equal(new object[] { 1, 8, 30, 1, 10.5m }, new object[] { operative.Operative.Token, operative.Hours, operative.Minutes, operative.LabourVariationReason.Token, operative.Bonus });
            Assert.Equal(new object[] { 1, 3.5m }, new object[] { drs.DRSPlants.Single().Plant.Token, drs.DRSPlants.Single().UseageHours });
            Assert.Equal(new object[] { 1, 1000, 1042 }, new object[] { drs.DRSVehicles.Single().Vehicle.Token, drs.DRSVehicles.Single().StartMileage, drs.DRSVehicles.Single().FinishMileage });
            Assert.Equal(new object[] { 1, 0, 45 }, new object[] { drs.DRSWaitingTimes.Single().WaitingTimeReason.Token, drs.DRSWaitingTimes.Single().Hours, drs.DRSWaitingTimes.Single().Minutes });
        }

        [Fact]
        public void ADuplicateOrGuidlessDRSIsRefusedAndLoggedAndAnEndOfDayDoesNotSaveItAgain()
        {
            // The first send stores the sheet. The second repeats the same DRSGUID and must be
            // refused.
            DownloadTests.Send("SendDRS", DRS());
            JsonObject duplicate = DownloadTests.Send("SendDRS", DRS());
            // Renames only the sheet's own key. The quoted text "DRSGUID" does not occur inside
            // child keys such as "DRSLocationGUID", so the children keep their GUIDs and only the
            // sheet loses its own.
            JsonObject malformed = DownloadTests.Send("SendDRS", DRS().Replace("\"DRSGUID\"", "\"NoGUID\""));
            // The end-of-day fixture carries the same sheet. The end of day itself is accepted
            // with OK, while its copy of the sheet must not be saved a second time.
            JsonObject endOfDayRepeatingIt = DownloadTests.Send("SendEndOfDay", EndOfDay());

            Assert.Equal(new object[] { "NO", "This DRS has already been saved in the database", "NO", "This DRS is malformed, it has no GUID", "OK" }, new[] { duplicate["Success"], duplicate["Information"], malformed["Success"], malformed["Information"], endOfDayRepeatingIt["Success"] });
            Assert.Single(MobileAppAPI.GetDRSList());
            // The log holds three entries in send order: the duplicate, the malformed sheet, and
            // the end of day's repeated sheet. The last uses the same text as a direct duplicate,
            // even though that reply was OK.
            Assert.Equal(new[] { "This DRS has already been saved in the database", "This DRS is malformed, it has no GUID", "This DRS has already been saved in the database" }, MobileAppAPI.GetMobileObjectList(typeof(OMCLog), 0L).Cast<OMCLog>().Select(log => log.Type));
        }

        [Fact]
        public void SendEndOfDayStoresTheDayWithItsTimesheetChecksAndDRSs()
        {
            // Runs on fresh databases with no earlier SendDRS, so the sheet embedded in the end of
            // day is the one that gets stored.
            Assert.Equal("OK", DownloadTests.Send("SendEndOfDay", EndOfDay())["Success"]);

            EndOfDay eod = MobileAppAPI.GetEndOfDayList().Cast<EndOfDay>().Single();
            Assert.Equal(new object[] { "7a000000-0000-4000-8000-000000000001", new DateTime(2026, 5, 1, 17, 0, 0), 1, "None" }, new object[] { eod.EODGUID, eod.EODDate, eod.Operative.Token, eod.MaterialMismatch });
            Timesheet timesheet = eod.Timesheet;
            Assert.Equal(new object[] { 8, 30, true, "Cash", "Long day", true }, new object[] { timesheet.TotalHours, timesheet.TotalMinutes, timesheet.IsCashBasis, timesheet.CashBasis, timesheet.Notes, timesheet.IsClaimSubstance });
            Assert.Equal(1, timesheet.IncidentReports.Single().Incident.Token);
            // The timesheet's link resolves to the operative row created from the embedded sheet,
            // through the GUID that both fixtures share.
            Assert.Equal("f2000000-0000-4000-8000-000000000009", timesheet.TimesheetDRSOperatives.Single().DRSOperative.DRSOperativeGUID);
            VehicleMaterial vehicleMaterial = eod.VehicleMaterials.Single();
            // EODFK was sent as 0 and is expected to equal the stored day's Token. StartOfDay was
            // sent as 1 and is expected as true.
            Assert.Equal(new object[] { 1, 1, 100.5m, 20m, true, eod.Token }, new object[] { vehicleMaterial.VehicleFK, vehicleMaterial.MaterialFK, vehicleMaterial.TruckQuantity, vehicleMaterial.BoilerQuantity, vehicleMaterial.StartOfDay, vehicleMaterial.EODFK });
            VehicleChecklistCheckResult result = eod.VehicleChecklistChecks.Single().VehicleChecklistCheckResults.Single();
            Assert.Equal(new object[] { false, 1, 1 }, new object[] { result.IsPass, result.VehicleChecklistReasonFailed.Token, result.VehicleChecklist.Token });
            PlantDefectChecklistCheck plantCheck = eod.PlantDefectChecklistChecks.Single();
            // The message's PlantDefectChecklistDefects are read back through PlantVehicleDefects.
            Assert.Equal(new object[] { 1, 1, "Oil" }, new object[] { plantCheck.Plant.Token, plantCheck.PlantVehicleDefects.Single().PlantDefectChecklist.Token, plantCheck.PlantVehicleDefects.Single().PlantDefectOther });
            Assert.Equal(DRSGUID, eod.ExpectedDRSs.Single().DRSGUID);
            Assert.Equal(DRSGUID, eod.DRSs.Single().DRSGUID);
        }

        [Fact]
        public void SendStockTakeStoresTheCountWithItsLines()
        {
            // StockTakeJson has no builder method, so its quotes are converted here before
            // sending.
            Assert.Equal("OK", DownloadTests.Send("SendStockTake", StockTakeJson.Replace('\'', '"'))["Success"]);

            StockTake stockTake = MobileAppAPI.GetMobileObjectList(typeof(StockTake)).Cast<StockTake>().Single();
            Assert.Equal(new object[] { "cf000000-0000-4000-8000-000000000016", "Weekly count", 1, 1, 1, 1, new DateTime(2026, 5, 2, 9, 0, 0) },
                         new object[] { stockTake.StockTakeGUID, stockTake.Reference, stockTake.StockLocation.Token, stockTake.Vehicle.Token, stockTake.StockTakeDescription.Token, stockTake.Operative.Token, stockTake.StockTakeDate });
            StockTakeLine line = stockTake.StockTakeLine.Single();
            Assert.Equal(new object[] { "d0000000-0000-4000-8000-000000000017", 1, 55.5m }, new object[] { line.StockTakeLineGUID, line.Material.Token, line.Quantity });
        }

        /// <summary>
        /// Form fields for WeldaVia.MessageHandler.Upload. DataGUID and TSequence 2 form the key
        /// that the test later loads through new Data(guid, 2). Description and FileType are left
        /// empty, so the test can check the defaults filled in for the data type. The password is
        /// sent as ValtelixHash.md5 of the plain text.
        /// </summary>
        internal static NameValueCollection Picture(string dataType)
        {
            return new NameValueCollection { { "DeviceID", "dev-1" }, { "Username", "op1" }, { "PasswordHash", ValtelixHash.md5("pw") }, { "Application", "WSMessaging" },
                { "DataGUID", "e1000000-0000-4000-8000-000000000018" }, { "TSequence", "2" }, { "DataType", dataType }, { "Title", "Kerb" }, { "UUID", "f2000000-0000-4000-8000-000000000019" }, { "Description", "" }, { "FileType", "" } };
        }

        [Fact]
        public void APictureIsStoredOnceWithItsTypesDefaults()
        {
            byte[] jpeg = { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3 };
            // Both uploads use the same DataGUID and TSequence. The second, with different bytes,
            // still gets OK but must not replace the first.
            Assert.Equal("{\"Success\":\"OK\"}", WeldaVia.MessageHandler.Upload(Picture("CameraImage"), jpeg));
            Assert.Equal("{\"Success\":\"OK\"}", WeldaVia.MessageHandler.Upload(Picture("CameraImage"), new byte[] { 9 }));

            Data data = new Data(new Guid("e1000000-0000-4000-8000-000000000018"), 2);
            // RawData must equal the first payload. The empty Description and FileType must come
            // back as the CameraImage defaults.
            Assert.Equal(new object[] { jpeg, EDataType.CameraImage, "Kerb", "f2000000-0000-4000-8000-000000000019", "Camera Image From Device", "Camera Signature" },
                         new object[] { data.RawData, data.DataType, data.Title, data.UUID, data.Description, data.FileType });
            Assert.Single(MobileAppAPI.GetMobileObjectList(typeof(DataInfo)));
            // The refused second upload leaves exactly one log entry, with this text.
            Assert.Equal("Cannot add data object, it already exists in the database", MobileAppAPI.GetMobileObjectList(typeof(OMCLog), 0L).Cast<OMCLog>().Single().Type);
        }

        [Fact]
        public void APictureOfAnUnknownDataTypeIsNotStored()
        {
            // The test expects the data type Drawing to be refused with NO and no DataInfo row to
            // be written.
            Assert.Equal("{\"Success\":\"NO\"}", WeldaVia.MessageHandler.Upload(Picture("Drawing"), new byte[] { 1 }));
            Assert.Empty(MobileAppAPI.GetMobileObjectList(typeof(DataInfo)));
        }
    }
}
