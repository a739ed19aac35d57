/*
 * Maps one row of tblStockTakeLine for LINQ to SQL. A line carries a database-generated key, a
 * GUID plus TSequence identity, integer keys for its stock take and material, a decimal quantity
 * and a modification date. Each setter assigns only when the value differs. Copy takes all seven
 * fields from another instance, and Clear resets them to zero, Guid.Empty or DateTime.MinValue.
 */
using System.Data.Linq.Mapping;
namespace Valtelix.Mobile.WSMobileAppAPI
{
    [Table(Name = "tblStockTakeLine")]
    internal class TStockTakeLine : TMobileAppObject
    {

        private int _StockTakeLinePK;

        private System.Guid _StockTakeLineGUID;

        private int _TSequence;

        private int _StockTakeFK;

        private int _MaterialFK;

        private decimal _Quantity;

        private System.DateTime _DateModified;

        public TStockTakeLine()
        {
        }
        public TStockTakeLine(TMobileAppObject mo) : base(mo) { }
        /// <summary>
        /// Generated by the database on insert. The wrapper copies only this value back from the
        /// inserted row.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "StockTakeLinePK", IsDbGenerated = true)]
        public int StockTakeLinePK
        {
            get
            {
                return this._StockTakeLinePK;
            }
            set
            {
                if ((this._StockTakeLinePK != value))
                {
                    this._StockTakeLinePK = value;
                }
            }
        }

        /// <summary>
        /// Used together with TSequence by the wrapper's lookup by GUID and sequence.
        /// </summary>
        [Column(Name = "StockTakeLineGUID")]
        public System.Guid StockTakeLineGUID
        {
            get
            {
                return this._StockTakeLineGUID;
            }
            set
            {
                if ((this._StockTakeLineGUID != value))
                {
                    this._StockTakeLineGUID = value;
                }
            }
        }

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
        /// The wrapper sets this value only through its internal StockTakeFK property.
        /// </summary>
        [Column(Name = "StockTakeFK")]
        public int StockTakeFK
        {
            get
            {
                return this._StockTakeFK;
            }
            set
            {
                if ((this._StockTakeFK != value))
                {
                    this._StockTakeFK = value;
                }
            }
        }

        /// <summary>
        /// The wrapper writes -1 when no saved material is linked. Clear writes 0, and the wrapper
        /// treats both values as no material.
        /// </summary>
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

        [Column(Name = "Quantity")]
        public decimal Quantity
        {
            get
            {
                return this._Quantity;
            }
            set
            {
                // Decimal equality ignores trailing zeros, so assigning 1.00 when 1.0 is stored is
                // skipped and the old scale stays.
                if ((this._Quantity != value))
                {
                    this._Quantity = value;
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
        /// Copies all seven fields, including the primary key. The cast throws if mo is a different
        /// row type.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            this._StockTakeLinePK = ((TStockTakeLine)mo).StockTakeLinePK;
            this._StockTakeLineGUID = ((TStockTakeLine)mo).StockTakeLineGUID;
            this._TSequence = ((TStockTakeLine)mo).TSequence;
            this._StockTakeFK = ((TStockTakeLine)mo).StockTakeFK;
            this._MaterialFK = ((TStockTakeLine)mo).MaterialFK;
            this._Quantity = ((TStockTakeLine)mo).Quantity;
            this._DateModified = ((TStockTakeLine)mo).DateModified;
        }
        /// <summary>
        /// Resets all seven fields, with the GUID set to Guid.Empty and DateModified set to
        /// DateTime.MinValue.
        /// </summary>
        public override void Clear()
        {
            this._StockTakeLinePK = 0;
            this._StockTakeLineGUID = global::System.Guid.Empty;
            this._TSequence = 0;
            this._StockTakeFK = 0;
            this._MaterialFK = 0;
            this._Quantity = 0;
            this._DateModified = global::System.DateTime.MinValue;
        }
    }
}
