/*
 * Wraps one stored failure reason for vehicle checklists in a MobileAppObject whose direction is
 * ClientToMobile, keeping the column values in a TVehicleChecklistReasonFailed record.
 * Constructors load that record by token or adopt one already read. Save inserts or updates it and
 * stamps DateModified, and Remove deletes it. The list methods return wrapped rows for full,
 * incremental and sequence-paged reads, and for purging archived rows.
 */
namespace Valtelix.Mobile.WSMobileAppAPI
{
    using System;
    using System.Data.Linq;
    using System.Linq;
    using System.Collections.Generic;

    public class VehicleChecklistReasonFailed
        : MobileAppObject
    {
        internal override void SetDirection()
        {
            this.mobileAppDirection = EMobileAppDirection.ClientToMobile;
        }

        /// <summary>
        /// C# runs this initializer before the base constructor, so the record exists when the base
        /// calls Load; if Load by token finds no row, this empty record stays in place.
        /// </summary>
        private TVehicleChecklistReasonFailed tVehicleChecklistReasonFailed = new TVehicleChecklistReasonFailed();

        /// <summary>
        /// Token, DateModified and TStamp have no setters here; they change only when Load or Save
        /// replaces the held record.
        /// </summary>
        public int Token { get { return this.tVehicleChecklistReasonFailed.VehicleChecklistReasonFailedPK; } }
        public string Reason { get { return this.tVehicleChecklistReasonFailed.Reason; } set { this.tVehicleChecklistReasonFailed.Reason = value; } }
        public bool IsArchived { get { return this.tVehicleChecklistReasonFailed.IsArchived; } set { this.tVehicleChecklistReasonFailed.IsArchived = value; } }
        public long SequenceNumber { get { return this.tVehicleChecklistReasonFailed.SequenceNumber; } set { this.tVehicleChecklistReasonFailed.SequenceNumber = value; } }
        public DateTime DateModified { get { return this.tVehicleChecklistReasonFailed.DateModified; } }
        public byte[] TStamp { get { return this.tVehicleChecklistReasonFailed.TStamp; } }

        public VehicleChecklistReasonFailed()
            : base()
        {
        }
        public VehicleChecklistReasonFailed(int token)
            : base(token)
        {
        }
        public VehicleChecklistReasonFailed(int token, DatabaseManager dbm)
            : base(token, dbm)
        {
        }
        internal VehicleChecklistReasonFailed(Database db, TVehicleChecklistReasonFailed tmao)
            : base(db, tmao)
        {
        }
        internal VehicleChecklistReasonFailed(Database db, int token)
            : base(db, token)
        {
        }

        public override string ToString()
        {
            return string.Format("{0} - {1}", this.Token, this.Reason);
        }

        /// <summary>
        /// Keeps the passed row object itself, so later property sets on this wrapper change that
        /// same row object.
        /// </summary>
        internal override void Load(Database db, TMobileAppObject tmao)
        {
            tVehicleChecklistReasonFailed = (TVehicleChecklistReasonFailed)tmao;
        }

        /// <summary>
        /// Enumerating the query runs it; each matching row replaces the held record, so the last
        /// one read wins.
        /// </summary>
        internal override void Load(Database db, int token)
        {
            var q = from ttable in db.VehicleChecklistReasonFailedTable
                    where ttable.VehicleChecklistReasonFailedPK == token
                    select ttable;
            if (q != null)
                foreach (var t in q)
                    Load(db, (TMobileAppObject)t);
        }

        internal override int Save(Database db)
        {
            // A token of zero or less marks an unsaved record. A copy is inserted with
            // DateModified set to now, committed through db.WS_DRS, and then held in place of the
            // original, so the returned Token is whatever key the inserted row carries after the
            // commit.
            if (Token <= 0)
            {
                var ttable = new TVehicleChecklistReasonFailed(tVehicleChecklistReasonFailed);
                ttable.DateModified = System.DateTime.Now;
                db.VehicleChecklistReasonFailedTable.InsertOnSubmit(ttable);     // submit new row to Table
                db.WS_DRS.SubmitChanges();       // commit new row to local database
                tVehicleChecklistReasonFailed = ttable;
            }
            else
            {
                // For an existing token the stored row is found again, overwritten from the held
                // record via Copy and restamped before the commit.
                TVehicleChecklistReasonFailed ttable = null;
                var q = from ttable1 in db.VehicleChecklistReasonFailedTable
                        where ttable1.VehicleChecklistReasonFailedPK == Token
                        select ttable1;
                if (q != null)
                    foreach (var t in q)
                        ttable = t;
                if (ttable != null)
                {
                    ttable.Copy(tVehicleChecklistReasonFailed);
                    ttable.DateModified = System.DateTime.Now;
                }
                db.WS_DRS.SubmitChanges();
                // If no stored row matched, the held row is kept.
                if (ttable != null)
                    tVehicleChecklistReasonFailed = ttable;
            }
            return Token;
        }
        internal override void Remove(Database db)
        {
            // delete the local version
            db.VehicleChecklistReasonFailedTable.DeleteOnSubmit(this.tVehicleChecklistReasonFailed);
            db.WS_DRS.SubmitChanges();
        }
        /// <summary>
        /// Returns only archived rows last modified at or before the cutoff; unarchived rows are
        /// never listed for deletion.
        /// </summary>
        internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
        {
            var rv = new List<MobileAppObject>();
            var q = from ttable in db.VehicleChecklistReasonFailedTable
                    where ttable.DateModified <= olderThanModifiedDate &&
                        ttable.IsArchived == true
                    select ttable;
            if (q != null)
                foreach (var t in q)
                    rv.Add(new VehicleChecklistReasonFailed(db, (TVehicleChecklistReasonFailed)t));
            return rv;
        }

        /// <summary>
        /// This overload and the next two skip archived rows. The int overload is inclusive, so a
        /// sinceToken of 5 returns keys 5, 6 and up; the DateTime overload likewise includes rows
        /// modified exactly at the given time.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> rv = new List<MobileAppObject>();
            var q = from ttable in db.VehicleChecklistReasonFailedTable
                    where ttable.IsArchived == false
                    select ttable;
            if (q != null)
                foreach (var t in q)
                    rv.Add(new VehicleChecklistReasonFailed(db, (TVehicleChecklistReasonFailed)t));
            return rv;
        }
        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> rv = new List<MobileAppObject>();
            var q = from ttable in db.VehicleChecklistReasonFailedTable
                    where ttable.VehicleChecklistReasonFailedPK >= sinceToken &&
                        ttable.IsArchived == false
                    select ttable;
            if (q != null)
                foreach (var t in q)
                    rv.Add(new VehicleChecklistReasonFailed(db, (TVehicleChecklistReasonFailed)t));
            return rv;
        }
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> rv = new List<MobileAppObject>();
            var q = from ttable in db.VehicleChecklistReasonFailedTable
                    where ttable.DateModified >= sinceModifiedDate &&
                        ttable.IsArchived == false
                    select ttable;
            if (q != null)
                foreach (var t in q)
                    rv.Add(new VehicleChecklistReasonFailed(db, (TVehicleChecklistReasonFailed)t));
            return rv;
        }
        /// <summary>
        /// A positive sequence number returns every row above it, archived ones included; zero or
        /// less returns only unarchived rows. So a read from 0 gets the live list, and a read from
        /// 40 gets every row numbered above 40 whatever its archived state.
        /// </summary>
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumber(Database db, long sinceSequenceNumber)
        {
            IList<MobileAppObject> rv = new List<MobileAppObject>();
            var q = sinceSequenceNumber > 0 ?
                (from ttable in db.VehicleChecklistReasonFailedTable where ttable.SequenceNumber > sinceSequenceNumber select ttable) :
                (from ttable in db.VehicleChecklistReasonFailedTable where ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false select ttable);
            if (q != null)
                foreach (var t in q)
                    rv.Add(new VehicleChecklistReasonFailed(db, (TVehicleChecklistReasonFailed)t));
            return rv;
        }
        /// <summary>
        /// Same split as GetCMListSinceSequenceNumber but ordered by SequenceNumber and capped at
        /// maxResultCount. topReturnedSequenceNumber is the last row's number, or the input
        /// unchanged when nothing comes back. With rows 41, 43 and 47 above 40 and a cap of 2, it
        /// returns 41 and 43 and reports 43, and a call from 43 then returns 47.
        /// </summary>
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, long sinceSequenceNumber, long maxResultCount, out long topReturnedSequenceNumber)
        {
            IList<MobileAppObject> rv = new List<MobileAppObject>();
            topReturnedSequenceNumber = sinceSequenceNumber;
            var q = sinceSequenceNumber > 0 ?
                (from ttable in db.VehicleChecklistReasonFailedTable where ttable.SequenceNumber > sinceSequenceNumber orderby ttable.SequenceNumber select ttable).Take((int)maxResultCount) :
                (from ttable in db.VehicleChecklistReasonFailedTable where ttable.SequenceNumber >= sinceSequenceNumber && ttable.IsArchived == false orderby ttable.SequenceNumber select ttable).Take((int)maxResultCount);
            if (q != null)
            {
                foreach (var t in q)
                    rv.Add(new VehicleChecklistReasonFailed(db, (TVehicleChecklistReasonFailed)t));
                // Because the query is ordered, the last element holds the highest number
                // returned, and passing it back as sinceSequenceNumber resumes right after it.
                if (rv.Count > 0)
                    topReturnedSequenceNumber = ((VehicleChecklistReasonFailed)rv[rv.Count - 1]).SequenceNumber;
            }
            return rv;
        }
    }
}
