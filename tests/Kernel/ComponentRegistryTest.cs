/*
 * Tests the kernel's component registry. Starting the components fills the interface hub with the
 * kernel's services and calls each registered component's own-thread init once. A notification
 * sent through the list reaches each registered component. Adding the same component twice, or
 * adding null, is refused.
 */
using System.Collections.Generic;
using ManagedInterfaces;
using SyvoNix;
using Xunit;

namespace Tormera.Tests.Kernel
{
    public class ComponentRegistryTest
    {
        /// <summary>
        /// Stub component that counts init calls and records every notification it receives, so the
        /// test can check what the kernel and the list did to it.
        /// </summary>
        class ProbeComponent : ITormeraComponent, IComponentThreadSafeOperations
        {
            public int inits;
            public List<EAudialsNotifications> notifications = new List<EAudialsNotifications>();
            public void getInterfaces(InterfacesCollector collector) { }
            /// <summary>
            /// Returns itself, so thread-safe calls made through this interface land on the same
            /// probe that the test inspects.
            /// </summary>
            public IComponentThreadSafeOperations getComponentThreadSafeOperations() { return this; }
            public void Notify(EAudialsNotifications notification) { notifications.Add(notification); }
            public void InitOrUpdateComponentDataOnMyThread() { inits++; }
        }

        [Fact]
        public unsafe void StartedComponentsFillTheInterfaceHub()
        {
            // Redirects the settings, profile and account files into the test folder before the
            // kernel reads or writes any of them.
            TestSettings.Use();
            var interfaces = new TormeraInterfaces();
            var componentsList = new TormeraComponentsList();
            var probe = new ProbeComponent();
            componentsList.AddComponent(probe);
            var kernel = new KernelComponents();
            kernel.m_pLicenseManager = IRSLicenseManager.Instance();

            kernel.StartComponents(componentsList, interfaces);

            Assert.IsType<FeaturesValidator>(interfaces.getFeaturesValidator());
            Assert.IsType<TormeraLogin>(interfaces.getTormeraLogin());
            Assert.Same(kernel.managedMetaWebWrapper, interfaces.getManagedMetaWebWrapper());
            Assert.Same(kernel.ppqComponent, interfaces.getPostProcessing());
            Assert.NotNull(interfaces.getMiniArtistBrowserDataModel());
            // Two calls return the same instance, so the hub keeps one helper instead of creating
            // a new one on every call.
            Assert.Same(interfaces.getGlobalPlayerCLIHelper(), interfaces.getGlobalPlayerCLIHelper());
            Assert.Equal(1, probe.inits);

            componentsList.NotifyComponents(EAudialsNotifications.ABORT_RUNNING_ACTION);
            // Assert.Single also fails if the probe received more than one notification or none.
            Assert.Equal(EAudialsNotifications.ABORT_RUNNING_ACTION, Assert.Single(probe.notifications));
        }

        [Fact]
        public void ComponentIsAddedOnceAndNullNever()
        {
            var componentsList = new TormeraComponentsList();
            var probe = new ProbeComponent();
            // AddComponent returns true only the first time a given component is added.
            Assert.True(componentsList.AddComponent(probe));
            Assert.False(componentsList.AddComponent(probe));
            Assert.False(componentsList.AddComponent(null));
        }
    }
}
