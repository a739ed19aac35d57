/*
 * Tests the download messages end to end. Each test starts from fresh database files and an
 * enrolled device and user, then saves rows through MobileAppAPI as a back-office program would.
 * It then sends a message through MessageHandler.Reply and checks the reply Body against the rows
 * and the Sequence counters. Send and PushReferenceData are shared helpers: Send wraps a type and
 * body with HostTests.Message and unwraps Body, and PushReferenceData fills every reference table
 * with one row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jayrock.Json;
using Valtelix.Mobile.WSMobileAppAPI;
using WSMessaging;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The devices' downloads: sequences and reference data, through Processor.Process as the
    /// host calls it, on rows saved through the library.
    /// </summary>
    public class DownloadTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets new database files; Enrol
        /// then whitelists dev-1 and adds user op1.
        /// </summary>
        public DownloadTests()
        {
            TestDatabases.Create();
            HostTests.Enrol();
        }

        /// <summary>
        /// Sends a message through the host's endpoint path and gives the reply's Body.
        /// </summary>
        internal static JsonObject Send(string type, string body)
        {
            string reply = WeldaVia.MessageHandler.Reply(HostTests.Message(type, body));
            // An empty reply means the processor answered null. It gives null here instead of a
            // parse error, which the unknown-table case relies on.
            return reply == "" ? null : (JsonObject)((JsonObject)JsonObject.Parse(reply)["Message"])["Body"];
        }

        /// <summary>
        /// One saved row per reference table, each pushed as a back-office program does.
        /// </summary>
        internal static void PushReferenceData()
        {
            // Save order matters: the depot, plant and roadlining item are saved before the rows
            // that refer to them. On fresh files each is the first row of its table, which is why
            // the expected JSON shows StockLocationId, PlantId, RoadliningItemId and VehicleId as
            // 1.
            MobileAppAPI.SetMobileObject(new Incident { Incendent = "Near miss" });
            MobileAppAPI.SetMobileObject(new LabourVariationReason { Reason = "Extra crew" });
            StockLocation depot = new StockLocation { StockLocationName = "Main depot" };
            MobileAppAPI.SetMobileObject(depot);
            Material material = new Material { MaterialName = "Thermoplastic", Unit = "kg", BatchNoRequired = true };
            material.MaterialStockLocations.Add(new MaterialStockLocation { StockLocation = depot });
            MobileAppAPI.SetMobileObject(material);
            MobileAppAPI.SetMobileObject(new Operative { Forename = "Ann", Surname = "Op", BonusRate = 1.5m });
            Plant plant = new Plant { PlantName = "Compressor", PlantDescription = "Towed" };
            MobileAppAPI.SetMobileObject(plant);
            MobileAppAPI.SetMobileObject(new PlantDefectChecklist { Plant = plant, Defect = "Leak", DefectDescription = "Hose" });
            MobileAppAPI.SetMobileObject(new POWRiskAssessment { RiskAssessment = "Traffic" });
            RoadliningItem item = new RoadliningItem { RoadliningItemName = "Give way", BonusRate = 2m };
            MobileAppAPI.SetMobileObject(item);
            MobileAppAPI.SetMobileObject(new SurfaceCondition { Condition = "Wet" });
            MobileAppAPI.SetMobileObject(new SurfaceDressingType { DressingType = "Racked in" });
            MobileAppAPI.SetMobileObject(new SurfaceType { Surface = "Asphalt" });
            Vehicle vehicle = new Vehicle { VehicleName = "Van 3", RegistrationNumber = "AB12 CDE" };
            vehicle.VehiclePlants.Add(new VehiclePlant { Plant = plant });
            MobileAppAPI.SetMobileObject(vehicle);
            MobileAppAPI.SetMobileObject(new VehicleChecklist { Vehicle = vehicle, CheckName = "Tyres", CheckDescription = "Tread" });
            MobileAppAPI.SetMobileObject(new VehicleChecklistReasonFailed { Reason = "Worn" });
            MobileAppAPI.SetMobileObject(new WaitingTimeReason { WaitingTimeReasonName = "Traffic", IsPhotoRequired = true });
            MobileAppAPI.SetMobileObject(new WeatherCondition { WeatherConditionName = "Rain" });
            // The job date is fixed so that the JobDate text in the expected Jobs row matches
            // exactly.
            Job job = new Job { JobDate = new DateTime(2026, 5, 1), CustomerName = "County", JobCode = "J1", FixedBonusRate = 12.5m };
            job.ScheduleOfRates.Add(new ScheduleOfRates { RoadliningItem = item });
            MobileAppAPI.SetMobileObject(job);
            MobileAppAPI.SetMobileObject(new PersonInstructing { PersonInstructingName = "Inspector Lee" });
            MobileAppAPI.SetMobileObject(new StockTakeDescription { StockTakeDescriptionName = "Weekly" });
            // No DRS with this GUID is saved, yet the GetDRSNumber case expects this GUID and
            // number back as a DRSNumber row.
            MobileAppAPI.SetDRSNumber("0b4a2f0e-1d6c-4c8e-9a51-3f1d2e4b5c6d", "DRS-77");
        }

        /// <summary>
        /// Each case gives the message type, the Body key holding the row array, the table name
        /// used by Sequence, and a fragment of the row's JSON. Fields that are never set come back
        /// as defaults, such as OrderNo "" and enum values 0. Contains is used, so fields outside
        /// the fragment may surround it.
        /// </summary>
        [Theory]
        [InlineData("GetIncidents", "Incidents", "Incident", "\"Incident\":\"Near miss\"")]
        [InlineData("GetJobs", "Jobs", "Job", "\"CustomerName\":\"County\",\"JobDate\":\"2026-05-01T00:00:00\",\"OrderNo\":\"\",\"Site\":\"\",\"JobCode\":\"J1\",\"FixedBonusRate\":12.5,\"IsComplete\":false,\"IsNonProductive\":false,\"JobType\":0,\"ScheduleOfRates\":[{\"RoadliningItemId\":1}]")]
        [InlineData("GetLabourVariationReasons", "LabourVariationReasons", "LabourVariationReason", "\"Reason\":\"Extra crew\"")]
        [InlineData("GetMaterials", "Materials", "Material", "\"MaterialName\":\"Thermoplastic\",\"Unit\":\"kg\",\"MaterialType\":0,\"MaterialColour\":0,\"MaterialPaintCategory\":0,\"BatchNoRequired\":true,\"StockLocations\":[{\"StockLocationId\":1}]")]
        [InlineData("GetOperatives", "Operatives", "Operative", "\"Forename\":\"Ann\",\"Surname\":\"Op\",\"MobileUserId\":0,\"BonusRate\":1.5")]
        [InlineData("GetPlants", "Plants", "Plant", "\"PlantName\":\"Compressor\",\"PlantDescription\":\"Towed\"")]
        [InlineData("GetPlantDefectChecklists", "PlantDefectChecklists", "PlantDefectChecklist", "\"PlantId\":1,\"Defect\":\"Leak\",\"DefectDescription\":\"Hose\"")]
        [InlineData("GetPOWRiskAssessments", "POWRiskAssessments", "POWRiskAssessment", "\"RiskAssessment\":\"Traffic\"")]
        [InlineData("GetRoadliningItems", "RoadliningItems", "RoadliningItem", "\"RoadliningItemName\":\"Give way\",\"RoadliningItemCategory\":0,\"RoadliningItemColour\":0,\"RoadliningItemType\":0,\"BonusRate\":2")]
        [InlineData("GetStockLocations", "StockLocations", "StockLocation", "\"StockLocationName\":\"Main depot\"")]
        [InlineData("GetSurfaceConditions", "SurfaceConditions", "SurfaceCondition", "\"Condition\":\"Wet\"")]
        [InlineData("GetSurfaceDressingTypes", "SurfaceDressingTypes", "SurfaceDressingType", "\"DressingType\":\"Racked in\"")]
        [InlineData("GetSurfaceTypes", "SurfaceTypes", "SurfaceType", "\"Surface\":\"Asphalt\"")]
        [InlineData("GetVehicles", "Vehicles", "Vehicle", "\"VehicleName\":\"Van 3\",\"RegistrationNumber\":\"AB12 CDE\",\"Plants\":[{\"PlantId\":1}]")]
        [InlineData("GetVehicleChecklists", "VehicleChecklists", "VehicleChecklist", "\"CheckName\":\"Tyres\",\"CheckDescription\":\"Tread\",\"VehicleId\":1")]
        [InlineData("GetVehicleChecklistReasonFaileds", "VehicleChecklistReasonFaileds", "VehicleChecklistReasonFailed", "\"Reason\":\"Worn\"")]
        [InlineData("GetWaitingTimeReasons", "WaitingTimeReasons", "WaitingTimeReason", "\"WaitingTimeReasonName\":\"Traffic\",\"IsPhotoRequired\":true")]
        [InlineData("GetWeatherConditions", "WeatherConditions", "WeatherCondition", "\"WeatherConditionName\":\"Rain\"")]
        [InlineData("GetPersonInstructings", "PersonInstructings", "PersonInstructing", "\"PersonInstructingName\":\"Inspector Lee\"")]
        [InlineData("GetStockTakeDescriptions", "StockTakeDescriptions", "StockTakeDescription", "\"StockTakeDescriptionName\":\"Weekly\"")]
        [InlineData("GetDRSNumber", "DRSNumbers", "DRSNumber", "{\"DRSGUID\":\"0b4a2f0e-1d6c-4c8e-9a51-3f1d2e4b5c6d\",\"DRSNo\":\"DRS-77\"}")]
        public void ReferenceMessageAnswersTheSavedRowsWithTheTableSequence(string type, string key, string table, string fields)
        {
            PushReferenceData();
            // Sequence No 0 asks for every row changed after sequence 0, which is every pushed
            // row.
            JsonObject body = Send(type, "{\"Sequence\":{\"No\":0}}");

            // The reply's UpdateSequence must equal the table's current counter, and the counter
            // must be above 0, showing that the push moved it.
            Assert.Equal(new Sequence().GetSequence(table), Convert.ToInt64(body["UpdateSequence"]));
            Assert.True(new Sequence().GetSequence(table) > 0);
            // Exactly one row is expected because PushReferenceData saves one row per table.
            object row = Assert.Single((JsonArray)body[key]);
            Assert.Contains(fields, row.ToString());
        }

        [Fact]
        public void SequenceMessagesAnswerEveryTableAndNothingForAnUnknownName()
        {
            PushReferenceData();
            Sequence sequence = new Sequence();

            // GetDataSeqs answers one TableSeqs object keyed by table name, including ALL_TABLES,
            // and each value must equal that table's counter.
            JsonObject seqs = (JsonObject)Send("GetDataSeqs", "{}")["TableSeqs"];
            foreach (string table in new[] { "ALL_TABLES", "Incident", "Job", "LabourVariationReason", "Material", "Operative", "PersonInstructing", "Plant", "PlantDefectChecklist", "POWRiskAssessment", "RoadliningItem", "StockLocation", "SurfaceCondition", "SurfaceDressingType", "SurfaceType", "Vehicle", "VehicleChecklist", "VehicleChecklistReasonFailed", "WaitingTimeReason", "WeatherCondition", "DRSNumber", "StockTakeDescription" })
                Assert.Equal(sequence.GetSequence(table), Convert.ToInt64(seqs[table]));
            Assert.Equal(sequence.GetSequence("Vehicle"), Convert.ToInt64(Send("TableSeq", "{\"TableName\":\"Vehicle\"}")["TableSeq"]));
            // DRS is not a name the TableSeq message answers, so the reply is empty and Send gives
            // null.
            Assert.Null(Send("TableSeq", "{\"TableName\":\"DRS\"}"));
        }

        [Fact]
        public void OnlyRowsChangedAfterTheDevicesSequenceAreSentAndArchivedOnesStillAre()
        {
            MobileAppAPI.SetMobileObject(new WeatherCondition { WeatherConditionName = "Rain" });
            MobileAppAPI.SetMobileObject(new WeatherCondition { WeatherConditionName = "Snow" });
            // The device's sequence S is taken after both rows are saved, so a later request with
            // S should see only later changes.
            long deviceSequence = Convert.ToInt64(Send("GetWeatherConditions", "{\"Sequence\":{\"No\":0}}")["UpdateSequence"]);

            WeatherCondition rain = MobileAppAPI.GetMobileObjectList(typeof(WeatherCondition)).Cast<WeatherCondition>().First(w => w.WeatherConditionName == "Rain");
            rain.IsArchived = true;
            // Archiving Rain and saving it again moves the WeatherCondition counter from S to S+1.
            MobileAppAPI.SetMobileObject(rain);

            // Asking with S returns only Rain, with IsArchived true; Snow is unchanged and left
            // out. Archived rows are still sent, so a device can learn of the archiving.
            JsonObject body = Send("GetWeatherConditions", "{\"Sequence\":{\"No\":" + deviceSequence + "}}");
            object row = Assert.Single((JsonArray)body["WeatherConditions"]);
            Assert.Contains("\"WeatherConditionName\":\"Rain\",\"IsArchived\":true", row.ToString());
            Assert.Equal(deviceSequence + 1, Convert.ToInt64(body["UpdateSequence"]));
        }

        [Fact]
        public void ABodyWithoutSequenceGetsEveryRowAndIsLogged()
        {
            MobileAppAPI.SetMobileObject(new WeatherCondition { WeatherConditionName = "Rain" });
            MobileAppAPI.SetMobileObject(new WeatherCondition { WeatherConditionName = "Snow" });

            // Without a Sequence, both rows are sent, and a log row whose Type starts with
            // "getSequenceFromBody failed" records the missing field.
            Assert.Equal(2, ((JsonArray)Send("GetWeatherConditions", "{}")["WeatherConditions"]).Cast<object>().Count());
            Assert.Contains(MobileAppAPI.GetMobileObjectList(typeof(OMCLog), 0L).Cast<OMCLog>(), log => log.Type.StartsWith("getSequenceFromBody failed"));
        }
    }
}
