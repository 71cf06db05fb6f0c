/*
 * Runs the handlers and helpers behind a resizable station-list dialog, plus the low-level
 * container routines it relies on. The dialog object is reached as raw memory: fixed byte offsets
 * hold its child controls (the station list at 700, the genre tree at 3636, the volume slider at
 * 3120, combo boxes at 444, 528, 612 and 1156) and its state, such as timer ids, the cached volume
 * and the quality values. Each window object keeps its HWND 32 bytes in. Many selection changes
 * and combo edits arm Win32 timers or post RefreshListMessage, so the list rebuild happens later
 * on the dialog's message loop. The vector helpers treat each container as first, last and end
 * pointers at offsets 12, 16 and 20, and report range errors through _invalid_parameter_noinfo.
 */
#nullable disable

partial class Module1
{
    /// <summary>
    /// Hands the format string to the shared string release routine, reinterpreted as a
    /// copy/destroy helper.
    /// </summary>
    internal unsafe static void ReleaseFormatString(CFormatString* formatString)
    {
        ReleaseString((ATL.CopyDestroyHelper*)formatString);
    }

    /// <summary>
    /// Copies one likelihood entry field by field (an int at 0, an int at 4 and a byte at 8) and
    /// returns the target so the call can be chained; the vectors below step through these entries
    /// in 12-byte strides.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal unsafe static StationLikelihood* CopyLikelihood(StationLikelihood* target, StationLikelihood* stationLikelihood)
    {
        *(int*)target = *(int*)stationLikelihood;
        *(int*)((nint)target + 4) = *(int*)((nint)stationLikelihood + 4);
        *(byte*)((nint)target + 8) = *(byte*)((nint)stationLikelihood + 8);
        return target;
    }

    internal unsafe static StationLikelihood* AssignLikelihood(StationLikelihood* target, StationLikelihood* stationLikelihood)
    {
        // When both pointers are the same address there is nothing to copy, and the target is
        // still returned unchanged.
        if ((nint)target != (nint)stationLikelihood)
        {
            *(int*)target = *(int*)stationLikelihood;
            *(int*)((nint)target + 4) = *(int*)((nint)stationLikelihood + 4);
            *(byte*)((nint)target + 8) = *(byte*)((nint)stationLikelihood + 8);
        }

        StationLikelihood* result = target;
        return result;
    }

    internal unsafe static void ReleaseSharedCount(boost.detail.shared_count* sharedCount)
    {
        // A zero counter pointer means no shared ownership is attached, so the release runs only
        // when a counted base exists.
        if (*(int*)sharedCount != 0)
        {
            ReleaseCountedBase(*(int*)sharedCount);
        }
    }

    internal unsafe static void InitNoncopyable(boost.noncopyable_.noncopyable* instance)
    {
    }

    internal unsafe static void ClearUpdateParam(CStationsUpdateParam* param)
    {
        // Empties the station entry list that sits 4 bytes into the parameter block; the block
        // itself is not freed here.
        ClearStationEntries((StationEntryList*)((nint)param + 4));
    }

    internal unsafe static void HandlePromptFilter(CAllStationsDlg* dialog, CPromptFilterCtl* filterControl)
    {
    }

    internal unsafe static void ResetProgressText(ProgressDlgTextInfo* textInfo)
    {
    }

    internal unsafe static void InitResizableBase(CResizableDialogWithExceptionHandler* dialog)
    {
        // Runs the resizable dialog construction on the same object, viewed as a plain resizable
        // dialog.
        ConstructResizableDialog((CResizableDialog*)dialog);
    }

    /// <summary>
    /// Binds each dialog resource id to the control object at a fixed offset inside the dialog, and
    /// id 1560 to the string at offset 1280 through DDX_Text; the pDX object decides the transfer
    /// direction. Other handlers reach the same offsets directly (700 list, 3636 tree, 3120 slider,
    /// 528 source combo, 612 quality combo, 444 multi-stream combo), so moving a binding here means
    /// moving those reads too.
    /// </summary>
    internal unsafe static void DoDataExchange(CAllStationsDlg* dialog, CDataExchange* pDX)
    {
        DDX_Control(pDX, 1181, (CWnd*)((nint)dialog + 700));
        DDX_Text(pDX, 1560, (ATL.CopyDestroyHelper*)((nint)dialog + 1280));
        DDX_Control(pDX, 1997, (CWnd*)((nint)dialog + 1284));
        DDX_Control(pDX, 1160, (CWnd*)((nint)dialog + 1580));
        DDX_Control(pDX, 1926, (CWnd*)((nint)dialog + 3636));
        DDX_Control(pDX, 2094, (CWnd*)((nint)dialog + 1156));
        DDX_Control(pDX, 5011, (CWnd*)((nint)dialog + 528));
        DDX_Control(pDX, 5012, (CWnd*)((nint)dialog + 612));
        DDX_Control(pDX, 5065, (CWnd*)((nint)dialog + 444));
        DDX_Control(pDX, 5016, (CWnd*)((nint)dialog + 2392));
        DDX_Control(pDX, 5002, (CWnd*)((nint)dialog + 2028));
        DDX_Control(pDX, 5018, (CWnd*)((nint)dialog + 1664));
        DDX_Control(pDX, 5017, (CWnd*)((nint)dialog + 2756));
        DDX_Control(pDX, 5019, (CWnd*)((nint)dialog + 3120));
        DDX_Control(pDX, 1119, (CWnd*)((nint)dialog + 3412));
    }

    internal unsafe static AFX_MSGMAP* GetMessageMap(CAllStationsDlg* dialog)
    {
        // The message map comes from a static accessor, so the dialog argument plays no part in
        // choosing it.
        AFX_MSGMAP* messageMap = GetThisMessageMap();
        return messageMap;
    }

    internal unsafe static void OnDestroyDialog(CAllStationsDlg* dialog)
    {
    }

    /// <summary>
    /// Writes 500 into offset 24 of MINMAXINFO, which is ptMinTrackSize.x, before the resizable
    /// base fills in the structure; because the base runs last, it can still change that width.
    /// </summary>
    internal unsafe static void OnGetMinMaxInfo(CAllStationsDlg* dialog, tagMINMAXINFO* lpMMI)
    {
        *(int*)((nint)lpMMI + 24) = 500;
        ResizableGetMinMaxInfo((CResizableDialog*)dialog, lpMMI);
    }

