/*
 * Maps two database tables onto row classes through LINQ to SQL attributes and wraps each row
 * class in a public object whose properties read and write a private row instance. Each wrapper
 * fills its row either from a row it is handed or by querying the `Database` context by token.
 * `Save` then inserts or updates that row, stamping `DateModified` with the current time, and
 * `Remove` deletes it. The list methods build new wrappers around rows filtered by archive flag,
 * key, modified date or sequence number, the last for change-tracking sync with paging. The plant
 * and labour variation reason regions repeat the same pattern member for member.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Data.Linq.Provider;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    #region Plant

    /// <summary>
    /// Row class for tblPlant; `PlantPK` and `TStamp` are filled in by the database on insert, so
    /// callers leave them unset on new rows.
    /// </summary>
    [Table(Name = "tblPlant")]
    internal class TPlant : TMobileAppObject
    {
        /// <summary>
        /// Because the key is database generated, LINQ to SQL writes the new value back into this
        /// property during `SubmitChanges`, which is how an inserted `Plant` learns its `Token`.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "PlantPK", IsDbGenerated = true)]
        public int PlantPK { get; set; }

        [Column(Name = "PlantName")]
        public string PlantName { get; set; }

        [Column(Name = "PlantDescription")]
        public string PlantDescription { get; set; }

        [Column(Name = "IsUsageRequired")]
        public bool IsUsageRequired { get; set; }

        [Column(Name = "IsArchived")]
        public bool IsArchived { get; set; }

        [Column(Name = "SequenceNumber")]
        public long SequenceNumber { get; set; }

        [Column(Name = "DateModified")]
        public DateTime DateModified { get; set; }

        /// <summary>
        /// `TStamp` is not copied by `Copy` and is reset by `Clear`, so a row updated through
        /// `Copy` keeps the stamp it was loaded with.
        /// </summary>
        [Column(Name = "TStamp", IsDbGenerated = true)]
        public System.Byte[] TStamp { get; set; }

        public TPlant() { }

        // Copy constructor
        public TPlant(TMobileAppObject mo) : base(mo) { }

        /// <summary>
        /// Casts `mo` to `TPlant`, so passing another row type throws `InvalidCastException`; the
        /// key is copied too, and in `Save`'s update path it already matches because the target row
        /// was looked up by that key.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            PlantPK = ((TPlant)mo).PlantPK;
            PlantName = ((TPlant)mo).PlantName;
            PlantDescription = ((TPlant)mo).PlantDescription;
            IsUsageRequired = ((TPlant)mo).IsUsageRequired;
            IsArchived = ((TPlant)mo).IsArchived;
            SequenceNumber = ((TPlant)mo).SequenceNumber;
            DateModified = ((TPlant)mo).DateModified;
        }

        /// <summary>
        /// Strings reset to empty rather than null and `DateModified` to `DateTime.MinValue`,
        /// giving a row that `Save` would treat as new, since its key is 0.
        /// </summary>
        public override void Clear()
        {
            PlantPK = 0;
            PlantName = "";
            PlantDescription = "";
            IsUsageRequired = false;
            IsArchived = false;
            SequenceNumber = 0;
            DateModified = DateTime.MinValue;
            TStamp = null;
        }
    }

    /// <summary>
    /// Public wrapper around one `TPlant`; every property below goes straight to the private row,
    /// so values set here reach the database only through `Save`.
    /// </summary>
    public class Plant : MobileAppObject
    {
        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.ClientToMobile;
        }

        /// <summary>
        /// `Token` is read-only and stays 0 on a new object until `Save` inserts it; `Save` treats
        /// any value of 0 or less as a request to insert.
        /// </summary>
        public int Token { get { return tPlant.PlantPK; } }
        public string PlantName { get { return tPlant.PlantName; } set { tPlant.PlantName = value; } }
        public string PlantDescription { get { return tPlant.PlantDescription; } set { tPlant.PlantDescription = value; } }
        public bool IsUsageRequired { get { return tPlant.IsUsageRequired; } set { tPlant.IsUsageRequired = value; } }
        public bool IsArchived { get { return tPlant.IsArchived; } set { tPlant.IsArchived = value; } }
        public long SequenceNumber { get { return tPlant.SequenceNumber; } set { tPlant.SequenceNumber = value; } }
        /// <summary>
        /// `DateModified` has no setter here because `Save` stamps it with the current time on both
        /// insert and update.
        /// </summary>
        public DateTime DateModified { get { return tPlant.DateModified; } }
        public System.Byte[] TStamp { get { return tPlant.TStamp; } }

        /// <summary>
        /// Starts as an empty row so property reads and writes work before anything is loaded.
        /// </summary>
        private TPlant tPlant = new TPlant();

        public Plant() : base() { }

        public Plant(int token) : base(token) { }

        public Plant(int token, DatabaseManager dbm) : base(token, dbm) { }

        // Internal constructors
        internal Plant(Database db, TPlant tmao) : base(db, tmao) { }
        internal Plant(Database db, int token) : base(db, token) { }

        public override string ToString()
        {
            // For example, token 7 with name "Excavator" gives "7 - Excavator".
            return string.Format("{0} - {1}", Token, PlantName);
        }

        internal override void Load(Database db, TMobileAppObject tmao)
        {
            // Stores the given row by reference, so the wrapper and the caller share one row
            // object, including any change tracking the context holds on it.
            tPlant = (TPlant)tmao;
        }

        internal override void Load(Database db, int token)
        {
            IQueryable<TPlant> td = null;
            // The key is unique, so the loop runs at most once; when no row matches, the current
            // `tPlant` is left unchanged and `Token` keeps its old value.
            td = db.PlantTable.Where(ttable => ttable.PlantPK == token);
            if (td != null)
            {
                foreach (TPlant t in td)
                    this.Load(db, t);
            }
        }

        internal override int Save(Database db)
        {
            TPlant t = null;

            // Chooses insert or update purely from the key, so an object loaded from the database
            // always goes down the update path.
            if (Token <= 0)
            {
                // Insert
                t = new TPlant(tPlant);
                // The insert goes through a fresh row object built from the current one; after
                // `SubmitChanges` that object carries the generated `PlantPK` and `TStamp`, and it
                // replaces `tPlant` so `Token` returns the new key.
                t.DateModified = DateTime.Now;
                db.PlantTable.InsertOnSubmit(t);
                db.WS_DRS.SubmitChanges();
                tPlant = t;
            }
            else
            {
                // Update
                t = null;
                IQueryable<TPlant> td = null;
                // Fetches the stored row so the update runs against an entity the context tracks;
                // the loop keeps the last, and by key the only, match.
                td = db.PlantTable.Where(ttable => ttable.PlantPK == this.Token);
                if (td != null)
                {
                    foreach (TPlant tt in td)
                        t = tt;
                }
                // When the row exists, its values are overwritten with the wrapper's and
                // re-stamped, and change tracking turns this into an UPDATE on submit.
                if (t != null)
                {
                    // Update
                    t.Copy(tPlant);
                    t.DateModified = DateTime.Now;
                }
                // Runs even when no stored row was found, in which case it only flushes whatever
                // the context already had pending, and `Token` comes back unchanged.
                db.WS_DRS.SubmitChanges();
                // Switching to the tracked row picks up the refreshed database-generated `TStamp`.
                if (t != null)
                    tPlant = t;
            }
            return Token;
        }

        internal override void Remove(Database db)
        {
            // `DeleteOnSubmit` expects the row to be attached to this context, as it is after
            // loading through the same `db`; a row loaded through another context is rejected.
            db.PlantTable.DeleteOnSubmit(tPlant);
            db.WS_DRS.SubmitChanges();
        }

        internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
        {
            IList<MobileAppObject> l = new List<MobileAppObject>();

            IQueryable<TPlant> td = null;
            // The date bound is inclusive: a row archived with `DateModified` exactly equal to
            // `olderThanModifiedDate` is returned.
            td = db.PlantTable.Where(ttable => ttable.DateModified <= olderThanModifiedDate && ttable.IsArchived == true);
            if (td != null)
            {
                foreach (TPlant t in td)
                    l.Add(new Plant(db, t));
            }
            return l;
        }

        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> l = new List<MobileAppObject>();

            IQueryable<TPlant> td = null;
            // Only non-archived rows are returned.
            td = db.PlantTable.Where(ttable => ttable.IsArchived == false);
            if (td != null)
            {
                foreach (TPlant t in td)
                    l.Add(new Plant(db, t));
            }
            return l;
        }

        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> l = new List<MobileAppObject>();

            IQueryable<TPlant> td = null;
            // The key bound is inclusive, so `sinceToken` 10 returns rows 10, 11 and so on, but
            // only those not archived.
            td = db.PlantTable.Where(ttable => ttable.PlantPK >= sinceToken && ttable.IsArchived == false);
            if (td != null)
            {
                foreach (TPlant t in td)
                    l.Add(new Plant(db, t));
            }
            return l;
        }

        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> l = new List<MobileAppObject>();

            IQueryable<TPlant> td = null;
            // Inclusive bound on `DateModified`; archived rows are excluded even if they changed
            // after the date.
            td = db.PlantTable.Where(ttable => ttable.DateModified >= sinceModifiedDate && ttable.IsArchived == false);
            if (td != null)
            {
                foreach (TPlant t in td)
                    l.Add(new Plant(db, t));
            }
            return l;
        }

        internal override IList<MobileAppObject> GetCMListSinceSequenceNumber(Database db, long sinceSequenceNumber)
        {
            IList<MobileAppObject> l = new List<MobileAppObject>();

            IQueryable<TPlant> td = null;
            // A positive value uses a strict bound, so `sinceSequenceNumber` 40 returns rows
            // numbered 41 and 45 but not 40, archived ones included. Any value of 0 or less takes
            // the other branch, and -5 returns every non-archived row numbered -5 or higher.
            if (sinceSequenceNumber > 0)
            {
                // For change management, it is OK to return IsArchived==true
                // so that client can use this info to archive on his side
                td = db.PlantTable.Where(ttable => ttable.SequenceNumber > sinceSequenceNumber);
            }
            else
            {
                // A sequence number of 0 means that the client wants us to return
                // all active (non-archived) records.  This is mostly for old clients
                // that don't know how to do change-management sync.
                td = db.PlantTable.Where(ttable => ttable.SequenceNumber >= sinceSequenceNumber
                        && ttable.IsArchived == false);
            }
            if (td != null)
            {
                foreach (TPlant t in td)
                    l.Add(new Plant(db, t));
            }
            return l;
        }

        /// <summary>
        /// This is the paged form of `GetCMListSinceSequenceNumber`: rows are sorted by ascending
        /// sequence number and cut to `maxResultCount`. For example, since 100 with a limit of 3
        /// over rows 101, 104, 109 and 120 returns 101, 104 and 109 with
        /// `topReturnedSequenceNumber` 109, and a next call with 109 returns 120.
        /// </summary>
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, long sinceSequenceNumber, long maxResultCount, out long topReturnedSequenceNumber)
        {
            // If nothing is returned, the out value echoes the input, so a caller feeding it back
            // asks for the same range again.
            topReturnedSequenceNumber = sinceSequenceNumber;

            IList<MobileAppObject> l = new List<MobileAppObject>();

            IQueryable<TPlant> td = null;
            if (sinceSequenceNumber > 0)
            {
                // For change management, it is OK to return IsArchived==true
                // so that client can use this info to archive on his side
                td = db.PlantTable.Where(ttable => ttable.SequenceNumber > sinceSequenceNumber).OrderBy(ttable => ttable.SequenceNumber).Take((int)maxResultCount);
            }
            else
            {
                // A sequence number of 0 means that the client wants us to return
                // all active (non-archived) records.  This is mostly for old clients
                // that don't know how to do change-management sync.
                td = db.PlantTable.Where(ttable => ttable.SequenceNumber >= sinceSequenceNumber
                        && ttable.IsArchived == false).OrderBy(ttable => ttable.SequenceNumber).Take((int)maxResultCount);
            }
            if (td != null)
            {
                foreach (TPlant t in td)
                    l.Add(new Plant(db, t));

                // Because the query is sorted ascending, the last element holds the highest
                // sequence number in this page.
                if (l.Count > 0)
                    topReturnedSequenceNumber = ((Plant)l[l.Count - 1]).SequenceNumber;
            }
            return l;
        }
    }
    #endregion

    #region LabourVariationReason

    /// <summary>
    /// Row class for tblLabourVariationReason, with the same database-generated key and `TStamp`
    /// handling as `TPlant`.
    /// </summary>
    [Table(Name = "tblLabourVariationReason")]
    internal class TLabourVariationReason : TMobileAppObject
    {
        [Column(IsPrimaryKey = true, Name = "LabourVariationReasonPK", IsDbGenerated = true)]
        public int LabourVariationReasonPK { get; set; }

        [Column(Name = "Reason")]
        public string Reason { get; set; }

        [Column(Name = "IsArchived")]
        public bool IsArchived { get; set; }

        [Column(Name = "SequenceNumber")]
        public long SequenceNumber { get; set; }

        [Column(Name = "DateModified")]
        public DateTime DateModified { get; set; }

        [Column(Name = "TStamp", IsDbGenerated = true)]
        public System.Byte[] TStamp { get; set; }

        public TLabourVariationReason() { }

        // Copy constructor
        public TLabourVariationReason(TMobileAppObject mo) : base(mo) { }

        /// <summary>
        /// Throws `InvalidCastException` for any row type other than `TLabourVariationReason`;
        /// `TStamp` is left as it is.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            LabourVariationReasonPK = ((TLabourVariationReason)mo).LabourVariationReasonPK;
            Reason = ((TLabourVariationReason)mo).Reason;
            IsArchived = ((TLabourVariationReason)mo).IsArchived;
            SequenceNumber = ((TLabourVariationReason)mo).SequenceNumber;
            DateModified = ((TLabourVariationReason)mo).DateModified;
        }

        public override void Clear()
        {
            LabourVariationReasonPK = 0;
            Reason = "";
            IsArchived = false;
            SequenceNumber = 0;
            DateModified = DateTime.MinValue;
            TStamp = null;
        }
    }

    /// <summary>
    /// Public wrapper around one `TLabourVariationReason`; only the Reason column differs from
    /// `Plant`, and loading, saving and listing follow the same rules.
    /// </summary>
    public class LabourVariationReason : MobileAppObject
    {
        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.ClientToMobile;
        }

        /// <summary>
        /// Stays 0 until `Save` inserts the row and the generated key is written back.
        /// </summary>
        public int Token { get { return tLabourVariationReason.LabourVariationReasonPK; } }
        public string Reason { get { return tLabourVariationReason.Reason; } set { tLabourVariationReason.Reason = value; } }
        public bool IsArchived { get { return tLabourVariationReason.IsArchived; } set { tLabourVariationReason.IsArchived = value; } }
        public long SequenceNumber { get { return tLabourVariationReason.SequenceNumber; } set { tLabourVariationReason.SequenceNumber = value; } }
        public DateTime DateModified { get { return tLabourVariationReason.DateModified; } }
        public System.Byte[] TStamp { get { return tLabourVariationReason.TStamp; } }

        private TLabourVariationReason tLabourVariationReason = new TLabourVariationReason();

        public LabourVariationReason() : base() { }

        public LabourVariationReason(int token) : base(token) { }

        public LabourVariationReason(int token, DatabaseManager dbm) : base(token, dbm) { }

        // Internal constructors
        internal LabourVariationReason(Database db, TLabourVariationReason tmao) : base(db, tmao) { }
        internal LabourVariationReason(Database db, int token) : base(db, token) { }

        public override string ToString()
        {
            // For example, token 3 with reason "Weather" gives "3 - Weather".
            return string.Format("{0} - {1}", Token, Reason);
        }

        internal override void Load(Database db, TMobileAppObject tmao)
        {
            // Stores the given row by reference rather than copying it.
            tLabourVariationReason = (TLabourVariationReason)tmao;
        }

        internal override void Load(Database db, int token)
        {
            IQueryable<TLabourVariationReason> td = null;
            // When no row matches, the wrapper keeps its previous row.
            td = db.LabourVariationReasonTable.Where(ttable => ttable.LabourVariationReasonPK == token);
            if (td != null)
            {
                foreach (TLabourVariationReason t in td)
                    this.Load(db, t);
            }
        }

        internal override int Save(Database db)
        {
            TLabourVariationReason t = null;

            // A key of 0 or less means insert; otherwise the stored row is looked up and updated.
            if (Token <= 0)
            {
                // Insert
                t = new TLabourVariationReason(tLabourVariationReason);
                // After `SubmitChanges`, the new row carries its generated key, and it becomes the
                // wrapped row so `Token` reports that key.
                t.DateModified = DateTime.Now;
                db.LabourVariationReasonTable.InsertOnSubmit(t);
                db.WS_DRS.SubmitChanges();
                tLabourVariationReason = t;
            }
            else
            {
                // Update
                t = null;
                IQueryable<TLabourVariationReason> td = null;
                // Loads the tracked entity so the copied values are written back as an UPDATE.
                td = db.LabourVariationReasonTable.Where(ttable => ttable.LabourVariationReasonPK == this.Token);
                if (td != null)
                {
                    foreach (TLabourVariationReason tt in td)
                        t = tt;
                }
                if (t != null)
                {
                    // Update
                    t.Copy(tLabourVariationReason);
                    t.DateModified = DateTime.Now;
                }
                // When no stored row matched, nothing from this wrapper is submitted and `Token`
                // is returned as it was.
                db.WS_DRS.SubmitChanges();
                if (t != null)
                    tLabourVariationReason = t;
            }
            return Token;
        }

        internal override void Remove(Database db)
        {
            // The wrapped row must belong to this `db` context, as it does when it was loaded or
            // saved through it.
            db.LabourVariationReasonTable.DeleteOnSubmit(tLabourVariationReason);
            db.WS_DRS.SubmitChanges();
        }

        internal override IList<MobileAppObject> GetListForDeletion(Database db, DateTime olderThanModifiedDate)
        {
            IList<MobileAppObject> l = new List<MobileAppObject>();

            IQueryable<TLabourVariationReason> td = null;
            // Returns archived rows with `DateModified` at or before the given date, inclusive.
            td = db.LabourVariationReasonTable.Where(ttable => ttable.DateModified <= olderThanModifiedDate && ttable.IsArchived == true);
            if (td != null)
            {
                foreach (TLabourVariationReason t in td)
                    l.Add(new LabourVariationReason(db, t));
            }
            return l;
        }

        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> l = new List<MobileAppObject>();

            IQueryable<TLabourVariationReason> td = null;
            td = db.LabourVariationReasonTable.Where(ttable => ttable.IsArchived == false);
            if (td != null)
            {
                foreach (TLabourVariationReason t in td)
                    l.Add(new LabourVariationReason(db, t));
            }
            return l;
        }

        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> l = new List<MobileAppObject>();

            IQueryable<TLabourVariationReason> td = null;
            // Inclusive key bound, restricted to non-archived rows.
            td = db.LabourVariationReasonTable.Where(ttable => ttable.LabourVariationReasonPK >= sinceToken && ttable.IsArchived == false);
            if (td != null)
            {
                foreach (TLabourVariationReason t in td)
                    l.Add(new LabourVariationReason(db, t));
            }
            return l;
        }

        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> l = new List<MobileAppObject>();

            IQueryable<TLabourVariationReason> td = null;
            // Inclusive date bound, restricted to non-archived rows.
            td = db.LabourVariationReasonTable.Where(ttable => ttable.DateModified >= sinceModifiedDate && ttable.IsArchived == false);
            if (td != null)
            {
                foreach (TLabourVariationReason t in td)
                    l.Add(new LabourVariationReason(db, t));
            }
            return l;
        }

        internal override IList<MobileAppObject> GetCMListSinceSequenceNumber(Database db, long sinceSequenceNumber)
        {
            IList<MobileAppObject> l = new List<MobileAppObject>();

            IQueryable<TLabourVariationReason> td = null;
            // A positive value returns every row with a higher sequence number, archived ones
            // included; 0 or less returns only non-archived rows at or above it.
            if (sinceSequenceNumber > 0)
            {
                // For change management, it is OK to return IsArchived==true
                // so that client can use this info to archive on his side
                td = db.LabourVariationReasonTable.Where(ttable => ttable.SequenceNumber > sinceSequenceNumber);
            }
            else
            {
                // A sequence number of 0 means that the client wants us to return
                // all active (non-archived) records.  This is mostly for old clients
                // that don't know how to do change-management sync.
                td = db.LabourVariationReasonTable.Where(ttable => ttable.SequenceNumber >= sinceSequenceNumber
                        && ttable.IsArchived == false);
            }
            if (td != null)
            {
                foreach (TLabourVariationReason t in td)
                    l.Add(new LabourVariationReason(db, t));
            }
            return l;
        }

        /// <summary>
        /// Same paging as `Plant`'s version: sorted by ascending sequence number, at most
        /// `maxResultCount` rows, with the out value set to the last sequence number returned or
        /// left at the input when the page is empty.
        /// </summary>
        internal override IList<MobileAppObject> GetCMListSinceSequenceNumberEx(Database db, long sinceSequenceNumber, long maxResultCount, out long topReturnedSequenceNumber)
        {
            topReturnedSequenceNumber = sinceSequenceNumber;

            IList<MobileAppObject> l = new List<MobileAppObject>();

            IQueryable<TLabourVariationReason> td = null;
            if (sinceSequenceNumber > 0)
            {
                // For change management, it is OK to return IsArchived==true
                // so that client can use this info to archive on his side
                td = db.LabourVariationReasonTable.Where(ttable => ttable.SequenceNumber > sinceSequenceNumber).OrderBy(ttable => ttable.SequenceNumber).Take((int)maxResultCount);
            }
            else
            {
                // A sequence number of 0 means that the client wants us to return
                // all active (non-archived) records.  This is mostly for old clients
                // that don't know how to do change-management sync.
                td = db.LabourVariationReasonTable.Where(ttable => ttable.SequenceNumber >= sinceSequenceNumber
                        && ttable.IsArchived == false).OrderBy(ttable => ttable.SequenceNumber).Take((int)maxResultCount);
            }
            if (td != null)
            {
                foreach (TLabourVariationReason t in td)
                    l.Add(new LabourVariationReason(db, t));

                // The last element holds the page's highest sequence number because of the
                // ascending sort.
                if (l.Count > 0)
                    topReturnedSequenceNumber = ((LabourVariationReason)l[l.Count - 1]).SequenceNumber;
            }
            return l;
        }
    }
    #endregion
}
