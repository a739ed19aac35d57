/*
 * Maps rows of the tblDRSWaitingTime table to objects through LINQ to SQL attributes, with each
 * column property reading and writing a private field. Copy overwrites every mapped value from
 * another instance, and Clear resets them to fixed defaults. Together they let instances be
 * refilled from one another or reused through the TMobileAppObject base.
 */
using System.Data.Linq.Mapping;
using System;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    [Table(Name = "tblDRSWaitingTime")]
    internal class TDRSWaitingTime : TMobileAppObject
    {
        #region members
        /// <summary>
        /// The backing fields hold the column values; LINQ to SQL reaches them through the
        /// properties marked with Column.
        /// </summary>
        private int _DRSWaitingTimePK;
        private Guid _DRSWaitingTimeGUID;
        private int _TSequence;
        private int _DRSFK;
        /// <summary>
        /// Nullable, so a waiting time can have no reason key; Clear sets it to null rather than 0.
        /// </summary>
        private int? _WaitingTimeReasonFK;
        private string _OtherWaitingTimeReason;
        /// <summary>
        /// Hours and Minutes are stored as two separate integers with no range check here; for
        /// example, one and a half hours is Hours 1 and Minutes 30.
        /// </summary>
        private int _Hours;
        private int _Minutes;
        private DateTime _DateModified;
        #endregion

        #region properties
        /// <summary>
        /// Marked as database-generated, so LINQ to SQL takes the key from the database after an
        /// insert instead of sending the value held here.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "DRSWaitingTimePK", IsDbGenerated = true)]
        public int DRSWaitingTimePK
        {
            get
            {
                return this._DRSWaitingTimePK;
            }

            set
            {
                this._DRSWaitingTimePK = value;
            }
        }

        [Column(Name = "DRSWaitingTimeGUID")]
        public Guid DRSWaitingTimeGUID
        {
            get
            {
                return this._DRSWaitingTimeGUID;
            }

            set
            {
                this._DRSWaitingTimeGUID = value;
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
                this._TSequence = value;
            }
        }

        [Column(Name = "DRSFK")]
        public int DRSFK
        {
            get
            {
                return this._DRSFK;
            }

            set
            {
                this._DRSFK = value;
            }
        }

        [Column(Name = "WaitingTimeReasonFK")]
        public int? WaitingTimeReasonFK
        {
            get
            {
                return this._WaitingTimeReasonFK;
            }

            set
            {
                this._WaitingTimeReasonFK = value;
            }
        }

        [Column(Name = "OtherWaitingTimeReason")]
        public string OtherWaitingTimeReason
        {
            get
            {
                return this._OtherWaitingTimeReason;
            }

            set
            {
                this._OtherWaitingTimeReason = value;
            }
        }

        [Column(Name = "Hours")]
        public int Hours
        {
            get
            {
                return this._Hours;
            }

            set
            {
                this._Hours = value;
            }
        }

        [Column(Name = "Minutes")]
        public int Minutes
        {
            get
            {
                return this._Minutes;
            }

            set
            {
                this._Minutes = value;
            }
        }

        [Column(Name = "DateModified")]
        public DateTime DateModified
        {
            get
            {
                return this._DateModified;
            }

            set
            {
                this._DateModified = value;
            }
        }
        #endregion


        public TDRSWaitingTime()
        {
        }

        /// <summary>
        /// Passes mo to the base constructor; none of this class's fields are assigned here.
        /// </summary>
        public TDRSWaitingTime(TMobileAppObject mo) : base(mo)
        {
        }

        /// <summary>
        /// Casts mo to TDRSWaitingTime for each value, so an instance of another type throws
        /// InvalidCastException, and null throws NullReferenceException, before any field changes.
        /// The primary key and GUID are copied too, so the target takes on the source's identity.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            this.DRSWaitingTimePK = ((TDRSWaitingTime)mo).DRSWaitingTimePK;
            this.DRSWaitingTimeGUID = ((TDRSWaitingTime)mo).DRSWaitingTimeGUID;
            this.TSequence = ((TDRSWaitingTime)mo).TSequence;
            this.DRSFK = ((TDRSWaitingTime)mo).DRSFK;
            this.WaitingTimeReasonFK = ((TDRSWaitingTime)mo).WaitingTimeReasonFK;
            this.OtherWaitingTimeReason = ((TDRSWaitingTime)mo).OtherWaitingTimeReason;
            this.Hours = ((TDRSWaitingTime)mo).Hours;
            this.Minutes = ((TDRSWaitingTime)mo).Minutes;
            this.DateModified = ((TDRSWaitingTime)mo).DateModified;
        }

        /// <summary>
        /// Resets everything to defaults: the GUID becomes Guid.Empty, the reason key null, the
        /// free-text reason an empty string rather than null, and DateModified DateTime.MinValue.
        /// </summary>
        public override void Clear()
        {
            this.DRSWaitingTimePK = 0;
            this.DRSWaitingTimeGUID = Guid.Empty;
            this.TSequence = 0;
            this.DRSFK = 0;
            this.WaitingTimeReasonFK = null;
            this.OtherWaitingTimeReason = "";
            this.Hours = 0;
            this.Minutes = 0;
            this.DateModified = DateTime.MinValue;
        }
    }
}
