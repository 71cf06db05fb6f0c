/*
 * Use creates the folder and points the environment variable and the static file paths at it. Set
 * calls Use first and then writes one key of the program's configuration.
 */
using System;
using System.IO;

namespace Tormera.Tests
{
    // Points the program's settings, profile and account files at a folder of the test run.
    static class TestSettings
    {
        /// <summary>
        /// The field is static, so one folder is shared by all tests in the run.
        /// </summary>
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "tormera-tests-" + Guid.NewGuid());

        public static void Use()
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("TORMERA_SETTINGS", Path.Combine(Folder, "Tormera.ini"));
            ProfilingHelper.ProfileFilePath = Path.Combine(Folder, "StartupProfile.txt");
            TormeraLogin.AccountFilePath = Path.Combine(Folder, "Account.dat");
        }

        public static unsafe void Set(string section, string key, string value)
        {
            Use();
            RSConfig.Instance()->GetSection(section)->GetKey(key, value)->SetString(value);
        }
    }
}
