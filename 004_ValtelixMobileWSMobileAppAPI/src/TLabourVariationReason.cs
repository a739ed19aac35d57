/*
 * Maps the tblLabourVariationReason table for LINQ to SQL, with a database-generated key and
 * TStamp. Copy moves every column but TStamp from another reason row onto this one, and Clear
 * resets each column to an empty value.
 */
namespace Valtelix.Mobile.WSMobileAppAPI
{
	using System.Data.Linq.Mapping;
	using System;

	[Table(Name="tblLabourVariationReason")]
    internal class TLabourVariationReason : TMobileAppObject
	{
        /// <summary>
        /// Stays 0 on a new row until the insert is submitted, which is what
        /// LabourVariationReason.Save tests.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "LabourVariationReasonPK", IsDbGenerated=true)]
		public int LabourVariationReasonPK { get; set; }

        [Column(Name = "Reason")]
        public string Reason { get; set; }

        [Column(Name = "IsArchived")]
        public bool IsArchived { get; set; }

        [Column(Name = "SequenceNumber")]
        public long SequenceNumber { get; set; }

        [Column(Name = "DateModified")]
        public DateTime DateModified { get; set; }

        [Column(Name="TStamp", IsDbGenerated = true)]
        public byte[] TStamp { get; set; }

		public TLabourVariationReason()
		{
		}

		public TLabourVariationReason(TMobileAppObject mo)
			: base(mo)
		{
		}

        /// <summary>
        /// Needs a TLabourVariationReason argument, since any other type fails the cast with
        /// InvalidCastException; TStamp is left as it was.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            LabourVariationReasonPK = ((TLabourVariationReason)mo).LabourVariationReasonPK;
            Reason = ((TLabourVariationReason)mo).Reason;
            IsArchived = ((TLabourVariationReason)mo).IsArchived;
            SequenceNumber = ((TLabourVariationReason)mo).SequenceNumber;
            DateModified = ((TLabourVariationReason)mo).DateModified;
        }

        /// <summary>
        /// Reason becomes empty rather than null, and TStamp becomes null.
        /// </summary>
        public override void Clear()
        {
            LabourVariationReasonPK = 0;
            Reason = "";
            IsArchived = false;
            SequenceNumber = 0;
            DateModified = DateTime.MinValue;
            TStamp = null;
        }
	}
}
