/*
 * A radio list entry: its server id and whether it is a favored station.
 */
namespace AutoRip
{
    public interface IRadioItem
    {
        int ServerID { get; set; }
        bool IsFavoredStation { get; set; }
    }
}
