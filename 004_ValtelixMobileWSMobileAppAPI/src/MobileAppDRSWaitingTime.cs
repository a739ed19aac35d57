/*
 * Maps the tblDRSWaitingTime table to TDRSWaitingTime through LINQ to SQL attributes and wraps
 * each row in a DRSWaitingTime object. The wrapper exposes the row's columns through properties on
 * a private TDRSWaitingTime and keeps the linked WaitingTimeReason as a separate object, rebuilt
 * from the nullable WaitingTimeReasonFK when a row is loaded. Lookups by primary key, or by GUID
 * plus TSequence, both hand the row to Load(Database, TMobileAppObject). Save inserts when Token
 * is not positive and otherwise updates the existing row, converting the linked reason back into a
 * key and stamping DateModified. The GetList overloads return wrappers for all rows, or for rows
 * at or after a given key or time.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Linq.Expressions;


namespace Valtelix.Mobile.WSMobileAppAPI
{
    [Table(Name = "tblDRSWaitingTime")]
    internal class TDRSWaitingTime : TMobileAppObject
    {
        [Column(IsPrimaryKey = true, Name = "DRSWaitingTimePK", IsDbGenerated = true)]
        public int DRSWaitingTimePK { get; set; }

        [Column(Name = "DRSWaitingTimeGUID")]
        public Guid DRSWaitingTimeGUID { get; set; }

        [Column(Name = "TSequence")]
        public int TSequence { get; set; }

        [Column(Name = "DRSFK")]
        public int DRSFK { get; set; }

        /// <summary>
        /// This key is nullable: Save writes null when no reason is linked or when the linked
        /// reason has not been saved yet.
        /// </summary>
        [Column(Name = "WaitingTimeReasonFK")]
        public int? WaitingTimeReasonFK { get; set; }

        [Column(Name = "OtherWaitingTimeReason")]
        public string OtherWaitingTimeReason { get; set; }

        /// <summary>
        /// Hours and Minutes are stored separately and exactly as set, so a value of 90 minutes is
        /// kept as 90 rather than converted into hours.
        /// </summary>
        [Column(Name = "Hours")]
        public int Hours { get; set; }

        [Column(Name = "Minutes")]
        public int Minutes { get; set; }

        [Column(Name = "DateModified")]
        public DateTime DateModified { get; set; }

        public TDRSWaitingTime() : base() { }

        public TDRSWaitingTime(TMobileAppObject mo) : base(mo) { }


        /// <summary>
        /// Copies every mapped column from mo, including the key and DateModified. mo must be a
        /// TDRSWaitingTime, or the cast throws InvalidCastException.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            DRSWaitingTimePK = ((TDRSWaitingTime)mo).DRSWaitingTimePK;
            DRSWaitingTimeGUID = ((TDRSWaitingTime)mo).DRSWaitingTimeGUID;
            TSequence = ((TDRSWaitingTime)mo).TSequence;
            DRSFK = ((TDRSWaitingTime)mo).DRSFK;
            WaitingTimeReasonFK = ((TDRSWaitingTime)mo).WaitingTimeReasonFK;
            OtherWaitingTimeReason = ((TDRSWaitingTime)mo).OtherWaitingTimeReason;
            Hours = ((TDRSWaitingTime)mo).Hours;
            Minutes = ((TDRSWaitingTime)mo).Minutes;
            DateModified = ((TDRSWaitingTime)mo).DateModified;
        }


        /// <summary>
        /// The reason key becomes null and the free-text reason an empty string, so a cleared row
        /// has no reason of either kind.
        /// </summary>
        public override void Clear()
        {
            DRSWaitingTimePK = 0;
            DRSWaitingTimeGUID = Guid.Empty;
            TSequence = 0;
            DRSFK = 0;
            WaitingTimeReasonFK = null;
            OtherWaitingTimeReason = "";
            Hours = 0;
            Minutes = 0;
            DateModified = DateTime.MinValue;
        }
    }


    public class DRSWaitingTime : MobileAppObject
    {
        internal override void SetDirection() { mobileAppDirection = EMobileAppDirection.MobileToClient; }

        /// <summary>
        /// The row's primary key, which is 0 until Save inserts the row and receives the generated
        /// key.
        /// </summary>
        public int Token { get { return tDRSWaitingTime.DRSWaitingTimePK; } }
        public string DRSWaitingTimeGUID { get { return FromGuid(tDRSWaitingTime.DRSWaitingTimeGUID); } set { tDRSWaitingTime.DRSWaitingTimeGUID = ToGuid(value); } }
        public int TSequence { get { return tDRSWaitingTime.TSequence; } set { tDRSWaitingTime.TSequence = value; } }
        internal int DRSFK { get { return tDRSWaitingTime.DRSFK; } set { tDRSWaitingTime.DRSFK = value; } }

        /// <summary>
        /// The linked reason lives only in this field in memory. Save turns it into
        /// WaitingTimeReasonFK, and Load rebuilds it from that key.
        /// </summary>
        public WaitingTimeReason WaitingTimeReason { get { return _WaitingTimeReason; } set { _WaitingTimeReason = value; } }
        public string OtherWaitingTimeReason { get { return tDRSWaitingTime.OtherWaitingTimeReason; } set { tDRSWaitingTime.OtherWaitingTimeReason = value; } }
        public int Hours { get { return tDRSWaitingTime.Hours; } set { tDRSWaitingTime.Hours = value; } }
        public int Minutes { get { return tDRSWaitingTime.Minutes; } set { tDRSWaitingTime.Minutes = value; } }
        public DateTime DateModified { get { return tDRSWaitingTime.DateModified; } }


        /// <summary>
        /// Holds the column values. Load replaces it with the queried row instance, and Save and
        /// Remove then operate on that instance.
        /// </summary>
        private TDRSWaitingTime tDRSWaitingTime = new TDRSWaitingTime();

        private WaitingTimeReason _WaitingTimeReason = null;

        //
        // Object defined..
        //

        public DRSWaitingTime() : base() { }
        public DRSWaitingTime(int token) : base(token) { }
        public DRSWaitingTime(int token, DatabaseManager dbm) : base(token, dbm) { }

        internal DRSWaitingTime(Database db, TDRSWaitingTime tmao) : base(db, tmao) { }
        internal DRSWaitingTime(Database db, int token) : base(db, token) { }
        public DRSWaitingTime(Guid tGuid, int tSequence) : base(tGuid, tSequence) { }
        public DRSWaitingTime(Guid tGuid, int tSequence, DatabaseManager dbm) : base(tGuid, tSequence, dbm) { }

        public override string ToString()
        {
            return string.Format("{0} - {1}/{2}", Token, DRSWaitingTimeGUID, TSequence);
        }

        internal override void Load(Database db, TMobileAppObject tmao)
        {
            tDRSWaitingTime = (TDRSWaitingTime)tmao;

            _WaitingTimeReason = null;
            // A null key becomes -1 through ??, so null, 0 and negative keys leave the reason
            // null, while a key of 4 loads WaitingTimeReason 4.
            if ((tDRSWaitingTime.WaitingTimeReasonFK ?? -1) > 0) _WaitingTimeReason = new WaitingTimeReason(db, tDRSWaitingTime.WaitingTimeReasonFK.Value);
        }

        internal override void Load(Database db, int token)
        {
            IQueryable<TDRSWaitingTime> tt = null;

            tt = from ttable in db.DRSWaitingTimeTable where ttable.DRSWaitingTimePK == token select ttable;

            if (tt != null)
            {
                // If no rows match, the object keeps its current state; if several match, the last
                // one loaded wins.
                foreach (TDRSWaitingTime tmao in tt) Load(db, tmao);
            }
        }

        internal override void Load(Database db, Guid tGuid, int tSequence)
        {
            IQueryable<TDRSWaitingTime> tt = null;

            tt = from ttable in db.DRSWaitingTimeTable where ttable.DRSWaitingTimeGUID == tGuid && ttable.TSequence == tSequence select ttable;

            if (tt != null)
            {
                foreach (TDRSWaitingTime tmao in tt) Load(db, tmao);
            }
        }

        internal override int Save(Database db)
        {
            // A non-positive Token marks an object whose row has not been inserted yet, so a new
            // row is added.
            if (Token <= 0)
            {
                TDRSWaitingTime ttable = new TDRSWaitingTime(tDRSWaitingTime);     // Copy constructor
                ttable.DateModified = DateTime.Now;

                // A reason with Token 0 counts as unsaved and is stored as null, the same as
                // having no reason at all.
                if ((_WaitingTimeReason == null) || (_WaitingTimeReason.Token <= 0)) ttable.WaitingTimeReasonFK = null; else ttable.WaitingTimeReasonFK = _WaitingTimeReason.Token;

                db.DRSWaitingTimeTable.InsertOnSubmit(ttable);
                db.WS_DRS.SubmitChanges();

                // SubmitChanges has filled the generated key into the inserted copy. Copying it
                // back makes Token positive, so the next Save updates this row.
                tDRSWaitingTime.DRSWaitingTimePK = ttable.DRSWaitingTimePK;
            }
            else
            {
                TDRSWaitingTime ttable = null;

                // Get data table entry..

                IQueryable<TDRSWaitingTime> tt = null;

                tt = from ttable1 in db.DRSWaitingTimeTable where ttable1.DRSWaitingTimePK == Token select ttable1;

                if (tt != null)
                {
                    // Because the query filters on the primary key, it yields at most one row, and
                    // ttable stays null if that row has been deleted.
                    foreach (TDRSWaitingTime ttable2 in tt) ttable = ttable2;
                }

                if (ttable != null)
                {
                    // Copy overwrites the reason key and DateModified with the in-memory values,
                    // so both are assigned again after it.
                    ttable.Copy(tDRSWaitingTime);

                    if ((_WaitingTimeReason == null) || (_WaitingTimeReason.Token <= 0)) ttable.WaitingTimeReasonFK = null; else ttable.WaitingTimeReasonFK = _WaitingTimeReason.Token;

                    ttable.DateModified = DateTime.Now;
                }

                // Changes made to the tracked row are written here. If no row matched, nothing was
                // modified, and Token is still returned unchanged.
                db.WS_DRS.SubmitChanges();
            }

            return Token;
        }

        internal override void Remove(Database db)
        {
            // Deletion is queued for the row instance held in tDRSWaitingTime and is sent at once
            // by SubmitChanges.
            db.DRSWaitingTimeTable.DeleteOnSubmit(tDRSWaitingTime);
            db.WS_DRS.SubmitChanges();
        }

        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> tl = new List<MobileAppObject>();

            IQueryable<TDRSWaitingTime> tt = null;

            tt = from ttable in db.DRSWaitingTimeTable select ttable;

            if (tt != null)
            {
                foreach (TDRSWaitingTime ttable in tt) tl.Add(new DRSWaitingTime(db, ttable));
            }

            return tl;
        }

        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> tl = new List<MobileAppObject>();

            IQueryable<TDRSWaitingTime> tt = null;

            // The bound is inclusive: sinceToken 8 returns the row with key 8 and every later one.
            tt = from ttable in db.DRSWaitingTimeTable where ttable.DRSWaitingTimePK >= sinceToken select ttable;

            if (tt != null)
            {
                foreach (TDRSWaitingTime ttable in tt) tl.Add(new DRSWaitingTime(db, ttable));
            }

            return tl;
        }

        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> tl = new List<MobileAppObject>();

            IQueryable<TDRSWaitingTime> tt = null;

            // Also inclusive: a row whose DateModified equals sinceModifiedDate is returned.
            tt = from ttable in db.DRSWaitingTimeTable where ttable.DateModified >= sinceModifiedDate select ttable;

            if (tt != null)
            {
                foreach (TDRSWaitingTime ttable in tt) tl.Add(new DRSWaitingTime(db, ttable));
            }

            return tl;
        }
    }
}
