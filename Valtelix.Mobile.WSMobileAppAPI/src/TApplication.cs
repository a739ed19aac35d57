/*
 * Maps one Application row to an object through LINQ to SQL attributes, so a DataContext can read
 * and write it by property. Copy takes both columns from another TApplication, and Clear points
 * the object at the configured application with an empty name.
 */
using System.Data.SqlClient;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// TApplication - Class for encapsulating Application
    /// </summary>
    [Table(Name = "Application")]
    class TApplication : TMobileAppObject
    {
        long _ApplicationID = 0;
        string _ApplicationName;

        /// <summary>
        /// IsDbGenerated means the database assigns this key on insert, and LINQ to SQL writes it
        /// back here after submit.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "ApplicationID", IsDbGenerated = true)]
        public long ApplicationID
        {
            get { return _ApplicationID; }
            set { _ApplicationID = value; }
        }

        [Column(Name = "ApplicationName")]
        public string ApplicationName
        {
            get { return _ApplicationName; }
            set { _ApplicationName = value; }
        }

        public TApplication() { }

        public TApplication(TMobileAppObject mo) : base(mo) { }

        public override void Copy(TMobileAppObject mo)
        {
            this.ApplicationID = ((TApplication)mo).ApplicationID;
            this.ApplicationName = ((TApplication)mo).ApplicationName;
        }

        public override void Clear()
        {
            // A new instance starts with ID 0, but a cleared one carries the configured
            // ApplicationID instead.
            this.ApplicationID = Properties.Settings.Default.ApplicationID;
            this.ApplicationName = "";
        }
    }
}
