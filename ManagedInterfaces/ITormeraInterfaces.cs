/*
 * Getters for the program's service interfaces. Fourteen of them match a setter of
 * InterfacesCollector, through which an ITormeraComponent supplies the service. getTormeraManager,
 * getZenraZo and getGlobalPlayerCLIHelper have no such setter.
 */
using System;

namespace ManagedInterfaces
{
    public interface ITormeraInterfaces
    {
        /// <summary>
        /// Returns a raw unmanaged pointer as IntPtr, unlike the other getters, which return
        /// managed types.
        /// </summary>
        IntPtr getTormeraManager();
        ISyvoNix getSyvoNix();
        IZenraZo getZenraZo();
        ITormeraActionsMaster getTormeraActionsMaster();
        PostProcessing.IPostProcessing getPostProcessing();
        AutoTag.IAutoTagger getAutoTagger();
        MetaWeb.IManagedMetaWebWrapper getManagedMetaWebWrapper();
        BelsaTra.ArtistBrowser.ArtistViewControlDataModel getMiniArtistBrowserDataModel();
        IMusicOrganizerBussinessLogic getMusicOrganizerBussinessLogic();
        Wishlist.WishlistBusinessLogicInterface getWishlistBussinessLogic();
        IFeaturesValidator getFeaturesValidator();
        IGlobalPlayerCLIHelper getGlobalPlayerCLIHelper();
        ITormeraLogin getTormeraLogin();
        ITormeraOptionsDialog getTormeraOptionsDialog();
        IMediaDetector getMediaDetector();
        IConvertBusinessLogic getConvertBusinessLogic();
        IAmazonPurchase getAmazonPurchase();
    }
}
