/*
 * Maps one row of tblStockTake for LINQ to SQL. A stock take is identified by a database-generated
 * key and also by a GUID plus TSequence pair. It holds a date, integer foreign keys for stock
 * location, vehicle, description and user, a free-text Reference, a modification date and an
 * archive flag. Each setter assigns only when the value differs. Copy takes all eleven fields from
 * another instance, and Clear resets them, leaving Reference as an empty string rather than null.
 */
using System.Data.Linq.Mapping;
namespace Valtelix.Mobile.WSMobileAppAPI
{
    [Table(Name = "tblStockTake")]
    internal class TStockTake : TMobileAppObject
    {

        private int _StockTakePK;

        private System.Guid _StockTakeGUID;

        private int _TSequence;

        private System.DateTime _StockTakeDate;

        private int _StockLocationFK;

        private int _VehicleFK;

        private int _StockTakeDescriptionFK;

        private int _UserFK;

        private string _Reference;

        private System.DateTime _DateModified;

        private bool _IsArchived;

        public TStockTake()
        {
        }
        public TStockTake(TMobileAppObject mo) : base(mo) { }
        /// <summary>
        /// Generated by the database on insert. It is 0 until then and after Clear.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "StockTakePK", IsDbGenerated = true)]
        public int StockTakePK
        {
            get
            {
                return this._StockTakePK;
            }
            set
            {
                if ((this._StockTakePK != value))
                {
                    this._StockTakePK = value;
                }
            }
        }

        /// <summary>
        /// Paired with TSequence, in the same way the line table pairs StockTakeLineGUID with its
        /// TSequence. Clear sets it to Guid.Empty.
        /// </summary>
        [Column(Name = "StockTakeGUID")]
        public System.Guid StockTakeGUID
        {
            get
            {
                return this._StockTakeGUID;
            }
            set
            {
                if ((this._StockTakeGUID != value))
                {
                    this._StockTakeGUID = value;
                }
            }
        }

        /// <summary>
        /// Second half of the GUID identity. Clear resets it to 0.
        /// </summary>
        [Column(Name = "TSequence")]
        public int TSequence
        {
            get
            {
                return this._TSequence;
            }
            set
            {
                if ((this._TSequence != value))
                {
                    this._TSequence = value;
                }
            }
        }

        /// <summary>
        /// The date of the stock take, kept separate from DateModified. Clear resets it to
        /// DateTime.MinValue.
        /// </summary>
        [Column(Name = "StockTakeDate")]
        public System.DateTime StockTakeDate
        {
            get
            {
                return this._StockTakeDate;
            }
            set
            {
                if ((this._StockTakeDate != value))
                {
                    this._StockTakeDate = value;
                }
            }
        }

        /// <summary>
        /// Plain integer key. Clear resets it to 0, as it does the vehicle, description and user
        /// keys below.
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

        [Column(Name = "VehicleFK")]
        public int VehicleFK
        {
            get
            {
                return this._VehicleFK;
            }
            set
            {
                if ((this._VehicleFK != value))
                {
                    this._VehicleFK = value;
                }
            }
        }

        [Column(Name = "StockTakeDescriptionFK")]
        public int StockTakeDescriptionFK
        {
            get
            {
                return this._StockTakeDescriptionFK;
            }
            set
            {
                if ((this._StockTakeDescriptionFK != value))
                {
                    this._StockTakeDescriptionFK = value;
                }
            }
        }

        [Column(Name = "UserFK")]
        public int UserFK
        {
            get
            {
                return this._UserFK;
            }
            set
            {
                if ((this._UserFK != value))
                {
                    this._UserFK = value;
                }
            }
        }

        [Column(Name = "Reference")]
        public string Reference
        {
            get
            {
                return this._Reference;
            }
            set
            {
                // String inequality compares text, so assigning an equal string with different
                // identity does not reassign the field.
                if ((this._Reference != value))
                {
                    this._Reference = value;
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
                // DateTime inequality compares ticks only, so a value that differs just in Kind is
                // not stored.
                if ((this._DateModified != value))
                {
                    this._DateModified = value;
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

        /// <summary>
        /// Copies all eleven fields, including the primary key. The cast throws if mo is a
        /// different row type.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            this._StockTakePK = ((TStockTake)mo).StockTakePK;
            this._StockTakeGUID = ((TStockTake)mo).StockTakeGUID;
            this._TSequence = ((TStockTake)mo).TSequence;
            this._StockTakeDate = ((TStockTake)mo).StockTakeDate;
            this._StockLocationFK = ((TStockTake)mo).StockLocationFK;
            this._VehicleFK = ((TStockTake)mo).VehicleFK;
            this._StockTakeDescriptionFK = ((TStockTake)mo).StockTakeDescriptionFK;
            this._UserFK = ((TStockTake)mo).UserFK;
            this._Reference = ((TStockTake)mo).Reference;
            this._DateModified = ((TStockTake)mo).DateModified;
            this._IsArchived = ((TStockTake)mo).IsArchived;
        }
        /// <summary>
        /// Reference becomes an empty string, while the GUID and both dates use Guid.Empty and
        /// DateTime.MinValue.
        /// </summary>
        public override void Clear()
        {
            this._StockTakePK = 0;
            this._StockTakeGUID = global::System.Guid.Empty;
            this._TSequence = 0;
            this._StockTakeDate = global::System.DateTime.MinValue;
            this._StockLocationFK = 0;
            this._VehicleFK = 0;
            this._StockTakeDescriptionFK = 0;
            this._UserFK = 0;
            this._Reference = "";
            this._DateModified = global::System.DateTime.MinValue;
            this._IsArchived = false;
        }
    }
}
