/*
 * Holds public native service pointers and its own managed components, and registers them with a
 * TormeraComponentsList. StartComponents is the entry point: it adds this object and six further
 * components to the list, lets the list collect their interfaces into the shared TormeraInterfaces
 * hub, then runs every thread-safe init step on the calling thread. As a component itself it
 * contributes the artist browser, post-processing, meta web, features-validator and login
 * interfaces, but it returns no thread-safe operations and ignores notifications.
 */
using ManagedInterfaces;
using MetaWeb;

using BelsaTra.Utils;
using PostProcessing;

namespace SyvoNix
{
    unsafe class KernelComponents : ITormeraComponent
    {
        // This class contains managed components specific to both managed and unmanaged Audials:
        // instances of audials service providers...

        public unsafe IAudialsManager* audialsManagerInterface;
        public unsafe IRSLicenseManager* m_pLicenseManager;
        public unsafe CFingerprintManager* m_pFingerprintManager;

        public unsafe IUsageStatistics* m_pUsageStatistics;
        public unsafe CAutotagger* m_pAutotagger;
        public unsafe CDriverOnDemandManager* m_pDriverOnDemandManager;
        public unsafe SharedPointerHandle* m_pGlobalDownloaderSP;
        public unsafe IIdGenerator* m_pIdGenerator;

        public ManagedMetaWebWrapper managedMetaWebWrapper;
        public unsafe CMetaWebWrapper* m_pMetaWebWrapper;

        public unsafe CHookEngine* m_pHookEngine;

        public BelsaTra.ArtistBrowser.ArtistViewControlDataModelImpl miniArtistBrowserDataModel;

        public PostProcessingComponent ppqComponent;

        private MOPComponent.MOPAudialsComponent mopComponent;

        private PluginsManager.PluginsManagerComponent pluginsManagerComponent;

        private EncodingProfiles.EncodingProfilesComponent encodingProfilesComponent;

        private GlobalPlayer.GlobalPlayerComponent gpComponent;

        private FeaturesValidator featuresValidator;
        private TormeraLogin audialsLogin;

        public unsafe CJobSectionManager* m_pJobSectionManager;

        /// <summary>
        /// Only these four are created here. The encoding-profiles, global-player and plug-ins
        /// components are created or fetched in AddKernelComponentsTo, so they stay null until it
        /// runs.
        /// </summary>
        public KernelComponents()
        {
            managedMetaWebWrapper = new ManagedMetaWebWrapper();
            miniArtistBrowserDataModel = new BelsaTra.ArtistBrowser.ArtistViewControlDataModelImpl();
            ppqComponent = new PostProcessingComponent();
            mopComponent = new MOPComponent.MOPAudialsComponent();
        }

        public void AddKernelComponentsTo(TormeraComponentsList audialsComponentsList)
        {
            audialsComponentsList.AddComponent(this);

            audialsComponentsList.AddComponent(Options.OptionsAudialsComponent.Instance());
            audialsComponentsList.AddComponent(mopComponent);
            audialsComponentsList.AddComponent(ppqComponent);

            encodingProfilesComponent = EncodingProfiles.EncodingProfilesComponent.Instance();
            audialsComponentsList.AddComponent(encodingProfilesComponent);

            gpComponent = new GlobalPlayer.GlobalPlayerComponent();
            audialsComponentsList.AddComponent(gpComponent);

            pluginsManagerComponent = new PluginsManager.PluginsManagerComponent();
            audialsComponentsList.AddComponent(pluginsManagerComponent);
        }

        // registers the kernel's components, hands their interfaces to the hub and runs their init
        public void StartComponents(TormeraComponentsList componentsList, TormeraInterfaces interfaces)
        {
            AddKernelComponentsTo(componentsList);
            componentsList.CollectInterfaces(interfaces);
            // DoWorkOnThread is called directly instead of through a BackgroundWorker, so all
            // component init finishes before StartComponents returns.
            new AudialsGlobalInitOrUpdateHelper(componentsList.getComponentThreadSafeOperations()).DoWorkOnThread(this, null);
        }

        #region ITormeraComponent Members

        public virtual unsafe void getInterfaces(ManagedInterfaces.InterfacesCollector collector)
        {
            // m_pLicenseManager must be set before this runs. Each call builds a new
            // FeaturesValidator and TormeraLogin, and the login reports state changes straight
            // into that validator.
            featuresValidator = new FeaturesValidator((IAudialsFeatures*)m_pLicenseManager);
            audialsLogin = new TormeraLogin(featuresValidator.OnLoginStateChanged);
            collector.setMiniArtistBrowserDataModel(miniArtistBrowserDataModel);
            collector.setPostProcessing(ppqComponent);
            collector.setManagedMetaWebWrapper(managedMetaWebWrapper);
            collector.setFeaturesValidator(featuresValidator);
            collector.setTormeraLogin(audialsLogin);
        }

        public virtual ManagedInterfaces.IComponentThreadSafeOperations getComponentThreadSafeOperations()
        {
            return null;
        }

        public virtual void Notify(EAudialsNotifications notification)
        {
        }

        #endregion
    }

}
