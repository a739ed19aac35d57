/*
 * Loads every messaging assembly named in the "MessagingDLLs" configuration section into the
 * static assemblys list, pairing each one by position with the "ApplicationNames" section.
 * loadDLLs appends without clearing the list, so calling it twice adds every assembly again. Both
 * sections must exist, or the cast yields null and the loop fails.
 */
using System.Configuration;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Reflection;
using System.Web;
using System.Web.SessionState;
using System.Web.Caching;
using System.Xml.Serialization;

namespace WeldaVia
{
    public static class Global
    {
        public static List<ValtelixAssembly> assemblys = new List<ValtelixAssembly>();

        public static void loadDLLs()
        {
            
            NameValueCollection dlls = (NameValueCollection) ConfigurationManager.GetSection("MessagingDLLs");
            NameValueCollection appNames = (NameValueCollection)ConfigurationManager.GetSection("ApplicationNames");

            for (int i = 0; i < dlls.Count; i++)
            {
                ValtelixAssembly assem = new ValtelixAssembly();
                assem.AssemblyLocation = dlls[i];
                // Assembly.LoadFrom throws if the path cannot be loaded; the loop stops there, and
                // the entries added before the failure stay in the list.
                assem.AssemblyRaw = Assembly.LoadFrom(assem.AssemblyLocation);
                // Entries pair by index: ApplicationNames key i becomes ApplicationName and value
                // i becomes AssemblyName. With three DLLs and two names, the third entry gets
                // AssemblyName "Unknown" and a null ApplicationName.
                if (appNames.Count > i && appNames[i] != null)
                {
                    assem.ApplicationName = appNames.AllKeys[i];
                    assem.AssemblyName = appNames[i];
                }
                else
                {
                    assem.AssemblyName = "Unknown";
                }
                assemblys.Add(assem);
            }
        }
    }    
}
