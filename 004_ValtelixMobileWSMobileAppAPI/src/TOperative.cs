/*
 * Maps the tblOperative table for LINQ to SQL, one property per column, with the key and TStamp
 * filled by the database. Operative holds one of these as its row. Copy overwrites every mapped
 * column except TStamp from another TOperative, and Clear resets each property, TStamp included,
 * to its empty value. Both cast their argument, so any other row type throws.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    [Table(Name = "tblOperative")]
    class TOperative : TMobileAppObject
    {
        /// <summary>
        /// Database-generated, so it is 0 on a new object until the insert is submitted.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "OperativePK", IsDbGenerated = true)]
        public int OperativePK { get; set; }

        [Column(Name = "Forename")]
        public string Forename { get; set; }

        [Column(Name = "Surname")]
        public string Surname { get; set; }

        /// <summary>
        /// Written by Operative.Save from its MobileUser, or 0 when it has none.
        /// </summary>
        [Column(Name = "MobileUserFK")]
        public int MobileUserFK { get; set; }

        [Column(Name = "BonusRate")]
        public decimal BonusRate { get; set; }

        [Column(Name = "IsArchived")]
        public bool IsArchived { get; set; }

        [Column(Name = "SequenceNumber")]
        public Int64 SequenceNumber { get; set; }

        [Column(Name = "DateModified")]
        public DateTime DateModified { get; set; }

        /// <summary>
        /// Also database-generated; Copy leaves it untouched, so the target keeps its own value.
        /// </summary>
        [Column(Name = "TStamp", IsDbGenerated = true)]
        public byte[] TStamp { get; set; }

        public TOperative() { }

        public TOperative(TMobileAppObject mo)
            : base(mo)
        {
        }


        /// <summary>
        /// Copies the key as well. During an update the source key equals the target's, so the
        /// tracked row keeps its identity.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            this.OperativePK = ((TOperative)mo).OperativePK;
            this.Forename = ((TOperative)mo).Forename;
            this.Surname = ((TOperative)mo).Surname;
            this.MobileUserFK = ((TOperative)mo).MobileUserFK;
            this.BonusRate = ((TOperative)mo).BonusRate;
            this.IsArchived = ((TOperative)mo).IsArchived;
            this.SequenceNumber = ((TOperative)mo).SequenceNumber;
            this.DateModified = ((TOperative)mo).DateModified;
        }

        /// <summary>
        /// Unlike Copy, this clears TStamp too.
        /// </summary>
        public override void Clear()
        {
            this.OperativePK = 0;
            this.Forename = "";
            this.Surname = "";
            this.MobileUserFK = 0;
            this.BonusRate = 0;
            this.IsArchived = false;
            this.SequenceNumber = 0;
            this.DateModified = DateTime.MinValue;
            this.TStamp = null;
        }
    }
}
