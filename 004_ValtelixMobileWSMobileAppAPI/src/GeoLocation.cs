/*
 * Wraps one stored geolocation record (device, user, coordinates and time) as a read-only
 * mobile-app object backed by OMC_GeoLocationTable. The private record is the only state: every
 * public property reads straight from it, and Load replaces it whole, either from a passed record
 * or by a key lookup. Save only inserts. An object whose Token is still zero or below is copied
 * into a new row and takes the assigned key, after which any further Save throws. GetList builds
 * fresh wrappers for rows at or after a given key or location date.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class GeoLocation : MobileAppObject
    {
        internal override void SetDirection()
        {
            mobileAppDirection = EMobileAppDirection.MobileToClient;
        }

        private TGeoLocation tGeoLocation = new TGeoLocation();

        public long Token { get { return tGeoLocation.GeoLocID; } }
        public string DeviceID { get { return tGeoLocation.DeviceID; } }
        public bool DeviceAuthStatus { get { return tGeoLocation.DeviceAuthStatus; } }
        public double Latitude { get { return tGeoLocation.Latitude; } }
        public double Longitude { get { return tGeoLocation.Longitude; } }
        public int UserToken { get { return tGeoLocation.UserID; } }
        public DateTime LocationDate { get { return tGeoLocation.LocationDate; } }

        public GeoLocation() { }
        public GeoLocation(long token) : base(token) { }
        public GeoLocation(long token, DatabaseManager dbm) : base(token, dbm) { }
        internal GeoLocation(Database db, TGeoLocation tmao) : base(db, tmao) { }
        internal GeoLocation(Database db, long token) : base(db, token) { }

        internal override void Load(Database db, TMobileAppObject tmao)
        {
            tGeoLocation = (TGeoLocation)tmao;
        }
        internal override void Load(Database db, long token)
        {
            // Each matching row is handed to the record overload, so with no match the current
            // record is kept, and with several the last one wins.
            IQueryable<TGeoLocation> tqo = null;
            tqo = from ttable in db.OMC_GeoLocationTable
                  where ttable.GeoLocID == token
                  select ttable;
            if (tqo != null)
            {
                foreach (TGeoLocation to in tqo)
                    Load(db,to);
            }
        }
        internal override int Save(Database db)
        {
            // A Token at or below zero marks a record that is not stored yet; a positive key means
            // it was already inserted or loaded, and such rows are never updated here.
            if (Token <= 0)
            {
                // A copy is inserted rather than the held record; after submit, the key written
                // onto the copy is brought back so Token turns positive.
                TGeoLocation tSave = new TGeoLocation(tGeoLocation);
                db.OMC_GeoLocationTable.InsertOnSubmit(tSave);
                db.OMC.SubmitChanges();
                tGeoLocation.GeoLocID = tSave.GeoLocID;
            }
            else
            {
                throw new Exception("GeoLocation objects are write once");
            }

            return -1;
        }
        internal override void Remove(Database db)
        {
            db.OMC_GeoLocationTable.DeleteOnSubmit(tGeoLocation);
            db.OMC.SubmitChanges();
        }
        internal override IList<MobileAppObject> GetList(Database db)
        {
            throw new Exception("This method is not implemented");
        }
        internal override IList<MobileAppObject> GetList(Database db, long sinceToken)
        {
            IList<MobileAppObject> tList = new List<MobileAppObject>();

            IQueryable<TGeoLocation> tqo = null;
            // Inclusive bound: sinceToken 10 returns rows with keys 10, 11 and up, in no set
            // order.
            tqo = from ttable in db.OMC_GeoLocationTable
                  where ttable.GeoLocID >= sinceToken
                  select ttable;
            if (tqo != null)
            {
                foreach (TGeoLocation to in tqo)
                    tList.Add(new GeoLocation(db, to));
            }

            return tList;
        }
        internal override IList<MobileAppObject> GetList(Database db, int sinceToken)
        {
            throw new Exception("This method is not implemented");
        }
        internal override IList<MobileAppObject> GetList(Database db, DateTime sinceModifiedDate)
        {
            IList<MobileAppObject> tList = new List<MobileAppObject>();

            IQueryable<TGeoLocation> tqo = null;
            tqo = from ttable in db.OMC_GeoLocationTable
                  where ttable.LocationDate >= sinceModifiedDate
                  select ttable;
            if (tqo != null)
            {
                foreach (TGeoLocation to in tqo)
                    tList.Add(new GeoLocation(db, to));
            }

            return tList;
        }
    }
}
