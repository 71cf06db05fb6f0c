/*
 * Features checked through IFeaturesValidator.isFeatureAllowed, numbered from 0 in declared order.
 */
namespace ManagedInterfaces
{
    public enum EnumAudialsFeatures
    {
        ENCODE_AAC_ALLOWED,
        RADIO_UNLIMITED_STATIONS_ALLOWED,
        RADIO_RIP_ALLOWED
    }
}
