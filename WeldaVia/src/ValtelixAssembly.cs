/*
 * Holds a loaded messaging assembly with its application name and database connection settings.
 * Global.loadDLLs sets AssemblyLocation, AssemblyRaw, ApplicationName and AssemblyName. The class
 * has no constructor, so the database fields stay null until they are assigned.
 */
using System;
using System.Web;
using System.Reflection;

namespace WeldaVia
{
    public class ValtelixAssembly
    {
        private String _databaseName;
        private String _databaseServer;
        private String _databaseUser;
        private String _databasePassword;
        /// <summary>
        /// Null when Global.loadDLLs found no ApplicationNames entry at this assembly's index.
        /// </summary>
        private String _applicationName;
        /// <summary>
        /// Set to "Unknown" by Global.loadDLLs when there is no matching name.
        /// </summary>
        private String _assemblyName;
        private String _assemblyLocation;
        /// <summary>
        /// The Assembly returned by Assembly.LoadFrom for AssemblyLocation.
        /// </summary>
        private Assembly _assemblyRaw;

        public String DatabaseName
        {
            get { return _databaseName; }
            set { _databaseName = value; }
        }

        public String DatabaseServer
        {
            get { return _databaseServer; }
            set { _databaseServer = value; }
        }

        public String DatabaseUser
        {
            get { return _databaseUser; }
            set { _databaseUser = value; }
        }

        public String DatabasePassword
        {
            get { return _databasePassword; }
            set { _databasePassword = value; }
        }

        public String ApplicationName
        {
            get { return _applicationName; }
            set { _applicationName = value; }
        }

        public String AssemblyName
        {
            get { return _assemblyName; }
            set { _assemblyName = value; }
        }

        public String AssemblyLocation
        {
            get { return _assemblyLocation; }
            set { _assemblyLocation = value; }
        }

        public Assembly AssemblyRaw
        {
            get { return _assemblyRaw; }
            set { _assemblyRaw = value; }
        }
    }
}
