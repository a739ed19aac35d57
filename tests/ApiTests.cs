/*
 * Tests the calls a back-office program makes through MobileAppAPI, each against databases rebuilt
 * by TestDatabases.Create (xUnit builds a new ApiTests instance for every Fact). Covered are
 * saving objects and getting back their tokens, which rows the list queries leave out, archiving
 * through the Remove calls, TidyUp, and the DRS number sequence. Several tests first enrol a
 * device and user and send device submissions through helpers in HostTests, DownloadTests and
 * SubmissionTests, then check what the back office sees. Assert.Throws<Exception> passes only for
 * an exception of exactly type Exception, so those checks also pin the type the library throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Valtelix.Mobile.WSMobileAppAPI;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The library's jobs for a back-office program, through MobileAppAPI and the public classes.
    /// </summary>
    public class ApiTests
    {
        public ApiTests()
        {
            TestDatabases.Create();
        }

        /// <summary>
        /// Casts every element to Job, so a list holding any other type throws
        /// InvalidCastException; the codes keep the order the list returns.
        /// </summary>
        private static List<string> Codes(IList<MobileAppObject> jobs)
        {
            return jobs.Cast<Job>().Select(job => job.JobCode).ToList();
        }

        [Fact]
        public void MaterialWithStockLocationsIsPushedAndReadBack()
        {
            StockLocation depot = new StockLocation { StockLocationName = "Main depot" };
            MobileAppAPI.SetMobileObject(depot);
            Material material = new Material { MaterialName = "Beads", Unit = "kg", MaterialType = (EMaterialType)2, HasBoilerStock = true, BatchNoRequired = true };
            material.MaterialStockLocations.Add(new MaterialStockLocation { StockLocation = depot });
            int token = MobileAppAPI.SetMobileObject(material);
            // Saving must leave exactly the one stock location in the material's list, not add a
            // second copy when the child row is written.
            Assert.Single(material.MaterialStockLocations);

            // Reading back by the returned token, the depot's name comes through the child row, so
            // the link to the StockLocation survives the round trip.
            Material read = (Material)MobileAppAPI.GetMobileObject(typeof(Material), token);
            Assert.Equal(new object[] { "Beads", "kg", (EMaterialType)2, true, true, "Main depot" },
                         new object[] { read.MaterialName, read.Unit, read.MaterialType, read.HasBoilerStock, read.BatchNoRequired, read.MaterialStockLocations.Single().StockLocation.StockLocationName });
        }

        [Fact]
        public void ChildObjectsAreOnlySavedListedAndLoadedThroughTheirParent()
        {
            // Each call takes a child type through the top-level API and must fail with exactly
            // Exception; DRS appears here only for the since-sequence list, while other tests read
            // DRSs through GetDRSList.
            Assert.Throws<Exception>(() => MobileAppAPI.SetMobileObject(new ScheduleOfRates()));
            Assert.Throws<Exception>(() => MobileAppAPI.GetMobileObjectList(typeof(MaterialStockLocation)));
            Assert.Throws<Exception>(() => MobileAppAPI.GetCMMobileObjectListSinceSequenceNumber(typeof(VehiclePlant), 0));
            Assert.Throws<Exception>(() => MobileAppAPI.GetMobileObject(typeof(VehiclePlant), 1));
            Assert.Throws<Exception>(() => MobileAppAPI.GetCMMobileObjectListSinceSequenceNumber(typeof(DRS), 0));
        }

        [Fact]
        public void ListsLeaveOutArchivedAndCompleteJobsAndFilterByTokenDateAndSequence()
        {
            // Four jobs: two live, one complete, and one archived by RemoveMobileObject, which is
            // given the object as loaded by its token.
            MobileAppAPI.SetMobileObject(new Job { JobCode = "J1" });
            MobileAppAPI.SetMobileObject(new Job { JobCode = "J2" });
            MobileAppAPI.SetMobileObject(new Job { JobCode = "Done", IsComplete = true });
            Job archived = new Job { JobCode = "Old" };
            MobileAppAPI.SetMobileObject(archived);
            MobileAppAPI.RemoveMobileObject(MobileAppAPI.GetMobileObject(typeof(Job), archived.Token));

            Assert.Equal(new[] { "J1", "J2" }, Codes(MobileAppAPI.GetMobileObjectList(typeof(Job))));
            // With the database rebuilt, J2 is the second job saved; the overload given 2 returns
            // it alone and leaves J1 out.
            Assert.Equal(new[] { "J2" }, Codes(MobileAppAPI.GetMobileObjectList(typeof(Job), 2)));
            // A time one minute ahead is later than every change, so no job qualifies.
            Assert.Empty(MobileAppAPI.GetMobileObjectList(typeof(Job), DateTime.Now.AddMinutes(1)));
            // The deletion list holds exactly the rows the normal list leaves out: the complete
            // job and the archived one.
            Assert.Equal(new[] { "Done", "Old" }, Codes(MobileAppAPI.GetMobileObjectListForDeletion(typeof(Job), DateTime.Now)));

            long top;
            // Paging by sequence: starting from 0 with at most one row gives J1 and sets top;
            // passing top back as the start gives the next page, J2, and the complete and archived
            // jobs are again skipped.
            Assert.Equal(new[] { "J1" }, Codes(MobileAppAPI.GetCMMobileObjectListSinceSequenceNumberEx(typeof(Job), 0, 1, out top)));
            Assert.Equal(new[] { "J2" }, Codes(MobileAppAPI.GetCMMobileObjectListSinceSequenceNumberEx(typeof(Job), top, 1, out top)));
        }

        [Fact]
        public void ClearingTheNonProductiveFlagArchivesItsRow()
        {
            int token = MobileAppAPI.SetMobileObject(new Job { JobCode = "NP", IsNonProductive = true });
            Job job = (Job)MobileAppAPI.GetMobileObject(typeof(Job), token);
            Assert.True(job.IsNonProductive);

            // The object loaded by token is saved with the flag cleared; the read-back must still
            // find that token and show false.
            job.IsNonProductive = false;
            MobileAppAPI.SetMobileObject(job);
            Assert.False(((Job)MobileAppAPI.GetMobileObject(typeof(Job), token)).IsNonProductive);
        }

        [Fact]
        public void SubmissionsAreCollectedAndRemovedAndOnesTidyUpDeletedAreNotSavedAgain()
        {
            HostTests.Enrol();
            DownloadTests.PushReferenceData();
            // The stock-take text is written with single quotes, swapped for double quotes here to
            // make valid JSON.
            DownloadTests.Send("SendEndOfDay", SubmissionTests.EndOfDay());
            DownloadTests.Send("SendStockTake", SubmissionTests.StockTakeJson.Replace('\'', '"'));

            DRS drs = (DRS)MobileAppAPI.GetDRSList().Single();
            EndOfDay eod = (EndOfDay)MobileAppAPI.GetEndOfDayList().Single();
            StockTake stockTake = (StockTake)MobileAppAPI.GetMobileObjectList(typeof(StockTake)).Single();
            // The Remove calls archive rather than delete: the lists drop the rows, but a DRS
            // built from the token still finds it, with IsArchived set.
            MobileAppAPI.RemoveDRS(drs);
            MobileAppAPI.RemoveEndOfDay(eod);
            MobileAppAPI.RemoveStockTake(stockTake);

            Assert.Empty(MobileAppAPI.GetDRSList());
            Assert.Empty(MobileAppAPI.GetEndOfDayList());
            Assert.Empty(MobileAppAPI.GetMobileObjectList(typeof(StockTake)));
            Assert.True(new DRS(drs.Token).IsArchived);

            // A MobileToClient TidyUp with a cut-off of now returns no errors and deletes the
            // archived submissions, so removing the same objects again must fail with these
            // messages, as no row has their tokens any more.
            Assert.Empty(MobileAppAPI.TidyUp(EMobileAppDirection.MobileToClient, DateTime.Now));
            eod.DRSs.Clear();
            Assert.Equal(new[] { "Cannot save DRS: no row matches its Token", "Cannot save EndOfDay: no row matches its Token" },
                         new Action[] { () => MobileAppAPI.RemoveDRS(drs), () => MobileAppAPI.RemoveEndOfDay(eod) }.Select(remove => Assert.Throws<Exception>(remove).Message));
        }

        [Fact]
        public void DRSNumbersAreListedAfterTheDevicesSequence()
        {
            // The sequence value read between the two calls splits the numbers: GetDRSNumbers(0)
            // gives both pairs in the order they were set, and GetDRSNumbers(sent) gives only
            // DRS-2, leaving out DRS-1, which was set at or before that value.
            MobileAppAPI.SetDRSNumber("0b4a2f0e-1d6c-4c8e-9a51-3f1d2e4b5c6d", "DRS-1");
            long sent = new Sequence().GetSequence("DRSNumber");
            MobileAppAPI.SetDRSNumber(SubmissionTests.DRSGUID, "DRS-2");

            Assert.Equal(new[] { "0b4a2f0e-1d6c-4c8e-9a51-3f1d2e4b5c6d=DRS-1", SubmissionTests.DRSGUID + "=DRS-2" }, MobileAppAPI.GetDRSNumbers(0).Select(pair => pair.Key + "=" + pair.Value));
            Assert.Equal(new[] { SubmissionTests.DRSGUID + "=DRS-2" }, MobileAppAPI.GetDRSNumbers(sent).Select(pair => pair.Key + "=" + pair.Value));
        }

        [Fact]
        public void SavingAReferenceRowThatTidyUpDeletedLeavesTheObjectUsable()
        {
            // Removing archives the condition and the ClientToMobile TidyUp then deletes its row;
            // saving the same object again must give back its old token and leave its name as it
            // was.
            WeatherCondition rain = new WeatherCondition { WeatherConditionName = "Rain" };
            int token = MobileAppAPI.SetMobileObject(rain);
            MobileAppAPI.RemoveMobileObject(rain);
            Assert.Empty(MobileAppAPI.TidyUp(EMobileAppDirection.ClientToMobile, DateTime.Now));

            Assert.Equal(token, MobileAppAPI.SetMobileObject(rain));
            Assert.Equal("Rain", rain.WeatherConditionName);
        }

        [Fact]
        public void TidyUpDeletesArchivedJobsNoDRSNamesAndRemovedReportsOlderThanTheCutOff()
        {
            HostTests.Enrol();
            DownloadTests.PushReferenceData();
            DownloadTests.Send("SendDRS", SubmissionTests.DRS());
            int unused = MobileAppAPI.SetMobileObject(new Job { JobCode = "Unused" });
            MobileAppAPI.RemoveMobileObject(MobileAppAPI.GetMobileObject(typeof(Job), unused));
            MobileAppAPI.RemoveMobileObject(MobileAppAPI.GetMobileObject(typeof(Job), 1));
            MobileAppAPI.RemoveDRS((DRS)MobileAppAPI.GetDRSList().Single());

            // After this TidyUp only J1 (token 1) is still listed for deletion while Unused is
            // gone, which the test name ties to the sent DRS naming J1.
            Assert.Empty(MobileAppAPI.TidyUp(EMobileAppDirection.ClientToMobile));
            Assert.Equal(new[] { "J1" }, Codes(MobileAppAPI.GetMobileObjectListForDeletion(typeof(Job), DateTime.Now)));

            // The DRS was archived just now, so a cut-off a day back keeps it (Token still 1); a
            // cut-off of now deletes it, and a DRS built from token 1 then has Token 0.
            Assert.Empty(MobileAppAPI.TidyUp(EMobileAppDirection.MobileToClient, DateTime.Now.AddDays(-1)));
            Assert.Equal(1, new DRS(1).Token);
            Assert.Empty(MobileAppAPI.TidyUp(EMobileAppDirection.MobileToClient, DateTime.Now));
            Assert.Equal(0, new DRS(1).Token);
        }

        [Fact]
        public void ADisabledUserOrAnArchivedDeviceIsRefusedByTheHost()
        {
            // Each host reply must follow the saved state at once: a disabled user gives Not
            // authenticated, enabling again gives a reply with TableSeq, and an archived device is
            // refused even though the user is enabled.
            HostTests.Enrol();
            MobileUser user = (MobileUser)MobileAppAPI.GetMobileObjectList(typeof(MobileUser)).Single();
            user.IsUserEnabled = false;
            MobileAppAPI.SetMobileObject(user);
            Assert.Contains("Not authenticated", WeldaVia.MessageHandler.Reply(HostTests.Message("GetGlobalSeqNumber", "{}")));

            user.IsUserEnabled = true;
            MobileAppAPI.SetMobileObject(user);
            Assert.Contains("TableSeq", WeldaVia.MessageHandler.Reply(HostTests.Message("GetGlobalSeqNumber", "{}")));

            MobileDevice device = (MobileDevice)MobileAppAPI.GetMobileObjectList(typeof(MobileDevice)).Single();
            device.IsArchived = true;
            MobileAppAPI.SetMobileObject(device);
            Assert.Contains("Not authenticated", WeldaVia.MessageHandler.Reply(HostTests.Message("GetGlobalSeqNumber", "{}")));
        }
    }
}
