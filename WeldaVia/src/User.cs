/*
 * Holds a user's fields, with "Unknown" text, ID -1 and disabled as defaults, together with the
 * MessageHeader it was built for. GetUserSeq passes that header and the fixed table name "Users"
 * to Database.getTableSeq and returns its result. The header-only constructor also marks the user
 * as taken from a JSON array.
 */
using System;
using System.Web;
using Jayrock.Json;
using System.Data.Linq;

namespace WeldaVia
{
    public class User
    {
        private long _systemUserID;

        private string _userFirstName;
        private string _userLastName;
        private string _userName;
        private string _userPasswordHash;
        private bool _userEnabled;

        /// <summary>
        /// Set to true only by the header-only constructor.
        /// </summary>
        private bool _isPartOfJsonArray = false;

        /// <summary>
        /// Kept so that GetUserSeq can pass it to Database.getTableSeq.
        /// </summary>
        private MessageHeader header;

        public long SystemUserID
        {
            get { return _systemUserID; }
            set { _systemUserID = value; }
        }

        public String UserFirstName
        {
            get { return _userFirstName; }
            set { _userFirstName = value; }
        }

        public String UserLastName
        {
            get { return _userLastName; }
            set { _userLastName = value; }
        }

        public String UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        public String UserPasswordHash
        {
            get { return _userPasswordHash; }
            set { _userPasswordHash = value; }
        }

        public bool UserEnabled
        {
            get { return _userEnabled; }
            set { _userEnabled = value; }
        }

        public User(long userID, MessageHeader headerObject)
        {
            // SetupObject must run before the ID is assigned, or it would reset SystemUserID to
            // -1.
            header = headerObject;
            SetupObject();
            SystemUserID = userID;
        }

        /*
         * 
         * This signifies that the user object was encoded into JSON that is part
         * of an array containing other users, where the name of it is indeterminate.
         * 
         */
        public User(MessageHeader headerObject)
        {
            header = headerObject;
            _isPartOfJsonArray = true;
            SetupObject();
        }

        private void SetupObject()
        {
            SystemUserID = -1;
            UserFirstName = "Unknown";
            UserLastName = "Unknown";
            UserName = "Unknown";
            UserPasswordHash = "Unknown";
            UserEnabled = false;
        }

        /// <summary>
        /// The table name is fixed, so the result depends only on the header and the database
        /// passed in.
        /// </summary>
        public JsonObject GetUserSeq(Database db)
        {
            return Database.getTableSeq("Users", header, db);
        }


    }
}