    internal unsafe static void SetButtonTooltip(CAllStationsDlg* dialog, uint iButtonId, uint iTooltipId)
    {
        // Registers the tooltip text id with the tooltip control at offset 1452 for the button id,
        // using the window at offset 1368 as the control's parent.
        AddToolTip((CToolTipCtrl*)((nint)dialog + 1452), iTooltipId, (CWnd*)((nint)dialog + 1368), iButtonId);
    }

    internal unsafe static void OnRefreshList(CAllStationsDlg* dialog)
    {
        // Reloads the stations at once instead of going through a refresh timer.
        ReloadStations(dialog);
    }

    internal unsafe static void OnListItemChanged(CAllStationsDlg* dialog, tagNMHDR* pNMHDR, int* pResult)
    {
        tagNMLISTVIEW* listView = (tagNMLISTVIEW*)pNMHDR;

        // Offsets 20 and 24 of NMLISTVIEW are uNewState and uOldState, and bit 2 is LVIS_SELECTED,
        // so only notifications where an item gains or loses selection restart the timer.
        if ((*(int*)((nint)listView + 20) & 2) != 0 || (*(int*)((nint)listView + 24) & 2) != 0)
        {
            // Killing the pending timer before arming a new one (id 2021, 220 ms) collapses a
            // burst of selection changes into a single tick 220 ms after the last one; the new id
            // is kept at 3364 for the next call.
            if (*(int*)((nint)dialog + 3364) != 0)
            {
                uint timerId = (uint)(*(int*)((nint)dialog + 3364));
                KillTimer((HWND__*)(*(int*)((nint)dialog + 32)), timerId);
                *(int*)((nint)dialog + 3364) = 0;
            }

            *(int*)((nint)dialog + 3364) = (int)SetTimer((HWND__*)(*(int*)((nint)dialog + 32)), 2021u, 220u, 0);
        }

        *pResult = 0;
    }

    internal unsafe static void SelectSortModeTwo(CAllStationsDlg* dialog)
    {
        // Passes mode 2 to ApplyMode; the view-mode handlers below pass some of the same values.
        ApplyMode(dialog, 2u);
    }

    internal unsafe static void SelectSortModeOne(CAllStationsDlg* dialog)
    {
        ApplyMode(dialog, 1u);
    }

    /// <summary>
    /// Reapplies whatever mode value is currently stored at offset 3372.
    /// </summary>
    internal unsafe static void ReapplySortMode(CAllStationsDlg* dialog)
    {
        ApplyMode(dialog, (uint)(*(int*)((nint)dialog + 3372)));
    }

    /// <summary>
    /// Tears the dialog's state down in a fixed order: it detaches the station-type listener, runs
    /// the resizable destroy step, saves the selected genre, saves the list settings, empties the
    /// likelihood vector at 3724 and unregisters the config and settings listeners.
    /// </summary>
    internal unsafe static void InitializeControls(CAllStationsDlg* dialog)
    {
        _TREEITEM* selectedItem;
        CAllStationsDlg* listener;

        // The value at 3380 identifies the station-type source; a zero there means no listener was
        // registered, so none is removed.
        if (0 != *(int*)((nint)dialog + 3380))
        {
            // The listener interface lives 432 bytes into the dialog; a null dialog yields a null
            // listener instead of the bare address 432.
            if (dialog != null)
            {
                listener = (CAllStationsDlg*)((nint)dialog + 432);
            }
            else
            {
                listener = null;
            }

            RemoveStationTypeListener(*(int*)((nint)dialog + 3380), (IStationTypeUpdateListener*)listener);
        }

        ResizableOnDestroy((CResizableDialog*)dialog);

        CAutoRipConfig* config = GetAutoRipConfig();
        // TVM_GETNEXTITEM with TVGN_CARET returns the selected tree item or null. Only a real
        // selection overwrites the stored genre, so closing with nothing selected keeps the
        // previously saved one.
        selectedItem = (_TREEITEM*)SendMessageW((HWND__*)(*(int*)((nint)dialog + 3636 + 32)), 4362u, 9u, 0);

        if (!(0 == (nint)selectedItem))
        {
            SetLastGenre(config, (int)GetTreeItemData((CTreeCtrl*)((nint)dialog + 3636), selectedItem));
        }

        SaveListSettings((CRTListCtrlAllStations*)((nint)dialog + 700));
        ClearLikelihoods((std.LikelihoodVector*)((nint)dialog + 3724));

        // Both unregister calls pass the same interface at offset 436, with the same null guard as
        // above.
        nint configListener;
        if (dialog != null)
        {
            configListener = (nint)dialog + 436;
        }
        else
        {
            configListener = 0;
        }

        UnregisterConfigListener((IRSConfigListener*)configListener);

        nint settingsListener;
        if (dialog != null)
        {
            settingsListener = (nint)dialog + 436;
        }
        else
        {
            settingsListener = 0;
        }

        UnregisterSettingsListener((IRSConfigListener*)settingsListener);
    }

    internal unsafe static void OnListNotify(CAllStationsDlg* dialog, tagNMHDR* pNMHDR, int* pResult)
    {
        // Forwards the notification together with the list control at offset 700, then always
        // reports 0.
        HandleListNotification(dialog, (CListCtrl*)((nint)dialog + 700), pNMHDR);
        *pResult = 0;
    }

    /// <summary>
    /// Module and resource setup must come before the controls are created, and the list must be
    /// configured before the base init runs; the base init's return value is passed back unchanged.
    /// </summary>
    internal unsafe static int OnCreateDialog(CAllStationsDlg* dialog)
    {
        InitializeModule();
        InitializeResources();
        CreateControls(dialog);
        SetupListCtrl((CGenericListCtrl*)((nint)dialog + 700));

        int result = BaseOnInitDialog((CWnd*)dialog);
        return result;
    }

    internal unsafe static int PreTranslateMessage(CAllStationsDlg* dialog, tagMSG* pMsg)
    {
        int result = BasePreTranslateMessage((CDialog*)dialog, pMsg);
        return result;
    }

    internal unsafe static void RefreshStationList(CAllStationsDlg* dialog)
    {
        // Asks for a station list update with both arguments zero.
        UpdateStationList(dialog, 0u, 0);
    }

