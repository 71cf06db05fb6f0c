// Stand-in for the program's usage statistics (Program.TrackEvent): events are only counted.
using System.Collections.Generic;

static class Program
{
    public const string SPECIAL = "special";
    public static readonly List<string> TrackedEvents = new List<string>();

    public static void TrackEvent(string kind, string category, string action)
    {
        lock (TrackedEvents)
            TrackedEvents.Add(category + "/" + action);
    }
}
