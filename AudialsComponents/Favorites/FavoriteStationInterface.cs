/*
 * Read view of a favourite station; through it only ListName, sortIndex and Modified can be
 * changed.
 */
namespace AudialsComponents.Favorites
{
    public interface FavoriteStationInterface
    {
        string Id { get; }
        int StationId { get; }
        int UberId { get; }
        string ListName { get; set; }
        int sortIndex { get; set; }
        double Modified { get; set; }
        bool IsNew { get; }
        bool IsMarkedToDelete { get; }
    }
}
