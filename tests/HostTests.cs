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

        [Fact]
        public void AddLogWritesARowThatOMCLogReadsBack()
        {
            WeldaVia.Database db = new WeldaVia.Database();
            db.SetupDatabaseConnection();
            WeldaVia.Log.addLog("Device Auth Failed:", "dev-9", WeldaVia.Log.ErrorLevel_Warning, new DateTime(2026, 6, 1, 8, 0, 0), new StackFrame(0, true), 512, db);

            OMCLog log = MobileAppAPI.GetMobileObjectList(typeof(OMCLog), 0L).Cast<OMCLog>().Single();
            Assert.Equal(new object[] { "Device Auth Failed:", "dev-9", 2, new DateTime(2026, 6, 1, 8, 0, 0), 512L },
                         new object[] { log.Type, log.Text, log.Level, log.Date, log.PacketSize });
        }
    }
}
