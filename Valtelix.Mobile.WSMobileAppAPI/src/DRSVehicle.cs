/*
 * Wraps one row of the DRS vehicle table in a mobile-app object that records start and finish
 * mileage for a vehicle linked to a DRS record. The row lives in the private TDRSVehicle field,
 * which the properties read and write directly. The linked Vehicle is held as a separate object
 * and only becomes the VehicleFK column when Save runs. Load fills the object from a row already
 * fetched, or by querying on the key or on the GUID and sequence pair. Each GetList query builds a
 * new DRSVehicle from every matching row, and Save inserts when Token is zero or less and updates
 * the stored row otherwise.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class DRSVehicle : MobileAppObject
    {
        #region constructors

        public DRSVehicle()
        {
        }

        public DRSVehicle(int token)
            : base(token)
        {
        }

        public DRSVehicle(int token, DatabaseManager dbm)
            : base(token, dbm)
        {
        }

        internal DRSVehicle(Database db, TDRSVehicle tmao)
            : base(db, (TMobileAppObject)tmao)
        {
        }

        internal DRSVehicle(Database db, int token)
            : base(db, token)
        {
        }

        public DRSVehicle(Guid tGuid, int tSequence)
            : base(tGuid, tSequence)
        {
        }

        public DRSVehicle(Guid tGuid, int tSequence, DatabaseManager dbm)
            : base(tGuid, tSequence, dbm)
        {
        }

        /// <summary>
        /// Formats the key, then the GUID text and the sequence joined by a slash, so an unsaved
        /// object shows 0 as its key.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} - {1}/{2}", Token, DRSVehicleGUID, TSequence);
        }

        #endregion

        #region properties

        /// <summary>
        /// Starts as an empty record, so Token reads 0 until a load or an insert sets DRSVehiclePK,
        /// and Save treats that as a new row.
        /// </summary>
        private TDRSVehicle tDRSVehicle = new TDRSVehicle();
        /// <summary>
        /// Kept apart from the record: the record's VehicleFK follows this object only when Save
        /// copies its Token across, and Load rebuilds it from VehicleFK.
        /// </summary>
        private Vehicle _Vehicle = null;

        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.MobileToClient;
        }

        /// <summary>
        /// Read-only here; it changes only when Load replaces the record or Save copies back the
        /// key the database generated.
        /// </summary>
        public int Token { get { return tDRSVehicle.DRSVehiclePK; } }
        public string DRSVehicleGUID 
        {
            // Stored as a Guid in the record and converted to and from text by the base FromGuid
            // and ToGuid helpers.
            get { return FromGuid(tDRSVehicle.DRSVehicleGUID); }
            set { tDRSVehicle.DRSVehicleGUID = ToGuid(value); }
        }
        public int TSequence 
        {
            get { return tDRSVehicle.TSequence; }
            set { tDRSVehicle.TSequence = value; }
        }
        internal int DRSFK 
        {
            get { return tDRSVehicle.DRSFK; }
            set { tDRSVehicle.DRSFK = value; }
        }
        public Vehicle Vehicle
        {
            get { return _Vehicle; }
            set { _Vehicle = value; }
        }
        public int StartMileage
        {
            get { return tDRSVehicle.StartMileage; }
            set { tDRSVehicle.StartMileage = value; }
        }
        public int FinishMileage
        {
            get { return tDRSVehicle.FinishMileage; }
            set { tDRSVehicle.FinishMileage = value; }
        }
        public DateTime DateModified { get { return tDRSVehicle.DateModified; } }

        #endregion

        #region methods

        /// <summary>
        /// Adopts the given record object itself rather than a copy, so later property changes
        /// write into that same instance.
        /// </summary>
        internal override void Load(Database db, TMobileAppObject tmao)
        {
            tDRSVehicle = (TDRSVehicle)tmao;

            // Cleared first so that a record with VehicleFK of 0 or less keeps no vehicle from an
            // earlier load; a positive key loads the vehicle through the same database.
            _Vehicle = null;
            if (tDRSVehicle.VehicleFK > 0)
                _Vehicle = new Vehicle(db, tDRSVehicle.VehicleFK);
        }

        /// <summary>
        /// Each matching row goes through the record overload; when no row matches, the current
        /// record and vehicle stay as they were.
        /// </summary>
        internal override void Load(Database db, int token)
        {
            IQueryable<TDRSVehicle> iquery = null;

            iquery = from ttable in db.DRSVehicleTable
                     where ttable.DRSVehiclePK == token
                     select ttable;

            if (iquery != null)
            {
                foreach (TDRSVehicle ttable in iquery)
                    Load(db, ttable);
            }
        }

        /// <summary>
        /// Looks the row up by its GUID and sequence pair instead of the key; if several rows share
        /// the pair, the last one enumerated is kept.
        /// </summary>
        internal override void Load(Database db, Guid tGuid, int tSequence)
        {
            IQueryable<TDRSVehicle> iquery = null;

            iquery = from ttable in db.DRSVehicleTable
                     where ttable.DRSVehicleGUID == tGuid
                        && ttable.TSequence == tSequence
                     select ttable;

            if (iquery != null)
            {
                foreach (TDRSVehicle ttable in iquery)
                    Load(db, ttable);
            }
        }

        internal override int Save(Database db)
        {
            TDRSVehicle tDRSVehicle1;

            // A key of 0 or less means the row was never stored, so a new record is built from the
            // held one and inserted.
            if (Token <= 0)
            {
                tDRSVehicle1 = new TDRSVehicle(tDRSVehicle);

                tDRSVehicle1.DateModified = DateTime.Now;

                // A missing vehicle is stored as 0, which Load reads as no vehicle.
                tDRSVehicle1.VehicleFK = (_Vehicle != null ? _Vehicle.Token : 0);

                db.DRSVehicleTable.InsertOnSubmit(tDRSVehicle1);
                db.WS_DRS.SubmitChanges();
                // After SubmitChanges the database-generated key is on the inserted record;
                // copying it back makes Token, and the return value, report the new row.
                tDRSVehicle.DRSVehiclePK = tDRSVehicle1.DRSVehiclePK;
            }
            else
            {
                tDRSVehicle1 = null;
                IQueryable<TDRSVehicle> iquery = null;

                // Fetches the tracked row for this key so that the changes made below are picked
                // up by SubmitChanges.
                iquery = from ttable in db.DRSVehicleTable
                         where ttable.DRSVehiclePK == Token
                         select ttable;

                if (iquery != null)
                {
                    foreach (TDRSVehicle ttable in iquery)
                        tDRSVehicle1 = ttable;
                }

                if (tDRSVehicle1 != null)
                {
                    // Overwrites every column of the tracked row with the held values, then sets
                    // the vehicle key from the Vehicle object and the timestamp from the clock.
                    tDRSVehicle1.Copy(tDRSVehicle);
                    tDRSVehicle1.VehicleFK = (_Vehicle != null ? _Vehicle.Token : 0);
                    tDRSVehicle1.DateModified = DateTime.Now;
                }

                db.WS_DRS.SubmitChanges();
            }

            // For an insert this is the key just copied back; for an update it is the unchanged
            // key.
            return Token;
        }

        internal override void Remove(Database db)
        {
            db.DRSVehicleTable.DeleteOnSubmit(tDRSVehicle);
            db.WS_DRS.SubmitChanges();
        }

        /// <summary>
        /// Builds a new DRSVehicle from each row of the table, loading each linked Vehicle along
        /// the way.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db)
        {
            IList<MobileAppObject> oal = new List<MobileAppObject>();
            IQueryable<TDRSVehicle> iquery = null;

            iquery = from ttable in db.DRSVehicleTable
                     select ttable;

            if (iquery != null)
            {
                foreach (TDRSVehicle ttable in iquery)
                    oal.Add(new DRSVehicle(db, ttable));
            }

            return oal;
        }

        /// <summary>
        /// The bound is inclusive: with sinceToken 10, rows keyed 10, 11 and up are returned, so a
        /// caller passing the last key it saw gets that row again.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            IList<MobileAppObject> oal = new List<MobileAppObject>();
            IQueryable<TDRSVehicle> iquery = null;

            iquery = from ttable in db.DRSVehicleTable
                     where ttable.DRSVehiclePK >= sinceToken
                     select ttable;

            if (iquery != null)
            {
                foreach (TDRSVehicle ttable in iquery)
                {
                    oal.Add(new DRSVehicle(db, ttable));
                }
            }

            return oal;
        }

        /// <summary>
        /// Compares against DateModified, which Save sets from DateTime.Now, so the bound is
        /// inclusive and in the server's local time.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> oal = new List<MobileAppObject>();
            IQueryable<TDRSVehicle> iquery = null;

            iquery = from ttable in db.DRSVehicleTable
                     where ttable.DateModified >= sinceModifiedDate
                     select ttable;

            if (iquery != null)
            {
                foreach (TDRSVehicle ttable in iquery)
                {
                    oal.Add(new DRSVehicle(db, ttable));
                }
            }

            return oal;
        }

        #endregion
    }
}
