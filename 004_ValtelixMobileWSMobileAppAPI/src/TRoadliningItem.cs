/*
 * Maps rows of tblRoadliningItem to LINQ to SQL entities for the mobile app API. Copy moves every
 * mapped column except TStamp from another entity, and Clear resets the fields to defaults.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    [Table(Name = "tblRoadliningItem")]
    internal class TRoadliningItem : TMobileAppObject
    {
        /// <summary>
        /// Generated by the database, so a new entity gets its key only on insert.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "RoadliningItemPK", IsDbGenerated = true)]
        public int RoadliningItemPK { get; set; }

        [Column(Name = "RoadliningItemName")]
        public string RoadliningItemName { get; set; }

        [Column(Name = "BonusRate")]
        public decimal BonusRate { get; set; }

        [Column(Name = "RoadliningItemCategoryFK")]
        public int RoadliningItemCategoryFK { get; set; }

        [Column(Name = "RoadliningItemColourFK")]
        public int RoadliningItemColourFK { get; set; }

        [Column(Name = "RoadliningItemTypeFK")]
        public int RoadliningItemTypeFK { get; set; }

        [Column(Name = "AreaM2")]
        public decimal AreaM2 { get; set; }

        [Column(Name = "IsArchived")]
        public bool IsArchived { get; set; }

        [Column(Name = "SequenceNumber")]
        public long SequenceNumber { get; set; }

        [Column(Name = "DateModified")]
        public DateTime DateModified { get; set; }

        /// <summary>
        /// Database-generated and left out of Copy, so copying never overwrites the stamp.
        /// </summary>
        [Column(Name = "TStamp", IsDbGenerated = true)]
        public byte[] TStamp { get; set; }

        public TRoadliningItem() { }

        public TRoadliningItem(TMobileAppObject mo) : base(mo) { }

        /// <summary>
        /// The argument is cast to TRoadliningItem on every line, so any other entity type throws
        /// InvalidCastException. The primary key is copied as well.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            RoadliningItemPK = ((TRoadliningItem)mo).RoadliningItemPK;
            RoadliningItemName = ((TRoadliningItem)mo).RoadliningItemName;
            BonusRate = ((TRoadliningItem)mo).BonusRate;
            RoadliningItemCategoryFK = ((TRoadliningItem)mo).RoadliningItemCategoryFK;
            RoadliningItemColourFK = ((TRoadliningItem)mo).RoadliningItemColourFK;
            RoadliningItemTypeFK = ((TRoadliningItem)mo).RoadliningItemTypeFK;
            AreaM2 = ((TRoadliningItem)mo).AreaM2;
            IsArchived = ((TRoadliningItem)mo).IsArchived;
            SequenceNumber = ((TRoadliningItem)mo).SequenceNumber;
            DateModified = ((TRoadliningItem)mo).DateModified;
        }

        /// <summary>
        /// RoadliningItemName becomes an empty string rather than null, and DateModified becomes
        /// DateTime.MinValue.
        /// </summary>
        public override void Clear()
        {
            RoadliningItemPK = 0;
            RoadliningItemName = "";
            BonusRate = 0;
            RoadliningItemCategoryFK = 0;
            RoadliningItemColourFK = 0;
            RoadliningItemTypeFK = 0;
            AreaM2 = 0;
            IsArchived = false;
            SequenceNumber = 0;
            DateModified = DateTime.MinValue;
            TStamp = null;
        }
    }
}
