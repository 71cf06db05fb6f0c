/*
 * Static helpers that native radio code calls through raw struct pointers. They toggle
 * favourite-station notifications, free an XML document, and convert strings between UTF-16 and
 * UTF-8 with Win32 calls. They also push values into a managed RadioItem reached through a
 * GCHandle stored in a wrapper. The playlist helpers update the all-stations dialog and rip list
 * when the playing server changes. The rip-manager helpers register two actions in GCHandles,
 * track whether radio rip is enabled and licensed, and batch ripped byte counts into progress
 * messages posted to the main thread.
 */
using System.Runtime.InteropServices;
using AutoRip;
using ManagedInterfaces;

internal partial class Module1
{
    /// <summary>
    /// Code page 65001 is UTF-8, passed to WideCharToMultiByte and MultiByteToWideChar.
    /// </summary>
    private const uint Utf8CodePage = 65001u;
    /// <summary>
    /// Win32 ERROR_INSUFFICIENT_BUFFER; only this error triggers the resize-and-retry path in both
    /// converters.
    /// </summary>
    private const uint ErrorInsufficientBuffer = 122u;
    /// <summary>
    /// Ripped bytes accumulate until they reach 24576, then one progress message is posted and the
    /// count resets.
    /// </summary>
    private const int RippedBytesNotificationThreshold = 24576;
    /// <summary>
    /// Both the active and passive radio rip actions are registered under this name.
    /// </summary>
    private const string RadioRipActionName = "autorip-radiorip";

    #region FavouriteStationChangedNotifier
    internal static unsafe void EnableFavouriteStationNotifications(FavouriteStationChangedNotifier* notifier)
    {
        notifier->m_bNotificationsEnabled = true;
    }

    internal static unsafe void DisableFavouriteStationNotifications(FavouriteStationChangedNotifier* notifier)
    {
        notifier->m_bNotificationsEnabled = false;
    }
    #endregion

    #region XmlDocHandle
    internal static unsafe void FreeXmlDocument(XmlDocHandle* doc)
    {
        // The null check makes a repeated call a no-op, and clearing the root and current node
        // keeps stale node pointers from being used.
        if (doc->m_pDocument != null)
        {
            xmlFreeDoc(doc->m_pDocument);
            doc->m_pDocument = null;
            doc->m_pRootNode = null;
            doc->m_pCurrentNode = null;
        }
    }

    /// <summary>
    /// Returns 0 on success or the Win32 error code; *xmlValue then holds a buffer from
    /// AllocateMemory that the caller must release. doc is not used.
    /// </summary>
    internal static unsafe uint ConvertWideToUtf8(XmlDocHandle* doc, char* value, sbyte** xmlValue)
    {
        uint error = 0u;
        char* end = value;
        while (*end != '\0')
        {
            end++;
        }

        // First size guess is two bytes per UTF-16 unit plus one for the terminator, so a
        // 3-character string gets 7 bytes; text needing three bytes per unit can overflow it,
        // which the retry covers.
        uint size = (uint)((end - value) * 2 + 1);
        *xmlValue = (sbyte*)AllocateMemory(size);
        // A source length of -1 makes Windows convert through the terminator and include it in the
        // returned size.
        size = (uint)WideCharToMultiByte(Utf8CodePage, 0u, value, -1, *xmlValue, (int)size, null, null);
        if (size == 0u)
        {
            error = GetLastError();
            if (error == ErrorInsufficientBuffer)
            {
                error = 0u;
                FreeMemory(*xmlValue);
                *xmlValue = null;
                // With an output size of 0 the call only returns the exact byte count needed,
                // terminator included.
                size = (uint)WideCharToMultiByte(Utf8CodePage, 0u, value, -1, *xmlValue, 0, null, null);
                *xmlValue = (sbyte*)AllocateMemory(size);
                size = (uint)WideCharToMultiByte(Utf8CodePage, 0u, value, -1, *xmlValue, (int)size, null, null);
                if (size == 0u)
                {
                    error = GetLastError();
                }
            }
        }
        return error;
    }

