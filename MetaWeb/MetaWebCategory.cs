/// <summary>
/// Item categories declared in the global namespace, unlike the other MetaWeb types.
/// </summary>
public enum MetaWebCategory
{
    UNDEFINED,
    PURE_AUDIO,
    RECORDABLE_AUDIO,
    Radio
}
