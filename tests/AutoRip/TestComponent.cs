/*
 * Starts the AutoRip component once for the whole test run, the way the kernel joins it. The Lazy
 * value first points settings, the favourites database and the timers file into the test settings
 * folder, then starts the component with the shared Interfaces. Get returns that singleton to
 * every test. Restart runs the start again with new interfaces.
 */
using System;
using System.IO;
using System.Reflection;
using AutoRip;
using BelsaTra.DataBase;
using SyvoNix;

namespace Tormera.Tests.AutoRip
{
    // The AutoRip component as the kernel's start joins it: registered, interfaces collected, models created.
    static class TestComponent
    {
        public static readonly TormeraInterfaces Interfaces = new TormeraInterfaces();

        static readonly Lazy<AutoRipAudialsComponent> component = new Lazy<AutoRipAudialsComponent>(() =>
        {
            TestSettings.Use();
            FavoriteStationsDb.FilePath = Path.Combine(TestSettings.Folder, "Favorites.db");
            CRecordingTimerManager.TimersFilePath = Path.Combine(TestSettings.Folder, "RecordingTimers.txt");
            Start(Interfaces);
            return AutoRipAudialsComponent.Instance();
        });

        static void Start(TormeraInterfaces interfaces)
        {
            var componentsList = new TormeraComponentsList();
            componentsList.AddComponent(AutoRipAudialsComponent.Instance());
            var kernel = new KernelComponents();
            // StartComponents is given the kernel's licence manager, so it is set before the call.
            unsafe { kernel.m_pLicenseManager = IRSLicenseManager.Instance(); }
            kernel.StartComponents(componentsList, interfaces);
            AutoRipAudialsComponent.Instance().InitComponent(interfaces);
        }

        // the start of a new run of the program: nothing of this run's licence is remembered
        public static TormeraInterfaces Restart()
        {
            Get();
            // Get makes sure the one-time setup has run first. Clearing this private static field
            // through reflection drops the licence kept from the previous start, as a new run of
            // the program would.
            typeof(BandwidthAndStationLimits).GetField("lastUnlimitedStationsLicense", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            var interfaces = new TormeraInterfaces();
            Start(interfaces);
            return interfaces;
        }

        public static AutoRipAudialsComponent Get()
        {
            return component.Value;
        }
    }
}