    /// <summary>
    /// Mirror of ConvertWideToUtf8 for UTF-8 input; *value receives a wide buffer from
    /// AllocateMemory, and 0 or the Win32 error code is returned.
    /// </summary>
    internal static unsafe uint ConvertUtf8ToWide(XmlDocHandle* doc, byte* xmlValue, char** value)
    {
        uint error = 0u;
        byte* end = xmlValue;
        while (*end != 0)
        {
            end++;
        }

        // Bytes plus terminator serve as the wide-character count, since each UTF-8 byte yields at
        // most one UTF-16 unit; "abc" gives 4 characters, allocated as 8 bytes, and counts above
        // int.MaxValue request uint.MaxValue bytes.
        uint length = (uint)(end - xmlValue + 1);
        *value = (char*)AllocateMemory(length <= int.MaxValue ? length * 2u : uint.MaxValue);
        length = (uint)MultiByteToWideChar(Utf8CodePage, 0u, (sbyte*)xmlValue, -1, *value, (int)length);
        if (length == 0u)
        {
            error = GetLastError();
            if (error == ErrorInsufficientBuffer)
            {
                error = 0u;
                FreeMemory(*value);
                *value = null;
                // A zero-size call returns the exact number of wide characters, terminator
                // included.
                length = (uint)MultiByteToWideChar(Utf8CodePage, 0u, (sbyte*)xmlValue, -1, *value, 0);
                *value = (char*)AllocateMemory(length <= int.MaxValue ? length * 2u : uint.MaxValue);
                length = (uint)MultiByteToWideChar(Utf8CodePage, 0u, (sbyte*)xmlValue, -1, *value, (int)length);
                if (length == 0u)
                {
                    error = GetLastError();
                }
            }
        }
        return error;
    }
    #endregion

    #region CException
    internal static unsafe void DisposeException(CException* exception)
    {
    }
    #endregion

    #region ManagedRadioItemWrapper
    /// <summary>
    /// The wrapper stores a GCHandle as an IntPtr, and its target is cast to RadioItem, so the
    /// handle must still be allocated and refer to one; every setter below goes through here.
    /// </summary>
    internal static unsafe RadioItem GetWrappedRadioItem(ManagedRadioItemWrapper* wrapper)
    {
        return (RadioItem)GCHandle.FromIntPtr(wrapper->m_hRadioItem).Target;
    }

    internal static unsafe void MarkAsRadioRipTrack(ManagedRadioItemWrapper* wrapper)
    {
        GetWrappedRadioItem(wrapper).IsRadioRipTrack = true;
    }

    internal static unsafe void SetWrappedServerId(ManagedRadioItemWrapper* wrapper, int serverId)
    {
        GetWrappedRadioItem(wrapper).ServerID = serverId;
    }

    /// <summary>
    /// Each string setter copies the native buffer into a new managed string, so the item keeps no
    /// pointer into native memory.
    /// </summary>
    internal static unsafe void SetWrappedCountryCode(ManagedRadioItemWrapper* wrapper, ATL.CopyDestroyHelper* value)
    {
        GetWrappedRadioItem(wrapper).CountryCode = new string(GetStringBuffer(value));
    }

    internal static unsafe void SetWrappedIsFavoredStation(ManagedRadioItemWrapper* wrapper, bool value)
    {
        GetWrappedRadioItem(wrapper).IsFavoredStation = value;
    }

    internal static unsafe void SetWrappedIsPlaying(ManagedRadioItemWrapper* wrapper, bool value)
    {
        GetWrappedRadioItem(wrapper).IsPlaying = value;
    }

