/*
 * Three outcomes starting at one; a default zero matches none.
 */
namespace Valtelix.Mobile.WSMobileAppAPI
{
    public enum EPOWRiskAssessmentStatus
    {
        Pass = 1,
        Fail = 2,
        NotApplicable = 3,
    }
}
