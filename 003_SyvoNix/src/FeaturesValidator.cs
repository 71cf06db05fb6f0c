using ManagedInterfaces;
using BelsaTra.Utils;


partial class FeaturesValidator : IFeaturesValidator
{
    private unsafe IAudialsFeatures* m_pIAudialsFeatures;

    public unsafe FeaturesValidator(IAudialsFeatures *pIAudialsFeatures)
    {
        m_pIAudialsFeatures = pIAudialsFeatures;
    }
}
