/*
 * Maps rows of the MobileApplications table and fetches one by key or by name through static
 * lookups. The key constructor copies the fetched row into itself and falls back to a blank
 * object, with ID -1 and an empty name, when nothing matches. Both lookups return a new blank
 * object instead of null when no row is found.
 */
using System;
using System.Linq;
using Jayrock.Json;
using Jayrock;

namespace WeldaVia
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="MobileApplications")]
    public class MobileApplication
	{
        private long _mobileApplicationID;
        private string _mobileApplicationName;

        public MobileApplication()
        {
            BlankMobileApplication();
        }

        /// <summary>
        /// The int key widens to the long that getMobileApplicationObject takes.
        /// </summary>
        public MobileApplication(int MobileApplicationPK, Database db)
        {
            MobileApplication moap = getMobileApplicationObject(MobileApplicationPK, db);

            // The lookup never returns null, so the ID test against -1 decides the outcome.
            if (moap != null && moap.MobileApplicationID > 0)
            {
                MobileApplicationID         = moap.MobileApplicationID;
                MobileApplicationName       = moap.MobileApplicationName;
            }
            else
            {
                BlankMobileApplication();
            }
        }

        private void BlankMobileApplication()
        {
            MobileApplicationID             = -1;
            MobileApplicationName           = "";
        }

        /// <summary>
        /// The database generates this key on insert.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(IsPrimaryKey=true, Name="MobileApplicationID", IsDbGenerated=true)]
        public long MobileApplicationID
        {
            get
            {
                return this._mobileApplicationID;
            }
            set
            {
                this._mobileApplicationID = value;
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "MobileApplicationName")]
        public string MobileApplicationName
        {
            get
            {
                return this._mobileApplicationName;
            }
            set
            {
                this._mobileApplicationName = value;
            }
        }

        /*
         * Static methods to fetch various things from the database.
         * 
         */

        public static MobileApplication getMobileApplicationObject(long MobileApplicationPK, Database db)
        {
            // Keys of zero or below return a blank object without querying.
            if (MobileApplicationPK > 0)
            {
                IQueryable<MobileApplication> appList = null;
                // The table handle is stored on the shared Database object before the query.
                db.tMobileApplications = db.db.GetTable<MobileApplication>();
                appList = from moap in db.tMobileApplications where moap.MobileApplicationID == MobileApplicationPK select moap;

                if (appList != null && appList.Count<MobileApplication>() > 0)
                {
                    return appList.First<MobileApplication>();
                }
            }
            return new MobileApplication();
        }

        public static MobileApplication getMobileApplicationObjectByName(String MobileApplciationName, Database db)
        {
            // An empty name skips the query; a null name throws at Equals. When several rows share
            // a name, First returns one of them.
            if (!MobileApplciationName.Equals(""))
            {
                IQueryable<MobileApplication> appList = null;
                db.tMobileApplications = db.db.GetTable<MobileApplication>();
                appList = from moap in db.tMobileApplications where moap.MobileApplicationName == MobileApplciationName select moap;

                if (appList != null && appList.Count<MobileApplication>() > 0)
                {
                    return appList.First<MobileApplication>();
                }
            }
            return new MobileApplication();
        }
	}
}
