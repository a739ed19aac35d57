/*
 * Maps the tblMaterialStockLocation table for LINQ to SQL, one property per column, with the
 * primary key and TStamp marked as generated by the database. Copy moves every column except
 * TStamp from another row of the same type, and Clear resets each field to its default.
 */
using System;
using System.Data.Linq.Mapping;
using System.Data.Linq;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    [Table(Name = "tblMaterialStockLocation")]
    internal class TMaterialStockLocation : TMobileAppObject
    {
        private int _MaterialStockLocationPK;
        /// <summary>
        /// Generated by the database, so an inserted row has its key only after SubmitChanges;
        /// MaterialStockLocation treats 0 as not yet stored.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "MaterialStockLocationPK", IsDbGenerated = true)]
        public int MaterialStockLocationPK { get => _MaterialStockLocationPK; set => _MaterialStockLocationPK = value; }

        private int _MaterialFK;
        [Column(Name = "MaterialFK")]
        public int MaterialFK { get => _MaterialFK; set => _MaterialFK = value; }

        private int _StockLocationFK;
        /// <summary>
        /// A plain int, so no stock location is stored as 0 rather than null.
        /// </summary>
        [Column(Name = "StockLocationFK")]
        public int StockLocationFK { get => _StockLocationFK; set => _StockLocationFK = value; }

        private bool _IsArchived;
        [Column(Name = "IsArchived")]
        public bool IsArchived { get => _IsArchived; set => _IsArchived = value; }

        private long _SequenceNumber;
        [Column(Name = "SequenceNumber")]
        public long SequenceNumber { get => _SequenceNumber; set => _SequenceNumber = value; }

        private DateTime _DateModified;
        [Column(Name = "DateModified")]
        public DateTime DateModified { get => _DateModified; set => _DateModified = value; }

        private byte[] _TStamp;
        [Column(Name = "TStamp", IsDbGenerated = true)]
        public byte[] TStamp { get => _TStamp; set => _TStamp = value; }

        public TMaterialStockLocation()
        {
        }

        public TMaterialStockLocation(TMobileAppObject mo) : base(mo)
        {
        }

        /// <summary>
        /// Casts mo to TMaterialStockLocation for each field, so any other row type throws
        /// InvalidCastException. TStamp is not copied, so the target keeps its own
        /// database-generated value.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            this.MaterialStockLocationPK = ((TMaterialStockLocation)mo).MaterialStockLocationPK;
            this.MaterialFK = ((TMaterialStockLocation)mo).MaterialFK;
            this.StockLocationFK = ((TMaterialStockLocation)mo).StockLocationFK;
            this.IsArchived = ((TMaterialStockLocation)mo).IsArchived;
            this.SequenceNumber = ((TMaterialStockLocation)mo).SequenceNumber;
            this.DateModified = ((TMaterialStockLocation)mo).DateModified;
        }

        public override void Clear()
        {
            this.MaterialStockLocationPK = 0;
            this.MaterialFK = 0;
            this.StockLocationFK = 0;
            this.IsArchived = false;
            this.SequenceNumber = 0;
            // DateTime.MinValue marks a cleared date.
            this.DateModified = DateTime.MinValue;
            this.TStamp = null;
        }
    }
}
