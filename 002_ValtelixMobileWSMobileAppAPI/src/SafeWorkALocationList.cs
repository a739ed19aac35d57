namespace Valtelix.Mobile.WSMobileAppAPI
{
}
