/*
 * Acts as the central registry of the program's managed services. Each service lives in a public
 * field, is filled through a setter or by direct assignment, and is handed out by a matching
 * getter. Most getters return whatever was stored, which is null until it is set. The wishlist
 * logic starts as a placeholder object and its setter refuses null. The global player helper is
 * built on first request from the native manager pointer, which is kept raw and handed out as an
 * IntPtr for callers without unsafe code.
 */
using System;
using ManagedInterfaces;
using BelsaTra;
using Wishlist;
using G = OptionsPages.General;
using I = ManagedInterfaces;
using SearchMusic;

namespace SyvoNix
{
    public class TormeraInterfaces : ManagedInterfaces.ITormeraInterfaces, ManagedInterfaces.InterfacesCollector
    {
        /// <summary>
        /// Raw pointer to the native manager, null until assigned by the owner. getTormeraManager
        /// and the global player helper rely on it being set first.
        /// </summary>
        public unsafe TormeraManagerImpl* m_pTormeraManagerImpl;

        public ManagedInterfaces.ISyvoNix syvoNixInterface;
        public ManagedInterfaces.ITormeraActionsMaster tormeraActionsMasterInterface;
        public PostProcessing.IPostProcessing postProcessingInterface;
        public AutoTag.IAutoTagger autoTaggerInterface;
        public MetaWeb.IManagedMetaWebWrapper managedMetaWebWrapperInterface;
        public BelsaTra.ArtistBrowser.ArtistViewControlDataModel artistBrowserDataModelInterface;
        public ManagedInterfaces.IMusicOrganizerBussinessLogic musicOrganizerBussinessLogic;
        public Wishlist.WishlistBusinessLogicInterface wishlistBussinessLogicInterface;
        /// <summary>
        /// Returned by getZenraZo. No setter in this class assigns it, so it is filled through this
        /// public field.
        /// </summary>
        public ManagedInterfaces.IZenraZo m_pZenraZo = null;     
        public ManagedInterfaces.IFeaturesValidator featuresValidatorInterface;
        public ManagedInterfaces.IGlobalPlayerCLIHelper gpCLIHelper;
        public ManagedInterfaces.ITormeraLogin tormeraLoginInterface;
        public ManagedInterfaces.ITormeraOptionsDialog tormeraOptionsDialogInterface;
        public ManagedInterfaces.IMediaDetector mediaDetector;
        public ManagedInterfaces.IConvertBusinessLogic convertBusinessLogic;
        public IAmazonPurchase amazonPurchaseInterface;
        public unsafe TormeraInterfaces()
        {
            m_pTormeraManagerImpl = null;
            syvoNixInterface = null;
            tormeraActionsMasterInterface = null;
            postProcessingInterface = null;
            autoTaggerInterface = null;
            managedMetaWebWrapperInterface = null;
            artistBrowserDataModelInterface = null;
            musicOrganizerBussinessLogic = null;
            // The wishlist starts as a NoWishlistBusinessLogic instance, so
            // getWishlistBussinessLogic returns an object even before a real one is registered.
            wishlistBussinessLogicInterface = new NoWishlistBusinessLogic();
            featuresValidatorInterface = null;
            // the global player CLI helper is created on first request
            gpCLIHelper = null;
            tormeraLoginInterface = null;
            tormeraOptionsDialogInterface = null;
            convertBusinessLogic = null;
            amazonPurchaseInterface = null;
            m_pZenraZo = null;
            mediaDetector = null;
        }      
        public virtual unsafe System.IntPtr getTormeraManager()
        {
            // A null pointer gives IntPtr.Zero.
            IntPtr resultPointer = new IntPtr(m_pTormeraManagerImpl);
            return resultPointer;
        }
        public virtual ManagedInterfaces.ISyvoNix getSyvoNix()
        {
            return syvoNixInterface;
        }
        public virtual ManagedInterfaces.IZenraZo getZenraZo()
        {
            return m_pZenraZo;
        }

        public virtual ManagedInterfaces.ITormeraActionsMaster getTormeraActionsMaster()
        {
            return tormeraActionsMasterInterface;
        }
        public virtual PostProcessing.IPostProcessing getPostProcessing()
        {
            return postProcessingInterface;
        }
        public virtual AutoTag.IAutoTagger getAutoTagger()
        {
            return autoTaggerInterface;
        }
        public virtual MetaWeb.IManagedMetaWebWrapper getManagedMetaWebWrapper()
        {
            return managedMetaWebWrapperInterface;
        }

        public virtual BelsaTra.ArtistBrowser.ArtistViewControlDataModel getMiniArtistBrowserDataModel()
        {
            return artistBrowserDataModelInterface;
        }
        public virtual ManagedInterfaces.IMusicOrganizerBussinessLogic getMusicOrganizerBussinessLogic()
        {
            return musicOrganizerBussinessLogic;
        }