    /// <summary>
    /// Restarts timer 2022 with the given delay, killing any timer whose id is stored at 3360
    /// first. Handlers below pass 1 ms to get an almost immediate refresh through the timer path,
    /// and OnActivateRefresh passes 1000 ms.
    /// </summary>
    internal unsafe static void StartRefreshTimer(CAllStationsDlg* dialog, uint uiTimeMS)
    {
        if (0 != *(int*)((nint)dialog + 3360))
        {
            uint timerId = (uint)(*(int*)((nint)dialog + 3360));
            KillTimer((HWND__*)(*(int*)((nint)dialog + 32)), timerId);
        }

        *(int*)((nint)dialog + 3360) = (int)SetTimer((HWND__*)(*(int*)((nint)dialog + 32)), 2022u, uiTimeMS, 0);
    }

    internal unsafe static void StopRefreshTimer(CAllStationsDlg* dialog)
    {
        // Zeroing the stored id after KillTimer lets later Start and Stop calls see that no
        // refresh timer is pending.
        if (0 != *(int*)((nint)dialog + 3360))
        {
            uint timerId = (uint)(*(int*)((nint)dialog + 3360));
            KillTimer((HWND__*)(*(int*)((nint)dialog + 32)), timerId);
            *(int*)((nint)dialog + 3360) = 0;
        }
    }

    internal unsafe static void OnSizeMoved(CAllStationsDlg* dialog, int x, int y)
    {
        CallDefault((CWnd*)dialog);
    }

    internal unsafe static void OnContextMenuAction(CAllStationsDlg* dialog)
    {
        // Operation 0 is checked first and wins when both 0 and 2 are requested; if neither is
        // requested, nothing happens.
        if (IsOperationRequested((CServerListMenuHelper*)((nint)dialog + 3220), (CServerListMenuHelper.eOperationType)0) != 0)
        {
            ExecutePrimaryOperation(dialog);
        }
        else if (IsOperationRequested((CServerListMenuHelper*)((nint)dialog + 3220), (CServerListMenuHelper.eOperationType)2) != 0)
        {
            ExecuteSecondaryOperation(dialog);
        }
    }

    /// <summary>
    /// Adding stations goes through the same path as starting to rip.
    /// </summary>
    internal unsafe static void OnAddStations(CAllStationsDlg* dialog)
    {
        OnStartRipping(dialog);
    }

    internal unsafe static void OnRemoveStations(CAllStationsDlg* dialog)
    {
        RemoveSelectedStations(dialog);
    }

    /// <summary>
    /// With wParam 1, the slider is set from the stored volume; with any other value, the slider
    /// position is read back and persisted. The field at 3216 caches the volume either way, and the
    /// result is always 0.
    /// </summary>
    internal unsafe static int OnVolumeSliderUpdate(CAllStationsDlg* dialog, uint wParam, int lParam)
    {
        int volume, result;

        if (wParam == 1u)
        {
            volume = GetStoredVolume();
            *(int*)((nint)dialog + 3216) = volume;
            // The slider range is 0 to 100; then TBM_SETPOS with wParam 1 moves the thumb to the
            // stored volume and redraws it.
            SetSliderRange((CSliderCtrl*)((nint)dialog + 3120), 0, 100, 0);
            SendMessageW((HWND__*)(*(int*)((nint)dialog + 3120 + 32)), 1029u, 1u, volume);
        }
        else
        {
            // TBM_GETPOS reads the current thumb position, which is cached at 3216 before being
            // stored.
            HWND__* slider = (HWND__*)(*(int*)((nint)dialog + 3120 + 32));
            *(int*)((nint)dialog + 3216) = SendMessageW(slider, 1024u, 0u, 0);
            StoreVolume(*(int*)((nint)dialog + 3216));
        }

        result = 0;
        return result;
    }

    /// <summary>
    /// After the base scroll handling, TBM_GETPOS is compared with the volume last cached at 3216
    /// by OnVolumeSliderUpdate. Only a different position posts RefreshListMessage, while the list
    /// is repainted in every case. Example: cached 40 with the thumb at 55 posts a refresh; a thumb
    /// still at 40 only repaints.
    /// </summary>
    internal unsafe static void OnSliderScroll(CAllStationsDlg* dialog, uint nSBCode, uint nPos, CScrollBar* pScrollBar)
    {
        BaseOnHScroll((CWnd*)dialog, nSBCode, nPos, pScrollBar);

        if (SendMessageW((HWND__*)(*(int*)((nint)dialog + 3120 + 32)), 1024u, 0u, 0) != *(int*)((nint)dialog + 3216))
        {
            uint message = RefreshListMessage;
            PostMessageW((HWND__*)(*(int*)((nint)dialog + 32)), message, 0u, 0);
        }

        InvalidateControl((CWnd*)((nint)dialog + 700));
    }

    internal unsafe static void OnShowChanged(CAllStationsDlg* dialog, int bShow, uint nStatus)
    {
        // Default processing runs first, and control states are updated only when the window is
        // being shown.
        CallDefault((CWnd*)dialog);

        if (bShow != 0)
        {
            UpdateControlStates(dialog);
        }
    }

    internal unsafe static void OnRefreshView(CAllStationsDlg* dialog)
    {
        RefreshView(dialog);
    }

    internal unsafe static void NotifyParentWindow(CAllStationsDlg* dialog, uint notification, uint wParam, int lParam, WorkerThreadNotificationType wtnt)
    {
        // Steps back 428 bytes from the given pointer to the object whose HWND, at +32, gets the
        // posted notification; PostMessageW queues it and returns without waiting.
        PostMessageW((HWND__*)(*(int*)((nint)dialog - 428 + 32)), notification, wParam, lParam);
    }

    internal unsafe static void OnUpdateComplete(CAllStationsDlg* dialog)
    {
        FinishUpdate(dialog);
    }

    internal unsafe static void SendStationsUpdate(CAllStationsDlg* dialog, CStationsUpdateParam* param)
    {
        uint message = StationsUpdateMessage;
        // Steps back 432 bytes to reach the owning window and passes the parameter block's address
        // as wParam. SendMessageW blocks until that window has handled the message, so the
        // caller's block is still in scope while it is read.
        SendMessageW((HWND__*)(*(int*)((nint)dialog - 432 + 32)), message, (uint)param, 0);
    }

