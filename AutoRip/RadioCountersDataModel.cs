/*
 * Holds a station count for binding. setStationsCount raises StationsCount only when the value
 * differs, so writing the same count again stays silent.
 */
using ManagedInterfaces;

namespace AutoRip
{
    public class RadioCountersDataModel : BindableObject, IRadioCountersDataModel
    {
        private int stationsCount;

        public int StationsCount
        {
            get { return stationsCount; }
        }

        public void setStationsCount(int count)
        {
            if (stationsCount != count)
            {
                stationsCount = count;
                Notify("StationsCount");
            }
        }
    }
}
