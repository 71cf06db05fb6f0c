/*
 * Deletes a given set of recording timers, reporting success, and saves the recording list.
 */
using System.Collections.ObjectModel;

namespace AutoRip
{
    public interface IRipJobManager
    {
        bool DeleteRecordingTimers(ObservableCollection<IRecordingTimer> delList);
        void SaveRecordingList();
    }
}