    internal static unsafe void SetWrappedAlbumCoverFile(ManagedRadioItemWrapper* wrapper, ATL.CopyDestroyHelper* value)
    {
        GetWrappedRadioItem(wrapper).AlbumCoverFile = new string(GetStringBuffer(value));
    }

    internal static unsafe void SetWrappedIconIndexStationType(ManagedRadioItemWrapper* wrapper, int value)
    {
        GetWrappedRadioItem(wrapper).IconIndexStationType = value;
    }

    /// <summary>
    /// rippingStatus is cast directly to RecordingStateType, so the native status numbers must
    /// match that enum's values.
    /// </summary>
    internal static unsafe void SetWrappedRippingState(ManagedRadioItemWrapper* wrapper, bool isDownloading, int rippingStatus)
    {
        GetWrappedRadioItem(wrapper).IsDownloading = isDownloading;
        GetWrappedRadioItem(wrapper).RecordingState = (RecordingStateType)rippingStatus;
    }

    internal static unsafe void UpdateWrappedBitrate(ManagedRadioItemWrapper* wrapper)
    {
        GetWrappedRadioItem(wrapper).UpdateBitrate();
    }

    internal static unsafe void SetWrappedStreamType(ManagedRadioItemWrapper* wrapper, ATL.CopyDestroyHelper* value)
    {
        GetWrappedRadioItem(wrapper).StreamType = new string(GetStringBuffer(value));
    }

    internal static unsafe void SetWrappedTrackDisplayName(ManagedRadioItemWrapper* wrapper, ATL.CopyDestroyHelper* value)
    {
        GetWrappedRadioItem(wrapper).TrackDisplayName = new string(GetStringBuffer(value));
    }

    internal static unsafe void SetWrappedServerDisplayName(ManagedRadioItemWrapper* wrapper, ATL.CopyDestroyHelper* value)
    {
        GetWrappedRadioItem(wrapper).ServerDisplayName = new string(GetStringBuffer(value));
    }

    internal static unsafe void SetWrappedTime(ManagedRadioItemWrapper* wrapper, ATL.CopyDestroyHelper* value)
    {
        GetWrappedRadioItem(wrapper).Time = new string(GetStringBuffer(value));
    }

    internal static unsafe void UpdateWrappedSongHistory(ManagedRadioItemWrapper* wrapper)
    {
        GetWrappedRadioItem(wrapper).UpdateSongHistoryProperty();
    }

    internal static unsafe void UpdateWrappedLogoBitmap(ManagedRadioItemWrapper* wrapper)
    {
        GetWrappedRadioItem(wrapper).UpdateLogoBitmapProperty();
    }
    #endregion

    #region CStationLicenseGuiHelper
    internal static unsafe void ReleaseLicenseGuiHelper(CStationLicenseGuiHelper* helper)
    {
    }
    #endregion

    #region IGlobalPlayerPlaylist
    internal static unsafe bool HasGlobalPlayerPlaylist(IGlobalPlayerPlaylist* playlist)
    {
        return false;
    }
    #endregion

    #region CRadioPlaylistImpl
    internal static unsafe void NotifyPlaylistServerChanged(CRadioPlaylistImpl* playlist, CServerInfo* serverInfo, bool start)
    {
        // The dialog receives the server info only when starting; stopping passes null, and counts
        // refresh either way.
        if (AllStationsDialog != null)
        {
            SetServerInfo(AllStationsDialog, start ? serverInfo : null);
            UpdateListCounts(AllStationsDialog);
        }
        // The server info pointer is reinterpreted as a rip list item and made current before the
        // rip list redraws, even when no dialog exists.
        SetCurrentRipItem(playlist->m_pRipList, (CRippingListItem*)serverInfo);
        RefreshRipList(playlist->m_pRipList);
    }

    internal static unsafe bool CanSelectPlaylistItem(CRadioPlaylistImpl* playlist, int item)
    {
        return true;
    }
    #endregion

