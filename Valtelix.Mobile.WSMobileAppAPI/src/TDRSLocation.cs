/*
 * Maps one row of the tblDRSLocation table to a LINQ to SQL entity, with one mapped property per
 * column and a private field behind each. Copy transfers every column from another instance of
 * this type, and Clear puts every column back to an empty value; both override TMobileAppObject
 * members. Coordinates are kept as text, and the surface dressing type is the only nullable key.
 */
using System;
using System.Linq.Expressions;
using System.Security.Cryptography;

using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// LINQ to SQL maps the class through the Table and Column attributes, so each Name must match
    /// the database name exactly. With no access modifier, the class is internal to the assembly.
    /// </summary>
    [Table(Name = "tblDRSLocation")]
    class TDRSLocation : TMobileAppObject
    {
        /// <summary>
        /// The fields hold values exactly as they are read from or written to the columns; no
        /// property validates or converts them.
        /// </summary>
        private int _DRSLocationPK;
        private System.Guid _DRSLocationGUID;
        private int _TSequence;
        private int _DRSFK;
        private string _Location;
        private string _Junction;
        private string _RoadNumber;
        private string _Town;
        private string _AdditionalInformation;
        private string _LongitudeCoordinate;
        private string _LatitudeCoordinate;
        /// <summary>
        /// Unlike the other keys this one is nullable, so a location can have no surface dressing
        /// type; Clear sets it to null rather than 0.
        /// </summary>
        private int? _SurfaceDressingTypeFK;
        private bool _IsNewSurface;
        private bool _IsComplete;
        private decimal _ChippingSize;
        private DateTime _DateModified;

        /// <summary>
        /// Generated by the database on insert, so a value set here before the insert is not
        /// written to the row; the new key is filled in after submission.
        /// </summary>
        [Column(Name = "DRSLocationPK", IsPrimaryKey = true, IsDbGenerated = true)]
        public int DRSLocationPK
        {
            get
            {
                return _DRSLocationPK;
            }
            set
            {
                _DRSLocationPK = value;
            }
        }

        [Column(Name = "DRSLocationGUID")]
        public Guid DRSLocationGUID
        {
            get
            {
                return _DRSLocationGUID;
            }
            set
            {
                _DRSLocationGUID = value;
            }
        }

        [Column(Name = "TSequence")]
        public int TSequence
        {
            get
            {
                return _TSequence;
            }
            set
            {
                _TSequence = value;
            }
        }

        /// <summary>
        /// Key of the owning DRS row; Clear sets it to 0.
        /// </summary>
        [Column(Name = "DRSFK")]
        public int DRSFK
        {
            get
            {
                return _DRSFK;
            }
            set
            {
                _DRSFK = value;
            }
        }

        /// <summary>
        /// The text columns are free strings with no length or format check here; Clear sets each
        /// one to the empty string, not null.
        /// </summary>
        [Column(Name = "Location")]
        public string Location
        {
            get
            {
                return _Location;
            }
            set
            {
                _Location = value;
            }
        }

        [Column (Name = "Junction")]
        public string Junction
        {
            get
            {
                return _Junction;
            }
            set
            {
                _Junction = value;
            }
        }

        [Column(Name = "RoadNumber")]
        public string RoadNumber
        {
            get
            {
                return _RoadNumber;
            }
            set
            {
                _RoadNumber = value;
            }
        }
    
        [Column(Name = "Town")]
        public string Town
        {
            get
            {
                return _Town;
            }
            set
            {
                _Town = value;
            }
        }

        [Column(Name = "AdditionalInformation")]
        public string AdditionalInformation
        {
            get
            {
                return _AdditionalInformation;
            }
            set
            {
                _AdditionalInformation = value;
            }
        }

        /// <summary>
        /// Longitude and latitude are stored as strings, so any numeric parsing or range check is
        /// left to the code that reads them.
        /// </summary>
        [Column(Name = "LongitudeCoordinate")]
        public string LongitudeCoordinate
        {
            get
            {
                return _LongitudeCoordinate;
            }
            set
            {
                _LongitudeCoordinate = value;
            }
        }

        [Column(Name = "LatitudeCoordinate")]
        public string LatitudeCoordinate
        {
            get
            {
                return _LatitudeCoordinate;
            }
            set
            {
                _LatitudeCoordinate = value;
            }
        }

        [Column (Name = "SurfaceDressingTypeFK")]
        public int? SurfaceDressingTypeFK
        {
            get
            {
                return _SurfaceDressingTypeFK;
            }
            set
            {
                _SurfaceDressingTypeFK = value;
            }
        }

        /// <summary>
        /// The two flags are plain bools, false after Clear.
        /// </summary>
        [Column(Name = "IsNewSurface")]
        public bool IsNewSurface
        {
            get
            {
                return _IsNewSurface;
            }
            set
            {
                _IsNewSurface = value;
            }
        }

        [Column(Name = "IsComplete")]
        public bool IsComplete
        {
            get
            {
                return _IsComplete;
            }
            set
            {
                _IsComplete = value;
            }
        }

        /// <summary>
        /// A decimal, so values keep their exact decimal digits; Clear sets it to 0.
        /// </summary>
        [Column(Name = "ChippingSize")]
        public decimal ChippingSize
        {
            get
            {
                return _ChippingSize;
            }
            set
            {
                _ChippingSize = value;
            }
        }


        [Column (Name = "DateModified")]
        public DateTime DateModified
        {
            get
            {
                return _DateModified;
            }
            set
            {
                _DateModified = value;
            }
        }

        /// <summary>
        /// LINQ to SQL needs a parameterless constructor to create instances when it materialises
        /// query results.
        /// </summary>
        public TDRSLocation () { }

        /// <summary>
        /// Builds a row from another mobile-app object through the base constructor.
        /// </summary>
        public TDRSLocation (TMobileAppObject mo)
            : base (mo)
        {
        }

        /// <summary>
        /// Each line casts mo, so any other row type throws InvalidCastException on the first line
        /// before any field changes. Every column is copied, including the key and DateModified, so
        /// the target ends up matching the source, and a caller that wants a different key or time
        /// must set it afterwards.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            this.DRSLocationPK = ((TDRSLocation)mo).DRSLocationPK;
            this.DRSLocationGUID = ((TDRSLocation)mo).DRSLocationGUID;
            this.TSequence = ((TDRSLocation)mo).TSequence;
            this.DRSFK = ((TDRSLocation)mo).DRSFK;
            this.Location = ((TDRSLocation)mo).Location;
            this.Junction = ((TDRSLocation)mo).Junction;
            this.RoadNumber = ((TDRSLocation)mo).RoadNumber;
            this.Town = ((TDRSLocation)mo).Town;
            this.AdditionalInformation = ((TDRSLocation)mo).AdditionalInformation;
            this.LongitudeCoordinate = ((TDRSLocation)mo).LongitudeCoordinate;
            this.LatitudeCoordinate = ((TDRSLocation)mo).LatitudeCoordinate;
            this.SurfaceDressingTypeFK = ((TDRSLocation)mo).SurfaceDressingTypeFK;
            this.IsNewSurface = ((TDRSLocation)mo).IsNewSurface;
            this.ChippingSize = ((TDRSLocation)mo).ChippingSize;
            this.IsComplete = ((TDRSLocation)mo).IsComplete;
            this.DateModified = ((TDRSLocation)mo).DateModified;
        }

        /// <summary>
        /// Resets keys and the sequence to 0, the GUID to Guid.Empty, text to empty strings, flags
        /// to false and the date to DateTime.MinValue.
        /// </summary>
        public override void Clear()
        {
            this.DRSLocationPK = 0;
            this.DRSLocationGUID = System.Guid.Empty;
            this.TSequence = 0;
            this.DRSFK = 0;
            this.Location = "";
            this.Junction = "";
            this.RoadNumber = "";
            this.Town = "";
            this.AdditionalInformation = "";
            this.LongitudeCoordinate = "";
            this.LatitudeCoordinate = "";
            // Set to null rather than 0, because this column is the nullable one.
            this.SurfaceDressingTypeFK = null;
            this.IsNewSurface = false;
            this.IsComplete = false;
            this.ChippingSize = 0;
            this.DateModified = DateTime.MinValue;
        }

    }

}
