/*
 * Collects server, database, user and password for two database connections, labelled WS_DRS and
 * OMC, from application configuration. The parameterless constructor reads both sets from typed
 * application settings. The string constructor reads the OMC set from appSettings keys and the
 * WS_DRS set from the matching entry of a MessagingDatabases section. Stored passwords are passed
 * through ValtelixCrypto.DecryptString before being kept. Callers read the values only through
 * internal properties.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    public class DatabaseCredentials
    {
        /// <summary>
        /// Every field starts as an empty string, so any value a constructor does not assign stays
        /// "" rather than null.
        /// </summary>
        private string m_WS_DRS_DatabaseName = "";
        private string m_WS_DRS_DatabaseServer = "";       // server
        private string m_WS_DRS_DatabaseUser = "";
        private string m_WS_DRS_DatabasePassword = "";
        private string m_OMC_DatabaseName = "";
        private string m_OMC_DatabaseServer = "";           // server
        private string m_OMC_DatabaseUser = "";
        private string m_OMC_DatabasePassword = "";

        public DatabaseCredentials()
        {
            WS_DRS_DatabaseServer = Properties.Settings.Default.WS_DRS_Server;
            WS_DRS_DatabaseName = Properties.Settings.Default.WS_DRS_Database;
            WS_DRS_DatabaseUser = Properties.Settings.Default.WS_DRS_User;
            // An empty stored password skips DecryptString and yields "", so a blank setting means
            // no password.
            WS_DRS_DatabasePassword = (Properties.Settings.Default.WS_DRS_Password.Length == 0 ? "" : ValtelixCrypto.DecryptString(Properties.Settings.Default.WS_DRS_Password));

            OMC_DatabaseServer = Properties.Settings.Default.OMC_Server;
            OMC_DatabaseName = Properties.Settings.Default.OMC_Database;
            OMC_DatabaseUser = Properties.Settings.Default.OMC_User;
            OMC_DatabasePassword = (Properties.Settings.Default.OMC_Password.Length == 0 ? "" : ValtelixCrypto.DecryptString(Properties.Settings.Default.OMC_Password));
        }

        public DatabaseCredentials(string webAassembleyName)
        {
            // Here the OMC values come from the appSettings keys Server, ManagementDatabase, User
            // and Password. The password is decrypted with no empty-string check, unlike in the
            // parameterless constructor.
            OMC_DatabaseServer = ConfigurationManager.AppSettings["Server"];
            OMC_DatabaseName = ConfigurationManager.AppSettings["ManagementDatabase"];
            OMC_DatabaseUser = ConfigurationManager.AppSettings["User"];
            OMC_DatabasePassword = ValtelixCrypto.DecryptString(ConfigurationManager.AppSettings["Password"]);

            // The section is read as key/value pairs whose keys are compared with
            // webAassembleyName below.
            NameValueCollection messagingDatabases = (NameValueCollection)System.Configuration.ConfigurationManager.GetSection("MessagingDatabases");

            for (int i = 0; i < messagingDatabases.Count; i++)
            {
                // The string == comparison is ordinal and case-sensitive. If no key matches, the
                // WS_DRS fields keep their empty defaults.
                if (messagingDatabases.GetKey(i) == webAassembleyName)
                {
                    // Each value holds server|database|user|encryptedPassword, so indexes 0 to 3
                    // must exist. For example, "srv1|Msgs|appuser|x" gives server "srv1", database
                    // "Msgs" and user "appuser", and "x" is passed to DecryptString. Any fields
                    // after the fourth are ignored.
                    string[] settings = messagingDatabases[i].Split('|');

                    WS_DRS_DatabaseServer = settings[0];
                    WS_DRS_DatabaseName = settings[1];
                    WS_DRS_DatabaseUser = settings[2];
                    WS_DRS_DatabasePassword = ValtelixCrypto.DecryptString(settings[3]);

                    // Stopping at the first match means later entries with an equal key are never
                    // read.
                    break;
                }
            }
        }

        #region Internal_Properties

        /// <summary>
        /// These internal properties pass values straight to and from the backing fields and do no
        /// validation.
        /// </summary>
        internal string WS_DRS_DatabaseName
        {
            get
            {
                return m_WS_DRS_DatabaseName;
            }

            set
            {
                m_WS_DRS_DatabaseName = value;
            }
        }

        internal string WS_DRS_DatabaseServer
        {
            get
            {
                return m_WS_DRS_DatabaseServer;
            }

            set
            {
                m_WS_DRS_DatabaseServer = value;
            }
        }

        internal string WS_DRS_DatabaseUser
        {
            get
            {
                return m_WS_DRS_DatabaseUser;
            }

            set
            {
                m_WS_DRS_DatabaseUser = value;
            }
        }

        internal string WS_DRS_DatabasePassword
        {
            get
            {
                return m_WS_DRS_DatabasePassword;
            }

            set
            {
                m_WS_DRS_DatabasePassword = value;
            }
        }

        internal string OMC_DatabaseName
        {
            get
            {
                return m_OMC_DatabaseName;
            }

            set
            {
                m_OMC_DatabaseName = value;
            }
        }

        internal string OMC_DatabaseServer
        {
            get
            {
                return m_OMC_DatabaseServer;
            }

            set
            {
                m_OMC_DatabaseServer = value;
            }
        }

        internal string OMC_DatabaseUser
        {
            get
            {
                return m_OMC_DatabaseUser;
            }

            set
            {
                m_OMC_DatabaseUser = value;
            }
        }

        internal string OMC_DatabasePassword
        {
            get
            {
                return m_OMC_DatabasePassword;
            }

            set
            {
                m_OMC_DatabasePassword = value;
            }
        }

        #endregion
    }
}