    /// <summary>
    /// Searches the genre tree depth first by the item data, starting at hSearchRoot and covering
    /// its subtree and then its later siblings. Example: if root A (genre 0) has children B (5) and
    /// C (7), and A has a sibling D (9), a search for 7 checks A, descends to B, then moves to B's
    /// sibling C and returns it. A search for 9 exhausts A's subtree first and then reaches D.
    /// Siblings are visited by recursion, so the depth grows with the number of siblings.
    /// </summary>
    internal unsafe static _TREEITEM* FindTreeItemByGenre(CAllStationsDlg* dialog, int iGenreId, _TREEITEM* hSearchRoot)
    {
        _TREEITEM* nextItem, result;

        if ((int)GetTreeItemData((CTreeCtrl*)((nint)dialog + 3636), hSearchRoot) == iGenreId)
        {
            result = hSearchRoot;
        }
        else
        {
            result = null;

            if (ItemHasChildren((CTreeCtrl*)((nint)dialog + 3636), hSearchRoot) != 0)
            {
                // TVGN_CHILD gets the first child; the recursive call then walks that child's
                // siblings itself.
                nextItem = (_TREEITEM*)SendMessageW((HWND__*)(*(int*)((nint)dialog + 3636 + 32)), 4362u, 4u, (int)hSearchRoot);
                result = FindTreeItemByGenre(dialog, iGenreId, nextItem);
            }

            if (0 == (nint)result)
            {
                // TVGN_NEXT gets the next sibling; a null here ends the search at this level with
                // null.
                nextItem = (_TREEITEM*)SendMessageW((HWND__*)(*(int*)((nint)dialog + 3636 + 32)), 4362u, 1u, (int)hSearchRoot);

                if (nextItem != null)
                {
                    result = FindTreeItemByGenre(dialog, iGenreId, nextItem);
                }
                else
                {
                    result = null;
                }
            }
        }

        return result;
    }

    internal unsafe static void SelectDefaultGenre(CAllStationsDlg* dialog)
    {
        // The tree is refilled before selecting, so the genre id is looked up among current items.
        FillGenreTree(dialog);

        int genreId;
        CAutoRipConfig* config = GetAutoRipConfig();
        genreId = GetLastGenre(config);

        // A stored -1 means no genre was saved yet, and the first genre id, 0, is used instead.
        if (genreId == -1)
        {
            genreId = 0;
        }

        SelectGenre(dialog, genreId);
    }

    /// <summary>
    /// Sets style 1 on the combo at offset 1156, stores the address of the dialog's field at 3628
    /// in the combo's field at +108, and loads column data from the list's genre columns.
    /// </summary>
    internal unsafe static void InitGenreCombo(CAllStationsDlg* dialog)
    {
        SetComboStyle((CComboBoxSuper*)((nint)dialog + 1156), 1);
        *(int*)((nint)dialog + 1156 + 108) = (int)((nint)dialog + 3628);
        SetComboColumnData((CComboBoxSuper*)((nint)dialog + 1156), 1, GetGenreColumns((CRTListCtrlAllStations*)((nint)dialog + 700)));
    }

    internal unsafe static void UpdateListCounts(CAllStationsDlg* dialog)
    {
        UpdateControlStates(dialog);
        UpdateStatusBar(dialog);

        // LVM_GETITEMCOUNT; an empty list skips the redraw.
        if (SendMessageW((HWND__*)(*(int*)((nint)dialog + 700 + 32)), 4100u, 0u, 0) > 0)
        {
            int firstItem, visibleCount;
            // topIndex and firstItem both come from LVM_GETTOPINDEX, and LVM_GETCOUNTPERPAGE gives
            // the rows per page. LVM_REDRAWITEMS then repaints from the top row to top + perPage +
            // 1. Example: top 20 with 15 rows per page repaints items 20 through 36.
            int topIndex = SendMessageW((HWND__*)(*(int*)((nint)dialog + 700 + 32)), 4135u, 0u, 0);
            visibleCount = SendMessageW((HWND__*)(*(int*)((nint)dialog + 700 + 32)), 4136u, 0u, 0);
            firstItem = SendMessageW((HWND__*)(*(int*)((nint)dialog + 700 + 32)), 4135u, 0u, 0);
            SendMessageW((HWND__*)(*(int*)((nint)dialog + 700 + 32)), 4117u, (uint)firstItem, topIndex + visibleCount + 1);
        }
    }

    /// <summary>
    /// The server pointer at 3212 and its index at 3208 are set together so that they describe the
    /// same server.
    /// </summary>
    internal unsafe static void SetServerInfo(CAllStationsDlg* dialog, CServerInfo* pInfo)
    {
        *(int*)((nint)dialog + 3212) = (int)pInfo;
        *(int*)((nint)dialog + 3208) = FindServerIndex(dialog, pInfo);
    }

    internal unsafe static int AddServerInfo(CAllStationsDlg* dialog, CServerInfo* pServerInfo, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bUpdate)
    {
        // Delegates to the list control at offset 700; bUpdate crosses as a one-byte bool.
        int result = AddServerToList((CRTListCtrlAllStations*)((nint)dialog + 700), pServerInfo, bUpdate);
        return result;
    }

    internal unsafe static void OnSourceComboChanged(CAllStationsDlg* dialog)
    {
        HWND__* sourceCombo;
        // CB_GETCURSEL is read twice: once to persist the source index in the config, and once to
        // cache it at 696. A 1 ms timer then triggers the refresh.
        int selection = SendMessageW((HWND__*)(*(int*)((nint)dialog + 528 + 32)), 327u, 0u, 0);

        SetSourceIndex(GetAutoRipConfig(), selection);
        sourceCombo = (HWND__*)(*(int*)((nint)dialog + 528 + 32));
        *(int*)((nint)dialog + 696) = SendMessageW(sourceCombo, 327u, 0u, 0);
        StartRefreshTimer(dialog, 1u);
    }

