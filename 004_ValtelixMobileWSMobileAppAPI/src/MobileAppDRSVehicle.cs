/*
 * Maps the tblDRSVehicle table to TDRSVehicle through LINQ to SQL attributes and wraps each row in
 * a DRSVehicle object. DRSVehicle exposes the row's columns through properties on a private
 * TDRSVehicle and keeps the linked Vehicle as a separate object, resolved from VehicleFK whenever
 * a row is loaded. Lookups by primary key, or by GUID plus TSequence, both end in Load(Database,
 * TMobileAppObject). Save inserts or updates depending on whether Token is positive, writing
 * VehicleFK from the linked Vehicle and DateModified from the clock. The GetList overloads return
 * wrappers for all rows, or for those at or after a key or time.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Linq.Expressions;


namespace Valtelix.Mobile.WSMobileAppAPI
{
    [Table(Name = "tblDRSVehicle")]
    internal class TDRSVehicle : TMobileAppObject
    {
        /// <summary>
        /// IsDbGenerated lets the database assign the key on insert, and LINQ to SQL writes it back
        /// into the entity after SubmitChanges.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "DRSVehiclePK", IsDbGenerated = true)]
        public int DRSVehiclePK { get; set; }

        [Column(Name = "DRSVehicleGUID")]
        public Guid DRSVehicleGUID { get; set; }

        [Column(Name = "TSequence")]
        public int TSequence { get; set; }

        [Column(Name = "DRSFK")]
        public int DRSFK { get; set; }

        /// <summary>
        /// This column is not nullable, so 0 stands for no vehicle: Save writes 0 when none is
        /// linked, and Load ignores keys of 0 or less.
        /// </summary>
        [Column(Name = "VehicleFK")]
        public int VehicleFK { get; set; }

        [Column(Name = "StartMileage")]
        public int StartMileage { get; set; }

        [Column(Name = "FinishMileage")]
        public int FinishMileage { get; set; }

        [Column(Name = "DateModified")]
        public DateTime DateModified { get; set; }

        public TDRSVehicle() : base() { }

        public TDRSVehicle(TMobileAppObject mo) : base(mo) { }


        /// <summary>
        /// Copies every mapped column from mo, including the key and DateModified. mo must be a
        /// TDRSVehicle, or the cast throws InvalidCastException.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            DRSVehiclePK = ((TDRSVehicle)mo).DRSVehiclePK;
            DRSVehicleGUID = ((TDRSVehicle)mo).DRSVehicleGUID;
            TSequence = ((TDRSVehicle)mo).TSequence;
            DRSFK = ((TDRSVehicle)mo).DRSFK;
            VehicleFK = ((TDRSVehicle)mo).VehicleFK;
            StartMileage = ((TDRSVehicle)mo).StartMileage;
            FinishMileage = ((TDRSVehicle)mo).FinishMileage;
            DateModified = ((TDRSVehicle)mo).DateModified;
        }


        /// <summary>
        /// Resets every column to its zero value, using Guid.Empty for the GUID and
        /// DateTime.MinValue for the date.
        /// </summary>
        public override void Clear()
        {
            DRSVehiclePK = 0;
            DRSVehicleGUID = Guid.Empty;
            TSequence = 0;
            DRSFK = 0;
            VehicleFK = 0;
            StartMileage = 0;
            FinishMileage = 0;
            DateModified = DateTime.MinValue;
        }
    }


    public class DRSVehicle : MobileAppObject
    {
        internal override void SetDirection() { mobileAppDirection = EMobileAppDirection.MobileToClient; }

        /// <summary>
        /// The row's primary key, which is 0 until Save inserts the row and positive afterwards.
        /// </summary>
        public int Token { get { return tDRSVehicle.DRSVehiclePK; } }
        public string DRSVehicleGUID { get { return FromGuid(tDRSVehicle.DRSVehicleGUID); } set { tDRSVehicle.DRSVehicleGUID = ToGuid(value); } }
        public int TSequence { get { return tDRSVehicle.TSequence; } set { tDRSVehicle.TSequence = value; } }
        internal int DRSFK { get { return tDRSVehicle.DRSFK; } set { tDRSVehicle.DRSFK = value; } }

        public Vehicle Vehicle { get { return _Vehicle; } set { _Vehicle = value; } }
        public int StartMileage { get { return tDRSVehicle.StartMileage; } set { tDRSVehicle.StartMileage = value; } }
        public int FinishMileage { get { return tDRSVehicle.FinishMileage; } set { tDRSVehicle.FinishMileage = value; } }
        public DateTime DateModified { get { return tDRSVehicle.DateModified; } }


        /// <summary>
        /// Holds the column values. Load replaces it with the row instance the query returned, and
        /// Save and Remove then work from that instance.
        /// </summary>
        private TDRSVehicle tDRSVehicle = new TDRSVehicle();

        private Vehicle _Vehicle = null;


        //
        // Object defined..
        //

        public DRSVehicle() : base() { }
        public DRSVehicle(int token) : base(token) { }
        public DRSVehicle(int token, DatabaseManager dbm) : base(token, dbm) { }

        internal DRSVehicle(Database db, TDRSVehicle tmao) : base(db, tmao) { }
        internal DRSVehicle(Database db, int token) : base(db, token) { }
        public DRSVehicle(Guid tGuid, int tSequence) : base(tGuid, tSequence) { }
        public DRSVehicle(Guid tGuid, int tSequence, DatabaseManager dbm) : base(tGuid, tSequence, dbm) { }

        public override string ToString()
        {
            return string.Format("{0} - {1}/{2}", Token, DRSVehicleGUID, TSequence);
        }


        internal override void Load(Database db, TMobileAppObject tmao)
        {
            tDRSVehicle = (TDRSVehicle)tmao;

            _Vehicle = null;
            // A VehicleFK of 0 or less leaves Vehicle null, while a key of 12 loads Vehicle 12
            // through the same database.
            if (tDRSVehicle.VehicleFK > 0) _Vehicle = new Vehicle(db, tDRSVehicle.VehicleFK);
        }

        internal override void Load(Database db, int token)
        {
            IQueryable<TDRSVehicle> tt = null;

            tt = from ttable in db.DRSVehicleTable where ttable.DRSVehiclePK == token select ttable;

            if (tt != null)
            {
                // If no rows match, the object is left unchanged; if several match, the last one
                // loaded wins.
                foreach (TDRSVehicle tmao in tt) Load(db, tmao);
            }
        }

        internal override void Load(Database db, Guid tGuid, int tSequence)
        {
            IQueryable<TDRSVehicle> tt = null;

            tt = from ttable in db.DRSVehicleTable where ttable.DRSVehicleGUID == tGuid && ttable.TSequence == tSequence select ttable;

            if (tt != null)
            {
                foreach (TDRSVehicle tmao in tt) Load(db, tmao);
            }
        }

        internal override int Save(Database db)
        {
            if (Token <= 0)
            {
                TDRSVehicle ttable = new TDRSVehicle(tDRSVehicle);      // Copy constructor
                ttable.DateModified = DateTime.Now;

                // With no linked vehicle the key is stored as 0, which Load reads back as no
                // vehicle.
                ttable.VehicleFK = (_Vehicle != null ? _Vehicle.Token : 0);

                db.DRSVehicleTable.InsertOnSubmit(ttable);
                db.WS_DRS.SubmitChanges();

                // Copying the generated key back makes Token positive, so a later Save updates
                // this row instead of inserting another.
                tDRSVehicle.DRSVehiclePK = ttable.DRSVehiclePK;
            }
            else
            {
                TDRSVehicle ttable = null;

                // Get data table entry..

                IQueryable<TDRSVehicle> tt = null;

                tt = from ttable1 in db.DRSVehicleTable where ttable1.DRSVehiclePK == Token select ttable1;

                if (tt != null)
                {
                    // Because the query filters on the primary key, it yields at most one row, and
                    // ttable stays null if that row no longer exists.
                    foreach (TDRSVehicle ttable2 in tt) ttable = ttable2;
                }

                if (ttable != null)
                {
                    // Copy overwrites VehicleFK and DateModified with the in-memory values, so
                    // both are set again after it.
                    ttable.Copy(tDRSVehicle);

                    ttable.VehicleFK = (_Vehicle != null ? _Vehicle.Token : 0);

                    ttable.DateModified = DateTime.Now;
                }

                // Changes made to the tracked row are written here. If no row matched, nothing was
                // modified, and Token is still returned.
                db.WS_DRS.SubmitChanges();
            }

            return Token;
        }

        internal override void Remove(Database db)
        {
            // Deletion is queued for the row instance held in tDRSVehicle and is sent at once by
            // SubmitChanges.
            db.DRSVehicleTable.DeleteOnSubmit(tDRSVehicle);
            db.WS_DRS.SubmitChanges();
        }

        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> tl = new List<MobileAppObject>();

            IQueryable<TDRSVehicle> tt = null;

            tt = from ttable in db.DRSVehicleTable select ttable;

            if (tt != null)
            {
                foreach (TDRSVehicle ttable in tt) tl.Add(new DRSVehicle(db, ttable));
            }

            return tl;
        }

        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> tl = new List<MobileAppObject>();

            IQueryable<TDRSVehicle> tt = null;

            // The bound is inclusive: sinceToken 20 returns the row with key 20 and every later
            // key.
            tt = from ttable in db.DRSVehicleTable where ttable.DRSVehiclePK >= sinceToken select ttable;

            if (tt != null)
            {
                foreach (TDRSVehicle ttable in tt) tl.Add(new DRSVehicle(db, ttable));
            }

            return tl;
        }

        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> tl = new List<MobileAppObject>();

            IQueryable<TDRSVehicle> tt = null;

            // Also inclusive: a row whose DateModified equals sinceModifiedDate is included.
            tt = from ttable in db.DRSVehicleTable where ttable.DateModified >= sinceModifiedDate select ttable;

            if (tt != null)
            {
                foreach (TDRSVehicle ttable in tt) tl.Add(new DRSVehicle(db, ttable));
            }

            return tl;
        }
    }
}
