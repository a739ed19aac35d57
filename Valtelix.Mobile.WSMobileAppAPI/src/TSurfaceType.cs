/*
 * Maps the tblSurfaceType table for LINQ to SQL, one property per column, with a copy constructor,
 * Copy and Clear overriding the TMobileAppObject base.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Xml.Serialization;
using Valtelix.Mobile.WSMobileAppAPI;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    [Table(Name = "tblSurfaceType")]
    internal class TSurfaceType : TMobileAppObject
    {
        #region SQLProperties

        private int surfaceTypePK;
        /// <summary>
        /// The database assigns this key on insert, as it does TStamp below.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "SurfaceTypePK", IsDbGenerated = true)]
        public int SurfaceTypePK { get { return surfaceTypePK; } set { surfaceTypePK = value; } }

        private string surface;
        [Column(Name = "Surface")]
        public string Surface { get { return surface; } set { surface = value; } }

        private bool isArchived;
        [Column(Name = "IsArchived")]
        public bool IsArchived { get { return isArchived; } set { isArchived = value; } }

        private long sequenceNumber;
        [Column(Name = "SequenceNumber")]
        public long SequenceNumber { get { return sequenceNumber; } set { sequenceNumber = value; } }

        private DateTime dateModified;
        [Column(Name = "DateModified")]
        public DateTime DateModified { get { return dateModified; } set { dateModified = value; } }

        private byte[] tStamp;
        /// <summary>
        /// Generated by the database and never written by Copy, so a copied row keeps its own
        /// stamp.
        /// </summary>
        [Column(Name = "TStamp", IsDbGenerated = true)]
        public byte[] TStamp { get { return tStamp; } set { tStamp = value; } }

        #endregion

        public TSurfaceType() : base() { }

        #region Copy Construction
        public TSurfaceType(TMobileAppObject mo) : base(mo) { }
        /// <summary>
        /// Casts the argument to TSurfaceType, so passing another row type throws
        /// InvalidCastException; every column except TStamp is copied, the primary key included.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            this.SurfaceTypePK = ((TSurfaceType)mo).SurfaceTypePK;
            this.Surface = ((TSurfaceType)mo).Surface;
            this.IsArchived = ((TSurfaceType)mo).IsArchived;
            this.SequenceNumber = ((TSurfaceType)mo).SequenceNumber;
            this.DateModified = ((TSurfaceType)mo).DateModified;
        }
        /// <summary>
        /// Resets every column, TStamp included, with Surface set to an empty string rather than
        /// null and DateModified to DateTime.MinValue.
        /// </summary>
        public override void Clear()
        {
            this.SurfaceTypePK = 0;
            this.Surface = "";
            this.IsArchived = false;
            this.SequenceNumber = 0;
            this.DateModified = DateTime.MinValue;
            this.TStamp = null;
        }
        #endregion
    }
}