    internal unsafe static void OnMultiStreamsChanged(CAllStationsDlg* dialog)
    {
        // The multi-stream selection is cached both at 3304 and in the shared MultiStreamsMode
        // before the refresh timer is armed.
        HWND__* multiStreamsCombo = (HWND__*)(*(int*)((nint)dialog + 444 + 32));
        *(int*)((nint)dialog + 3304) = SendMessageW(multiStreamsCombo, 327u, 0u, 0);
        MultiStreamsMode = (eMultiStreams)(*(int*)((nint)dialog + 3304));
        StartRefreshTimer(dialog, 1u);
    }

    /// <summary>
    /// Persists the quality selection and maps it to three ints at 3332, 3336 and 3340; for
    /// example, selection 3 gives 160, 112 and 112, and selection 0 clears all three. Any value
    /// outside 0 to 5, such as CB_ERR (-1) with nothing selected, leaves the previous three values
    /// in place, but a refresh is still scheduled.
    /// </summary>
    internal unsafe static void OnQualityChanged(CAllStationsDlg* dialog)
    {
        int selection = SendMessageW((HWND__*)(*(int*)((nint)dialog + 612 + 32)), 327u, 0u, 0);
        SetQualityIndex(GetAutoRipConfig(), selection);

        switch (SendMessageW((HWND__*)(*(int*)((nint)dialog + 612 + 32)), 327u, 0u, 0))
        {
            case 0:
                *(int*)((nint)dialog + 3332) = 0;
                *(int*)((nint)dialog + 3336) = 0;
                *(int*)((nint)dialog + 3340) = 0;
                break;
            case 1:
                *(int*)((nint)dialog + 3332) = 96;
                *(int*)((nint)dialog + 3336) = 64;
                *(int*)((nint)dialog + 3340) = 64;
                break;
            case 2:
                *(int*)((nint)dialog + 3332) = 128;
                *(int*)((nint)dialog + 3336) = 96;
                *(int*)((nint)dialog + 3340) = 96;
                break;
            case 3:
                *(int*)((nint)dialog + 3332) = 160;
                *(int*)((nint)dialog + 3336) = 112;
                *(int*)((nint)dialog + 3340) = 112;
                break;
            case 4:
                *(int*)((nint)dialog + 3332) = 192;
                *(int*)((nint)dialog + 3336) = 128;
                *(int*)((nint)dialog + 3340) = 128;
                break;
            case 5:
                *(int*)((nint)dialog + 3332) = 256;
                *(int*)((nint)dialog + 3336) = 160;
                *(int*)((nint)dialog + 3340) = 160;
                break;
        }

        StartRefreshTimer(dialog, 1u);
    }

    internal unsafe static void OnNotifyPost(CAllStationsDlg* dialog, tagNMHDR* pNMHDR, int* pResult)
    {
        // Posting RefreshListMessage defers the refresh until after the notification returns; the
        // result is always 0.
        uint message = RefreshListMessage;
        PostMessageW((HWND__*)(*(int*)((nint)dialog + 32)), message, 0u, 0);
        *pResult = 0;
    }

    /// <summary>
    /// Enforces a minimum 850 by 600 window while sizing. RECT stores left at 0, top at 4, right at
    /// 8 and bottom at 12, and only right and bottom are moved. Example: left 100 and right 700
    /// give a width of 600, so right becomes 950.
    /// </summary>
    internal unsafe static void OnSizingMinSize(CAllStationsDlg* dialog, uint fwSide, tagRECT* pRect)
    {
        CallDefault((CWnd*)dialog);

        uint height;
        uint width = (uint)(*(int*)((nint)pRect + 8) - *(int*)pRect);
        height = (uint)(*(int*)((nint)pRect + 12) - *(int*)((nint)pRect + 4));

        if (width < 850u)
        {
            *(int*)((nint)pRect + 8) = *(int*)pRect + 850;
        }

        if (height < 600u)
        {
            *(int*)((nint)pRect + 12) = *(int*)((nint)pRect + 4) + 600;
        }
    }

    /// <summary>
    /// Allows one import at a time: it returns 0 without starting while an import is running, and
    /// otherwise starts one with the station-type source at 3380 and this dialog as owner, then
    /// returns 1.
    /// </summary>
    internal unsafe static int TryLoadStationList(CAllStationsDlg* dialog, ATL.CopyDestroyHelper* strListFilePath)
    {
        int result;

        if (!IsImportInProgress())
        {
            ImportStationList(strListFilePath, *(int*)((nint)dialog + 3380), (CWnd*)dialog);
            result = 1;
        }
        else
        {
            result = 0;
        }

        return result;
    }

    internal unsafe static int LoadStationListFile(CAllStationsDlg* dialog, ATL.CopyDestroyHelper* strListFilePath)
    {
        // Both this method and LoadStationListFileAlt forward to the same LoadStationList call.
        int result = LoadStationList(dialog, strListFilePath);
        return result;
    }

    internal unsafe static int LoadStationListFileAlt(CAllStationsDlg* dialog, ATL.CopyDestroyHelper* strListFilePath)
    {
        int result = LoadStationList(dialog, strListFilePath);
        return result;
    }

    internal unsafe static void OnDropFiles(CAllStationsDlg* dialog, HDROP__* hDropInfo)
    {
        // The drop handler object whose value is at 3368 gets the dropped files before default
        // processing runs.
        HandleDroppedFiles(*(int*)((nint)dialog + 3368), hDropInfo);
        CallDefault((CWnd*)dialog);
    }