        public virtual Wishlist.WishlistBusinessLogicInterface getWishlistBussinessLogic()
        {
            return wishlistBussinessLogicInterface;
        }
        public virtual ManagedInterfaces.IFeaturesValidator getFeaturesValidator()
        {
            return featuresValidatorInterface;
        }
        public virtual ManagedInterfaces.IGlobalPlayerCLIHelper getGlobalPlayerCLIHelper()
        {
            // Creates and initialises the helper with the native manager pointer on the first
            // call, so m_pTormeraManagerImpl must be set before then. Later calls return the
            // cached helper.
            GlobalPlayerCLIHelper newHelper = null;
            if (null == gpCLIHelper)
            {
                newHelper = new GlobalPlayerCLIHelper();               
                newHelper.InitGlobalPlayer(getTormeraManager());
                gpCLIHelper = newHelper;
            }
            return gpCLIHelper;
        }
        public virtual ManagedInterfaces.ITormeraLogin getTormeraLogin()
        {
            return tormeraLoginInterface;
        }
        public virtual ManagedInterfaces.ITormeraOptionsDialog getTormeraOptionsDialog()
        {
            return tormeraOptionsDialogInterface;
        }
        public virtual ManagedInterfaces.IMediaDetector getMediaDetector()
        {
            return mediaDetector;
        }
        public virtual ManagedInterfaces.IConvertBusinessLogic getConvertBusinessLogic()
        {
            return convertBusinessLogic;
        }
        public virtual IAmazonPurchase getAmazonPurchase()
        {
            return amazonPurchaseInterface;
        }
        /// <summary>
        /// The setters from here on store the given reference as is, so passing null clears that
        /// service, except for the wishlist setter below.
        /// </summary>
        public virtual void setAmazonPurchase(IAmazonPurchase amazonPurchase)
        {
            amazonPurchaseInterface = amazonPurchase;
        }
        public virtual void setSyvoNix(ManagedInterfaces.ISyvoNix kernel)
        {
            syvoNixInterface = kernel;
        }
        public virtual void setPostProcessing(PostProcessing.IPostProcessing postProcessing)
        {
            postProcessingInterface = postProcessing;
        }
        public virtual void setAutoTagger(AutoTag.IAutoTagger autoTagger)
        {
            autoTaggerInterface = autoTagger;
        }
        public virtual void setManagedMetaWebWrapper(MetaWeb.IManagedMetaWebWrapper managedMetaWebWrapper)
        {
            managedMetaWebWrapperInterface = managedMetaWebWrapper;
        }
        public virtual void setMiniArtistBrowserDataModel(BelsaTra.ArtistBrowser.ArtistViewControlDataModel artistBrowserDataModel)
        {            
            artistBrowserDataModelInterface = artistBrowserDataModel;
        }
        public virtual void setMusicOrganizerBussinessLogic(ManagedInterfaces.IMusicOrganizerBussinessLogic mobl)
        {
            musicOrganizerBussinessLogic = mobl;
        }
        public virtual void setWishlistBussinessLogic(Wishlist.WishlistBusinessLogicInterface wishlistBussinessLogic)
        {
            // accept only non nulls
            if(null!=wishlistBussinessLogic)
                wishlistBussinessLogicInterface = wishlistBussinessLogic;
        }
        public virtual void setFeaturesValidator(ManagedInterfaces.IFeaturesValidator fv)
        {
            featuresValidatorInterface = fv;
        }
        public virtual void setTormeraLogin(ManagedInterfaces.ITormeraLogin al)
        {
            tormeraLoginInterface = al;
        }
        public virtual void setTormeraOptionsDialog(ManagedInterfaces.ITormeraOptionsDialog aod)
        {
            tormeraOptionsDialogInterface = aod;
        }
        public virtual void setMediaDetector(ManagedInterfaces.IMediaDetector mediaDetector)
        {
            this.mediaDetector = mediaDetector;
        }
        public virtual void setConvertBusinessLogic(ManagedInterfaces.IConvertBusinessLogic convertBusinessLogic)
        {
            this.convertBusinessLogic = convertBusinessLogic;
        }
        #region InterfacesCollector Members
        
        /// <summary>
        /// As an InterfacesCollector this object can be handed the actions master here, which
        /// getTormeraActionsMaster then returns.
        /// </summary>
        public void setTormeraActionsMaster(ManagedInterfaces.ITormeraActionsMaster tormeraActionsMaster)
        {
            tormeraActionsMasterInterface = tormeraActionsMaster;
        }
        #endregion
    }
    class GlobalPlayerCLIHelper : ManagedInterfaces.IGlobalPlayerCLIHelper
    {
        /// <summary>
        /// Native global player, null until InitGlobalPlayer runs.
        /// </summary>
        unsafe IGlobalPlayer* m_pGlobalPlayer;
        public unsafe GlobalPlayerCLIHelper()
        {
            m_pGlobalPlayer = null;
        }

        public unsafe void InitGlobalPlayer(IntPtr tormeraManager)
        {
            // Turns the IntPtr back into the native manager pointer and has the native factory
            // create a player bound to that manager.
            m_pGlobalPlayer = IGlobalPlayer.Create((TormeraManagerImpl*)tormeraManager.ToPointer());
        }
    }
}
