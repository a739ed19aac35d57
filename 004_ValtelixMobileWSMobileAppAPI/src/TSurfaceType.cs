using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// TSurfaceType
    /// </summary>
    [Table(Name = "tblSurfaceType")]
    internal class TSurfaceType: TMobileAppObject
    {
        #region Getters/Setters

        /// <summary>
        /// Id.
        /// </summary> 
        [Column(IsPrimaryKey = true, Name = "SurfaceTypePK", IsDbGenerated = true)]
        public int SurfaceTypePK { get; set; }
        
        /// <summary>
        /// Surface_Type
        /// </summary> 
        [Column(Name = "Surface")]
        public string Surface { get; set; }


        /// <summary>
        /// IsArchived
        /// </summary> 
        [Column(Name = "IsArchived")]
        public bool IsArchived { get; set; }
        
        /// <summary>
        /// SequenceNumber
        /// </summary> 
        [Column(Name = "SequenceNumber")]
        public long SequenceNumber { get; set; }
        
        /// <summary>
        /// DateModified
        /// </summary> 
        [Column(Name = "DateModified")]
        public System.DateTime DateModified { get; set; }
        
        /// <summary>
        /// TStamp.
        /// </summary> 
        [Column(Name = "TStamp", IsDbGenerated = true)]
        public byte[] TStamp { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public TSurfaceType() { }

        /// <summary>
        /// Constructor that sets the values with the given object values.
        /// </summary>
        /// <param name="mo">The source to copy from.</param>
        public TSurfaceType(TMobileAppObject mo) : base(mo) { }
        #endregion

        #region Methods

        /// <summary>
        /// Copy
        /// </summary>
        /// <param name="mo"></param>
        public override void Copy(TMobileAppObject mo)
        {
            // The key is copied too, so copying onto a tracked row must use a source with the same
            // key. TStamp is not copied, because the database owns it.
            SurfaceTypePK = ((TSurfaceType)mo).SurfaceTypePK;
            Surface = ((TSurfaceType)mo).Surface;
            IsArchived = ((TSurfaceType)mo).IsArchived;
            SequenceNumber = ((TSurfaceType)mo).SequenceNumber;
            DateModified = ((TSurfaceType)mo).DateModified;
        }

        /// <summary>
        /// Clear
        /// </summary>
        public override void Clear()
        {
            // Resets to the state of a record that has never been stored. A key of zero makes the
            // owning wrapper insert on its next Save.
            SurfaceTypePK = 0;
            Surface = "";
            IsArchived = false;
            SequenceNumber  = 0;
            DateModified = System.DateTime.MinValue;
            // Cleared to null because the value only comes from the database.
            TStamp = null;
        }
        #endregion
    }
}
