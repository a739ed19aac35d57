/*
 * Codes for road lining type, item category and colour, each numbered from one.
 */
namespace Valtelix.Mobile.WSMobileAppAPI
{
    public enum ERoadLiningType
    {
        Paint = 1,
        Thermoplastic = 2,
        Antiskid = 3
    }

    public enum ERoadliningItemCategory
    {
        Longitudinal = 1,
        Transverse = 2,
        Parking = 3,
        LettersAndArrows = 4,
        TrianglesAndSymbols = 5,
        CrossingsAndRoundabouts = 6,
        Spray = 7,
        Rib = 8,
        RemovalTackCoatDrying = 9,
        Extrusion = 10,
        Studs = 11,
        NonProductive = 12,
        /// <summary>
        /// Thirteen is skipped after NonProductive, so casting 13 gives no named category.
        /// </summary>
        Paint = 14,
        Antiskid = 15,
    }

    public enum ERoadLiningColour
    {
        White = 1,
        Yellow = 2,
        Other = 3
    }
}
