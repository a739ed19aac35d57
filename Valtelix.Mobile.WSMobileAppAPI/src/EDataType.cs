/*
 * Numbers the kinds of captured data, signatures and images, from one to seven.
 */
namespace Valtelix.Mobile.WSMobileAppAPI
{
    public enum EDataType
    {
        CustomerSignature = 1,
        InspectorSignature = 2,
        CameraImage = 3,
        SketchImage = 4,
        OperativeSignatureDRS = 5,
        OperativeSignatureTimesheet = 6,
        OperativeSignaturePOWChecklist = 7
    }
}
