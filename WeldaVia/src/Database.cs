/*
 * Opens a LINQ to SQL connection to a SQL Server database and maps several of its tables to nested
 * row classes. A caller first builds the shared DataContext, either through
 * SetupDatabaseConnection, which reads the app settings and decrypts the password, or through
 * SetDBConnectionString, which uses the public string fields. getTableSeq then reads the stored
 * sequence number for one table name through that context. It wraps the number in a Message object
 * with Header and Body parts. Only tTableSeqs is assigned here, by getTableSeq.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Data.SqlClient;
using System.Data.Linq;
using System.Data.Linq.SqlClient;
using System.Data.Linq.Mapping;
using System.Configuration;
using Valtelix.Mobile.WSMobileAppAPI;



namespace WeldaVia
{
    /// <summary>
    /// Holds one DataContext plus typed table handles, and is passed as a whole into getTableSeq
    /// and into the IProcessor methods.
    /// </summary>
    public class Database
    {
        #region Database Objects

        /// <summary>
        /// Null until one of the two setup methods runs; getTableSeq dereferences it, so it throws
        /// NullReferenceException if neither setup method was called first.
        /// </summary>
        public DataContext db;
        /// <summary>
        /// Table handles obtained from db with GetTable belong to the DataContext that produced
        /// them, so a handle must be fetched again after db is replaced.
        /// </summary>
        public Table<TableSeqs> tTableSeqs;
        public Table<Log> tLog;
        public Table<WhiteList> tWhiteList;
        public Table<Users> tUsers;
        public Table<Application> tApplication;
        public Table<ApplicationUsers> tApplicationUsers;
        public Table<GeoLocation> tGeoLocations;
        public Table<MobileApplication> tMobileApplications;
        public Table<MobileApplicationVersion> tMobileApplicationVersions;

        #endregion


        #region Variables

        /// <summary>
        /// Inputs for SetDBConnectionString, which concatenates them exactly as given; set them
        /// before calling it.
        /// </summary>
        public string ServerStr;
        public string databaseStr;
        public string UserStr;
        public string PasswordStr;
        public string EncryptedPasswordStr;

        #endregion


        #region Functions

        /// <summary>
        /// Builds db from the public fields and uses PasswordStr as it stands, with no decryption
        /// step, unlike SetupDatabaseConnection.
        /// </summary>
        public void SetDBConnectionString()
        {
            db = new DataContext("Server=" + ServerStr + ";initial catalog=" + databaseStr + ";user=" + UserStr + ";Password=" + PasswordStr);
        }

        /// <summary>
        /// Reads the Server, ManagementDatabase, User and Password app settings and builds db from
        /// them; a missing key yields null from AppSettings, so its ToString call throws
        /// NullReferenceException before db is replaced.
        /// </summary>
        public void SetupDatabaseConnection()
        {
            string server = ConfigurationSettings.AppSettings["Server"].ToString();
            string database = ConfigurationSettings.AppSettings["ManagementDatabase"].ToString();
            string User = ConfigurationSettings.AppSettings["User"].ToString();
            string Password = ConfigurationSettings.AppSettings["Password"].ToString();


            // The Password setting holds ciphertext; it is decrypted here so that the plain value
            // is what goes into the connection string.
            Password = ValtelixCrypto.DecryptString(Password);

            db = new DataContext("Server=" + server + ";initial catalog=" + database + ";user=" + User + ";Password=" + Password);
        }

        /// <summary>
        /// Finds the TableSeqs row whose TableName equals tableName and returns its TableSeq in a
        /// JSON message that echoes the request header's Type and Application. Example: for a row
        /// with TableName "Users" and TableSeq 42, calling with "Users" gives
        /// {"Message":{"Header":{...},"Body":{"TableSeq":42}}}.
        /// </summary>
        public static Jayrock.Json.JsonObject getTableSeq(String tableName, MessageHeader header, Database db)
        {
            IQueryable<TableSeqs> TableSeqs = null;
            // Stays -1 when no row matches tableName, and that -1 is then sent as the Body's
            // TableSeq.
            long LastSeq = -1;

            // Refreshes the shared handle from the current context, so the query runs against
            // whatever connection db.db holds now.
            db.tTableSeqs = db.db.GetTable<TableSeqs>();
            // The query is deferred; Count and First below each send their own SQL query, so a
            // change to the table between them can alter the result.
            TableSeqs = db.tTableSeqs.Where(tableseqs => tableseqs.TableName.Equals(tableName));

            if (TableSeqs != null && TableSeqs.Count() > 0)
            {
                // If several rows share the name, First takes whichever row the server returns
                // first, as no ordering is applied.
                LastSeq = TableSeqs.First().TableSeq;
            }

            Jayrock.Json.JsonObject msg = new Jayrock.Json.JsonObject();
            Jayrock.Json.JsonObject jsonBundle = new Jayrock.Json.JsonObject();
            Jayrock.Json.JsonObject mHeaderObject = new Jayrock.Json.JsonObject();
            Jayrock.Json.JsonObject mBodyObject = new Jayrock.Json.JsonObject();

            mHeaderObject.Add("Type", header.Type);
            mHeaderObject.Add("Application", header.Application);
            // The timestamp is the server's local time when the reply is built, not a value taken
            // from the request.
            mHeaderObject.Add("Timestamp", DateTimeConvert.DateTimeToMobileString(DateTime.Now));

            mBodyObject.Add("TableSeq", LastSeq);

            jsonBundle.Add("Header", mHeaderObject);
            jsonBundle.Add("Body", mBodyObject);
            msg.Add("Message", jsonBundle);

            return msg;
        }

        #endregion

        #region Table Datatypes

        /// <summary>
        /// Row class for the Log table; each property maps one column by name through its Column
        /// attribute.
        /// </summary>
        [Table(Name = "Log")]
        public class Log
        {

            /// <summary>
            /// IsDbGenerated makes the database assign LogID on insert, and LINQ to SQL reads the
            /// value back after SubmitChanges; a value set before the insert is not sent.
            /// </summary>
            [Column(IsPrimaryKey = true, Name = "LogID", IsDbGenerated = true)]
            public long LogID
            {
                get { return _id; }
                set { _id = value; }
            }
            long _id;

            [Column(Name = "LogException")]
            public string LogException
            {
                get { return _exception; }
                set { _exception = value; }
            }
            private string _exception;


            [Column(Name = "LogText")]
            public string LogText
            {
                get { return _text; }
                set { _text = value; }
            }
            private string _text;

            [Column(Name = "LogErrorLevel")]
            public long LogErrorLevel
            {
                get { return _error; }
                set { _error = value; }
            }
            private long _error;

            [Column(Name = "LogDate")]
            public DateTime LogDate
            {
                get { return _date; }
                set { _date = value; }
            }
            private DateTime _date;

            [Column(Name = "LogSource")]
            public string LogSource
            {
                get { return _source; }
                set { _source = value; }
            }
            private string _source;

            [Column(Name = "LogPacketSize")]
            public long LogPacketSize
            {
                get { return _packetSize; }
                set { _packetSize = value; }
            }
            private long _packetSize;


        }


        /// <summary>
        /// Maps one table name to a stored sequence number; getTableSeq reads it by matching
        /// TableName.
        /// </summary>
        [Table(Name = "TableSeqs")]
        public class TableSeqs
        {

            /// <summary>
            /// The key column is named _id and is not database-generated, so a new row needs an
            /// explicit value.
            /// </summary>
            [Column(IsPrimaryKey = true, Name = "_id")]
            public long _id
            {
                get { return __id; }
                set { __id = value; }
            }
            long __id;

            [Column(Name = "TableName")]
            public string TableName
            {
                get { return _tableName; }
                set { _tableName = value; }
            }
            private string _tableName;


            [Column(Name = "TableSeq")]
            public long TableSeq
            {
                get { return _tableSeq; }
                set { _tableSeq = value; }
            }
            private long _tableSeq;


        }


        /// <summary>
        /// Row class linking a DeviceID to an ApplicationID, with a Whitelisted flag, an archive
        /// flag and audit columns.
        /// </summary>
        [Table(Name = "WhiteList")]
        public class WhiteList
        {
            [Column(IsPrimaryKey = true, Name = "_id")]
            public long _id
            {
                get { return _whiteListID; }
                set { _whiteListID = value; }
            }
            long _whiteListID;

            [Column(Name = "DeviceID")]
            public string DeviceID
            {
                get { return _deviceID; }
                set { _deviceID = value; }
            }
            private string _deviceID;

            /// <summary>
            /// Declared int here, whereas Application.ApplicationID is long; C# widens the int when
            /// the two are compared.
            /// </summary>
            [Column(Name = "ApplicationID")]
            public int ApplicationID
            {
                get { return _applicationID; }
                set { _applicationID = value; }
            }
            private int _applicationID;

            [Column(Name = "DeviceDetails")]
            public string DeviceDetails
            {
                get { return _deviceDetails; }
                set { _deviceDetails = value; }
            }
            private string _deviceDetails;

            /// <summary>
            /// The Whitelisted property reads and writes the _isEnabled field; the column name in
            /// the attribute, not the field name, decides the mapping.
            /// </summary>
            [Column(Name = "Whitelisted")]
            public bool Whitelisted
            {
                get { return _isEnabled; }
                set { _isEnabled = value; }
            }
            private bool _isEnabled;

            [Column(Name = "DateAdded")]
            public DateTime DateAdded
            {
                get { return _dateAdded; }
                set { _dateAdded = value; }
            }
            private DateTime _dateAdded;

            /// <summary>
            /// The property is named IsArchvied and the Column attribute maps it to IsArchived, so
            /// queries use the property name and SQL uses the column name.
            /// </summary>
            [Column(Name = "IsArchived")]
            public bool IsArchvied
            {
                get { return _isArchived; }
                set { _isArchived = value; }
            }
            private bool _isArchived;

            [Column(Name = "InsertedBy")]
            public int InsertedBy
            {
                get { return _insertedBy; }
                set { _insertedBy = value; }
            }
            private int _insertedBy;

            [Column(Name = "InsertedDate")]
            public DateTime InsertedDate
            {
                get { return _insertedDate; }
                set { _insertedDate = value; }
            }
            private DateTime _insertedDate;

            [Column(Name = "UpdatedBy")]
            public int UpdatedBy
            {
                get { return _updatedBy; }
                set { _updatedBy = value; }
            }
            private int _updatedBy;

            [Column(Name = "UpdatedDate")]
            public DateTime UpdatedDate
            {
                get { return _updatedDate; }
                set { _updatedDate = value; }
            }
            private DateTime _updatedDate;

        }

        /// <summary>
        /// Row class for Users; the password is held only as the UserPasswordHash string, and
        /// UserEnabled is a plain flag column.
        /// </summary>
        [Table(Name = "Users")]
        public class Users
        {
            /// <summary>
            /// UserID is not marked IsDbGenerated, so an inserted row is written with whatever
            /// UserID it carries, which is 0 if it was never set.
            /// </summary>
            [Column(IsPrimaryKey = true, Name = "UserID")]
            public long UserID
            {
                get { return _userID; }
                set { _userID = value; }
            }
            long _userID;

            [Column(Name = "UserFirstName")]
            public string UserFirstName
            {
                get { return _userFirstName; }
                set { _userFirstName = value; }
            }
            string _userFirstName;

            [Column(Name = "UserLastName")]
            public string UserLastName
            {
                get { return _userLastName; }
                set { _userLastName = value; }
            }
            string _userLastName;

            [Column(Name = "UserName")]
            public string UserName
            {
                get { return _userName; }
                set { _userName = value; }
            }
            string _userName;

            [Column(Name = "UserPasswordHash")]
            public string UserPasswordHash
            {
                get { return _userPasswordHash; }
                set { _userPasswordHash = value; }
            }
            string _userPasswordHash;

            [Column(Name = "UserEnabled")]
            public bool UserEnabled
            {
                get { return userEnabled; }
                set { userEnabled = value; }
            }
            bool userEnabled;


        }

        /// <summary>
        /// Row class for Application, holding a key and a name; ApplicationUsers and WhiteList
        /// carry an ApplicationID column of their own.
        /// </summary>
        [Table(Name = "Application")]
        public class Application
        {
            [Column(IsPrimaryKey = true, Name = "ApplicationID")]
            public long ApplicationID
            {
                get { return _applicationID; }
                set { _applicationID = value; }
            }
            long _applicationID;

            [Column(Name = "ApplicationName")]
            public string ApplicationName
            {
                get { return _applicationName; }
                set { _applicationName = value; }
            }
            string _applicationName;
        }

        /// <summary>
        /// Link rows pairing a UserID with an ApplicationID, each with its own enabled flag; no
        /// Association attributes are declared, so queries must join on these ids explicitly.
        /// </summary>
        [Table(Name = "ApplicationUsers")]
        public class ApplicationUsers
        {
            [Column(IsPrimaryKey = true, Name = "ApplicationUserID")]
            public long ApplicationUserID
            {
                get { return _applicationUserID; }
                set { _applicationUserID = value; }
            }
            long _applicationUserID;

            [Column(Name = "ApplicationID")]
            public long ApplicationID
            {
                get { return _applicationID; }
                set { _applicationID = value; }
            }
            long _applicationID;

            [Column(Name = "UserID")]
            public long UserID
            {
                get { return _userID; }
                set { _userID = value; }
            }
            long _userID;

            [Column(Name = "ApplicationUserEnabled")]
            public bool ApplicationUserEnabled
            {
                get { return _applicationUserEnabled; }
                set { _applicationUserEnabled = value; }
            }
            bool _applicationUserEnabled;
        }

        #endregion

    }
}
