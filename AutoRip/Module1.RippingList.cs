/*
 * Connects native page, application and list-helper structures to managed AutoRip objects. Each
 * native struct holds its managed objects as GCHandle values in integer fields. A method turns the
 * field back into a GCHandle and casts Target to the expected type, such as RadioBussinessLogic,
 * RadioDataModel, RecTimersDataModel or Collection<IRadioItem>. The handlers taking (wParam,
 * lParam) pass configuration values on and return 0. The list-helper methods keep the managed
 * m_radioItems_ collection and the m_Menu helper in step, and recording-timer notifications go
 * either to the timer data model or to the job's own RipJobData.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using AutoRip;

internal unsafe partial class Module1
{
	internal static int HandleStreamOneMessage(CRipPage* c, uint wParam, int lParam)
	{
		// GetAutoRipConfig is called once for each value passed, rather than once into a local.
		fmp(ffw(), fhb(GetAutoRipConfig()), fpg(GetAutoRipConfig()), fpe(GetAutoRipConfig()), fpf(GetAutoRipConfig()));
		fph(CSHServerInfo.StreamType.FMPSFileServer, fpe(GetAutoRipConfig()), fpf(GetAutoRipConfig()));
		int result_ = 0;
		return result_;
	}
	internal static int HandleStreamTwoMessage(CRipPage* c, uint wParam, int lParam)
	{
		fph(CSHServerInfo.StreamType.FMPSMMSServer, fpc(GetAutoRipConfig()), fpd(GetAutoRipConfig()));
		int result_ = 0;
		return result_;
	}
	internal static int NotifyTrackInfo(CRipPage* c, uint wParam, int lParam)
	{
		fmo(ffw(), fpb(GetAutoRipConfig()));
		int result_ = 0;
		return result_;
	}
	internal static int CaptureFlagFromQuery(CRipPage* c, uint wParam, int lParam)
	{
		int result_;
		// The value read through fmn is stored in the static cmm, where later code can read it
		// after this handler returns.
		bool usePlayingServerDisplayAndCommands = fmn(GetAutoRipConfig());
		cmm = usePlayingServerDisplayAndCommands;
		result_ = 0;
		return result_;
	}
	internal static int CaptureIntFromQuery(CRipPage* c, uint wParam, int lParam)
	{
		// The fmm result is narrowed to int before it is stored in cml.
		cml = (int)fmm(GetAutoRipConfig());
		int result_ = 0;
		return result_;
	}
	internal static int CaptureFlagFromQueryAlt(CRipPage* c, uint wParam, int lParam)
	{
		int result_;
		// Does the same as CaptureFlagFromQuery: it writes the fmn result into cmm.
		bool isPlaying = fmn(GetAutoRipConfig());
		cmm = isPlaying;
		result_ = 0;
		return result_;
	}
	internal static int ReleaseSessionAndCleanup(CRipPage* c, uint wParam, int lParam)
	{
		// The radio rip manager is optional, so its status is updated only when one is attached;
		// eez runs in either case.
		if (null != c->m_pRadioRipManager)
			UpdateRadioRipActionStatus(c->m_pRadioRipManager);
		eez(c);
		int result_ = 0;
		return result_;
	}
	internal static void MarkPageDirty(CRipPage* c)
	{
		// Any nonzero value in this field marks the page; it is always set to 1 here.
		c->ManualRipHandlerthrown = 1;
	}  
	internal static int CancelPendingOperation(CRipPage* c, uint wParam, int lParam)
	{
		// cuo is called only when aao holds an object.
		if (null != aao)
			cuo(aao);
		int result_ = 0;
		return result_;
	}
	internal static void PostWindowRefresh(CRipPage* c, [MarshalAs(UnmanagedType.U1)]bool bEndOfTrack, [MarshalAs(UnmanagedType.U1)]bool bErrorStartingPlay)
	{
		var bnwv = bnw;
		// c points 480 bytes into the CRipPage that owns it, so subtracting 480 reaches the owning
		// page and its m_hWnd. PostMessageW queues bnw with zero parameters and returns at once,
		// so the window handles it later on its own thread. The two bool arguments are not used in
		// choosing the message.
		PostMessageW(((CRipPage*)((IntPtr)c - 480))->m_hWnd, bnwv, 0u, 0);
	}
	internal static void PostWindowUpdate(CRipPage* c)
	{
		var bnwv = bnw;
		// Same as PostWindowRefresh: the page is reached by stepping back 480 bytes, and bnw is
		// queued with zero parameters.
		PostMessageW(((CRipPage*)((IntPtr)c - 480))->m_hWnd, bnwv, 0u, 0);
	}
	internal static void PostWindowSync(CRipPage* c)
	{
		var bnwv = bnw;
		PostMessageW(((CRipPage*)((IntPtr)c - 480))->m_hWnd, bnwv, 0u, 0);
	}
	internal static void PostWindowRepaint(CRipPage* c)
	{
		var bnwv = bnw;
		PostMessageW(((CRipPage*)((IntPtr)c - 480))->m_hWnd, bnwv, 0u, 0);
	}
	internal static void SetOpenRecordingTimerButtonState(CRipPage* c)
	{
		// When fmg returns 0 the button is set to Normal; any other value, positive or negative,
		// sets it to Active.
		switch (fmg(c->m_pRecTimersDataModel))
		{
			case 0:
				// RadioBusinessLogic holds a GCHandle as an integer, so it is rebuilt into a
				// GCHandle to reach the managed business logic. If the DataModel is not a
				// RadioDataModel, the "as" cast gives null and the property set throws.
				var b2 = new System.IntPtr(c->RadioBusinessLogic);
				var GCHandle3 = (GCHandle)b2;
				(((AutoRip.RadioBussinessLogic)GCHandle3.Target).DataModel as AutoRip.RadioDataModel).OpenRecordingTimerButtonState = EnumOpenRecordingTimerButtonState.Normal;
				break;
			default:
				var a = new System.IntPtr(c->RadioBusinessLogic);
				var handle = (GCHandle)a;
				(((AutoRip.RadioBussinessLogic)handle.Target).DataModel as AutoRip.RadioDataModel).OpenRecordingTimerButtonState = EnumOpenRecordingTimerButtonState.Active;
				break;
		}
	}  
	/// <summary>
	/// Here c sits 484 bytes into its CRipPage, which is a different offset from the 480 used by
	/// the PostWindow methods. The message and code are ignored: every notification simply
	/// refreshes the button state.
	/// </summary>
	internal static void OnRecordingTimerNotified(CRipPage* c, CRecordingTimer* pJob, IRecTimerNotifier.eNotifyMessage msg, IRecTimerNotifier.eNotifyCode eCode) { SetOpenRecordingTimerButtonState((CRipPage*)((IntPtr)c - 484)); }
	internal static IEncoder.ECustomFormat EncodeType_to_ECustomFormat(AutoRipFileProperties.EncodeType et)
	{
		// Only Lime and Flac map to real formats; any other EncodeType gives CF_Invalid, which
		// callers must check for.
		switch (et)
		{
			case AutoRipFileProperties.EncodeType.Lime:
				return IEncoder.ECustomFormat.CF_Lame_Lime;
			case AutoRipFileProperties.EncodeType.Flac:
				return IEncoder.ECustomFormat.CF_Flac;
			default:
					return IEncoder.ECustomFormat.CF_Invalid;
		}  
	}
	internal static void ReleaseItemData(IPostProcessingQueue.CItemData* c)
	{
		// The helper object sits 4 bytes past the start of the item data.
		fez((CopyDestroyHelper*)((IntPtr)c + 4));
	}
	internal static void ReleaseSharedRef(boost.mx* c)
	{
		// The shared_count sits 4 bytes into the object. Its first int is tested for zero, and cmr
		// is called only when it is nonzero.
		var i = (boost.detail.shared_count*)((IntPtr)c + 4);
		if (0 != *(int*)i)
			cmr(*(int*)i);
	}
	internal static int OnDrawPage(CRipPage* c, CDC* pDC) { return fmd((CBasePage*)c, pDC); }
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsSameIterator(std.mn.mo* c, std.mn.mo* _Right)
	{
		// Both iterators must belong to the same non-null container, otherwise
		// _invalid_parameter_noinfo is called before the node pointers are compared.
		if (c->_Mycont == null || c->_Mycont != _Right->_Mycont)
			_invalid_parameter_noinfo();
		return c->_Ptr == _Right->_Ptr;
	}
	internal static void FreeNode(std.nj* c, std.nh._Node* _Ptr, uint __unnamed001)
	{
		delete((void*)_Ptr);
	}
	internal static void ClearAndFreeBuckets(std.hm* c)
	{
		ehc(c);
		// The head node is freed after ehc runs, and the head is then set to null so it is not
		// left pointing at freed memory.
		delete((void*)(*(&c->_Myhead)));
		(*(&c->_Myhead)) = null;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsSameIteratorAlt(std.ms.mt* c, std.ms.mt* _Right)
	{
		if (c->_Mycont == null || c->_Mycont != _Right->_Mycont)
			_invalid_parameter_noinfo();
		return c->_Ptr == _Right->_Ptr;
	}
	internal static std.nh._Node* AllocateNodes(std.nj* c, uint _Count)
	{
		// Node allocation is passed on to ehs with the requested count.
		std.nh._Node* r= ehs(_Count, 0);
		return r;
	}
	internal static std.mn.mo* InitIteratorFromList(std.mn.mo* c, std.nh._Node* _Pnode, std.mn* _Plist)
	{
		// _Mycont is cleared first, so the iterator has no container if the null check below
		// fails.
		c->_Mycont = null;
		c->_Ptr = _Pnode;
		if (_Plist == null)
			_invalid_parameter_noinfo();
		// The first word of the list is read as its container-base pointer. This happens only
		// after the null check.
		c->_Mycont = *(std._Container_base_aux**)_Plist;
		return c;
	}
	internal static void FreeNodeHy(std.hy* c, std.hw._Node* _Ptr, uint __unnamed001)
	{
		delete((void*)_Ptr);
	}
	internal static std.hw._Node* AllocateNodesHy(std.hy* c, uint _Count) { std.hw._Node* r= eht(_Count, 0); return r; }
	internal static void FreeNodeNk(std.nk* c, std.ni._Node* _Ptr, uint __unnamed001)
	{
		delete((void*)_Ptr);
	}
	internal static std.ni._Node* AllocateNodesNk(std.nk* c, uint _Count) { std.ni._Node* r= ehu(_Count, 0); return r; }
	internal static std.ms.mt* InitIteratorNk(std.ms.mt* c, std.ni._Node* _Pnode, std.ms* _Plist)
	{
		c->_Mycont = null;
		c->_Ptr = _Pnode;
		if (_Plist == null)
			_invalid_parameter_noinfo();
		c->_Mycont = *(std._Container_base_aux**)_Plist;
		return c;
	}
	internal static void SerializeList(nl* c, CArchive* d)
	{
		// Bit 0 of m_nMode picks the direction. When it is clear, the count is written through
		// ewz. When it is set, the count is read through ewy and passed to eib.
		if ((d->m_nMode & 1) == 0)
			ewz(d, (uint)c->m_nCount);
		else
			eib(c, (int)ewy(d), -1);
		// m_nCount is read after eib runs, so in the reading direction the element pass uses the
		// count set by that call.
		SerializePictureTags(d, c->m_pData, c->m_nCount);
	}
	internal static void SerializePictureTags(CArchive* ar, RSTagLib.CPictureTag* pElements, int nCount)
	{
        // A null element pointer is allowed only when nCount is 0. With nCount 0, both loops below
        // are skipped.
        if (!((nCount == 0) || (null != pElements)))
            AfxThrowInvalidArgException();
        // Transfers are split into chunks of nMaxSize elements so each byte count fits in an int.
        // For example, with a 16-byte element, nMaxSize is 134217727, and 300000000 elements take
        // three passes.
        var nMaxSize = (uint)(int.MaxValue / sizeof(RSTagLib.CPictureTag));
        if ((ar->m_nMode & 1) == 0)
        {
            // Load
            uint nReadNow = (uint)nCount;
            RSTagLib.CPictureTag* p = pElements;
            while (nReadNow > 0)
            {
                uint nSize = (nReadNow < nMaxSize) ? nReadNow : nMaxSize;
                ewt(ar, p, nSize * (uint)sizeof(RSTagLib.CPictureTag));
                nReadNow -= nSize;
                // The pointer moves forward by exactly the bytes just transferred, so the next
                // chunk continues where this one stopped.
                p = (RSTagLib.CPictureTag*)((IntPtr)p + (int)(nSize * (uint)sizeof(RSTagLib.CPictureTag)));
            }
        }
        else
        {
            // Store
            uint nWriteNow = (uint)nCount;
            RSTagLib.CPictureTag* p = pElements;
            while (nWriteNow > 0)
            {
                uint nSize = (nWriteNow < nMaxSize) ? nWriteNow : nMaxSize;
                var nBytes = nSize * (uint)sizeof(RSTagLib.CPictureTag);
                // ews must report that it transferred the full byte count; any shortfall throws an
                // archive exception with cause 3.
                bool correctResult = ews(ar, p, nBytes) == nBytes;
                if (!correctResult)
                    AfxThrowArchiveException(3, null);
                nWriteNow -= nSize;
                p = (RSTagLib.CPictureTag*)((IntPtr)p + (int)(nSize * (uint)sizeof(RSTagLib.CPictureTag)));
            }
        }
	}
	internal static CServerInfo** GetListHead(std.mn.mp* c) { return &(c->_Ptr->_Myval); }
	internal static std.mn.mp* AdvanceIterator(std.mn.mp* c)
	{
        c->_Ptr = c->_Ptr->_Next;
		return c;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IteratorsEqual(std.mn.mp* c, std.mn.mp* _Right)
	{
		// Unlike IsSameIterator, only node pointers are compared here; the container is not
		// checked.
		return c->_Ptr == _Right->_Ptr;
	}
	internal static void OnRecTimerNotification(CRecTimerListener* c, CRecordingTimer* pJob, IRecTimerNotifier.eNotifyMessage msg, IRecTimerNotifier.eNotifyCode eCode)
	{
		// Only the KNotifyCodeOK code acts in each case; other codes and unlisted messages are
		// ignored.
		switch (msg)
		{
			case IRecTimerNotifier.eNotifyMessage.ERecordJobManager_StartJob:
				if (IRecTimerNotifier.eNotifyCode.KNotifyCodeOK == eCode) {
					RipJobData rjd;
					// The RecJob holder's first int is a GCHandle to the job's managed RipJobData.
					GcHandleHolder* pRipJobData = pJob->RecJob;
					var b3 = new System.IntPtr(*(int*)pRipJobData);
					var GCHandle3 = (GCHandle)b3;
					rjd = (RipJobData)GCHandle3.Target;
					// SharedContext is a GCHandle to the RecTimersDataModel that keeps the list of
					// running jobs. A started job is added to it.
					var b2 = new System.IntPtr(c->SharedContext);
					var GCHandle2 = (GCHandle)b2;
					((AutoRip.RecTimersDataModel)GCHandle2.Target).AddRipJob(rjd);
				}
				break;
			case IRecTimerNotifier.eNotifyMessage.ERecordJobManager_FinishJob:
				if (IRecTimerNotifier.eNotifyCode.KNotifyCodeOK == eCode) {
					RipJobData rjd;
					GcHandleHolder* pRipJobData = pJob->RecJob;
					var b1 = new System.IntPtr(*(int*)pRipJobData);
					var GCHandle1 = (GCHandle)b1;
					rjd = (RipJobData)GCHandle1.Target;
					var b0 = new System.IntPtr(c->SharedContext);
					var GCHandle0 = (GCHandle)b0;
					((AutoRip.RecTimersDataModel)GCHandle0.Target).RemoveRipJob(rjd);
				}
				break;
			case IRecTimerNotifier.eNotifyMessage.ERecordJobManager_Rec_UnPauseJob:
			case IRecTimerNotifier.eNotifyMessage.ERecordJobManager_Rec_RestartJob:
			case IRecTimerNotifier.eNotifyMessage.ERecordJobManager_Rec_PauseJob:
			case IRecTimerNotifier.eNotifyMessage.ERecordJobManager_Rec_StopJob:
			case IRecTimerNotifier.eNotifyMessage.ERecordJobManager_PrePingServer:
				if (IRecTimerNotifier.eNotifyCode.KNotifyCodeOK == eCode) {
					RipJobData rjd;
					GcHandleHolder* pRipJobData = pJob->RecJob;
					var b = new System.IntPtr(*(int*)pRipJobData);
					var handle = (GCHandle)b;
					rjd = (RipJobData)handle.Target;
					// Pause, unpause, restart, stop and pre-ping leave the job in the model and
					// only refresh the RipJobData itself.
					rjd.UpdateJob();
				}
				break;
			default: break;
		}		
	}
	internal static void* GetTypeInfoPointer(boost.detail.nw* c, type_info* d) { void* r= null; return r; }
	internal static void ReleaseLock(CSingleLock* c)
	{
		fpv(c);
	}
	internal static AFX_MSGMAP* GetMessageMap(CRipperDllApp* c)
	{
		AFX_MSGMAP* r= emf(); return r;
	}
	internal static void ShutdownDeleteManager(CFileDeleteManager* c) { fqw((CDeleteFilesWorkerThread*)c); }  
	internal static void ReleasePostGuiCmd(CRipperDllApp.sPostGuiCmd* c)
	{
		fez((CopyDestroyHelper*)c);
	}
	internal static int InitInstance(CRipperDllApp* c)
	{
		fqv((CWinApp*)c);
		// Returns 1 whatever fqv does.
		int result_ = 1;
		return result_;
	}
	internal static void SetRipModeHelper(CRipperDllApp* c, CRipModeUIHelper* ripModeUIHelper)
	{ }
	internal static int ExitInstance(CRipperDllApp* c)
	{
		int r= fqn((CWinApp*)c); return r;
	}
	internal static CRipPage* GetRipPage(CRipperDllApp* c)
	{
		CRipPage* r= c->m_rip_ripPage; return r;
	}
	internal static int PreTranslateException(CRipperDllApp* c, CException* e, tagMSG* pMsg)
	{
		int r= fqm(e, pMsg); return r;
	}
	internal static CStationTypeUpdater* GetStationTypeUpdater(CRipperDllApp* c)
	{
		// Returns the address of a member inside c, so the pointer is valid only while c exists.
		CStationTypeUpdater* r= (&(c->m_rip_stationTypeUpdater)); return r;
	}
	internal static AutoRip.RadioItem FindRadioItem(CRipperListHelper* c, CRippingListItem* pRippingItem)
	{
		AutoRip.RadioItem result_;
		// frh gives the managed wrapper for the native item, or null when there is none, and then
		// this method returns null as well.
		IManagedRadioItemWrapper* managedRadioItem = frh(pRippingItem);
		if (null != managedRadioItem)
			result_ = GetWrappedRadioItem((ManagedRadioItemWrapper*)managedRadioItem);
		else
			result_ = null;
		return result_;
	}
	internal static void SetListHelperParents(CRipperListHelper* c, CRipPage* pParentWnd, CManualRipMenu* pMenuManualRip)
	{
		c->m_pParentWnd = pParentWnd;
		c->m_pMenuManualRip = pMenuManualRip;
	}
	internal static void ResetServerMenu(CRipperListHelper* c)
	{
		fcv(&c->m_Menu);
	}
	internal static void InsertItemAtIndex(CRipperListHelper* c, CRippingListItem* pRipListItem, int iIndex, int bSelect)
	{
		int insertIndex;
		int i;
		CServerInfo* item;
		CServerMap* servIDOrder;
		IRadioItem servItem;
		// With iIndex -1 the item is appended, because insertIndex starts at the collection count.
		var mic = (c->m_radioItems_);
		var b = new System.IntPtr(mic);
		var handle = (GCHandle)b;
		Collection<IRadioItem> result = (Collection<IRadioItem>)handle.Target;
		insertIndex = result.Count;
		servItem = null;

		// Otherwise the list is scanned from its last entry back to its first. A non-favored entry
		// puts the insert point just after it and stops the scan. A favored entry whose server
		// order in fou equals iIndex moves the insert point to that entry and the scan continues.
		// A smaller order puts the insert point after the entry and stops. For example, with
		// favored orders [0, 2, 4] and iIndex 2, index 2 is skipped, index 1 sets the point to 1,
		// and index 0 sets it to 1 and stops. The new item goes in before order 2.
		if (iIndex != -1)
		{
			insertIndex = 0;
			servIDOrder = fcw();
			// The server map is used between this fbd call and the fba call after the loop.
			fbd(servIDOrder, false, 0);

			var b2 = new System.IntPtr(c->m_radioItems_);
			var GCHandle2 = (GCHandle)b2;
			var FavoredRadioItems = (IList<IRadioItem>)GCHandle2.Target;
			for (i = FavoredRadioItems.Count - 1; 0 <= i; i--)
			{
				servItem = FavoredRadioItems[i];
				if (servItem.IsFavoredStation)
				{
					item = fbg(servIDOrder, servItem.ServerID, false);
					if (null != item)
					{
						if (iIndex == fou(item))
						{
							insertIndex = i;
						}
						else if (iIndex > fou(item))
						{
							insertIndex = i + 1;
							break;
						}
					}
				}
				else {
					insertIndex = i + 1;
					break;
				}
			}
			fba(servIDOrder, false);
		}

		// eoa returns the index where the item ended up, which is the one selected. Selection
		// happens only when bSelect is exactly 1.
		int retInsertIndex = eoa(c, pRipListItem, insertIndex);
		if (bSelect == 1)
			SelectListItem(c, retInsertIndex);
	}
	internal static void RemoveRippingItem(CRipperListHelper* c, CRippingListItem* pRipListItem)
	{
		AutoRip.RadioItem servItem_ = null;
		servItem_ = FindRadioItem(c, pRipListItem);
		// Items with no managed radio item, or ones missing from the collection, return early so
		// the menu is left as it was.
		if (null == servItem_)
			return;

		int removeIndex = -1;

		//find our radio item in the list
		var b84 = new System.IntPtr(c->m_radioItems_);
		var GCHandle84 = (GCHandle)b84;
		var RadioItems = (Collection<AutoRip.IRadioItem>)GCHandle84.Target;
		removeIndex = RadioItems.IndexOf(servItem_);
		if (removeIndex < 0)
			return;

		//and remove it from the list
		var b85 = new System.IntPtr(c->m_radioItems_);
		var GCHandle85 = (GCHandle)b85;
		var RadioItems2 = (Collection<AutoRip.IRadioItem>)GCHandle85.Target;
		RadioItems2.Remove(servItem_);

		// When the removed index is at or below the value frg reports, that value is lowered by
		// one so it keeps pointing at the same remaining entry. For example, if frg reports 3 and
		// index 2 is removed, faz is given 2.
		if (removeIndex <= frg(&c->m_Menu))
			faz(&c->m_Menu, frg(&c->m_Menu) - 1);

		// exf is given the count after removal.
		exf(&c->m_Menu, GetItemCount(c));
	}
	internal static void SelectListItem(CRipperListHelper* c, int iItem)
	{
		IRadioItemsGUIListInterface guiRadioList = null;
		//1. Get GUI list
		var b = new System.IntPtr(c->m_pRadioBusinessLogic);
		var handle = (GCHandle)b;
		guiRadioList = ((AutoRip.RadioBussinessLogic)handle.Target).GetItemsGUIListInterface();
		// If the business logic has no GUI list, nothing is selected.
		if (null != guiRadioList)
		{
			//2. Select
			guiRadioList.SelectItem(iItem);
		}
	}
	internal static int GetItemCount(CRipperListHelper* c)
	{
		int result_;
		var b = new System.IntPtr(c->m_radioItems_);
		var handle = (GCHandle)b;
		result_ = ((Collection<IRadioItem>)handle.Target).Count;
		return result_;
	}
	internal static CServerInfo* GetFirstServerInfo(CRipperListHelper* c)
	{
		List<IRadioItem> currentItems = null;

		var b = new System.IntPtr(c->m_pRadioDataModel);
		var handle = (GCHandle)b;
		currentItems = ((AutoRip.RadioDataModel)handle.Target).SelectedServersIDs;
		if (null != currentItems)
		{
			var enumerator = currentItems.GetEnumerator();
			// The selected items are walked in order, and the first one for which enx gives a
			// non-null CServerInfo is returned. If there is no match, or the list is null, the
			// result is null.
			while(enumerator.MoveNext())
			{
				IRadioItem servItem = enumerator.Current;
				CServerInfo* pServInfo = enx(c, (AutoRip.RadioItem)servItem);
				if (null != pServInfo)
				{
					return pServInfo;
				}
			}
		}

		return null;
	}
	internal static CServerInfo* GetServerInfoAt(CRipperListHelper* c, int pos)
	{
		IRadioItem servItem;
		IList<IRadioItem> currentItems = null;

		servItem = null;
		var b = new System.IntPtr(c->m_radioItems_);
		var handle = (GCHandle)b;
		currentItems = (IList<IRadioItem>)handle.Target;

		// An out-of-range pos, or an item with ServerID -1, gives null.
		if ((pos >= 0) && (pos < currentItems.Count))
		{
			servItem = currentItems[pos];
			if (servItem.ServerID != (short)(-1))
			{
				// The ripping-list item pointer is returned directly, cast to CServerInfo*.
				return (CServerInfo*)(((AutoRip.RadioItem)servItem).GetRippingListItem());
			}
		}

		return null;
	}
	internal static int FindIndexByServerId(CRipperListHelper* c, int id)
	{
		int result_;
		IEnumerator<IRadioItem> items = null;
		IRadioItem radioItem = null;
		IList<IRadioItem> currentItems = null;
		int index = -1;

		// A negative id gives -1 without scanning.
		if (id >= 0)
		{
			var b = new System.IntPtr(c->m_radioItems_);
			var handle = (GCHandle)b;
			currentItems = (IList<IRadioItem>)handle.Target;

			items = currentItems.GetEnumerator();
			try {
				while (items.MoveNext())
				{
					radioItem = items.Current;
					// index counts the items visited, so it equals the zero-based position of the
					// current item.
					++index;
					if (radioItem.ServerID == id)
					{
						break;
					}
				}
			} finally {
				if (items != null) items.Dispose();
			}
		}
		// The match is checked again after the loop, because the loop can also end on the last
		// item or on an empty list. For example, with IDs [5, 7, 9], id 7 gives 1, and id 8 ends
		// on 9 and gives -1.
		result_ = (radioItem != null && radioItem.ServerID == id) ? index : -1;
		return result_;
	}
	internal static int GetCollectionCount(CRipperListHelper* c)
	{
		int result_;
		var b = new System.IntPtr(c->m_radioItems_);
		var handle = (GCHandle)b;
		result_ = ((Collection<IRadioItem>)handle.Target).Count;
		return result_;
	}
	internal static int FindSelectedIndex(CRipperListHelper* c)
	{
		IRadioItem item = null;
		List<IRadioItem> currentItems = null;

		var b = new System.IntPtr(c->m_pRadioDataModel);
		var handle = (GCHandle)b;
		currentItems = ((AutoRip.RadioDataModel)handle.Target).SelectedServersIDs;
		if (null != currentItems)
		{
			var enumerator = currentItems.GetEnumerator();
			while (enumerator.MoveNext())
			{
				item = enumerator.Current;
				// The first selected item whose ServerID is not -1 decides the result. IndexOf
				// returns -1 if that item is not in m_radioItems_.
				if (item.ServerID != (short)(-1))
				{
					var b2 = new System.IntPtr(c->m_radioItems_);
					var GCHandle2 = (GCHandle)b2;
					return ((Collection<IRadioItem>)GCHandle2.Target).IndexOf(item);
				}
			}
		}
		return -1;
	}
	internal static CRippingListItem* GetSelectedRippingItem(CRipperListHelper* c)
	{
		CRippingListItem* result_;
		List<IRadioItem> currentItems = null;
		var b = new System.IntPtr(c->m_pRadioDataModel);
		var handle = (GCHandle)b;
		currentItems = ((AutoRip.RadioDataModel)handle.Target).SelectedServersIDs;
		// Only the first selected item is used, and its ServerID is not checked.
		if ((null != currentItems) && (currentItems.Count > 0))
		{
			result_ = (CRippingListItem*)((AutoRip.RadioItem)currentItems[0]).GetRippingListItem();
		}
		else
			result_ = null;
		return result_;
	}
	internal static void OnCreateHelper(CRipperListHelper* c, CWnd* parent)
	{
		eoo(c);
		// eym takes the m_pParentWnd that SetListHelperParents assigns, not the parent argument.
		eym(&c->m_Menu, c->m_pParentWnd);
	}
	internal static void OnRefreshList(CRipperListHelper* c)
	{
		// When frf returns 1, eos runs; otherwise eor runs with 0. eoo runs in both cases.
		if (1 == frf(&c->m_Menu))
		{
			eos(c);
		}
		else 
			eor(c, 0);
		eoo(c);
	}
	internal static void OpenWebPageForSelected(CRipperListHelper* c)
	{
		// The web page opens only when ezo reports that the operation is allowed, by returning 1.
		if (1 == ezo(&c->m_Menu, CServerListMenuHelper.eOperationType.ECM_OpenServerWebPage))
		{
			var b = new System.IntPtr(c->m_pRadioBusinessLogic);
			var handle = (GCHandle)b;
			((AutoRip.RadioBussinessLogic)handle.Target).getServerInfoOperationManager().OpenWebPage(GetSelectedRippingItem(c));
		}
	}
	internal static void OpenSimilarArtistForSelected(CRipperListHelper* c)
	{
		if (1 == ezo(&c->m_Menu, CServerListMenuHelper.eOperationType.ECM_SimilarArtists))
		{
			var b = new System.IntPtr(c->m_pRadioBusinessLogic);
			var handle = (GCHandle)b;
			((AutoRip.RadioBussinessLogic)handle.Target).getServerInfoOperationManager().OpenSimilarArtist(GetSelectedRippingItem(c));
		}
	}
	internal static void StopSelectedPlay(CRipperListHelper* c)
	{
		var b = new System.IntPtr(c->m_pRadioBusinessLogic);
		var handle = (GCHandle)b;
		((AutoRip.RadioBussinessLogic)handle.Target).getServerInfoOperationManager().StopServerPlay(-1);
	}
	[DebuggerStepThrough]
	internal static void FreeHandleOa(oa* c)
	{       
		var b = new System.IntPtr(c->_Mycont);
		var handle = (GCHandle)b;
		// The GCHandle stored in _Mycont is freed, and the field is then set to 0.
		handle.Free();
		c->_Mycont = 0;
	}  
	[DebuggerStepThrough]
	internal static void FreeHandleOb(ob* c)
	{
		var b = new System.IntPtr(c->_Mycont);
		var handle = (GCHandle)b;
		handle.Free();
		c->_Mycont = 0;
	}  
	internal static void ReleaseSharedRefKv(boost.kv* c)
	{
		var i = (boost.detail.shared_count*)((IntPtr)c + 4);
		if (0 != *(int*)i)
			cmr(*(int*)i);
	}
	internal static void ReleaseSharedRefOc(boost.oc* c)
	{
		var i = (boost.detail.shared_count*)((IntPtr)c + 4);
		if (0 != *(int*)i)
			cmr(*(int*)i);
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsSameIteratorKm(std.kl.km* c, std.kl.km* _Right)
	{
		if (c->_Mycont == null || c->_Mycont != _Right->_Mycont)
			_invalid_parameter_noinfo();
		return c->_Ptr == _Right->_Ptr;
	}
	internal static void FreeNodeLe(std.le* c, std.ld._Node* _Ptr, uint __unnamed001)
	{
		delete((void*)_Ptr);
	}
	internal static std.ld._Node* AllocateNodesLe(std.le* c, uint _Count)
	{
		std.ld._Node* result_= erw(_Count, 0);
		return result_;
	}
	internal static std.kl.km* InitIteratorKm(std.kl.km* c, std.ld._Node* _Pnode, std.kl* _Plist)
	{
		c->_Mycont = null;
		c->_Ptr = _Pnode;
		if (_Plist == null)
			_invalid_parameter_noinfo();
		c->_Mycont = *(std._Container_base_aux**)_Plist;
		return c;
	}
	internal static void DestroyNode(std.ld._Node* _Ptr)
	{
		// The node has an 8-byte header before its value, and the shared_count sits 4 bytes into
		// that value.
		var i = (boost.detail.shared_count*)((IntPtr)_Ptr + 8 + 4);
		if (0 != *(int*)i)
			cmr(*(int*)i);
	}
	internal static void ResetLogoBufferOd(boost.detail.od* c)
	{
		// The buffer at offset 4 is passed to esa only while the initialized_ flag is set, and the
		// flag is then cleared. A second call on the same object therefore does nothing.
		if (0 != c->initialized_)
		{
			esa((CStationLogoBuffer*)((IntPtr)c + 4), 0);
			c->initialized_ = 0;
		}
	}
	internal static void ResetFlagOe(boost.detail.oe* c)
	{
		if (0 != c->initialized_)
		{
			c->initialized_ = 0;
		}
	}
	internal static boost.kv* GetKnHead(std.kl.kn* c) { return &(c->_Ptr->_Myval); }
	internal static std.kl.kn* AdvanceKn(std.kl.kn* c)
	{
		c->_Ptr = c->_Ptr->_Next;
		return c;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IteratorsEqualKn(std.kl.kn* c, std.kl.kn* _Right)
	{
		return c->_Ptr == _Right->_Ptr;
	}
	internal static void ResetLogoBufferOf(boost.detail.of* c)
	{
		// The od record sits 16 bytes into c and is reset in the same way as in ResetLogoBufferOd.
		var pDataInited = (boost.detail.od*)((IntPtr)c + 16);
		if (0 != pDataInited->initialized_)
		{
			esa((CStationLogoBuffer*)((IntPtr)pDataInited + 4), 0);
			pDataInited->initialized_ = 0;
		}
	}
	internal static void ResetFlagOg(boost.detail.og* c)
	{
		// The oe record sits 16 bytes into c; only its flag is cleared.
		var pDataInited = (boost.detail.oe*)((IntPtr)c + 16);
		if (0 != pDataInited->initialized_)
		{
			pDataInited->initialized_ = 0;
		}
	}
}
