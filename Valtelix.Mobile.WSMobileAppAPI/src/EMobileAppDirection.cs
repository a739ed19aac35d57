/*
 * Sync direction; Incident sets ClientToMobile in its SetDirection override.
 */
namespace Valtelix.Mobile.WSMobileAppAPI
{
    public enum EMobileAppDirection
    {
        ClientToMobile = 1,
        MobileToClient = 2
    };
}
