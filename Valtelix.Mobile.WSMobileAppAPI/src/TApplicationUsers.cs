/*
 * Maps an ApplicationUsers row to an object for LINQ to SQL; the row links an application ID to a
 * user ID and has an enabled flag. Copy takes every column from another TApplicationUsers, and
 * Clear returns the fields to defaults tied to the configured application.
 */
using System.Data.SqlClient;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// TApplicationUsers - Class for encapsulating ApplicationUsers
    /// </summary>
    [Table(Name = "ApplicationUsers")]
    class TApplicationUsers : TMobileAppObject
    {
        long _ApplicationUserID = 0;
        long _ApplicationID = 0;
        long _UserID = 0;
        bool _ApplicationUserEnabled = false;

        /// <summary>
        /// The database fills this key on insert, so a new link can be added with 0 here and read
        /// back after submit.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "ApplicationUserID", IsDbGenerated = true)]
        public long ApplicationUserID
        {
            get { return _ApplicationUserID; }
            set { _ApplicationUserID = value; }
        }

        [Column(Name = "ApplicationID")]
        public long ApplicationID
        {
            get { return _ApplicationID; }
            set { _ApplicationID = value; }
        }

        [Column(Name = "UserID")]
        public long UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }

        [Column(Name = "ApplicationUserEnabled")]
        public bool ApplicationUserEnabled
        {
            get { return _ApplicationUserEnabled; }
            set { _ApplicationUserEnabled = value; }
        }

        public TApplicationUsers() { }

        public TApplicationUsers(TMobileAppObject mo) : base(mo) { }

        public override void Copy(TMobileAppObject mo)
        {
            // mo must be a TApplicationUsers. Any other type makes the first cast throw
            // InvalidCastException, and null throws NullReferenceException, each before any field
            // changes.
            this.ApplicationUserID = ((TApplicationUsers)mo).ApplicationUserID;
            this.ApplicationID = ((TApplicationUsers)mo).ApplicationID;
            this.UserID = ((TApplicationUsers)mo).UserID;
            this.ApplicationUserEnabled = ((TApplicationUsers)mo).ApplicationUserEnabled;
        }

        public override void Clear()
        {
            this.ApplicationUserID = 0;
            // ApplicationID is the only field not zeroed, so a cleared link still names the
            // configured application.
            this.ApplicationID = Properties.Settings.Default.ApplicationID;
            this.UserID = 0;
            this.ApplicationUserEnabled = false;
        }
    }
}
