/*
 * Two LINQ to SQL entity classes both map the table tblData: TDataInfo carries every column except
 * the binary Data column, and TData adds that column as ByteData. Both derive from
 * TMobileAppObject and forward their constructors to it. Each overrides Copy, which copies every
 * mapped property from another instance of the same class, and Clear, which resets the instance to
 * blank defaults. Because the two classes map the same table independently, a column added to
 * tblData has to be added to both, including their Copy and Clear overrides.
 */
using System;
using System.Data.Linq.Mapping;
using System.Web.Configuration;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// Metadata-only mapping of tblData without the Data column, so listing rows avoids loading
    /// file content.
    /// </summary>
    [Table(Name = "tblData")]
    internal class TDataInfo : TMobileAppObject
    {

        private int _DataPK;
        private Guid _DataGUID;
        private int _TSequence;

        private Guid _UUID;
        private string _FileType;
        private string _FilePath;
        private string _Title;
        private string _Description;
        private int _DataTypeFK;

        private DateTime _DateModified;

        /// <summary>
        /// IsDbGenerated tells LINQ to SQL to leave DataPK out of the insert and read the database
        /// value back after SubmitChanges, so a DataPK set before inserting is not stored.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "DataPK", IsDbGenerated = true)]
        public int DataPK
        {
            get { return _DataPK; }
            set { _DataPK = value; }
        }

        [Column(Name = "DataGUID")]
        public Guid DataGUID
        {
            get { return _DataGUID; }
            set { _DataGUID = value; }
        }

        [Column(Name = "TSequence")]
        public int TSequence
        {
            get { return _TSequence; }
            set { _TSequence = value; }
        }

        [Column(Name = "UUID")]
        public Guid UUID
        {
            get { return _UUID; }
            set { _UUID = value; }
        }

        [Column(Name = "FileType")]
        public string FileType
        {
            get { return _FileType; }
            set { _FileType = value; }
        }

        [Column(Name = "FilePath")]
        public string FilePath
        {
            get { return _FilePath; }
            set { _FilePath = value; }
        }

        [Column(Name = "Title")]
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }

        [Column(Name = "Description")]
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        [Column(Name = "DataTypeFK")]
        public int DataTypeFK
        {
            get { return _DataTypeFK; }
            set { _DataTypeFK = value; }
        }

        [Column(Name = "DateModified")]
        public DateTime DateModified
        {
            get { return _DateModified; }
            set { _DateModified = value; }
        }

        /// <summary>
        /// LINQ to SQL uses this parameterless constructor when it materializes rows from query
        /// results.
        /// </summary>
        public TDataInfo()
            : base()
        {
        }

        /// <summary>
        /// Passes mo straight to the base constructor; this class adds no copying of its own here.
        /// </summary>
        public TDataInfo(TMobileAppObject mo)
            : base(mo)
        {
        }

        /// <summary>
        /// Copies every column from another TDataInfo.
        /// </summary>
        public override void Copy(TMobileAppObject mo)
        {
            // Every line casts mo to TDataInfo, so a TData or other TMobileAppObject subtype
            // throws InvalidCastException at this first line before any property changes. A null
            // mo throws NullReferenceException here, also before anything is assigned.
            this.DataPK = ((TDataInfo)mo).DataPK;
            this.DataGUID = ((TDataInfo)mo).DataGUID;
            this.TSequence = ((TDataInfo)mo).TSequence;
            this.UUID = ((TDataInfo)mo).UUID;
            this.FileType = ((TDataInfo)mo).FileType;
            this.FilePath = ((TDataInfo)mo).FilePath;
            this.Title = ((TDataInfo)mo).Title;
            this.Description = ((TDataInfo)mo).Description;
            this.DataTypeFK = ((TDataInfo)mo).DataTypeFK;
            this.DateModified = ((TDataInfo)mo).DateModified;
        }

        public override void Clear()
        {
            // Key fields go to 0, GUIDs to Guid.Empty and strings to "" rather than null, so code
            // reading a cleared row gets empty text instead of null.
            this.DataPK = 0;
            this.UUID = Guid.Empty;
            this.DataGUID = Guid.Empty;
            this.TSequence = 0;
            this.FileType = "";
            this.FilePath = "";
            this.Title = "";
            this.Description = "";
            // -1 marks no data type, unlike the 0 used for the other cleared keys.
            this.DataTypeFK = -1;

            // DateTime.MinValue stands for no modification date on a cleared row.
            this.DateModified = DateTime.MinValue;
        }

    }


    /// <summary>
    /// Full mapping of tblData including the binary file content.
    /// </summary>
    [Table(Name = "tblData")]
    internal class TData : TMobileAppObject
    {
        /// <summary>
        /// Backing fields match TDataInfo's one for one, plus _ByteData for the file content.
        /// </summary>
        private int _DataPK;
        private Guid _DataGUID;
        private int _TSequence;

        private Guid _UUID;
        private string _FileType;
        private string _FilePath;
        private string _Title;
        private string _Description;
        private int _DataTypeFK;
        private byte[] _ByteData;

        private DateTime _DateModified;

        /// <summary>
        /// Same database-generated key as in TDataInfo: the value is assigned by the database on
        /// insert and read back afterwards.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "DataPK", IsDbGenerated = true)]
        public int DataPK
        {
            get { return _DataPK; }
            set { _DataPK = value; }
        }

        [Column(Name = "DataGUID")]
        public Guid DataGUID
        {
            get { return _DataGUID; }
            set { _DataGUID = value; }
        }

        [Column(Name = "TSequence")]
        public int TSequence
        {
            get { return _TSequence; }
            set { _TSequence = value; }
        }

        [Column(Name = "UUID")]
        public Guid UUID
        {
            get { return _UUID; }
            set { _UUID = value; }
        }

        [Column(Name = "FileType")]
        public string FileType
        {
            get { return _FileType; }
            set { _FileType = value; }
        }

        [Column(Name = "FilePath")]
        public string FilePath
        {
            get { return _FilePath; }
            set { _FilePath = value; }
        }

        [Column(Name = "Title")]
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }

        [Column(Name = "Description")]
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        [Column(Name = "DataTypeFK")]
        public int DataTypeFK
        {
            get { return _DataTypeFK; }
            set { _DataTypeFK = value; }
        }

        /// <summary>
        /// UpdateCheck.Never keeps the binary column out of the optimistic concurrency comparison
        /// on update.
        /// </summary>
        [Column(Name = "Data", UpdateCheck = UpdateCheck.Never)]
        public byte[] ByteData
        {
            get { return _ByteData; }
            set { _ByteData = value; }
        }

        [Column(Name = "DateModified")]
        public DateTime DateModified
        {
            get { return _DateModified; }
            set { _DateModified = value; }
        }

        /// <summary>
        /// Parameterless constructor used by LINQ to SQL when materializing full rows, including
        /// the Data bytes.
        /// </summary>
        public TData()
            : base()
        {
        }

        /// <summary>
        /// Hands mo to the base constructor only; Copy is the method that copies the column values.
        /// </summary>
        public TData(TMobileAppObject mo)
            : base(mo)
        {
        }

        public override void Copy(TMobileAppObject mo)
        {
            // Casts mo to TData on every line, so passing a TDataInfo throws InvalidCastException
            // before anything is copied. Turning a metadata-only row into a full TData therefore
            // means assigning the properties one by one.
            this.DataPK = ((TData)mo).DataPK;
            this.DataGUID = ((TData)mo).DataGUID;
            this.TSequence = ((TData)mo).TSequence;
            this.UUID = ((TData)mo).UUID;
            this.FileType = ((TData)mo).FileType;
            this.FilePath = ((TData)mo).FilePath;
            this.Title = ((TData)mo).Title;
            this.Description = ((TData)mo).Description;
            this.DataTypeFK = ((TData)mo).DataTypeFK;
            // Copies the array reference, so both rows share the same byte buffer.
            this.ByteData = ((TData)mo).ByteData;
            this.DateModified = ((TData)mo).DateModified;
        }

        public override void Clear()
        {
            // Resets to the same defaults as TDataInfo.Clear, including DataTypeFK of -1, so
            // cleared rows of either class compare alike on their shared columns.
            this.DataPK = 0;
            this.DataGUID = Guid.Empty;
            this.TSequence = 0;

            this.UUID = Guid.Empty;
            this.FileType = "";
            this.FilePath = "";
            this.Title = "";
            this.Description = "";
            this.DataTypeFK = -1;
            // Cleared to an empty array rather than null.
            this.ByteData = new byte[0];
            // As in TDataInfo, DateTime.MinValue marks a cleared modification date.
            this.DateModified = DateTime.MinValue;
        }

    }

}
