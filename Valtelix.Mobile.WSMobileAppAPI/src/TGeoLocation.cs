/*
 * Maps a GeoLoc row to an object for LINQ to SQL; the row holds one reported position of a device,
 * with its auth flag, user and time. Copy duplicates all seven columns from another TGeoLocation,
 * and Clear puts every one back to zero, empty, false or DateTime.MinValue.
 */
using System;
using System.Data.SqlClient;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// GeoLocation
    /// </summary>
    [Table(Name = "GeoLoc")]
    class TGeoLocation : TMobileAppObject
    {
        long _GeoLocID = 0;
        string _DeviceID;
        bool _DeviceAuthStatus = false;
        double _Latitude = 0;
        double _Longitude = 0;
        int _UserID = 0;
        /// <summary>
        /// DateTime.MinValue stands for a time not yet set, both on a new instance and after Clear.
        /// </summary>
        DateTime _LocationDate = DateTime.MinValue;

        /// <summary>
        /// The database assigns this key on insert, and LINQ to SQL copies it back after submit.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "GeoLocID", IsDbGenerated = true)]
        public long GeoLocID
        {
            get { return _GeoLocID; }
            set { _GeoLocID = value; }
        }

        [Column(Name = "DeviceID")]
        public string DeviceID
        {
            get { return _DeviceID; }
            set { _DeviceID = value; }
        }

        [Column(Name = "DeviceAuthStatus")]
        public bool DeviceAuthStatus
        {
            get { return _DeviceAuthStatus; }
            set { _DeviceAuthStatus = value; }
        }

        [Column(Name = "Latitude")]
        public double Latitude
        {
            get { return _Latitude; }
            set { _Latitude = value; }
        }

        [Column(Name = "Longitude")]
        public double Longitude
        {
            get { return _Longitude; }
            set { _Longitude = value; }
        }

        [Column(Name = "UserID")]
        public int UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }

        [Column(Name = "LocationDate")]
        public DateTime LocationDate
        {
            get { return _LocationDate; }
            set { _LocationDate = value; }
        }

        public TGeoLocation() { }

        public TGeoLocation(TMobileAppObject mo) : base(mo) { }

        public override void Copy(TMobileAppObject mo)
        {
            // Every line casts mo, so mo of any other type fails on this first line with
            // InvalidCastException before anything is changed.
            this.GeoLocID = ((TGeoLocation)mo).GeoLocID;
            this.DeviceID = ((TGeoLocation)mo).DeviceID;
            this.DeviceAuthStatus = ((TGeoLocation)mo).DeviceAuthStatus;
            this.Latitude = ((TGeoLocation)mo).Latitude;
            this.Longitude = ((TGeoLocation)mo).Longitude;
            this.UserID = ((TGeoLocation)mo).UserID;
            this.LocationDate = ((TGeoLocation)mo).LocationDate;
        }

        public override void Clear()
        {
            this.GeoLocID = 0;
            this.DeviceID = "";
            this.DeviceAuthStatus = false;
            // Latitude 0 and Longitude 0 is a real point, so a cleared object's coordinates alone
            // can't be told from a fix at that spot; LocationDate at MinValue is the clearer sign.
            this.Latitude = 0;
            this.Longitude = 0;
            this.UserID = 0;
            this.LocationDate = DateTime.MinValue;
        }
    }
}
