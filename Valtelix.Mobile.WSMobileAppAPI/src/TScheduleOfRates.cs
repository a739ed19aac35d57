using System;
using System.Linq.Expressions;
using System.Xml.Serialization;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// LINQ to SQL row for one schedule-of-rates link between a job and a road lining item; the
    /// wrapper class ScheduleOfRates holds one of these.
    /// </summary>
    [Table(Name="tblScheduleOfRates")]
    internal class TScheduleOfRates : TMobileAppObject
    {    
        /// <summary>
        /// Description of Property SORP: Schedule of Rates Token
        /// </summary>
        [Column(IsPrimaryKey=true, Name="SORPK", IsDbGenerated=true)]
        public int SORPK
        {
            // Key is database generated, so it stays 0 until SubmitChanges inserts the row;
            // callers use 0 or below to mean not yet saved.
            get { return _ScheduleOfRatesToken; }
            set { _ScheduleOfRatesToken = value; }
        }
        
        /// <summary>
        /// Description of Property RoadliningItemFK: Token of the RoadliningItem
        /// </summary>
        [Column(Name="RoadliningItemFK")]
        public int RoadliningItemFK
        {
            get { return _RoadliningItemFK; }
            set { _RoadliningItemFK = value; }
        }
        
        /// <summary>
        /// Description of Property JobFK: Job token – link to tblJob
        /// </summary>
        [Column(Name="JobFK")]
        public int JobFK
        {
            get { return _JobFK; }
            set { _JobFK = value; }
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
        /// Description of Property DateModified: Indicates the last date the linkage between a job and a cost code was modified.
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

        public TScheduleOfRates()
            : base()
        {
        }

        /// <summary>
        /// Delegates to the base copy constructor; the insert path in ScheduleOfRates.Save relies
        /// on this to get a fresh row object rather than reusing the tracked one.
        /// </summary>
        public TScheduleOfRates(TMobileAppObject mo)
            : base(mo)
        {
        }

        /// <summary>
        /// Copies every mapped column except TStamp, so a row refreshed through Copy keeps its own
        /// concurrency stamp rather than taking the source's.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            SORPK = ((TScheduleOfRates)mo).SORPK;
            this.RoadliningItemFK = ((TScheduleOfRates)mo).RoadliningItemFK;
            this.JobFK = ((TScheduleOfRates)mo).JobFK;
            this.IsArchived = ((TScheduleOfRates)mo).IsArchived;
            this.SequenceNumber = ((TScheduleOfRates)mo).SequenceNumber;
            this.DateModified = ((TScheduleOfRates)mo).DateModified;
        }

        /// <summary>
        /// Resets to the unsaved state: key 0 makes the owning wrapper treat the next Save as an
        /// insert, and TStamp is nulled for the database to regenerate.
        /// </summary>
        public override void Clear()
        {
            SORPK = 0;
            this.RoadliningItemFK = 0;
            this.JobFK = 0;
            this.IsArchived = false;
            this.SequenceNumber = 0;
            this.DateModified = DateTime.MinValue;
            this.TStamp = null;
        }

 //end of generated class
        // members
        private int _ScheduleOfRatesToken;
        private int _RoadliningItemFK;
        private int _JobFK;
        private bool _IsArchived;
        private long _SequenceNumber;
        private DateTime _DateModified;
        private byte[] _TStamp;

    }
}
