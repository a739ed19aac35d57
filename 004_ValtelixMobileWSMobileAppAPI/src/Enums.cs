/*
 * Declares integer-backed enumerations for jobs, lining, materials, risk assessment, item
 * categories and captured data; eight of the ten start at 1, so 0 names no member there.
 */
namespace Valtelix.Mobile.WSMobileAppAPI;

public enum EJobType
{
    Lining = 1,
    Antiskid
}

public enum ERoadLiningType
{
    Paint = 1,
    Thermoplastic,
    Antiskid
}

public enum ERoadLiningColour
{
    White = 1,
    Yellow,
    Other
}

public enum EMobileAppDirection
{
    ClientToMobile = 1,
    MobileToClient
}

public enum EMaterialType
{
    Screed = 1,
    SprayRib,
    Paint,
    Studs,
    AntiSkid,
    Other
}

public enum EMaterialPaintCategory
{
    /// <summary>
    /// With no explicit values, this enum starts at 0: NotApplicable is 0 and Consumables is 6.
    /// </summary>
    NotApplicable,
    CR,
    OPE,
    MMA,
    MMASpray,
    RollGrip,
    Consumables
}

public enum EMaterialColour
{
    NotApplicable = 0,
    White,
    YellowRed
}

public enum EPOWRiskAssessmentStatus
{
    Pass = 1,
    Fail,
    NotApplicable
}

public enum ERoadliningItemCategory
{
    Longitudinal = 1,
    Transverse,
    Parking,
    LettersAndArrows,
    TrianglesAndSymbols,
    CrossingsAndRoundabouts,
    Spray,
    Rib,
    RemovalTackCoatDrying,
    Extrusion,
    Studs,
    NonProductive,
    /// <summary>
    /// NonProductive implicitly gets 12, so 13 has no member, Paint is 14 and Antiskid follows as
    /// 15.
    /// </summary>
    Paint = 14,
    Antiskid
}

public enum EDataType
{
    CustomerSignature = 1,
    InspectorSignature,
    CameraImage,
    SketchImage,
    OperativeSignatureDRS,
    OperativeSignatureTimesheet,
    OperativeSignaturePOWChecklist
}
