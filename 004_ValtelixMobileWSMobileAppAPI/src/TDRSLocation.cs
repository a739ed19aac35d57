/*
 * Maps each row of table tblDRSLocation to a LINQ to SQL entity, one property per column, for one
 * location line of a daily report. DRS.Load reads these rows by matching DRSFK to the report's
 * DRSPK. Copy makes one instance take every mapped value from another, and Clear puts all fields
 * back to empty defaults.
 */
using System;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    [Table(Name = "tblDRSLocation")]
    class TDRSLocation : TMobileAppObject
    {
        /// <summary>
        /// The database makes this key on insert, and LINQ to SQL writes it back into the property
        /// after SubmitChanges.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "DRSLocationPK", IsDbGenerated = true)] public int DRSLocationPK { get; set; }
        [Column(Name = "DRSLocationGUID")]public Guid DRSLocationGUID { get; set; }
        [Column(Name = "TSequence")]public int TSequence { get; set; }
        /// <summary>
        /// Holds the parent report's DRSPK, and DRS.Load uses it to gather a report's locations.
        /// </summary>
        [Column(Name = "DRSFK")] public int DRSFK { get; set; }
        [Column(Name = "Location")] public string Location { get; set; }
        [Column(Name = "Junction")] public string Junction { get; set; }
        [Column(Name = "RoadNumber")]public string RoadNumber { get; set; }
        [Column(Name = "Town")]public string Town { get; set; }
        [Column(Name = "AdditionalInformation")]public string AdditionalInformation { get; set; }
        [Column(Name = "LongitudeCoordinate")]public string LongitudeCoordinate { get; set; }
        [Column(Name = "LatitudeCoordinate")]public string LatitudeCoordinate { get; set; }
        /// <summary>
        /// Nullable, so no surface dressing type is stored as null rather than 0, which is the
        /// value Clear gives it.
        /// </summary>
        [Column(Name = "SurfaceDressingTypeFK")]public int? SurfaceDressingTypeFK { get; set; }
        [Column(Name = "IsNewSurface")]public bool IsNewSurface { get; set; }
        [Column(Name = "IsComplete")]public bool IsComplete { get; set; }
        [Column(Name = "ChippingSize")]public decimal ChippingSize { get; set; }
        [Column(Name = "DateModified")]public DateTime DateModified { get; set; }

        public TDRSLocation() : base() {}
        public TDRSLocation(TMobileAppObject mo) : base(mo) {}

        /// <summary>
        /// Copies the primary key and DRSFK as well, so the target ends up naming the same row and
        /// parent. The cast throws InvalidCastException if mo is another row type.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            DRSLocationPK = ((TDRSLocation)mo).DRSLocationPK;
            DRSLocationGUID = ((TDRSLocation)mo).DRSLocationGUID;
            TSequence = ((TDRSLocation)mo).TSequence;
            DRSFK = ((TDRSLocation)mo).DRSFK;
            Location = ((TDRSLocation)mo).Location;
            Junction = ((TDRSLocation)mo).Junction;
            RoadNumber = ((TDRSLocation)mo).RoadNumber;
            Town = ((TDRSLocation)mo).Town;
            AdditionalInformation = ((TDRSLocation)mo).AdditionalInformation;
            LongitudeCoordinate = ((TDRSLocation)mo).LongitudeCoordinate;
            LatitudeCoordinate = ((TDRSLocation)mo).LatitudeCoordinate;
            SurfaceDressingTypeFK = ((TDRSLocation)mo).SurfaceDressingTypeFK;
            IsNewSurface = ((TDRSLocation)mo).IsNewSurface;
            ChippingSize = ((TDRSLocation)mo).ChippingSize;
            IsComplete = ((TDRSLocation)mo).IsComplete;
            DateModified = ((TDRSLocation)mo).DateModified;
        }
        /// <summary>
        /// Strings become "" and not null, the GUID becomes Guid.Empty and DateModified becomes
        /// DateTime.MinValue.
        /// </summary>
        public override void Clear()
        {
            DRSLocationPK = 0;
            DRSLocationGUID = Guid.Empty;
            TSequence = 0;
            DRSFK = 0;
            Location = "";
            Junction = "";
            RoadNumber = "";
            Town = "";
            AdditionalInformation = "";
            LongitudeCoordinate = "";
            LatitudeCoordinate = "";
            SurfaceDressingTypeFK = null;
            IsNewSurface = false;
            IsComplete = false;
            ChippingSize = 0.0M;
            DateModified = DateTime.MinValue;
        }
    }
}
