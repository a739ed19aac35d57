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
            return "{\"Message\":{\"Header\":{\"Type\":\"" + type + "\",\"DeviceID\":\"" + deviceID + "\",\"SystemUserID\":\"1\",\"Username\":\"op1\",\"PasswordHash\":\"" + ValtelixHash.md5(password)
                + "\",\"Application\":\"WSMessaging\",\"GeoLoc\":{\"Latitude\":\"52.5\",\"Longitude\":\"-1.75\"},\"Timestamp\":\"2026-06-01T08:00:00\"},\"Body\":" + body + "}}";
        }

        internal static void Enrol()
        {
            MobileAppAPI.SetMobileObject(new MobileDevice { DeviceID = "dev-1", DeviceDetails = "Van 3 tablet", Whitelisted = true });
            MobileAppAPI.SetMobileObject(new MobileUser { FirstName = "Ann", LastName = "Op", UserName = "op1", Password = "pw", IsUserEnabled = true });
            if (WeldaVia.Global.assemblys.Count == 0)
                WeldaVia.Global.loadDLLs();
        }

        [Fact]
        public void EndpointAnswersAnAuthenticatedDeviceAndStoresItsLocation()
        {
            Enrol();
            string reply = WeldaVia.MessageHandler.Reply(Message("GetGlobalSeqNumber", "{}"));

            Assert.StartsWith("{\"Message\":{\"Header\":{\"Type\":\"GetGlobalSeqNumberResponse\",", reply);
            Assert.EndsWith("\"Body\":{\"TableSeq\":" + new Sequence().GetGlobalSequence() + "}}}", reply);
            GeoLocation geoLoc = MobileAppAPI.GetMobileObjectList(typeof(GeoLocation), 0L).Cast<GeoLocation>().Single();
            Assert.Equal(new object[] { "dev-1", true, 52.5, -1.75 }, new object[] { geoLoc.DeviceID, geoLoc.DeviceAuthStatus, geoLoc.Latitude, geoLoc.Longitude });
        }

        [Fact]
        public void EndpointRefusesAnUnknownDeviceOrAWrongPasswordAndLogsTheDevice()
        {
            Enrol();
            Assert.Contains("\"Body\":{\"Success\":\"NO\",\"Information\":\"Not authenticated\"}", WeldaVia.MessageHandler.Reply(Message("GetGlobalSeqNumber", "{}", deviceID: "stranger")));
            Assert.Contains("Not authenticated", WeldaVia.MessageHandler.Reply(Message("GetGlobalSeqNumber", "{}", password: "guess")));

            OMCLog log = MobileAppAPI.GetMobileObjectList(typeof(OMCLog), 0L).Cast<OMCLog>().Single();
            Assert.Equal(new[] { "Device Auth Failed:", "stranger" }, new[] { log.Type, log.Text });
        }

        [Fact]
        public void AddLogWritesARowThatOMCLogReadsBack()
        {
            WeldaVia.Database db = new WeldaVia.Database();
            db.SetupDatabaseConnection();
            WeldaVia.Log.addLog("Device Auth Failed:", "dev-9", WeldaVia.Log.ErrorLevel_Warning, new DateTime(2026, 6, 1, 8, 0, 0), new StackFrame(0, true), 512, db);

            OMCLog log = MobileAppAPI.GetMobileObjectList(typeof(OMCLog), 0L).Cast<OMCLog>().Single();
            Assert.Equal(new object[] { "Device Auth Failed:", "dev-9", 2, new DateTime(2026, 6, 1, 8, 0, 0), 512L },
                         new object[] { log.Type, log.Text, log.Level, log.Date, log.PacketSize });
            OMCLogInfo info = new OMCLogInfo(log.Token);
            Assert.Equal(new object[] { "Device Auth Failed:", 2 }, new object[] { info.Type, info.Level });
            Assert.Empty(MobileAppAPI.GetMobileObjectList(typeof(OMCLogInfo), new DateTime(2026, 6, 2)));
        }
    }
}
