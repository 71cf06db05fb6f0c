/*
 * Station count for status display, read as a property and set through setStationsCount.
 */
namespace AutoRip
{
    public interface IRadioCountersDataModel
    {
        int StationsCount { get; }
        void setStationsCount(int count);
    }
}