    #region CRadioRipManager
    /// <summary>
    /// A null master registers nothing; otherwise both actions become targets of GCHandles already
    /// allocated in the manager, which UpdateRadioRipActionStatus reads later.
    /// </summary>
    internal static unsafe void RegisterRadioRipActions(CRadioRipManager* manager, ITormeraActionsMaster master)
    {
        if (master != null)
        {
            ITormeraAction activeAction = master.registerActiveAction(ETabButtonsSelection.Radio, RadioRipActionName);
            GCHandle activeHandle = GCHandle.FromIntPtr(manager->m_hActiveAction);
            activeHandle.Target = activeAction;

            ITormeraAction passiveAction = master.registerPassiveAction(ETabButtonsSelection.Radio, RadioRipActionName);
            GCHandle passiveHandle = GCHandle.FromIntPtr(manager->m_hPassiveAction);
            passiveHandle.Target = passiveAction;
        }
    }

    internal static unsafe bool IsRadioRipCategoryEnabled(CRadioRipManager* manager, MetaWebCategory category)
    {
        // True only for the Radio category while the feature is enabled and licensed.
        return category == MetaWebCategory.Radio && manager->m_bRadioRipEnabled && IsRadioRipLicensed();
    }

    internal static unsafe void EnableRadioRipFeature(CRadioRipManager* manager, InternetMediaFeature feature)
    {
        // Other features are ignored; enabling refreshes the action status before any listener is
        // notified.
        if (feature == InternetMediaFeature.RadioRip)
        {
            manager->m_bRadioRipEnabled = true;
            UpdateRadioRipActionStatus(manager);
            if (manager->m_pFeatureListener != null)
            {
                NotifyFeatureListener(manager->m_pFeatureListener);
            }
        }
    }

    internal static unsafe void AccumulateRippedBytes(CRadioRipManager* manager, int bytes)
    {
        // Bytes are counted only while the main thread runs; otherwise they are dropped.
        if (IsThreadRunning(GetMainThread()))
        {
            manager->m_nRippedBytes += bytes;
            // Adding 10000 three times gives 10000, 20000, then 30000, which crosses 24576, so
            // 30000 is posted and the count resets to 0; with no thread handle the total is still
            // reset.
            if (manager->m_nRippedBytes >= RippedBytesNotificationThreshold)
            {
                if (GetMainThread()->m_hThread != null)
                {
                    // The progress message carries 2 as wParam and the byte total as lParam.
                    PostThreadMessageW(GetMainThread()->m_nThreadID, RipProgressMessage, 2u, manager->m_nRippedBytes);
                }
                manager->m_nRippedBytes = 0;
            }
        }
    }

    internal static unsafe bool IsRadioRipActive(CRadioRipManager* manager)
    {
        return manager->m_bRadioRipEnabled;
    }

    /// <summary>
    /// The passive action is enabled whenever radio rip is enabled and licensed, and the active
    /// action also needs at least one active recording; both are disabled otherwise.
    /// </summary>
    internal static unsafe void UpdateRadioRipActionStatus(CRadioRipManager* manager)
    {
        bool activeEnabled = false;
        bool passiveEnabled = false;
        if (manager->m_bRadioRipEnabled && IsRadioRipLicensed())
        {
            passiveEnabled = true;
            activeEnabled = manager->m_activeRecordings.m_nCount != 0;
        }

        GCHandle activeHandle = GCHandle.FromIntPtr(manager->m_hActiveAction);
        // An action not yet registered leaves the handle target null and is skipped.
        if (activeHandle.Target != null)
        {
            ((ITormeraAction)activeHandle.Target).setActionStatus(activeEnabled);
        }

        GCHandle passiveHandle = GCHandle.FromIntPtr(manager->m_hPassiveAction);
        if (passiveHandle.Target != null)
        {
            ((ITormeraAction)passiveHandle.Target).setActionStatus(passiveEnabled);
        }
    }
    #endregion
}
