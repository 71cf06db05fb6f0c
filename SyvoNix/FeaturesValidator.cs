/*
 * Answers feature checks against a native features interface. When a refused feature should prompt
 * the user, it logs a warning and asks BuyNowInterface to raise its license check.
 */
using ManagedInterfaces;
using BelsaTra.Utils;


partial class FeaturesValidator : IFeaturesValidator
{
    private unsafe IAudialsFeatures* m_pIAudialsFeatures;

    public unsafe FeaturesValidator(IAudialsFeatures *pIAudialsFeatures)
    {
        m_pIAudialsFeatures = pIAudialsFeatures;
    }

    private bool isLoggedIn;

    // asks the licence manager; a feature it does not license is refused
    public virtual unsafe bool isFeatureAllowed(EnumAudialsFeatures feature, bool showLicenseDlg)
    {
        // A null features pointer refuses every feature. The result is computed before the prompt,
        // so a license entered in response does not change this return value.
        bool allowed = m_pIAudialsFeatures != null && m_pIAudialsFeatures->IsFeatureLicensed((int)feature);
        if (!allowed && showLicenseDlg)
        {
            Logger.Instance().WriteLog(LogLevels.WARNING, "Feature " + feature + " needs a licence");
            BelsaTra.License.BuyNow.BuyNowInterface.RaiseCheckLicense();
        }
        return allowed;
    }

    public void OnLoginStateChanged(bool logined)
    {
        isLoggedIn = logined;
    }
}
