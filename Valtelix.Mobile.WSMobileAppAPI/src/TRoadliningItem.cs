using System;
using System.Linq.Expressions;
using System.Xml.Serialization;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// LINQ to SQL row for one road lining item; wrapped by RoadliningItem and referenced by
    /// schedule-of-rates rows through RoadliningItemFK.
    /// </summary>
    [Table(Name="tblRoadliningItem")]
    internal class TRoadliningItem : TMobileAppObject
    {    
        /// <summary>
        /// Description of Property RIT: Road lining item token.  Primary key.
        /// </summary>
        [Column(IsPrimaryKey=true, Name="RoadliningItemPK", IsDbGenerated=true)]
        public int RoadliningItemPK
        {
            // Database generated key; 0 until inserted, and 0 is also the value schedule-of-rates
            // rows store for having no item.
            get { return _RoadliningItemToken; }
            set { _RoadliningItemToken = value; }
        }
        
        /// <summary>
        /// Description of Property RoadliningItemName: A string describing this item
        /// </summary>
        [Column(Name="RoadliningItemName")]
        public string RoadliningItemName
        {
            get { return _RoadliningItemName; }
            set { _RoadliningItemName = value; }
        }
        
        /// <summary>
        /// Description of Property BonusRate: Money awarded for getting work done.
        /// </summary>
        [Column(Name="BonusRate")]
        public decimal BonusRate
        {
            get { return _BonusRate; }
            set { _BonusRate = value; }
        }
        
        /// <summary>
        /// Description of Property RICategory: The category of the lining item (e.g. amenity, road sign)
        /// </summary>
        [Column(Name="RoadliningItemCategoryFK")]
        public int RoadliningItemCategoryFK
        {
            // Stored as a plain int; the wrapper casts it to and from ERoadliningItemCategory
            // without checking the value is defined.
            get { return _RoadliningItemCategoryFK; }
            set { _RoadliningItemCategoryFK = value; }
        }
        
        /// <summary>
        /// Description of Property RIColour: The lining colour (primarily for painted road lining). Refers to Codes Table
        /// </summary>
        [Column(Name="RoadliningItemColourFK")]
        public int RoadliningItemColourFK
        {
            get { return _RoadliningItemColourFK; }
            set { _RoadliningItemColourFK = value; }
        }
        
        /// <summary>
        /// Description of Property RIType: The lining type (primarily for thermoplastic road lining). Refers to Codes Table.
        /// </summary>
        [Column(Name="RoadliningItemTypeFK")]
        public int RoadliningItemTypeFK
        {
            get { return _RoadliningItemTypeFK; }
            set { _RoadliningItemTypeFK = value; }
        }
        
        /// <summary>
        /// Description of Property AreaM2: The area to be lined in square metres.
        /// </summary>
        [Column(Name="AreaM2")]
        public decimal AreaM2
        {
            get { return _AreaM2; }
            set { _AreaM2 = value; }
        }
        
        /// <summary>
        /// Description of Property IsArchived: Archive flag to indicate if this table entry is to be used
        /// </summary>
        [Column(Name="IsArchived")]
        public bool IsArchived
        {
            get { return _IsArchived; }
            set { _IsArchived = value; }
        }
        
        /// <summary>
        /// Description of Property SequenceNumber: Sequence Number. 
        /// Sequence numbers are generated sequentially within the CM in batches of 1000.
        /// Each replicated table in the CM has its own sequence number
        /// </summary>
        [Column(Name="SequenceNumber")]
        public long SequenceNumber
        {
            get { return _SequenceNumber; }
            set { _SequenceNumber = value; }
        }
        
        /// <summary>
        /// Description of Property DateModified: 
        /// </summary>
        [Column(Name="DateModified")]
        public DateTime DateModified
        {
            get { return _DateModified; }
            set { _DateModified = value; }
        }
        
        /// <summary>
        /// Description of Property TStamp: Time stamping (internal to MS SQL only for concurrency checking)
        /// </summary>
        [Column(Name="TStamp", IsDbGenerated=true)]
        public byte[] TStamp
        {
            get { return _TStamp; }
            set { _TStamp = value; }
        }

 // Generated class

        public TRoadliningItem()
            : base()
        {
        }

        public TRoadliningItem(TMobileAppObject mo)
            : base(mo)
        {
        }

        /// <summary>
        /// Copies every mapped column but TStamp, so the target row keeps its own concurrency
        /// stamp.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            RoadliningItemPK = ((TRoadliningItem)mo).RoadliningItemPK;
            this.RoadliningItemName = ((TRoadliningItem)mo).RoadliningItemName;
            this.BonusRate = ((TRoadliningItem)mo).BonusRate;
            this.RoadliningItemCategoryFK = ((TRoadliningItem)mo).RoadliningItemCategoryFK;
            this.RoadliningItemColourFK = ((TRoadliningItem)mo).RoadliningItemColourFK;
            this.RoadliningItemTypeFK = ((TRoadliningItem)mo).RoadliningItemTypeFK;
            this.AreaM2 = ((TRoadliningItem)mo).AreaM2;
            this.IsArchived = ((TRoadliningItem)mo).IsArchived;
            this.SequenceNumber = ((TRoadliningItem)mo).SequenceNumber;
            this.DateModified = ((TRoadliningItem)mo).DateModified;
        }

        /// <summary>
        /// Puts the row back to an unsaved state; the name becomes an empty string rather than
        /// null, and key 0 sends the next Save down the insert path.
        /// </summary>
        public override void Clear()
        {
            RoadliningItemPK = 0;
            this.RoadliningItemName = "";
            this.BonusRate = new decimal(0);
            this.RoadliningItemCategoryFK = 0;
            this.RoadliningItemColourFK = 0;
            this.RoadliningItemTypeFK = 0;
            this.AreaM2 = new decimal(0);
            this.IsArchived = false;
            this.SequenceNumber = 0;
            this.DateModified = DateTime.MinValue;
            this.TStamp = null;
        }

 //end of generated class
        // members
        private int _RoadliningItemToken;
        private string _RoadliningItemName;
        private decimal _BonusRate;
        private int _RoadliningItemCategoryFK;
        private int _RoadliningItemColourFK;
        private int _RoadliningItemTypeFK;
        private decimal _AreaM2;
        private bool _IsArchived;
        private long _SequenceNumber;
        private DateTime _DateModified;
        private byte[] _TStamp;

    }
}
