/*
 * Base for row records whose constructors either reset every field through Clear or take them from
 * another record through Copy.
 */
namespace Valtelix.Mobile.WSMobileAppAPI
{
    internal abstract class TMobileAppObject
    {
        public abstract void Copy(TMobileAppObject mo);
        public abstract void Clear();

        public TMobileAppObject()
        {
            this.Clear();
        }

        public TMobileAppObject(TMobileAppObject mo)
        {
            this.Copy(mo);
        }
    }
}