    /// <summary>
    /// Runs only on activation (nonzero nState) of a window that is not minimized; it refills the
    /// genre tree when the tree is outdated or a dynamic genre is selected. With no selection,
    /// genreId stays 0 and the genre is not dynamic.
    /// </summary>
    internal unsafe static void OnActivateRefresh(CAllStationsDlg* dialog, uint nState, CWnd* pWndOther, int bMinimized)
    {
        if (nState != 0u && bMinimized == 0)
        {
            _TREEITEM* treeItem;
            int genreId = 0;
            int isDynamicGenre = 0;
            treeItem = (_TREEITEM*)SendMessageW((HWND__*)(*(int*)((nint)dialog + 3636 + 32)), 4362u, 9u, 0);

            if (!(0 == (nint)treeItem))
            {
                genreId = (int)GetTreeItemData((CTreeCtrl*)((nint)dialog + 3636), treeItem);

                // A genre counts as dynamic when its id is at or above the first dynamic id and is
                // not negative.
                if (genreId >= GetFirstDynamicGenreId() && genreId >= 0)
                {
                    isDynamicGenre = 1;
                }
            }

            if (IsGenreTreeOutdated(dialog) || isDynamicGenre != 0)
            {
                FillGenreTree(dialog);
                int itemCount = SendMessageW((HWND__*)(*(int*)((nint)dialog + 3636 + 32)), 4357u, 0u, 0);

                // The tree may have fewer items after refilling, so the id is clamped to itemCount
                // - 2. Example: with 10 items, genre 12 or genre 9 both become 8.
                if (genreId >= itemCount - 1)
                {
                    genreId = itemCount - 2;
                }

                // TVGN_ROOT gets the first root item, and the search starts there across the whole
                // tree.
                _TREEITEM* rootItem = (_TREEITEM*)SendMessageW((HWND__*)(*(int*)((nint)dialog + 3636 + 32)), 4362u, 0u, 0);
                treeItem = FindTreeItemByGenre(dialog, genreId, rootItem);

                if (!(0 == (nint)treeItem))
                {
                    // TVM_SELECTITEM with TVGN_CARET reselects the found item; if none is found,
                    // the selection is left as the refill made it.
                    SendMessageW((HWND__*)(*(int*)((nint)dialog + 3636 + 32)), 4363u, 9u, (int)treeItem);
                }

                // A dynamic genre also gets a refresh one second later through timer 2022.
                if (isDynamicGenre != 0)
                {
                    StartRefreshTimer(dialog, 1000u);
                }
            }
        }
    }

    internal unsafe static void ResetGemaWarnings(CGemaWarningsHelper* helper)
    {
    }

    /// <summary>
    /// View modes pass single-bit values 1, 2, 4 and 8 to ApplyMode, the same routine the sort
    /// modes use.
    /// </summary>
    internal unsafe static void SelectViewModeOne(CAllStationsDlg* dialog)
    {
        ApplyMode(dialog, 1u);
    }

    internal unsafe static void SelectViewModeTwo(CAllStationsDlg* dialog)
    {
        ApplyMode(dialog, 2u);
    }

    internal unsafe static void SelectViewModeFour(CAllStationsDlg* dialog)
    {
        ApplyMode(dialog, 4u);
    }

    internal unsafe static void SelectViewModeEight(CAllStationsDlg* dialog)
    {
        ApplyMode(dialog, 8u);
    }

    internal unsafe static void OnOpenSimilarArtist(CAllStationsDlg* dialog)
    {
        // Acts only when the menu helper reports operation 13 as requested.
        if (IsOperationRequested((CServerListMenuHelper*)((nint)dialog + 3220), (CServerListMenuHelper.eOperationType)13) != 0)
        {
            nint handleAddress;
            CRippingListItem* selectedItem = (CRippingListItem*)GetSelectedRippingItem(dialog);
            // The int at 3296 holds a GCHandle; its Target is cast to CServerInfoOperationManager,
            // and the cast throws if the target is another type.
            handleAddress = new System.IntPtr(*(int*)((nint)dialog + 3296));
            System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handleAddress;
            ((CServerInfoOperationManager)handle.Target).OpenSimilarArtist(selectedItem);
        }
    }

    internal unsafe static void OnStartRipping(CAllStationsDlg* dialog)
    {
        StartRipping(dialog);
    }

    internal unsafe static int OnCommandDefault(CAllStationsDlg* dialog, uint wParam, int lParam)
    {
        // Runs the default command and always reports 0.
        HandleDefaultCommand(dialog);
        int result = 0;
        return result;
    }

    /// <summary>
    /// Builds a checked iterator at the vector's first element: the iterator is zeroed, the
    /// position is checked to lie within first..last, and then the iterator stores the vector's
    /// owner word (offset 0) and the position at +4.
    /// </summary>
    internal unsafe static std.IntVectorIterator* CopyFromRange(std.IntVector* vector, std.IntVectorIterator* iterator)
    {
        int* position = (int*)(*(int*)((nint)vector + 12));
        *(int*)iterator = 0;

        if (vector == null || (uint)(*(int*)((nint)vector + 12)) > (nuint)(nint)position || !((nuint)(nint)position <= (uint)(*(int*)((nint)vector + 16))))
        {
            _invalid_parameter_noinfo();
        }

        *(int*)iterator = *(int*)vector;
        *(int*)((nint)iterator + 4) = (int)position;
        std.IntVectorIterator* result = iterator;
        return result;
    }

    /// <summary>
    /// Same as CopyFromRange, but the iterator points at last, the end position.
    /// </summary>
    internal unsafe static std.IntVectorIterator* CopyFromRangeEnd(std.IntVector* vector, std.IntVectorIterator* iterator)
    {
        int* position = (int*)(*(int*)((nint)vector + 16));
        *(int*)iterator = 0;

        if (vector == null || (uint)(*(int*)((nint)vector + 12)) > (nuint)(nint)position || !((nuint)(nint)position <= (uint)(*(int*)((nint)vector + 16))))
        {
            _invalid_parameter_noinfo();
        }

        *(int*)iterator = *(int*)vector;
        *(int*)((nint)iterator + 4) = (int)position;
        std.IntVectorIterator* result = iterator;
        return result;
    }

