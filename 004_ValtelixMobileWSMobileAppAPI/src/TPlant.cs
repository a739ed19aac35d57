/*
 * Maps the tblPlant table for LINQ to SQL. The key and TStamp are filled by the database, and each
 * other property is one column. Plant keeps one of these as its row, inserts a new one on first
 * save and, on later saves, copies its values onto the tracked row with Copy. Clear sets every
 * property back to its empty value.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    [Table(Name = "tblPlant")]
    class TPlant : TMobileAppObject
    {
        /// <summary>
        /// Stays 0 on a new object until the insert is submitted, then holds the generated key.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "PlantPK", IsDbGenerated = true)]
        public int PlantPK { get; set; }

        [Column(Name = "PlantName")]
        public string PlantName { get; set; }

        [Column(Name = "PlantDescription")]
        public string PlantDescription { get; set; }

        [Column(Name = "IsUsageRequired")]
        public bool IsUsageRequired { get; set; }

        [Column(Name = "IsArchived")]
        public bool IsArchived { get; set; }

        [Column(Name = "SequenceNumber")]
        public Int64 SequenceNumber { get; set; }

        [Column(Name = "DateModified")]
        public DateTime DateModified { get; set; }

        /// <summary>
        /// Generated by the database and never set by Copy.
        /// </summary>
        [Column(Name = "TStamp", IsDbGenerated = true)]
        public byte[] TStamp { get; set; }

        public TPlant() { }

        public TPlant(TMobileAppObject mo)
            : base(mo)
        {
        }


        /// <summary>
        /// The argument must be a TPlant, or each cast throws. All columns but TStamp are
        /// overwritten, the key included.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            this.PlantPK = ((TPlant)mo).PlantPK;
            this.PlantName = ((TPlant)mo).PlantName;
            this.PlantDescription = ((TPlant)mo).PlantDescription;
            this.IsUsageRequired = ((TPlant)mo).IsUsageRequired;
            this.IsArchived = ((TPlant)mo).IsArchived;
            this.SequenceNumber = ((TPlant)mo).SequenceNumber;
            this.DateModified = ((TPlant)mo).DateModified;
        }

        /// <summary>
        /// Resets TStamp as well, which Copy does not touch.
        /// </summary>
        public override void Clear()
        {
            this.PlantPK = 0;
            this.PlantName = "";
            this.PlantDescription = "";
            this.IsUsageRequired = false;
            this.IsArchived = false;
            this.SequenceNumber = 0;
            this.DateModified = DateTime.MinValue;
            this.TStamp = null;
        }
    }
}
