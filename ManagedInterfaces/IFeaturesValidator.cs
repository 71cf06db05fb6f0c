/*
 * Checks one EnumAudialsFeatures value per call, with the showLicenseDlg flag passed alongside.
 */
namespace ManagedInterfaces
{
    public interface IFeaturesValidator
    {
        bool isFeatureAllowed(EnumAudialsFeatures feature, bool showLicenseDlg);
    }
}
