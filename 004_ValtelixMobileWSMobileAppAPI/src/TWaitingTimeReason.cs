/*
 * Maps one row of the tblWaitingTimeReason table to an object through LINQ to SQL column
 * attributes. It also gives the copy and reset operations that TMobileAppObject requires, so
 * generic code can duplicate or blank a row without knowing its type.
 */
namespace Valtelix.Mobile.WSMobileAppAPI
{
    using System;
    using System.Data.Linq.Mapping;

    [Table(Name = "tblWaitingTimeReason")]
    internal class TWaitingTimeReason : TMobileAppObject
    {
        #region class properties
        /// <summary>
        /// The database generates this key, so an unsaved instance holds 0 until the row is
        /// inserted and LINQ to SQL reads the generated value back.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "WaitingTimeReasonPK", IsDbGenerated = true)]
        public int WaitingTimeReasonPK { get; set; }

        [Column(Name = "WaitingTimeReasonName")]
        public string WaitingTimeReasonName { get; set; }

        [Column(Name = "IsPhotoRequired")]
        public bool IsPhotoRequired { get; set; }

        [Column(Name = "IsArchived")]
        public bool IsArchived { get; set; }

        [Column(Name = "SequenceNumber")]
        public Int64 SequenceNumber { get; set; }

        [Column(Name = "DateModified")]
        public DateTime DateModified { get; set; }

        /// <summary>
        /// The database fills this value. Copy leaves it untouched, so a copied row keeps its own
        /// stamp.
        /// </summary>
        [Column(Name = "TStamp", IsDbGenerated = true)]
        public byte[] TStamp { get; set; }
        #endregion

        #region Class contructors
        public TWaitingTimeReason()
            : base()
        {
        }

        public TWaitingTimeReason(TMobileAppObject mo)
            : base(mo)
        {
        }
        #endregion

        #region TMobileAppObject abstract methods implementation
        /// <summary>
        /// Every field is read through a cast to TWaitingTimeReason, so passing any other
        /// TMobileAppObject subtype throws InvalidCastException before anything is assigned.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            this.WaitingTimeReasonPK = ((TWaitingTimeReason)mo).WaitingTimeReasonPK;
            this.WaitingTimeReasonName = ((TWaitingTimeReason)mo).WaitingTimeReasonName;
            this.IsPhotoRequired = ((TWaitingTimeReason)mo).IsPhotoRequired;
            this.IsArchived = ((TWaitingTimeReason)mo).IsArchived;
            this.SequenceNumber = ((TWaitingTimeReason)mo).SequenceNumber;
            this.DateModified = ((TWaitingTimeReason)mo).DateModified;
        }

        /// <summary>
        /// The name is reset to an empty string, not null, and TStamp is also cleared here, unlike
        /// in Copy.
        /// </summary>
        public override void Clear()
        {
            this.WaitingTimeReasonPK = 0;
            this.WaitingTimeReasonName = "";
            this.IsPhotoRequired = false;
            this.IsArchived = false;
            this.SequenceNumber = 0;
            this.DateModified = DateTime.MinValue;
            this.TStamp = null;
        }
        #endregion
    }
}
