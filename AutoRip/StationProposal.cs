/*
 * Holds a station id paired with its name, with no behaviour.
 */
namespace AutoRip
{
    public class StationProposal
    {
        public int StationId { get; set; }
        public string Name { get; set; }
    }
}
