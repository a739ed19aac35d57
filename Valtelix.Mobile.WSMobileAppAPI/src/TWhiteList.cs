/*
 * Maps a WhiteList row to an object for LINQ to SQL; the row holds a device ID with its
 * application, details text, whitelisted flag, date added, and archive and audit columns. Copy
 * overwrites all eleven columns from another TWhiteList. Clear resets them, tying the cleared
 * entry to the configured application and leaving Whitelisted false.
 */
using System;
using System.Data.SqlClient;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// TWhiteList - Class for encapsulating WhiteList
    /// </summary>
    [Table(Name = "WhiteList")]
    class TWhiteList : TMobileAppObject
    {
        long __id = 0;
        string _DeviceID;
        /// <summary>
        /// ApplicationID is int here, though TApplication and TApplicationUsers hold it as long.
        /// Clear assigns the configured setting to it, so that setting must convert implicitly to
        /// int.
        /// </summary>
        int _ApplicationID = 0;
        string _DeviceDetails;
        /// <summary>
        /// Defaults to false, so a new or cleared entry reads as not whitelisted until it is set.
        /// </summary>
        bool _Whitelisted = false;
        /// <summary>
        /// DateAdded is its own column beside InsertedDate, and nothing here keeps the two in step.
        /// </summary>
        DateTime _DateAdded = DateTime.MinValue;
        bool _IsArchived = false;
        int _InsertedBy = 0;
        DateTime _InsertedDate = DateTime.MinValue;
        int _UpdatedBy = 0;
        DateTime _UpdatedDate = DateTime.MinValue;

        /// <summary>
        /// The database assigns _id on insert and LINQ to SQL writes it back after submit, so a new
        /// entry can be added with 0 here.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "_id", IsDbGenerated = true)]
        public long _id
        {
            get { return __id; }
            set { __id = value; }
        }

        [Column(Name = "DeviceID")]
        public string DeviceID
        {
            get { return _DeviceID; }
            set { _DeviceID = value; }
        }

        [Column(Name = "ApplicationID")]
        public int ApplicationID
        {
            get { return _ApplicationID; }
            set { _ApplicationID = value; }
        }

        [Column(Name = "DeviceDetails")]
        public string DeviceDetails
        {
            get { return _DeviceDetails; }
            set { _DeviceDetails = value; }
        }

        [Column(Name = "Whitelisted")]
        public bool Whitelisted
        {
            get { return _Whitelisted; }
            set { _Whitelisted = value; }
        }

        [Column(Name = "DateAdded")]
        public DateTime DateAdded
        {
            get { return _DateAdded; }
            set { _DateAdded = value; }
        }

        [Column(Name = "IsArchived")]
        public bool IsArchived
        {
            get { return _IsArchived; }
            set { _IsArchived = value; }
        }

        [Column(Name = "InsertedBy")]
        public int InsertedBy
        {
            get { return _InsertedBy; }
            set { _InsertedBy = value; }
        }

        [Column(Name = "InsertedDate")]
        public DateTime InsertedDate
        {
            get { return _InsertedDate; }
            set { _InsertedDate = value; }
        }

        [Column(Name = "UpdatedBy")]
        public int UpdatedBy
        {
            get { return _UpdatedBy; }
            set { _UpdatedBy = value; }
        }

        [Column(Name = "UpdatedDate")]
        public DateTime UpdatedDate
        {
            get { return _UpdatedDate; }
            set { _UpdatedDate = value; }
        }

        public TWhiteList() { }

        public TWhiteList(TMobileAppObject mo) : base(mo) { }

        public override void Copy(TMobileAppObject mo)
        {
            // mo must be a TWhiteList: each line casts it, and any other type throws
            // InvalidCastException here, before _id is changed.
            this._id = ((TWhiteList)mo)._id;
            this.DeviceID = ((TWhiteList)mo).DeviceID;
            this.ApplicationID = ((TWhiteList)mo).ApplicationID;
            this.DeviceDetails = ((TWhiteList)mo).DeviceDetails;
            this.Whitelisted = ((TWhiteList)mo).Whitelisted;
            this.DateAdded = ((TWhiteList)mo).DateAdded;
            this.IsArchived = ((TWhiteList)mo).IsArchived;
            this.InsertedBy = ((TWhiteList)mo).InsertedBy;
            this.InsertedDate = ((TWhiteList)mo).InsertedDate;
            this.UpdatedBy = ((TWhiteList)mo).UpdatedBy;
            this.UpdatedDate = ((TWhiteList)mo).UpdatedDate;
        }

        public override void Clear()
        {
            this._id = 0;
            this.DeviceID = "";
            // Unlike the other fields, ApplicationID is reset not to 0 but to the configured
            // application, so a new instance (0) and a cleared one differ here.
            this.ApplicationID = Properties.Settings.Default.ApplicationID;
            this.DeviceDetails = "";
            this.Whitelisted = false;
            this.DateAdded = DateTime.MinValue;
            this.IsArchived = false;
            this.InsertedBy = 0;
            this.InsertedDate = DateTime.MinValue;
            this.UpdatedBy = 0;
            this.UpdatedDate = DateTime.MinValue;
        }
    }
}
