namespace ManagedInterfaces
{
    public enum EnumAudialsFeatures
    {
        ENCODE_AAC_ALLOWED
    }
}
