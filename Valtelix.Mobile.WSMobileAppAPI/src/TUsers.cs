/*
 * Maps a Users row to an object for LINQ to SQL; the row holds names, a user name, a stored
 * password hash, enabled and archived flags, and who inserted or updated it and when. Copy
 * overwrites all eleven columns from another TUsers, including the hash, and Clear resets every
 * one to zero, empty, false or DateTime.MinValue. A new instance differs from a cleared one only
 * in that its strings start null.
 */
using System;
using System.Data.SqlClient;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// TUsers - Class for encapsulating Users
    /// </summary>
        [Table(Name = "Users")]
        class TUsers : TMobileAppObject
        {
            long _UserID = 0;
            string _UserFirstName;
            string _UserLastName;
            string _UserName;
            /// <summary>
            /// Holds only the value stored for the password; nothing in this class computes or
            /// checks a hash.
            /// </summary>
            string _UserPasswordHash;
            bool _UserEnabled = false;
            /// <summary>
            /// IsArchived is separate from UserEnabled, so a user can be enabled yet archived, or
            /// the reverse; neither property enforces any link between them.
            /// </summary>
            bool _IsArchived = false;
            /// <summary>
            /// The inserted and updated columns are plain values; nothing here fills them in on
            /// insert or update, so they hold whatever callers assign.
            /// </summary>
            int _InsertedBy = 0;
            DateTime _InsertedDate = DateTime.MinValue;
            int _UpdatedBy = 0;
            DateTime _UpdatedDate = DateTime.MinValue;

            /// <summary>
            /// This key is not marked IsDbGenerated, so the UserID set before insert is written as
            /// the key; a new object left at 0 is inserted with key 0.
            /// </summary>
            [Column(IsPrimaryKey = true, Name = "UserID")]
            public long UserID
            {
                get { return _UserID; }
                set { _UserID = value; }
            }

            [Column(Name = "UserFirstName")]
            public string UserFirstName
            {
                get { return _UserFirstName; }
                set { _UserFirstName = value; }
            }

            [Column(Name = "UserLastName")]
            public string UserLastName
            {
                get { return _UserLastName; }
                set { _UserLastName = value; }
            }

            [Column(Name = "UserName")]
            public string UserName
            {
                get { return _UserName; }
                set { _UserName = value; }
            }

            [Column(Name = "UserPasswordHash")]
            public string UserPasswordHash
            {
                get { return _UserPasswordHash; }
                set { _UserPasswordHash = value; }
            }

            [Column(Name = "UserEnabled")]
            public bool UserEnabled
            {
                get { return _UserEnabled; }
                set { _UserEnabled = value; }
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

            public TUsers() { }

            public TUsers(TMobileAppObject mo) : base(mo) { }

            public override void Copy(TMobileAppObject mo)
            {
                // Each line casts mo to TUsers, so any other subtype of TMobileAppObject throws
                // InvalidCastException here and leaves this object unchanged.
                this.UserID = ((TUsers)mo).UserID;
                this.UserFirstName = ((TUsers)mo).UserFirstName;
                this.UserLastName = ((TUsers)mo).UserLastName;
                this.UserName = ((TUsers)mo).UserName;
                this.UserPasswordHash = ((TUsers)mo).UserPasswordHash;
                this.UserEnabled = ((TUsers)mo).UserEnabled;
                this.IsArchived = ((TUsers)mo).IsArchived;
                this.InsertedBy = ((TUsers)mo).InsertedBy;
                this.InsertedDate = ((TUsers)mo).InsertedDate;
                this.UpdatedBy = ((TUsers)mo).UpdatedBy;
                this.UpdatedDate = ((TUsers)mo).UpdatedDate;
            }

            public override void Clear()
            {
                this.UserID = 0;
                this.UserFirstName = "";
                this.UserLastName = "";
                this.UserName = "";
                this.UserPasswordHash = "";
                this.UserEnabled = false;
                this.IsArchived = false;
                this.InsertedBy = 0;
                // MinValue on both dates marks them as unset after Clear, matching the field
                // defaults.
                this.InsertedDate = DateTime.MinValue;
                this.UpdatedBy = 0;
                this.UpdatedDate = DateTime.MinValue;
            }
        }
}
