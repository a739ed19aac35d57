/*
 * Maps the tblScheduleOfRates columns for LINQ to SQL, with SORPK and TStamp filled by the
 * database. Copy moves the mapped columns other than TStamp from another row of this type, and
 * Clear resets every column to its default.
 */
using System;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    [Table(Name = "tblScheduleOfRates")]
    class TScheduleOfRates : TMobileAppObject
    {
        [Column(IsPrimaryKey = true, Name = "SORPK", IsDbGenerated = true)]
        public Int32 SORPK { get; set; }

        [Column(Name = "RoadliningItemFK")]
        public Int32 RoadliningItemFK { get; set; }

        [Column(Name = "JobFK")]
        public Int32 JobFK { get; set; }

        [Column(Name = "IsArchived")]
        public Boolean IsArchived { get; set; }

		[Column(Name = "SequenceNumber")]
		public Int64 SequenceNumber { get; set; }

		[Column(Name = "DateModified")]
        public DateTime DateModified { get; set; }

		/// <summary>
		/// TStamp is left out of Copy, so a row keeps its own stamp after copying.
		/// </summary>
		[Column(Name = "TStamp", IsDbGenerated = true)]
		public byte[] TStamp { get; set; }

        #region Constructors
        public TScheduleOfRates()
        {

        }

        public TScheduleOfRates(TMobileAppObject mo)
            : base(mo)
        {
        }
        #endregion

        #region Methods

        public override void Copy(TMobileAppObject mo)
        {
            // Each line casts mo; a row of another type throws InvalidCastException at this first
            // line, before any field changes.
            this.SORPK = ((TScheduleOfRates)mo).SORPK;
            this.RoadliningItemFK = ((TScheduleOfRates)mo).RoadliningItemFK;
            this.JobFK = ((TScheduleOfRates)mo).JobFK;
            this.IsArchived = ((TScheduleOfRates)mo).IsArchived;
			this.SequenceNumber = ((TScheduleOfRates)mo).SequenceNumber;
			this.DateModified = ((TScheduleOfRates)mo).DateModified;
        }

        public override void Clear()
        {
            this.SORPK = 0;
            this.RoadliningItemFK = 0;
            this.JobFK = 0;
            this.IsArchived = false;
			this.SequenceNumber = 0;
			// DateTime.MinValue stands for a cleared date, since the column type cannot hold null.
			this.DateModified = DateTime.MinValue;
			this.TStamp = null;
		}

        #endregion
    }
}
