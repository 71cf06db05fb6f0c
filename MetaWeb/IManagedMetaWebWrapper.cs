/*
 * Adds and removes IMetaWebListener callbacks, with the add call returning a list of items. It
 * also sets capture feature states, reports item-state counts separately for audio and video, and
 * reads a video-links flag.
 */
using System.Collections.Generic;

namespace MetaWeb
{
    public interface IManagedMetaWebWrapper
    {
        void SetCaptureFeaturesStates(Capture.ICaptureFeaturesStates fs);
        List<IMetaWebTormeraItem> AddMetaWebListener(IMetaWebListener listener, bool retrieveItemsList);
        void RemoveMetaWebListener(IMetaWebListener listener);
        ItemsStatesInfo GetAudioItemsStatesInfo();
        ItemsStatesInfo GetVideoItemsStatesInfo();
        bool GetHideVideoLinks();
    }
}
