/*
 * Codes for material colour, type and paint category.
 */
namespace Valtelix.Mobile.WSMobileAppAPI
{
    public enum EMaterialColour
    {
        /// <summary>
        /// Zero makes NotApplicable the default of an unset colour.
        /// </summary>
        NotApplicable = 0,
        White = 1,
        YellowRed = 2
    }

    public enum EMaterialType
    {
        /// <summary>
        /// Starts at one; zero names no type.
        /// </summary>
        Screed = 1,
        SprayRib = 2,
        Paint = 3,
        Studs = 4,
        AntiSkid = 5,
        Other = 6
    }

    public enum EMaterialPaintCategory
    {
        NotApplicable = 0,
        CR = 1,
        OPE = 2,
        MMA = 3,
        MMASpray = 4,
        RollGrip = 5,
        Consumables = 6,
    }
}
