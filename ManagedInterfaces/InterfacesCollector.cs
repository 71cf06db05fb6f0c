/*
 * Write side of the service interfaces. ITormeraComponent.getInterfaces receives a collector, and
 * the component supplies its services through these setters. Each setter takes one service object,
 * and every one has a matching getter in ITormeraInterfaces.
 */
namespace ManagedInterfaces
{
    public interface InterfacesCollector
    {
        void setSyvoNix(ISyvoNix kernel);
        void setTormeraActionsMaster(ITormeraActionsMaster tormeraActionsMaster);
        void setPostProcessing(PostProcessing.IPostProcessing postProcessing);
        void setAutoTagger(AutoTag.IAutoTagger autoTagger);
        void setManagedMetaWebWrapper(MetaWeb.IManagedMetaWebWrapper managedMetaWebWrapper);
        void setMiniArtistBrowserDataModel(BelsaTra.ArtistBrowser.ArtistViewControlDataModel artistBrowserDataModel);
        void setMusicOrganizerBussinessLogic(IMusicOrganizerBussinessLogic mobl);
        void setWishlistBussinessLogic(Wishlist.WishlistBusinessLogicInterface wishlistBussinessLogic);
        void setFeaturesValidator(IFeaturesValidator fv);
        void setTormeraLogin(ITormeraLogin al);
        void setTormeraOptionsDialog(ITormeraOptionsDialog aod);
        void setMediaDetector(IMediaDetector mediaDetector);
        void setConvertBusinessLogic(IConvertBusinessLogic convertBusinessLogic);
        /// <summary>
        /// No setter here feeds getTormeraManager, getZenraZo or getGlobalPlayerCLIHelper of
        /// ITormeraInterfaces.
        /// </summary>
        void setAmazonPurchase(IAmazonPurchase amazonPurchase);
    }
}