    /// <summary>
    /// Despite the name, this also positions the iterator at last, offset 16.
    /// </summary>
    internal unsafe static std.WideVectorIterator* CopyFromRangeWide(std.WideVector* vector, std.WideVectorIterator* iterator)
    {
        int* position = (int*)(*(int*)((nint)vector + 16));
        *(int*)iterator = 0;

        if (vector == null || (uint)(*(int*)((nint)vector + 12)) > (nuint)(nint)position || !((nuint)(nint)position <= (uint)(*(int*)((nint)vector + 16))))
        {
            _invalid_parameter_noinfo();
        }

        *(int*)iterator = *(int*)vector;
        *(int*)((nint)iterator + 4) = (int)position;
        std.WideVectorIterator* result = iterator;
        return result;
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static void FreeGCHandle(GCHandleHolder* holder)
    {
        // Frees the handle, then zeroes the holder so that no later reader finds a handle that is
        // already gone.
        nint handleAddress = new System.IntPtr(*(int*)holder);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handleAddress;
        handle.Free();
        *(int*)holder = 0;
    }

    /// <summary>
    /// Assigns one likelihood vector to another in three ways, based on element counts (byte span /
    /// 12). An empty source clears the target. A source that fits in the target's current size
    /// overwrites it in place. A source that fits in the capacity is copied over the existing
    /// elements and the rest is constructed past the old end. Otherwise the buffer is freed and
    /// reserved anew.
    /// </summary>
    internal unsafe static std.LikelihoodVector* AssignLikelihoodVector(std.LikelihoodVector* target, std.LikelihoodVector* _Right)
    {
        StationLikelihood* middle;
        int capacity;
        std.LikelihoodVector* result;

        if ((nint)target != (nint)_Right)
        {
            if ((*(int*)((nint)_Right + 16) - *(int*)((nint)_Right + 12)) / 12 == 0)
            {
                ClearLikelihoods(target);
            }
            else
            {
                // Example: a source of 3 into a target of 5 copies 3 entries and sets last to
                // first + 36, leaving 3 elements.
                if ((uint)((*(int*)((nint)_Right + 16) - *(int*)((nint)_Right + 12)) / 12) <= (uint)((*(int*)((nint)target + 16) - *(int*)((nint)target + 12)) / 12))
                {
                    CopyLikelihoods((StationLikelihood*)(*(int*)((nint)_Right + 12)), (StationLikelihood*)(*(int*)((nint)_Right + 16)), (StationLikelihood*)(*(int*)((nint)target + 12)));
                    *(int*)((nint)target + 16) = *(int*)((nint)target + 12) + (*(int*)((nint)_Right + 16) - *(int*)((nint)_Right + 12)) / 12 * 12;
                }
                else
                {
                    int sourceCount = (*(int*)((nint)_Right + 16) - *(int*)((nint)_Right + 12)) / 12;

                    if (*(int*)((nint)target + 12) == 0)
                    {
                        capacity = 0;
                    }
                    else
                    {
                        // Capacity comes from the end pointer at +20; a null buffer counts as
                        // capacity 0.
                        capacity = (*(int*)((nint)target + 20) - *(int*)((nint)target + 12)) / 12;
                    }

                    // Example: source 5, target size 3 and capacity 8. The first 3 entries
                    // overwrite the existing ones, the other 2 are constructed after the old last,
                    // and last moves to the returned end.
                    if ((uint)sourceCount <= (uint)capacity)
                    {
                        middle = (StationLikelihood*)(*(int*)((nint)_Right + 12) + (*(int*)((nint)target + 16) - *(int*)((nint)target + 12)) / 12 * 12);
                        CopyLikelihoods((StationLikelihood*)(*(int*)((nint)_Right + 12)), middle, (StationLikelihood*)(*(int*)((nint)target + 12)));
                        *(int*)((nint)target + 16) = (int)UninitializedCopyLikelihoods(target, middle, (StationLikelihood*)(*(int*)((nint)_Right + 16)), (StationLikelihood*)(*(int*)((nint)target + 16)));
                    }
                    else
                    {
                        // The old buffer is freed before reserving. ReserveLikelihoodVector zeroes
                        // first, last and end before it allocates, so the freed address does not
                        // stay in the vector.
                        if (*(int*)((nint)target + 12) != 0)
                        {
                            delete((void*)(*(int*)((nint)target + 12)));
                        }

                        uint requested = (uint)((*(int*)((nint)_Right + 16) - *(int*)((nint)_Right + 12)) / 12);

                        if (ReserveLikelihoodVector(target, requested))
                        {
                            *(int*)((nint)target + 16) = (int)UninitializedCopyLikelihoods(target, (StationLikelihood*)(*(int*)((nint)_Right + 12)), (StationLikelihood*)(*(int*)((nint)_Right + 16)), (StationLikelihood*)(*(int*)((nint)target + 12)));
                        }
                    }
                }
            }
        }

        result = target;
        return result;
    }

    internal unsafe static CServerInfo** GetServerInfoAt(std.ServerInfoVector* vector, uint _Pos)
    {
        // The size is (last - first) >> 2 for 4-byte pointers; for example, a 16-byte span holds 4
        // entries, so _Pos 4 reports an invalid parameter.
        if (_Pos >= (uint)(*(int*)((nint)vector + 16) - *(int*)((nint)vector + 12) >> 2))
        {
            _invalid_parameter_noinfo();
        }

        CServerInfo** element = (CServerInfo**)(*(int*)((nint)vector + 12) + (int)(_Pos * 4u));
        return element;
    }

    /// <summary>
    /// Resets the vector to empty, then returns false for a capacity of zero. Otherwise it
    /// allocates room for _Capacity ints, leaves last at first (empty), sets end to first +
    /// _Capacity * 4 and returns true. The limit 1073741823 is 4294967295 / 4, the largest count
    /// whose byte size fits in 32 bits; a larger request goes to ThrowIntVectorTooLong.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool ReserveIntVector(std.IntVector* vector, uint _Capacity)
    {
        *(int*)((nint)vector + 12) = 0;
        *(int*)((nint)vector + 16) = 0;
        *(int*)((nint)vector + 20) = 0;
        uint maxSize;
        bool result;

        if (_Capacity == 0u)
        {
            result = false;
        }
        else
        {
            maxSize = 1073741823u;
            uint limit;

            if (0u < maxSize)
            {
                limit = maxSize;
            }
            else
            {
                limit = 1u;
            }

            if (limit < _Capacity)
            {
                ThrowIntVectorTooLong();
            }
            else
            {
                *(int*)((nint)vector + 12) = (int)AllocateInts(_Capacity, 0);
                *(int*)((nint)vector + 16) = *(int*)((nint)vector + 12);
                *(int*)((nint)vector + 20) = *(int*)((nint)vector + 12) + (int)_Capacity * 4;
            }

            result = true;
        }

        return result;
    }

    /// <summary>
    /// Frees the buffer if there is one and zeroes all three pointers, so a second call finds first
    /// at zero and skips the delete.
    /// </summary>
    internal unsafe static void ClearIntVector(std.IntVector* vector)
    {
        if (*(int*)((nint)vector + 12) != 0)
        {
            delete((void*)(*(int*)((nint)vector + 12)));
        }

        *(int*)((nint)vector + 12) = 0;
        *(int*)((nint)vector + 16) = 0;
        *(int*)((nint)vector + 20) = 0;
    }

    internal unsafe static void ClearWideVector(std.WideVector* vector)
    {
        if (*(int*)((nint)vector + 12) != 0)
        {
            delete((void*)(*(int*)((nint)vector + 12)));
        }

        *(int*)((nint)vector + 12) = 0;
        *(int*)((nint)vector + 16) = 0;
        *(int*)((nint)vector + 20) = 0;
    }

    /// <summary>
    /// Same scheme as ReserveIntVector with 12-byte entries; the limit 357913941 is 4294967295 /
    /// 12, rounded down.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool ReserveLikelihoodVector(std.LikelihoodVector* vector, uint _Capacity)
    {
        *(int*)((nint)vector + 12) = 0;
        *(int*)((nint)vector + 16) = 0;
        *(int*)((nint)vector + 20) = 0;
        uint maxSize;
        bool result;

        if (_Capacity == 0u)
        {
            result = false;
        }
        else
        {
            maxSize = 357913941u;
            uint limit;

            if (0u < maxSize)
            {
                limit = maxSize;
            }
            else
            {
                limit = 1u;
            }

            if (limit < _Capacity)
            {
                ThrowLikelihoodVectorTooLong();
            }
            else
            {
                *(int*)((nint)vector + 12) = (int)AllocateLikelihoods(_Capacity, 0);
                *(int*)((nint)vector + 16) = *(int*)((nint)vector + 12);
                *(int*)((nint)vector + 20) = *(int*)((nint)vector + 12) + (int)_Capacity * 12;
            }

            result = true;
        }

        return result;
    }

    internal unsafe static void ClearLikelihoodVector(std.LikelihoodVector* vector)
    {
        if (*(int*)((nint)vector + 12) != 0)
        {
            delete((void*)(*(int*)((nint)vector + 12)));
        }

        *(int*)((nint)vector + 12) = 0;
        *(int*)((nint)vector + 16) = 0;
        *(int*)((nint)vector + 20) = 0;
    }

    /// <summary>
    /// Same scheme with 8-byte entries; the limit 536870911 is 4294967295 / 8, rounded down.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool ReserveDoubleVector(std.DoubleVector* vector, uint _Capacity)
    {
        *(int*)((nint)vector + 12) = 0;
        *(int*)((nint)vector + 16) = 0;
        *(int*)((nint)vector + 20) = 0;
        uint maxSize;
        bool result;

        if (_Capacity == 0u)
        {
            result = false;
        }
        else
        {
            maxSize = 536870911u;
            uint limit;

            if (0u < maxSize)
            {
                limit = maxSize;
            }
            else
            {
                limit = 1u;
            }

            if (limit < _Capacity)
            {
                ThrowDoubleVectorTooLong();
            }
            else
            {
                *(int*)((nint)vector + 12) = (int)AllocateDoubles(_Capacity, 0);
                *(int*)((nint)vector + 16) = *(int*)((nint)vector + 12);
                *(int*)((nint)vector + 20) = *(int*)((nint)vector + 12) + (int)_Capacity * 8;
            }

            result = true;
        }

        return result;
    }

    internal unsafe static void ClearDoubleVector(std.DoubleVector* vector)
    {
        if (*(int*)((nint)vector + 12) != 0)
        {
            // The elements in first..last are destroyed before the buffer is freed, unlike the
            // int, wide and likelihood vectors, which only free.
            DestroyDoubles(vector, *(int*)((nint)vector + 12), *(int*)((nint)vector + 16));
            delete((void*)(*(int*)((nint)vector + 12)));
        }

        *(int*)((nint)vector + 12) = 0;
        *(int*)((nint)vector + 16) = 0;
        *(int*)((nint)vector + 20) = 0;
    }

    /// <summary>
    /// Both iterators must share the same nonzero owner word, or an invalid parameter is reported;
    /// only after that are the positions at +4 compared.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool IsEqualIterator(std.CheckedIterator* iterator, std.CheckedIterator* _Right)
    {
        bool isCompatible = *(int*)iterator != 0 && *(int*)iterator == *(int*)_Right;

        if (!isCompatible)
        {
            _invalid_parameter_noinfo();
        }

        bool isEqual = *(int*)((nint)iterator + 4) == *(int*)((nint)_Right + 4);
        return isEqual;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool IsEqualIteratorAlt(std.CheckedIteratorAlt* iterator, std.CheckedIteratorAlt* _Right)
    {
        // Same check as IsEqualIterator, for the other checked iterator type.
        bool isCompatible = *(int*)iterator != 0 && *(int*)iterator == *(int*)_Right;

        if (!isCompatible)
        {
            _invalid_parameter_noinfo();
        }

        bool isEqual = *(int*)((nint)iterator + 4) == *(int*)((nint)_Right + 4);
        return isEqual;
    }

    internal unsafe static void FreeStringBuffer(ATL.StringBuffer* buffer)
    {
        char* data = (char*)(*(int*)buffer);

        // The buffer keeps inline storage at buffer + 4. The data pointer is freed only when it
        // points elsewhere, meaning the string grew onto the heap.
        if ((nint)data != (nint)buffer + 4)
        {
            free((void*)data);
        }
    }

    internal unsafe static void DeallocateNode(std.NodeAllocator* allocator, std.NodeList._Node* _Ptr, uint count)
    {
        // The count is ignored, and the whole block goes back through a single delete.
        delete((void*)_Ptr);
    }

    internal unsafe static std.NodeList._Node* AllocateNode(std.NodeAllocator* allocator, uint _Count)
    {
        // Allocates room for _Count nodes in one block; the allocator argument is not consulted.
        std.NodeList._Node* node = AllocateNodes(_Count, 0);
        return node;
    }

    internal unsafe static void DeallocateIntBlock(std.TrivialValueHelperThree* helper, int* _Ptr, uint count)
    {
        // The count is ignored, and the block is released with one delete.
        delete((void*)_Ptr);
    }

    internal unsafe static void DeallocateIntPointer(std.TrivialValueHelperSeven* helper, int* _Ptr, uint count)
    {
        // The count is ignored, and the block is released with one delete.
        delete((void*)_Ptr);
    }
}
