/*
 * Maps the tblJob table for LINQ to SQL, one property per column, with the key and TStamp
 * generated by the database. Copy carries every column except TStamp over from another job row,
 * and Job.Save uses it to move edited values onto the row the context tracks. Clear resets each
 * column to an empty value.
 */
namespace Valtelix.Mobile.WSMobileAppAPI
{
	using System.Data.Linq.Mapping;
	using System;

	[Table(Name="tblJob")]
    internal class TJob : TMobileAppObject
	{
        /// <summary>
        /// Database-generated, so a new row holds 0 until its insert is submitted, which is what
        /// Job.Save tests.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "JobPK", IsDbGenerated=true)]
		public int JobPK { get; set; }

        [Column(Name = "JobDate")]
        public DateTime JobDate { get; set; }

        [Column(Name = "CustomerFK")]
        public int CustomerFK { get; set; }

        [Column(Name = "CustomerName")]
        public string CustomerName{ get; set; }

        [Column(Name = "OrderNo")]
        public string OrderNo { get; set; }

        [Column(Name = "Site")]
        public string Site { get; set; }

        [Column(Name = "JobCode")]
        public string JobCode { get; set; }

        [Column(Name = "FixedBonusRate")]
        public decimal FixedBonusRate { get; set; }

        [Column(Name = "IsComplete")]
        public bool IsComplete { get; set; }

        [Column(Name = "JobTypeFK")]
        public int JobTypeFK { get; set; }

        [Column(Name = "IsArchived")]
        public bool IsArchived { get; set; }

        [Column(Name = "SequenceNumber")]
        public long SequenceNumber { get; set; }

        [Column(Name = "DateModified")]
        public DateTime DateModified { get; set; }

        /// <summary>
        /// Generated by the database and left out of Copy, so each row keeps its own stamp.
        /// </summary>
        [Column(Name="TStamp", IsDbGenerated = true)]
        public byte[] TStamp { get; set; }

		public TJob()
		{
		}

		public TJob(TMobileAppObject mo)
			: base(mo)
		{
		}

        /// <summary>
        /// The argument must be a TJob; any other type makes the first cast throw
        /// InvalidCastException.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            // The key is copied too, so the target ends up keyed like the source.
            JobPK = ((TJob)mo).JobPK;
            JobDate = ((TJob)mo).JobDate;
            CustomerFK = ((TJob)mo).CustomerFK;
            CustomerName = ((TJob)mo).CustomerName;
            OrderNo = ((TJob)mo).OrderNo;
            Site = ((TJob)mo).Site;
            JobCode = ((TJob)mo).JobCode;
            FixedBonusRate = ((TJob)mo).FixedBonusRate;
            IsComplete = ((TJob)mo).IsComplete;
            JobTypeFK = ((TJob)mo).JobTypeFK;
            IsArchived = ((TJob)mo).IsArchived;
            SequenceNumber = ((TJob)mo).SequenceNumber;
            DateModified = ((TJob)mo).DateModified;
        }

        /// <summary>
        /// Strings reset to empty rather than null, dates to DateTime.MinValue, numbers to zero and
        /// TStamp to null.
        /// </summary>
        public override void Clear()
        {
            JobPK = 0;
            JobDate = DateTime.MinValue;
            CustomerFK = 0;
            CustomerName = "";
            OrderNo = "";
            Site = "";
            JobCode = "";
            FixedBonusRate = 0;
            IsComplete = false;
            JobTypeFK = 0;
            IsArchived = false;
            SequenceNumber = 0;
            DateModified = DateTime.MinValue;
            TStamp = null;
        }
	}
}
