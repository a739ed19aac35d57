/*
 * Wraps one row of the OMC geolocation table, holding a device's reported latitude and longitude,
 * its auth status, the user and the location date. All properties are read-only, so values reach
 * the object only through Load, either from an already-fetched row or by querying on GeoLocID.
 * Save only inserts: once the row has a key, saving again throws, so each location is written once
 * and then read back. The list queries return rows whose key or location date is at or above the
 * given bound, each wrapped in a new GeoLocation.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Cryptography;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class GeoLocation : MobileAppObject
    {
        #region constructors

        public GeoLocation()
        {
        }

        public GeoLocation(long token)
            : base(token)
        {
        }

        public GeoLocation(long token, DatabaseManager dbm)
            : base(token, dbm)
        {
        }

        internal GeoLocation(Database db, TGeoLocation tmao)
            : base(db, (TMobileAppObject)tmao)
        {
        }

        internal GeoLocation(Database db, long token)
            : base(db, token)
        {
        }

        #endregion

        #region properties

        /// <summary>
        /// An empty record gives Token 0, which Save reads as an unsaved location.
        /// </summary>
        private TGeoLocation tGeoLocation = new TGeoLocation();

        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.MobileToClient;
        }

        /// <summary>
        /// A 64-bit key read from GeoLocID; the long overloads of the constructors, Load and
        /// GetList match on it.
        /// </summary>
        public Int64 Token { get { return tGeoLocation.GeoLocID; } }

        public String DeviceID { get { return tGeoLocation.DeviceID; } }
        public Boolean DeviceAuthStatus { get { return tGeoLocation.DeviceAuthStatus; } }
        public Double Latitude { get { return tGeoLocation.Latitude; } }
        public Double Longitude { get { return tGeoLocation.Longitude; } }
        public Int32 UserToken { get { return tGeoLocation.UserID; } }

        public DateTime LocationDate { get { return tGeoLocation.LocationDate; } }

        #endregion

        #region methods

        /// <summary>
        /// Keeps the given record object itself; unlike DRSVehicle there are no linked objects to
        /// load.
        /// </summary>
        internal override void Load(Database db, TMobileAppObject tmao)
        {
            tGeoLocation = (TGeoLocation)tmao;
        }

        /// <summary>
        /// Each matching row goes through the record overload, so with no match the object keeps
        /// its previous record.
        /// </summary>
        internal override void Load(Database db, long token)
        {
            IQueryable<TGeoLocation> iquery = null;

            iquery = from ttable in db.OMC_GeoLocationTable
                     where ttable.GeoLocID == token
                     select ttable;

            // there should be just a single result from
            // this query
            if (iquery != null)
            {
                foreach (TGeoLocation ttable in iquery)
                    Load(db, ttable);
            }
        }

        internal override int Save(Database db)
        {
            // Inserts a copy of the held record through the OMC context, then copies the generated
            // GeoLocID back so Token reports the stored row.
            if (Token <= 0)
            {
                TGeoLocation tnew = new TGeoLocation(tGeoLocation);

                db.OMC_GeoLocationTable.InsertOnSubmit(tnew);
                db.OMC.SubmitChanges();

                tGeoLocation.GeoLocID = tnew.GeoLocID;
            }
            else
            {
                // A location that already has a key cannot be changed, so any update is refused
                // outright.
                throw new Exception("GeoLocation objects are write once");
            }

            return -1;
        }

        internal override void Remove(Database db)
        {
            // Deletes through the OMC context, the same one Save submits on, not the DRS context
            // the vehicle type uses.
            db.OMC_GeoLocationTable.DeleteOnSubmit(tGeoLocation);
            db.OMC.SubmitChanges();
        }

        internal override IList<MobileAppObject> GetList(Database db)
        {
            // not implemented
            throw new Exception("This method is not implemented");
        }

        /// <summary>
        /// Inclusive bound: sinceToken 500 returns the row keyed 500 and every one after it.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, Int64 sinceToken)
        {
            IList<MobileAppObject> locationList = new List<MobileAppObject>();
            IQueryable<TGeoLocation> iquery = null;

            iquery = from ttable in db.OMC_GeoLocationTable
                     where ttable.GeoLocID >= sinceToken
                     select ttable;

            if (iquery != null)
            {
                foreach (TGeoLocation ttable in iquery)
                {
                    locationList.Add(new GeoLocation(db, ttable));
                }
            }

            return locationList;
        }

        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            throw new Exception("This method is not implemented");
        }

        /// <summary>
        /// Filters on LocationDate, the time stored with the location, including rows stamped
        /// exactly at the given moment.
        /// </summary>
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> locationList = new List<MobileAppObject>();
            IQueryable<TGeoLocation> iquery = null;

            iquery = from ttable in db.OMC_GeoLocationTable
                     where ttable.LocationDate >= sinceModifiedDate
                     select ttable;

            if (iquery != null)
            {
                foreach (TGeoLocation ttable in iquery)
                {
                    locationList.Add(new GeoLocation(db, ttable));
                }
            }

            return locationList;
        }

        #endregion
    }
}
