using System;
using System.Diagnostics;

namespace BelsaTra
{
    // times a block of the skin engine: using (new StopWatchNET("name")) { ... }; the time goes to the log
    public class StopWatchNET : IDisposable
    {
        private readonly string name;
        private readonly Stopwatch watch = Stopwatch.StartNew();

        public StopWatchNET(string name)
        {
            this.name = name;
        }

        public void Dispose()
        {
            watch.Stop();
            BelsaTra.Utils.Logger.Instance().WriteLog(BelsaTra.Utils.LogLevels.TRACE, name + ": " + watch.ElapsedMilliseconds + " ms");
        }
    }
}
