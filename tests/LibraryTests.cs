/*
 * Saves a job with one schedule-of-rates line through the library, reads it back field by field,
 * then checks that the per-type sequence counter moves on saves and that listing jobs since a
 * sequence number returns just the jobs saved after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Valtelix.Mobile.WSMobileAppAPI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Backend.Tests
{
    /// <summary>
    /// The library's jobs for a back-office program, on fresh database files.
    /// </summary>
    public class LibraryTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the database files are rebuilt before
        /// every test.
        /// </summary>
        public LibraryTests()
        {
            TestDatabases.Create();
        }

        [Fact]
        public void JobWithScheduleOfRatesSavesReadsBackAndSyncsBySequence()
        {
            RoadliningItem item = new RoadliningItem { RoadliningItemName = "Give way", BonusRate = 1.25m };
            MobileAppAPI.SetMobileObject(item);
            Job job = new Job { JobDate = new DateTime(2026, 5, 1), CustomerName = "County", OrderNo = "PO-7", Site = "A38", JobCode = "J1", FixedBonusRate = 12.5m };
            // The line holds the item as read back by the token it got on saving, not the unsaved
            // instance.
            job.ScheduleOfRates.Add(new ScheduleOfRates { RoadliningItem = (RoadliningItem)MobileAppAPI.GetMobileObject(typeof(RoadliningItem), item.Token) });
            int token = MobileAppAPI.SetMobileObject(job);
            // Saving the job must leave its one rate line as a single entry.
            Assert.Single(job.ScheduleOfRates);

            Job read = (Job)MobileAppAPI.GetMobileObject(typeof(Job), token);
            Assert.Equal(new object[] { new DateTime(2026, 5, 1), "County", "PO-7", "A38", "J1", 12.5m },
                         new object[] { read.JobDate, read.CustomerName, read.OrderNo, read.Site, read.JobCode, read.FixedBonusRate });
            Assert.Equal("Give way", read.ScheduleOfRates.Single().RoadliningItem.RoadliningItemName);

            // The Job counter before the next two saves is the threshold for the checks below.
            long before = new Sequence().GetSequence("Job");
            Job other = new Job { JobCode = "J2" };
            MobileAppAPI.SetMobileObject(other);
            read.Site = "A39";
            MobileAppAPI.SetMobileObject(read);
            Assert.True(new Sequence().GetSequence("Job") > before);

            IList<MobileAppObject> since = MobileAppAPI.GetCMMobileObjectListSinceSequenceNumber(typeof(Job), before);
            // Both the new job and the updated one come back, so an update counts as a change; the
            // codes are sorted because the list order is not pinned.
            Assert.Equal(new[] { "J1", "J2" }, since.Cast<Job>().Select(j => j.JobCode).OrderBy(c => c));
            // Only the last save, the J1 update, is newer than the current counter minus one.
            Assert.Equal("J1", MobileAppAPI.GetCMMobileObjectListSinceSequenceNumber(typeof(Job), new Sequence().GetSequence("Job") - 1).Cast<Job>().Single().JobCode);
        }
    }
}
