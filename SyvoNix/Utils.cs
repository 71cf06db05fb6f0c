/*
 * Writes a bool into the Kernel section of RSConfig as the integer 1 or 0.
 */
namespace SyvoNix
{
    // the kernel's keys in the program's settings
    static class Utils
    {
        /// <summary>
        /// A key name that can be passed to ConfigWriteInt.
        /// </summary>
        public const string cszAudialsDontBringUpExistingWindow = "DontBringUpExistingWindow";

        public static unsafe void ConfigWriteInt(string keyName, bool value)
        {
            RSConfig.Instance()->GetSection("Kernel")->GetKey(keyName, "0")->SetInt(value ? 1 : 0);
        }
    }
}
