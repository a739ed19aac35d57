/*
 * Maps one row of tblMaterialStockLocation for LINQ to SQL, with each property bound to the column
 * of the same name. The database generates both the primary key and TStamp. Each setter assigns
 * only when the value differs and raises no change notification. Copy moves every field except
 * TStamp from another row instance, and Clear resets all fields, including TStamp, to their
 * defaults.
 */
using System.Data.Linq.Mapping;
namespace Valtelix.Mobile.WSMobileAppAPI
{
    [Table(Name = "tblMaterialStockLocation")]
    internal class TMaterialStockLocation : TMobileAppObject
    {

        private int _MaterialStockLocationPK;

        private int _MaterialFK;

        private int _StockLocationFK;

        private bool _IsArchived;

        private long _SequenceNumber;

        private System.DateTime _DateModified;

        private byte[] _TStamp;

        public TMaterialStockLocation()
        {
        }
        public TMaterialStockLocation(TMobileAppObject mo) : base(mo) { }
        /// <summary>
        /// Generated by the database on insert. It is 0 before that, and the wrapper treats a key
        /// of 0 or less as unsaved.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "MaterialStockLocationPK", IsDbGenerated = true)]
        public int MaterialStockLocationPK
        {
            get
            {
                return this._MaterialStockLocationPK;
            }
            set
            {
                if ((this._MaterialStockLocationPK != value))
                {
                    this._MaterialStockLocationPK = value;
                }
            }
        }

        [Column(Name = "MaterialFK")]
        public int MaterialFK
        {
            get
            {
                return this._MaterialFK;
            }
            set
            {
                if ((this._MaterialFK != value))
                {
                    this._MaterialFK = value;
                }
            }
        }

        /// <summary>
        /// Holds 0 when no stock location is linked, since that is what the wrapper writes in that
        /// case.
        /// </summary>
        [Column(Name = "StockLocationFK")]
        public int StockLocationFK
        {
            get
            {
                return this._StockLocationFK;
            }
            set
            {
                if ((this._StockLocationFK != value))
                {
                    this._StockLocationFK = value;
                }
            }
        }

        [Column(Name = "IsArchived")]
        public bool IsArchived
        {
            get
            {
                return this._IsArchived;
            }
            set
            {
                if ((this._IsArchived != value))
                {
                    this._IsArchived = value;
                }
            }
        }

        [Column(Name = "SequenceNumber")]
        public long SequenceNumber
        {
            get
            {
                return this._SequenceNumber;
            }
            set
            {
                if ((this._SequenceNumber != value))
                {
                    this._SequenceNumber = value;
                }
            }
        }

        [Column(Name = "DateModified")]
        public System.DateTime DateModified
        {
            get
            {
                return this._DateModified;
            }
            set
            {
                if ((this._DateModified != value))
                {
                    this._DateModified = value;
                }
            }
        }

        /// <summary>
        /// Generated by the database and read back after submit. The wrapper exposes it only
        /// through a getter.
        /// </summary>
        [Column(Name = "TStamp", IsDbGenerated = true)]
        public byte[] TStamp
        {
            get
            {
                return this._TStamp;
            }
            set
            {
                // Arrays are compared by reference here, so a new array with the same bytes is
                // still assigned.
                if ((this._TStamp != value))
                {
                    this._TStamp = value;
                }
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException if mo is a different row type. TStamp is left out,
        /// so the target keeps its own database-generated stamp.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            this._MaterialStockLocationPK = ((TMaterialStockLocation)mo).MaterialStockLocationPK;
            this._MaterialFK = ((TMaterialStockLocation)mo).MaterialFK;
            this._StockLocationFK = ((TMaterialStockLocation)mo).StockLocationFK;
            this._IsArchived = ((TMaterialStockLocation)mo).IsArchived;
            this._SequenceNumber = ((TMaterialStockLocation)mo).SequenceNumber;
            this._DateModified = ((TMaterialStockLocation)mo).DateModified;
        }
        /// <summary>
        /// Unlike Copy, this also resets TStamp, setting it to null.
        /// </summary>
        public override void Clear()
        {
            this._MaterialStockLocationPK = 0;
            this._MaterialFK = 0;
            this._StockLocationFK = 0;
            this._IsArchived = false;
            this._SequenceNumber = 0;
            this._DateModified = global::System.DateTime.MinValue;
            this._TStamp = null;
        }
    }
}
