/*
 * Two job kinds numbered from one, so zero names neither.
 */
namespace Valtelix.Mobile.WSMobileAppAPI
{
    public enum EJobType
    {
        Lining = 1,
        Antiskid = 2
    }
}
