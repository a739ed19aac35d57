/*
 * Holds the header of a JSON message. The JSON constructor fills each field the header supplies
 * and keeps defaults for the rest. It then checks the device against whitelist rows and the user
 * against the user, application-user and application tables, and logs a failed device check.
 * GetJSONForServer builds the header for outgoing messages independently of the parsed fields. The
 * two authentication flags can only be set inside that constructor.
 */
using System;
using System.Linq;
using System.Web;
using Jayrock.Json;

namespace WeldaVia
{
    public partial class MessageHeader
    {
        private String _type;
        private String _timestamp;
        private String _deviceID;
        private long _userID;
        /// <summary>
        /// Starts false and becomes true only in AuthenticateDevice; the property exposes no
        /// setter.
        /// </summary>
        private bool _deviceAuthenticated;
        /// <summary>
        /// Starts false and becomes true only in AuthenticateUser.
        /// </summary>
        private bool _userAuthenticated;
        private String _username;
        private String _passwordHash;
        private String _application;
        private GeoLocation _geoLoc;

        public String Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public String Timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; }
        }

        public String DeviceID
        {
            get { return _deviceID; }
            set { _deviceID = value; }
        }

        public long UserID
        {
            get { return _userID; }
            set { _userID = value; }
        }

        public String Username
        {
            get { return _username; }
            set { _username = value; }
        }

        public String PasswordHash
        {
            get { return _passwordHash; }
            set { _passwordHash = value; }
        }

        public String Application
        {
            get { return _application; }
            set { _application = value; }
        }

        public GeoLocation GeoLoc
        {
            get { return _geoLoc; }
            set { _geoLoc = value; }
        }

        public bool DeviceAuthenticated
        {
            get { return _deviceAuthenticated; }
        }

        public bool UserAuthenticated
        {
            get { return _userAuthenticated; }
        }

        public MessageHeader()
        {
            Type = "";
            // The timestamp is stored as already formatted text, not as a DateTime.
            Timestamp = DateTimeConvert.DateTimeToMobileString(DateTime.MinValue);
            DeviceID = "";
            Username = "";
            PasswordHash = "";
            Application = "";
            // The parameterless constructor leaves UserID at its default of 0, whereas the JSON
            // constructor sets -1.
            GeoLoc = new GeoLocation();
        }

        public JsonObject GetJSONForServer()
        {
            JsonObject header = new JsonObject();
            header.Add("Type", Type);
            header.Add("Application", Application);
            // Outgoing headers use the fixed DeviceID "OMC" and the current local time, ignoring
            // this object's own DeviceID and Timestamp.
            header.Add("DeviceID", "OMC"); // this should always be this for server->device messages
            header.Add("Timestamp", DateTimeConvert.DateTimeToISO(DateTime.Now));
            return header;
        }

        /// <summary>
        /// Defaults come first, then parsing, then authentication, because both checks read
        /// DeviceID, Username, PasswordHash and Application from the parsed values.
        /// </summary>
        public MessageHeader(JsonObject JSONHeader, Database db)
        {
            Type = "";
            Timestamp = DateTimeConvert.DateTimeToMobileString(DateTime.MinValue);
            DeviceID = "";
            UserID = -1;
            Username = "";
            PasswordHash = "";
            Application = "";
            GeoLoc = new GeoLocation();

            if (JSONHeader.Contains("Type"))
            {
                Type = JSONHeader["Type"].ToString();
            }

            if (JSONHeader.Contains("DeviceID"))
            {
                DeviceID = JSONHeader["DeviceID"].ToString();
            }

            if (JSONHeader.Contains("SystemUserID"))
            {
                long outUserID = -1;
                // A failed TryParse sets outUserID to 0, so a SystemUserID of "abc" gives UserID
                // 0, not the -1 default.
                Int64.TryParse(JSONHeader["SystemUserID"].ToString(), out outUserID);
                UserID = outUserID;
            }
                
            if (JSONHeader.Contains("Username"))
            {
                Username = JSONHeader["Username"].ToString();
            }

            if (JSONHeader.Contains("PasswordHash"))
            {
                PasswordHash = JSONHeader["PasswordHash"].ToString();
            }

            if (JSONHeader.Contains("Application"))
            {
                Application = JSONHeader["Application"].ToString();
            }

            if (JSONHeader.Contains("GeoLoc"))
            {
                // The cast throws InvalidCastException if "GeoLoc" holds anything other than a
                // JSON object.
                JsonObject GeoLocation = (JsonObject) JSONHeader["GeoLoc"];

                // If either coordinate key is missing, the location stays at 0,0 from the blank
                // GeoLocation.
                if (GeoLocation.Contains("Latitude") && GeoLocation.Contains("Longitude"))
                {
                    float latitude = 0;
                    float longitude = 0;
                    // A failed float.TryParse also writes 0 to its out value, so the pair keeps
                    // both parsed numbers only when both parse; if either fails, both end as 0.
                    // Parsing to float keeps about seven significant digits before the value is
                    // widened to double.
                    if (float.TryParse(GeoLocation["Latitude"].ToString(), out latitude))
                    {
                        if (!float.TryParse(GeoLocation["Longitude"].ToString(), out longitude))
                        {
                            latitude = 0;
                        }
                    }
                    else
                    {
                        longitude = 0;
                    }

                    GeoLoc.Latitude = latitude;
                    GeoLoc.Longitude = longitude;
                }
            }

            if (JSONHeader.Contains("Timestamp"))
            {
                try
                {
                    // Parsed text is reformatted into the mobile pattern; text that cannot be
                    // parsed leaves the DateTime.MinValue string.
                    Timestamp = DateTimeConvert.DateTimeToMobileString(DateTime.Parse(JSONHeader["Timestamp"].ToString()));
                }
                catch (ArgumentNullException e)
                {
                    Console.WriteLine(e.Message);
                    Timestamp = DateTimeConvert.DateTimeToMobileString(DateTime.MinValue);
                }
                catch (FormatException e)
                {
                    Console.WriteLine(e.Message);
                    Timestamp = DateTimeConvert.DateTimeToMobileString(DateTime.MinValue);
                }
            }

            // Both checks always run, and user authentication does not depend on the device
            // result.
            AuthenticateDevice(db);
            AuthenticateUser(db);

            if (!_deviceAuthenticated)
            {
                // Frame 1 is the caller of this constructor, so the log row records where the
                // header was built.
                System.Diagnostics.StackFrame ex = new System.Diagnostics.StackFrame(1, true);
                Log.addLog("Device Auth Failed:", DeviceID, Log.ErrorLevel_Verbose, DateTime.Now, ex, db);
            }
        }

        private void AuthenticateDevice(Database db)
        {
            // An empty or null DeviceID leaves the device unauthenticated without querying.
            if (DeviceID != null && !DeviceID.Equals(""))
            {
                db.tWhiteList = db.db.GetTable<Database.WhiteList>();
                db.tApplication = db.db.GetTable<Database.Application>();

                // Keeps whitelisted, non-archived rows for this DeviceID whose ApplicationID
                // exists in the Application table; the header's Application value plays no part in
                // this match.
                IQueryable<Database.WhiteList> whiteList = from white in db.tWhiteList
                                                           where white.DeviceID == this.DeviceID
                                                           from application in db.tApplication
                                                           where white.ApplicationID == application.ApplicationID &&
                                                           white.IsArchvied == false &&
                                                           white.Whitelisted == true
                                                           select white;

                // Any returned row sets the flag; no row leaves it false.
                foreach (Database.WhiteList listItem in whiteList)
                {
                    if (listItem.Whitelisted == true)
                    {
                        _deviceAuthenticated = true;
                    }
                }

            }
        }

        private void AuthenticateUser(Database db)
        {
            // An empty or null Username skips the query, so the user stays unauthenticated.
            if (Username != null && !Username.Equals(""))
            {
                db.tUsers = db.db.GetTable<Database.Users>();
                db.tApplication = db.db.GetTable<Database.Application>();
                db.tApplicationUsers = db.db.GetTable<Database.ApplicationUsers>();

                // Matches only when the stored hash equals the header's PasswordHash exactly, the
                // user is enabled, an enabled application-user link exists, and that application's
                // name equals the header's Application.
                IQueryable<Database.Users> users = from user in db.tUsers
                                                   where user.UserName == this.Username &&
                                                   user.UserPasswordHash == this.PasswordHash &&
                                                   user.UserEnabled == true
                                                   from appUser in db.tApplicationUsers
                                                   where appUser.UserID == user.UserID &&
                                                   appUser.ApplicationUserEnabled == true
                                                   from application in db.tApplication
                                                   where appUser.ApplicationID == application.ApplicationID &&
                                                   application.ApplicationName == this.Application
                                                   select user;

                // One or more matching rows is enough; the rows themselves are not used.
                if (users.Count() > 0)
                {
                    _userAuthenticated = true;
                }
            }
        }
    }
}
