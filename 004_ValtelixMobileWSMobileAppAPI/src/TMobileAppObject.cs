using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    ///     Virtual object that is inherited by all table objects
    ///         to encapsulate common functionality across all mobile object types.
    /// </summary>
    internal abstract class TMobileAppObject
    {
        /// <summary>
        /// The base constructors call these overrides before any derived constructor body runs.
        /// </summary>
        public abstract void Copy(TMobileAppObject mo);
        public abstract void Clear();
        public TMobileAppObject()
        {
            Clear();
        }

        public TMobileAppObject(TMobileAppObject mo)
        {
            Copy(mo);
        }
    }
}
