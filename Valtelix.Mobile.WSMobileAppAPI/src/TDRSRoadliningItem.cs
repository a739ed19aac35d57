/*
 * Maps one row of the tblDRSRoadliningItem table through LINQ to SQL column attributes, keeping
 * each column as a plain property on a TMobileAppObject subclass. Copy and Clear let callers
 * overwrite or reset every mapped column on an existing instance.
 */
using System;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    [Table(Name = "tblDRSRoadliningItem")]
    internal class TDRSRoadliningItem : TMobileAppObject
    {
        /// <summary>
        /// The key is marked database generated, so LINQ to SQL ignores any value set here on
        /// insert and reads the real key back after the insert is submitted.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "DRSRoadliningItemPK", IsDbGenerated = true)]
        public int DRSRoadliningItemPK { get; set; }

        [Column(Name = "DRSRoadliningItemGUID")]
        public Guid DRSRoadliningItemGUID { get; set; }

        [Column(Name = "TSequence")]
        public int TSequence { get; set; }

        [Column(Name = "DRSLocationFK")]
        public int DRSLocationFK { get; set; }

        /// <summary>
        /// This is the only nullable foreign key, so Clear resets it to null, while DRSLocationFK
        /// goes to 0.
        /// </summary>
        [Column(Name = "RoadliningItemFK")]
        public int? RoadliningItemFK { get; set; }

        [Column(Name = "RoadliningItemDescription")]
        public string RoadliningItemDescription { get; set; }

        [Column(Name = "Quantity")]
        public decimal Quantity { get; set; }

        [Column(Name = "DateModified")]
        public DateTime DateModified { get; set; }


        public TDRSRoadliningItem()
        {
        }
        public TDRSRoadliningItem(TMobileAppObject mo) : base(mo) { }
        /// <summary>
        /// Each line casts mo to TDRSRoadliningItem, so any other TMobileAppObject throws
        /// InvalidCastException at the first assignment. Every mapped column is overwritten,
        /// including the primary key.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            DRSRoadliningItemPK = ((TDRSRoadliningItem)mo).DRSRoadliningItemPK;
            DRSRoadliningItemGUID = ((TDRSRoadliningItem)mo).DRSRoadliningItemGUID;
            this.TSequence = ((TDRSRoadliningItem)mo).TSequence;
            DRSLocationFK = ((TDRSRoadliningItem)mo).DRSLocationFK;
            RoadliningItemFK = ((TDRSRoadliningItem)mo).RoadliningItemFK;
            RoadliningItemDescription = ((TDRSRoadliningItem)mo).RoadliningItemDescription;
            Quantity = ((TDRSRoadliningItem)mo).Quantity;
            DateModified = ((TDRSRoadliningItem)mo).DateModified;
        }
        /// <summary>
        /// The description becomes an empty string, not null. DateModified becomes
        /// DateTime.MinValue.
        /// </summary>
        public override void Clear()
        {
            DRSRoadliningItemPK = 0;
            DRSRoadliningItemGUID = Guid.Empty;
            this.TSequence = 0;
            DRSLocationFK = 0;
            RoadliningItemFK = null;
            RoadliningItemDescription = "";
            Quantity = 0;
            DateModified = DateTime.MinValue;
        }
    }
}
