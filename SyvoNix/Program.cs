/*
 * Takes the entry time before the kernel is built, reports it, and returns kernel.Run's result as
 * the exit code.
 */
using System;

namespace SyvoNix
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            DateTime mainEnteredTimeStamp = DateTime.Now;
            ManagedKernel kernel = new ManagedKernel();
            kernel.ReportMainEnteredTimeStamp(mainEnteredTimeStamp);
            return kernel.Run();
        }
    }
}
