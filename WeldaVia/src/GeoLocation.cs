/*
 * Maps rows of the GeoLoc table to objects through LINQ to SQL and loads one row by its key. The
 * ID constructor calls the static getGeoLocationObject and copies the returned row into the new
 * instance, because a constructor cannot replace itself with another object. A missing row, or a
 * non-positive ID, gives a blank object whose GeoLocID and UserID are -1. Callers test for that
 * sentinel rather than for null. ToString renders the point as "latitude,longitude".
 */
using System;
using System.Linq;
using System.Web;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace WeldaVia
{
    /// <summary>
    /// LINQ to SQL reads the Table and Column attributes to build queries and to fill these
    /// properties from result rows.
    /// </summary>
    [Table(Name = "GeoLoc")]
    public class GeoLocation
    {
        private long _geoLocID;
        private String _deviceID;
        private bool _deviceAuthStatus;
        private double _latitude;
        private double _longitude;
        private int _userID;
        private System.DateTime _locationDate;

        /// <summary>
        /// The database assigns this key on insert, so the -1 left by BlankGeoLocation is never
        /// written as a real key.
        /// </summary>
        [ColumnAttribute(IsPrimaryKey = true, Name = "GeoLocID", IsDbGenerated = true)]
        public long GeoLocID
        {
            get
            {
                return this._geoLocID;
            }
            set
            {
                if (this._geoLocID != value)
                {
                    this._geoLocID = value;
                }
            }
        }

        [ColumnAttribute(Name = "DeviceID")]
        public string DeviceID
        {
            get
            {
                return this._deviceID;
            }
            set
            {
                if ((this._deviceID != value))
                {
                    this._deviceID = value;
                }
            }
        }

        [ColumnAttribute(Name = "DeviceAuthStatus")]
        public bool DeviceAuthStatus
        {
            get
            {
                return this._deviceAuthStatus;
            }
            set
            {
                if ((this._deviceAuthStatus != value))
                {
                    this._deviceAuthStatus = value;
                }
            }
        }

        [ColumnAttribute(Name = "Latitude")]
        public double Latitude
        {
            get
            {
                return this._latitude;
            }
            set
            {
                if ((this._latitude != value))
                {
                    this._latitude = value;
                }
            }
        }

        [ColumnAttribute(Name = "Longitude")]
        public double Longitude
        {
            get
            {
                return this._longitude;
            }
            set
            {
                if ((this._longitude != value))
                {
                    this._longitude = value;
                }
            }
        }

        [ColumnAttribute(Name = "UserID")]
        public int UserID
        {
            get
            {
                return this._userID;
            }
            set
            {
                if ((this._userID != value))
                {
                    this._userID = value;
                }
            }
        }

        [ColumnAttribute(Name = "LocationDate")]
        public DateTime LocationDate
        {
            get
            {
                return this._locationDate;
            }
            set
            {
                if ((this._locationDate != value))
                {
                    this._locationDate = value;
                }
            }
        }

        public GeoLocation()
        {
            BlankGeoLocation();
        }

        /// <summary>
        /// The int ID widens to the long that getGeoLocationObject takes, so all int values are
        /// accepted.
        /// </summary>
        public GeoLocation(int GeoLocationID, Database db)
        {
            GeoLocation mobileGeoLocation = getGeoLocationObject(GeoLocationID, db);

            // getGeoLocationObject never returns null, so a key of -1 is the only way to recognise
            // "not found" here.
            if (mobileGeoLocation.GeoLocID > 0)
            {
                GeoLocID = mobileGeoLocation.GeoLocID;
                DeviceID = mobileGeoLocation.DeviceID;
                DeviceAuthStatus = mobileGeoLocation.DeviceAuthStatus;
                Latitude = mobileGeoLocation.Latitude;
                Longitude = mobileGeoLocation.Longitude;
                UserID = mobileGeoLocation.UserID;
                LocationDate = mobileGeoLocation.LocationDate;
            }
            else
            {
                BlankGeoLocation();
            }
        }

        /// <summary>
        /// These sentinels mark an empty location: -1 for both IDs, 0,0 for the position and
        /// DateTime.MinValue for the date.
        /// </summary>
        private void BlankGeoLocation()
        {
            GeoLocID = -1;
            DeviceID = "";
            DeviceAuthStatus = false;
            Latitude = 0;
            Longitude = 0;
            UserID = -1;
            LocationDate = DateTime.MinValue;
        }

        public override String ToString()
        {
            // Numbers use the current culture, so a culture whose decimal separator is a comma
            // makes the output contain more than one comma.
            return String.Format("{0},{1}", Latitude, Longitude);
        }

        /// <summary>
        /// Returns the stored row for a positive ID; in every other case it returns a new blank
        /// object and never null.
        /// </summary>
        public static GeoLocation getGeoLocationObject(long GeoLocationID, Database db)
        {
            if (GeoLocationID > 0)
            {
                IQueryable<GeoLocation> locList = null;
                // The table handle is fetched again and stored on the shared Database object
                // before each query.
                db.tGeoLocations = db.db.GetTable<GeoLocation>();
                locList = from loc in db.tGeoLocations where loc.GeoLocID == GeoLocationID select loc;

                // Count and First each send a query of their own; because GeoLocID is the primary
                // key, at most one row can match.
                if (locList != null && locList.Count<GeoLocation>() > 0)
                {
                    return locList.First<GeoLocation>();
                }
            }
            // Reached for IDs of zero or below without touching the database, and whenever no row
            // matches.
            return new GeoLocation();
        }
    }
}
