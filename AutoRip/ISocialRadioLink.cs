/*
 * A named link with a URL, used for social radio entries.
 */
namespace AutoRip
{
    public interface ISocialRadioLink
    {
        string Name { get; set; }
        string Url { get; set; }
    }
}
