/*
 * Tests the messaging host on fresh database files created for each test. The areas covered are
 * endpoint authentication and location storage, refusal logging, Log.addLog, the user and table
 * sequence replies, and MobileApplication lookup. Message and Enrol are shared with DownloadTests.
 * Message builds the text a device sends, and Enrol saves the matching device and user, then loads
 * the processor assemblies.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Valtelix.Mobile.WSMobileAppAPI;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The messaging host's jobs, on fresh database files.
    /// </summary>
    public class HostTests
    {
        public HostTests()
        {
            TestDatabases.Create();
        }

        /// <summary>
        /// A device message as it reaches the endpoint, from the whitelisted device dev-1 and the
        /// user op1 (password pw) that Enrol sets up.
        /// </summary>
        internal static string Message(string type, string body, string deviceID = "dev-1", string password = "pw")
        {
            // PasswordHash is ValtelixHash.md5 of the given password, so password "guess" gives a
            // hash that differs from the one for op1's stored "pw". Application WSMessaging
            // selects the processor. GeoLoc is always sent, so every call stores a location.
            return "{\"Message\":{\"Header\":{\"Type\":\"" + type + "\",\"DeviceID\":\"" + deviceID + "\",\"SystemUserID\":\"1\",\"Username\":\"op1\",\"PasswordHash\":\"" + ValtelixHash.md5(password)
                + "\",\"Application\":\"WSMessaging\",\"GeoLoc\":{\"Latitude\":\"52.5\",\"Longitude\":\"-1.75\"},\"Timestamp\":\"2026-06-01T08:00:00\"},\"Body\":" + body + "}}";
        }

        internal static void Enrol()
        {
            MobileAppAPI.SetMobileObject(new MobileDevice { DeviceID = "dev-1", DeviceDetails = "Van 3 tablet", Whitelisted = true });
            MobileAppAPI.SetMobileObject(new MobileUser { FirstName = "Ann", LastName = "Op", UserName = "op1", Password = "pw", IsUserEnabled = true });
            // Global.assemblys is static and outlives one test, so the assemblies are loaded only
            // while the list is still empty.
            if (WeldaVia.Global.assemblys.Count == 0)
                WeldaVia.Global.loadDLLs();
        }

        [Fact]
        public void EndpointAnswersAnAuthenticatedDeviceAndStoresItsLocation()
        {
            Enrol();
            string reply = WeldaVia.MessageHandler.Reply(Message("GetGlobalSeqNumber", "{}"));

            Assert.StartsWith("{\"Message\":{\"Header\":{\"Type\":\"GetGlobalSeqNumberResponse\",", reply);
            // The reply's TableSeq must equal the global counter read afterwards.
            Assert.EndsWith("\"Body\":{\"TableSeq\":" + new Sequence().GetGlobalSequence() + "}}}", reply);
            // One message on fresh files gives exactly one location row, with the text coordinates
            // read back as 52.5 and -1.75.
            GeoLocation geoLoc = MobileAppAPI.GetMobileObjectList(typeof(GeoLocation), 0L).Cast<GeoLocation>().Single();
            Assert.Equal(new object[] { "dev-1", true, 52.5, -1.75 }, new object[] { geoLoc.DeviceID, geoLoc.DeviceAuthStatus, geoLoc.Latitude, geoLoc.Longitude });
        }

        [Fact]
        public void EndpointRefusesAnUnknownDeviceOrAWrongPasswordAndLogsTheDevice()
        {
            Enrol();
            Assert.Contains("\"Body\":{\"Success\":\"NO\",\"Information\":\"Not authenticated\"}", WeldaVia.MessageHandler.Reply(Message("GetGlobalSeqNumber", "{}", deviceID: "stranger")));
            // Both requests are refused, but Single below shows that only the unknown device is
            // logged, with "Device Auth Failed:" as Type and the device id as Text; the wrong
            // password leaves no log row.
            Assert.Contains("Not authenticated", WeldaVia.MessageHandler.Reply(Message("GetGlobalSeqNumber", "{}", password: "guess")));

            OMCLog log = MobileAppAPI.GetMobileObjectList(typeof(OMCLog), 0L).Cast<OMCLog>().Single();
            Assert.Equal(new[] { "Device Auth Failed:", "stranger" }, new[] { log.Type, log.Text });
        }

        [Fact]
        public void AddLogWritesARowThatOMCLogReadsBack()
        {
            WeldaVia.Database db = new WeldaVia.Database();
            db.SetupDatabaseConnection();
            // ErrorLevel_Warning is stored as Level 2, and 512 comes back as PacketSize 512L.
            WeldaVia.Log.addLog("Device Auth Failed:", "dev-9", WeldaVia.Log.ErrorLevel_Warning, new DateTime(2026, 6, 1, 8, 0, 0), new StackFrame(0, true), 512, db);

            OMCLog log = MobileAppAPI.GetMobileObjectList(typeof(OMCLog), 0L).Cast<OMCLog>().Single();
            Assert.Equal(new object[] { "Device Auth Failed:", "dev-9", 2, new DateTime(2026, 6, 1, 8, 0, 0), 512L },
                         new object[] { log.Type, log.Text, log.Level, log.Date, log.PacketSize });
            OMCLogInfo info = new OMCLogInfo(log.Token);
            Assert.Equal(new object[] { "Device Auth Failed:", 2 }, new object[] { info.Type, info.Level });
            // Asking for log info dated a day after the row gives no rows.
            Assert.Empty(MobileAppAPI.GetMobileObjectList(typeof(OMCLogInfo), new DateTime(2026, 6, 2)));
        }

        [Fact]
        public void GetUserSeqAnswersTheUsersSequenceAndAnUnknownTableAnswersMinusOne()
        {
            Enrol();
            MobileAppAPI.SetMobileObject(new MobileUser { FirstName = "Bob", LastName = "Op", UserName = "op2", Password = "pw", IsUserEnabled = true });
            WeldaVia.Database db = new WeldaVia.Database();
            db.SetupDatabaseConnection();
            // ALL_TABLES is set to 40, yet GetUserSeq answers 2, the two users saved here, so the
            // user sequence is not the global counter.
            db.db.ExecuteCommand("UPDATE TableSeqs SET TableSeq = {0} WHERE TableName = {1}", 40, "ALL_TABLES");
            WeldaVia.MessageHeader header = new WeldaVia.MessageHeader { Type = "GetUserSeq", Application = "WSMessaging" };

            string reply = new WeldaVia.User(header).GetUserSeq(db).ToString();
            // The echoed header keeps Type "GetUserSeq", without the Response suffix that a
            // refusal adds.
            Assert.StartsWith("{\"Message\":{\"Header\":{\"Type\":\"GetUserSeq\",\"Application\":\"WSMessaging\",", reply);
            Assert.EndsWith("\"Body\":{\"TableSeq\":2}}}", reply);
            // A table name without a sequence row, here Devices, answers TableSeq -1.
            Assert.EndsWith("\"Body\":{\"TableSeq\":-1}}}", WeldaVia.Database.getTableSeq("Devices", header, db).ToString());
        }

        [Fact]
        public void MobileApplicationsAreFoundByNameAndByIdAndAMissingOneIsBlank()
        {
            WeldaVia.Database db = new WeldaVia.Database();
            db.SetupDatabaseConnection();
            foreach (string name in new[] { "Timesheets", "WSMessaging" })
                db.db.ExecuteCommand("INSERT INTO MobileApplications (MobileApplicationName) VALUES ({0})", name);

            WeldaVia.MobileApplication byName = WeldaVia.MobileApplication.getMobileApplicationObjectByName("WSMessaging", db);
            WeldaVia.MobileApplication byId = new WeldaVia.MobileApplication(1, db);
            Assert.Equal(new object[] { 2L, "WSMessaging", 1L, "Timesheets" }, new object[] { byName.MobileApplicationID, byName.MobileApplicationName, byId.MobileApplicationID, byId.MobileApplicationName });
            // An unknown name or an ID with no row gives a blank object: ID -1 and an empty name.
            foreach (WeldaVia.MobileApplication missing in new[] { WeldaVia.MobileApplication.getMobileApplicationObjectByName("Stores", db), new WeldaVia.MobileApplication(3, db) })
                Assert.Equal(new object[] { -1L, "" }, new object[] { missing.MobileApplicationID, missing.MobileApplicationName });
        }
    }
}
