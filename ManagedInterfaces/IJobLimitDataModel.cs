/*
 * Lists and current selections behind the job dialog: types, values and minutes. JobDialog shows
 * its minutes box only while JobDataMinutesList is non-null. Only JobDataDisplayList among the
 * lists can be replaced.
 */
using System.Collections.Generic;

namespace ManagedInterfaces
{
    public interface IJobLimitDataModel
    {
        List<JobLimit.IJobItemType> JobTypesDisplayList { get; }
        List<JobLimit.IJobItemData> JobDataDisplayList { get; set; }
        List<JobLimit.IJobItemData> JobDataMinutesList { get; }
        bool IsEnable { get; set; }
        JobLimit.IJobItemType CurrentJobTypeItem { get; set; }
        JobLimit.IJobItemData CurrentJobDataItem { get; set; }
        JobLimit.IJobItemData CurrentJobDataMinuteItem { get; set; }
    }
}
