using System;
using System.IO;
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
            var componentsList = new TormeraComponentsList();
            componentsList.AddComponent(AutoRipAudialsComponent.Instance());
            var kernel = new KernelComponents();
            unsafe { kernel.m_pLicenseManager = IRSLicenseManager.Instance(); }
            kernel.StartComponents(componentsList, Interfaces);
            AutoRipAudialsComponent.Instance().InitComponent(Interfaces);
            return AutoRipAudialsComponent.Instance();
        });

        public static AutoRipAudialsComponent Get()
        {
            return component.Value;
        }
    }
}
