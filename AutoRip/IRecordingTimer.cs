/*
 * A scheduled recording with comment, server name, start and end times, status id, duration and
 * scheduled flag.
 */
using System;

namespace AutoRip
{
    public interface IRecordingTimer
    {
        string Comment { get; set; }
        string ServerName { get; set; }
        DateTime StartDate { get; set; }
        DateTime EndDate { get; set; }
        int StatusID { get; }
        TimeSpan Duration { get; }
        bool IsScheduled { get; }
    }
}
