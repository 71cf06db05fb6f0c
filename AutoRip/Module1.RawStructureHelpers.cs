/*
 * Native helpers for the recorder's mixed-mode layer that work on raw structures through fixed
 * byte offsets rather than typed fields. They cover checked iterators, growing a wide-character
 * buffer for code-page conversion, serializing int and pointer arrays through a CArchive in
 * chunks, and ordering 12-byte station likelihood records by their leading int. They also cover
 * Win32 messages to list, toolbar and menu controls, releasing GCHandles and shared counts,
 * reserving vector storage, and the station dialog's data exchange and OK-button state. Failures
 * go to _invalid_parameter_noinfo, an MFC Afx exception, or AtlThrow, which turns an HRESULT into a
 * memory or OLE exception.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;


internal partial class Module1 {


    /// <summary>
    /// Builds a checked iterator over 4-byte elements: the first word is cleared, then set to the
    /// container's first word, and the second word holds the raw element pointer.
    /// </summary>
    internal static unsafe ContainerIterator* InitContainerIterator(ContainerIterator* iterator, int* _Ptr, std._Container_base_aux* _Pvector) {
        *(int*)iterator = 0;
        // The pointer must lie within the inclusive range bounded by the ints at offsets 12 and 16
        // of the container; a null container or an out-of-range pointer reports an invalid
        // parameter before the iterator is filled.
        if (_Pvector == null || (uint)(*(int*)((nint)_Pvector + 12)) > (nuint)(nint)_Ptr || (nuint)(nint)_Ptr > (uint)(*(int*)((nint)_Pvector + 16))) {
            _invalid_parameter_noinfo();
        }
        *(int*)iterator = *(int*)_Pvector;
        *(int*)((nint)iterator + 4) = (int)_Ptr;
        return iterator;
    }

    internal static unsafe int ContainerIteratorDistance(ContainerIterator* iterator, ContainerIterator* _Right) {
        // Both iterators must be bound, with a non-zero first word, and share the same first word;
        // otherwise the distance would mix unrelated containers.
        if (*(int*)iterator == 0 || *(int*)iterator != *(int*)_Right) {
            _invalid_parameter_noinfo();
        }
        // Shifting right by 2 gives an element count for 4-byte elements; a pointer 16 bytes past
        // the other gives 4.
        return *(int*)((nint)iterator + 4) - *(int*)((nint)_Right + 4) >> 2;
    }

    /// <summary>
    /// Same construction and range check as InitContainerIterator, for an IntIterator.
    /// </summary>
    internal static unsafe IntIterator* InitIntIterator(IntIterator* iterator, int* _Ptr, std._Container_base_aux* _Pvector) {
        *(int*)iterator = 0;
        if (_Pvector == null || (uint)(*(int*)((nint)_Pvector + 12)) > (nuint)(nint)_Ptr || (nuint)(nint)_Ptr > (uint)(*(int*)((nint)_Pvector + 16))) {
            _invalid_parameter_noinfo();
        }
        *(int*)iterator = *(int*)_Pvector;
        *(int*)((nint)iterator + 4) = (int)_Ptr;
        return iterator;
    }


    /// <summary>
    /// Converts a null-terminated multibyte string in the given code page to wide characters in a
    /// buffer whose heap pointer is its first word and whose 128-character fixed area starts at
    /// offset 4; a null source leaves the pointer as 0.
    /// </summary>
    internal static unsafe void ConvertMultiByteToWide(StringBuffer* buffer, sbyte* psz, uint nCodePage) {
        if (psz == null) {
            *(int*)buffer = 0;
        } else {
            // The + 1 makes the conversion copy the terminator, so the wide result is terminated
            // too.
            int sourceLength = lstrlenA(psz) + 1;
            int length = sourceLength;
            // The first attempt sizes the buffer to the source byte count, which is large enough
            // whenever each byte yields at most one wide character.
            AllocateWideBuffer((char**)buffer, length, (char*)((nint)buffer + 4), 128);
            bool failed = MultiByteToWideChar(nCodePage, 0U, psz, sourceLength, *(char**)buffer, length) == 0;
            // Only ERROR_INSUFFICIENT_BUFFER (122) triggers a retry: the call is repeated with a null output to get the
            // exact length, and the buffer is resized to it.
            if (failed && GetLastError() == ErrorInsufficientBuffer) {
                length = MultiByteToWideChar(nCodePage, 0U, psz, sourceLength, null, 0);
                AllocateWideBuffer((char**)buffer, length, (char*)((nint)buffer + 4), 128);
                failed = MultiByteToWideChar(nCodePage, 0U, psz, sourceLength, *(char**)buffer, length) == 0;
            }
            // Any remaining failure goes through AtlThrowLastWin32, which raises an exception from GetLastError.
            if (failed) {
                AtlThrowLastWin32();
            }
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ElementIteratorsEqual(ElementIterator* iterator, ElementIterator* _Right) {
        if (*(int*)iterator == 0 || *(int*)iterator != *(int*)_Right) {
            _invalid_parameter_noinfo();
        }
        return *(int*)((nint)iterator + 4) == *(int*)((nint)_Right + 4);
    }

    /// <summary>
    /// Serializes a server list: bit 1 of the archive mode word, which the reading branch of SerializeServerListElements
    /// treats as loading, chooses between writing the count at offset 8 and reading a count and
    /// resizing the list to it through czv before the elements move.
    /// </summary>
    internal static unsafe void SerializeServerList(ServerList* list, CArchive* archive) {
        if ((*(int*)((nint)archive + 24) & 1) == 0) {
            ewz(archive, (uint)(*(int*)((nint)list + 8)));
        } else {
            uint count = ewy(archive);
            czv(list, (int)count, -1);
        }
        // Runs after the count step in both directions, so on load the element array at offset 4
        // already has room for the count read.
        SerializeServerListElements(archive, *(int**)((nint)list + 4), *(int*)((nint)list + 8));
    }


    /// <summary>
    /// Points *ppBuff at a buffer of nLength wide characters, preferring the caller's fixed buffer
    /// when it is large enough and using the heap otherwise.
    /// </summary>
    internal static unsafe void AllocateWideBuffer(char** ppBuff, int nLength, char* pszFixedBuffer, int nFixedBufferLength) {
        // Null pointers and negative lengths are passed to AtlThrow, which does not treat this value as
        // out-of-memory and so raises an OLE exception.
        if (ppBuff == null) {
            AtlThrow(-2147024809);
        }
        if (nLength < 0) {
            AtlThrow(-2147024809);
        }
        if (pszFixedBuffer == null) {
            AtlThrow(-2147024809);
        }
        // When a heap block is already in use it is grown with _recalloc, or freed once the fixed
        // buffer suffices again, so switching back never leaks the old block.
        if (*ppBuff != pszFixedBuffer) {
            if (nLength > nFixedBufferLength) {
                // A failed _recalloc leaves the old block in place and goes to AtlThrow with the value
                // it maps to a memory exception.
                char* newBuffer = (char*)_recalloc(*ppBuff, (uint)nLength, 2U);
                if (newBuffer == null) {
                    AtlThrow(-2147024882);
                }
                *ppBuff = newBuffer;
            } else {
                free(*ppBuff);
                *ppBuff = pszFixedBuffer;
            }
        } else if (nLength > nFixedBufferLength) {
            *ppBuff = (char*)calloc((uint)nLength, 2U);
        } else {
            *ppBuff = pszFixedBuffer;
        }
        // Catches a failed calloc in the branch that starts from the fixed buffer.
        if (*ppBuff == null) {
            AtlThrow(-2147024882);
        }
    }


    /// <summary>
    /// Distance in 12-byte elements; two records 36 bytes apart give 3.
    /// </summary>
    internal static unsafe int ElementIteratorDistance(ElementIterator* iterator, ElementIterator* _Right) {
        if (*(int*)iterator == 0 || *(int*)iterator != *(int*)_Right) {
            _invalid_parameter_noinfo();
        }
        return (*(int*)((nint)iterator + 4) - *(int*)((nint)_Right + 4)) / 12;
    }

    /// <summary>
    /// Writes or reads nCount ints through the archive; a null array is allowed only when the count
    /// is 0.
    /// </summary>
    internal static unsafe void SerializeInts(CArchive* ar, int* pElements, int nCount) {
        if (nCount != 0 && pElements == null) {
            AfxThrowInvalidArgException();
        }
        if ((*(int*)((nint)ar + 24) & 1) == 0) {
            uint remaining = (uint)nCount;
            int* pvBuffer = pElements;
            while (remaining > 0U) {
                // Each chunk holds at most 536870911 elements so that chunk * 4 stays within a
                // uint; 600000000 ints move as 536870911 and then 63129089.
                uint chunk = remaining < 536870911U ? remaining : 536870911U;
                ewt(ar, pvBuffer, chunk * 4U);
                remaining -= chunk;
                pvBuffer = pvBuffer + chunk;
            }
        } else {
            uint remaining = (uint)nCount;
            int* pvBuffer = pElements;
            while (remaining > 0U) {
                uint chunk = remaining < 536870911U ? remaining : 536870911U;
                uint byteCount = chunk * 4U;
                // On reading, a short transfer means the archive ran out of data, which raises an
                // archive exception with code 3.
                if (ews(ar, pvBuffer, byteCount) != byteCount) {
                    AfxThrowArchiveException(3, 0);
                }
                remaining -= chunk;
                pvBuffer = pvBuffer + chunk;
            }
        }
    }

    /// <summary>
    /// Returns 1 when two uints are equal and 0 otherwise; null arguments raise an invalid-argument
    /// exception.
    /// </summary>
    internal static unsafe int UIntsEqual(uint* pElement1, uint* pElement2) {
        if (pElement1 == null || pElement2 == null) {
            AfxThrowInvalidArgException();
        }
        return *pElement1 == *pElement2 ? 1 : 0;
    }

    /// <summary>
    /// Same chunked transfer as SerializeInts for uint arrays.
    /// </summary>
    internal static unsafe void SerializeUInts(CArchive* ar, uint* pElements, int nCount) {
        if (nCount != 0 && pElements == null) {
            AfxThrowInvalidArgException();
        }
        if ((*(int*)((nint)ar + 24) & 1) == 0) {
            uint remaining = (uint)nCount;
            uint* pvBuffer = pElements;
            while (remaining > 0U) {
                uint chunk = remaining < 536870911U ? remaining : 536870911U;
                ewt(ar, pvBuffer, chunk * 4U);
                remaining -= chunk;
                pvBuffer = pvBuffer + chunk;
            }
        } else {
            uint remaining = (uint)nCount;
            uint* pvBuffer = pElements;
            while (remaining > 0U) {
                uint chunk = remaining < 536870911U ? remaining : 536870911U;
                uint byteCount = chunk * 4U;
                if (ews(ar, pvBuffer, byteCount) != byteCount) {
                    AfxThrowArchiveException(3, 0);
                }
                remaining -= chunk;
                pvBuffer = pvBuffer + chunk;
            }
        }
    }

    /// <summary>
    /// Empties the list by zeroing its count and link fields, then passes the block chain at offset
    /// 20 to ewx and clears it so it cannot be released twice.
    /// </summary>
    internal static unsafe void RemoveAllNodes(NodeList* list) {
        *(int*)((nint)list + 12) = 0;
        *(int*)((nint)list + 16) = 0;
        *(int*)((nint)list + 8) = 0;
        *(int*)((nint)list + 4) = 0;
        ewx(*(int*)((nint)list + 20));
        *(int*)((nint)list + 20) = 0;
    }

    /// <summary>
    /// Same chunked transfer as SerializeInts; SerializeServerList uses it for the server list's element array.
    /// </summary>
    internal static unsafe void SerializeServerListElements(CArchive* ar, int* pElements, int nCount) {
        if (nCount != 0 && pElements == null) {
            AfxThrowInvalidArgException();
        }
        if ((*(int*)((nint)ar + 24) & 1) == 0) {
            uint remaining = (uint)nCount;
            int* pvBuffer = pElements;
            while (remaining > 0U) {
                uint chunk = remaining < 536870911U ? remaining : 536870911U;
                ewt(ar, pvBuffer, chunk * 4U);
                remaining -= chunk;
                pvBuffer = pvBuffer + chunk;
            }
        } else {
            uint remaining = (uint)nCount;
            int* pvBuffer = pElements;
            while (remaining > 0U) {
                uint chunk = remaining < 536870911U ? remaining : 536870911U;
                uint byteCount = chunk * 4U;
                if (ews(ar, pvBuffer, byteCount) != byteCount) {
                    AfxThrowArchiveException(3, 0);
                }
                remaining -= chunk;
                pvBuffer = pvBuffer + chunk;
            }
        }
    }

    /// <summary>
    /// Same chunked transfer for an array of CServerInfo pointers; only the 4-byte pointer values
    /// move, not the objects they point to.
    /// </summary>
    internal static unsafe void SerializeServerInfoPointers(CArchive* ar, CServerInfo** pElements, int nCount) {
        if (nCount != 0 && pElements == null) {
            AfxThrowInvalidArgException();
        }
        if ((*(int*)((nint)ar + 24) & 1) == 0) {
            uint remaining = (uint)nCount;
            CServerInfo** pvBuffer = pElements;
            while (remaining > 0U) {
                uint chunk = remaining < 536870911U ? remaining : 536870911U;
                ewt(ar, pvBuffer, chunk * 4U);
                remaining -= chunk;
                pvBuffer = (CServerInfo**)((nint)pvBuffer + (int)(chunk * 4U));
            }
        } else {
            uint remaining = (uint)nCount;
            CServerInfo** pvBuffer = pElements;
            while (remaining > 0U) {
                uint chunk = remaining < 536870911U ? remaining : 536870911U;
                uint byteCount = chunk * 4U;
                if (ews(ar, pvBuffer, byteCount) != byteCount) {
                    AfxThrowArchiveException(3, 0);
                }
                remaining -= chunk;
                pvBuffer = (CServerInfo**)((nint)pvBuffer + (int)(chunk * 4U));
            }
        }
    }

    /// <summary>
    /// Pushes the association onto the free chain headed at offset 16, linking it through its
    /// offset 8, and decrements the count at offset 12.
    /// </summary>
    internal static unsafe void FreeAssoc(RefCountedAssocList* list, RefCountedAssocList.CAssoc* assoc) {
        *(int*)((nint)assoc + 8) = *(int*)((nint)list + 16);
        *(int*)((nint)list + 16) = (int)assoc;
        *(int*)((nint)list + 12) = *(int*)((nint)list + 12) - 1;
        // When the count reaches 0, cyc is called on the whole list.
        if (*(int*)((nint)list + 12) == 0) {
            cyc(list);
        }
    }

    /// <summary>
    /// Returns 1 when two ints are equal and 0 otherwise, raising on null arguments.
    /// </summary>
    internal static unsafe int IntsEqual(int* pElement1, int* pElement2) {
        if (pElement1 == null || pElement2 == null) {
            AfxThrowInvalidArgException();
        }
        return *pElement1 == *pElement2 ? 1 : 0;
    }

    /// <summary>
    /// Identical to IntsEqual.
    /// </summary>
    internal static unsafe int IntsEqualAlt(int* pElement1, int* pElement2) {
        if (pElement1 == null || pElement2 == null) {
            AfxThrowInvalidArgException();
        }
        return *pElement1 == *pElement2 ? 1 : 0;
    }

    /// <summary>
    /// Binary search over a range of 12-byte records sorted by their leading int, returning the
    /// first record whose key is not less than the value's key, or _Last when none is.
    /// </summary>
    internal static unsafe StationLikelihood* LowerBoundLikelihood(StationLikelihood* _First, StationLikelihood* _Last, StationLikelihood* _Val, int* unusedTag) {
        int count = (int)(((nint)_Last - (nint)_First) / 12);
        // With keys 1, 3, 3, 7 and value 3, the search narrows to the first 3 at index 1; a value
        // of 9 returns _Last.
        while (0 < count) {
            int half = count / 2;
            StationLikelihood* middle = (StationLikelihood*)((nint)_First + half * 12);
            if (*(int*)middle < *(int*)_Val) {
                _First = (StationLikelihood*)((nint)middle + 12);
                count -= half + 1;
            } else {
                count = half;
            }
        }
        return _First;
    }

    /// <summary>
    /// Puts a median element at _Mid before partitioning; _Last is inclusive here, as the offsets
    /// from it show.
    /// </summary>
    internal static unsafe void MedianLikelihood(StationLikelihood* _First, StationLikelihood* _Mid, StationLikelihood* _Last, compareStationLikelihoodsById _Pred) {
        // Beyond 40 gaps it takes the median of three medians; with 81 records, (80 + 1) / 8 = 10,
        // so samples lie 10 and 20 records apart.
        if (40 < ((nint)_Last - (nint)_First) / 12) {
            uint step = (uint)(int)((((nint)_Last - (nint)_First) / 12 + 1) / 8);
            int offset = (int)(step * 12U);
            int doubleOffset = (int)(step * 2U * 12U);
            OrderThreeLikelihoods(_First, (StationLikelihood*)((nint)_First + offset), (StationLikelihood*)((nint)_First + doubleOffset), _Pred);
            OrderThreeLikelihoods((StationLikelihood*)((nint)_Mid - offset), _Mid, (StationLikelihood*)((nint)_Mid + offset), _Pred);
            OrderThreeLikelihoods((StationLikelihood*)((nint)_Last - doubleOffset), (StationLikelihood*)((nint)_Last - offset), _Last, _Pred);
            OrderThreeLikelihoods((StationLikelihood*)((nint)_First + offset), _Mid, (StationLikelihood*)((nint)_Last - offset), _Pred);
        } else {
            OrderThreeLikelihoods(_First, _Mid, _Last, _Pred);
        }
    }

    /// <summary>
    /// Orders three records by leading int, passing each out-of-order pair to dal; _Pred is not
    /// consulted, only the ints are compared.
    /// </summary>
    internal static unsafe void OrderThreeLikelihoods(StationLikelihood* _First, StationLikelihood* _Mid, StationLikelihood* _Last, compareStationLikelihoodsById _Pred) {
        if (*(int*)_Mid < *(int*)_First) {
            dal(_Mid, _First);
        }
        // The third check is needed because moving _Last's value into _Mid can leave _Mid below
        // _First again.
        if (*(int*)_Last < *(int*)_Mid) {
            dal(_Last, _Mid);
        }
        if (*(int*)_Mid < *(int*)_First) {
            dal(_Mid, _First);
        }
    }

    /// <summary>
    /// Ranges with fewer than two records are left untouched; otherwise daq is called with 0 as its
    /// last argument.
    /// </summary>
    internal static unsafe void dan(StationLikelihood* _First, StationLikelihood* _Last, compareStationLikelihoodsById _Pred) {
        if (1 < ((nint)_Last - (nint)_First) / 12) {
            daq(_First, _Last, _Pred, 0);
        }
    }

    /// <summary>
    /// Moves the hole upward while the parent's key is smaller than the value's key, giving a
    /// max-heap on the leading int, and then stores the value in the final hole.
    /// </summary>
    internal static unsafe void PushLikelihoodHeap(StationLikelihood* _First, int _Hole, int _Top, StationLikelihood* _Val, compareStationLikelihoodsById _Pred) {
        // Parent of index h is (h - 1) / 2, so from hole 6 the parents checked are 2 and then 0;
        // the climb never goes above _Top.
        for (int parent = (_Hole - 1) / 2; _Top < _Hole && *(int*)((nint)_First + parent * 12) < *(int*)_Val; parent = (_Hole - 1) / 2) {
            StationLikelihood* source = (StationLikelihood*)((nint)_First + parent * 12);
            StationLikelihood* target = (StationLikelihood*)((nint)_First + _Hole * 12);
            // Each move copies the two ints and the byte that make up a 12-byte record.
            if (target != source) {
                *(int*)target = *(int*)source;
                *(int*)((nint)target + 4) = *(int*)((nint)source + 4);
                *(byte*)((nint)target + 8) = *(byte*)((nint)source + 8);
            }
            _Hole = parent;
        }
        StationLikelihood* hole = (StationLikelihood*)((nint)_First + _Hole * 12);
        if (hole != _Val) {
            *(int*)hole = *(int*)_Val;
            *(int*)((nint)hole + 4) = *(int*)((nint)_Val + 4);
            *(byte*)((nint)hole + 8) = *(byte*)((nint)_Val + 8);
        }
    }

    /// <summary>
    /// Turns the last Win32 error into an HRESULT by keeping its low 16 bits and setting the 7
    /// facility and the failure bit; error 5 becomes -2147024891, while zero or values already
    /// negative as an int pass through unchanged.
    /// </summary>
    internal static void AtlThrowLastWin32() {
        uint lastError = GetLastError();
        AtlThrow((int)((int)lastError <= 0 ? lastError : (lastError & 65535U) | 458752U | 2147483648U));
    }

    internal static unsafe void delete(void* c, void* d) {
    }

    internal static unsafe void DestroyContainerBase(std._Container_base_aux* c) {
    }

    /// <summary>
    /// Loads the menu resource from the module that holds it and attaches the handle to the CMenu
    /// through eyx.
    /// </summary>
    internal static unsafe int LoadMenuResource(CMenu* menu, uint nIDResource) => eyx(menu, LoadMenuW(AfxFindResourceHandle((ushort)nIDResource, 4), (ushort)nIDResource));

    /// <summary>
    /// pos holds index + 1, so 0 starts the search at -1, meaning from the first item; a result of
    /// -1 becomes 0, which ends the iteration.
    /// </summary>
    internal static unsafe int GetNextSelectedItem(CListCtrl* listCtrl, __POSITION** pos) {
        uint index = (uint)(*(int*)pos - 1);
        *(int*)pos = SendMessageW(*(int*)((nint)listCtrl + 32), 4108U /* LVM_GETNEXTITEM */, index, unchecked((ushort)(2 & 65535))) + 1;
        return (int)index;
    }

    /// <summary>
    /// Sends the same list-view message as GetNextSelectedItem with the caller's start item and flags, with the
    /// flags cut to 16 bits.
    /// </summary>
    internal static unsafe int GetNextItem(CListCtrl* listCtrl, int nItem, int nFlags) => SendMessageW(*(int*)((nint)listCtrl + 32), 4108U, (uint)nItem, (ushort)(nFlags & 65535));

    /// <summary>
    /// Loads the bitmap from the module holding the resource and attaches the handle through fej.
    /// </summary>
    internal static unsafe int LoadBitmapResource(CBitmap* bitmap, uint nIDResource) => fej((CGdiObject*)bitmap, (void*)LoadBitmapW(AfxFindResourceHandle((ushort)nIDResource, 2), (ushort)nIDResource));

    /// <summary>
    /// Sends message 1078 with the image list handle, taken from offset 4 or null when no list is
    /// given, and wraps the returned handle through fcr.
    /// </summary>
    internal static unsafe CImageList* SetDisabledImageList(CToolBarCtrl* toolBar, CImageList* pImageList) {
        _IMAGELIST* imageListHandle;
        if (pImageList == null) {
            imageListHandle = null;
        } else {
            imageListHandle = *(_IMAGELIST**)((nint)pImageList + 4);
        }
        return fcr(SendMessageW(*(int*)((nint)toolBar + 32), 1078U, 0U, imageListHandle));
    }

    /// <summary>
    /// Same as SetDisabledImageList with message 1072.
    /// </summary>
    internal static unsafe CImageList* SetImageList(CToolBarCtrl* toolBar, CImageList* pImageList) {
        _IMAGELIST* imageListHandle;
        if (pImageList == null) {
            imageListHandle = null;
        } else {
            imageListHandle = *(_IMAGELIST**)((nint)pImageList + 4);
        }
        return fcr(SendMessageW(*(int*)((nint)toolBar + 32), 1072U, 0U, imageListHandle));
    }

    /// <summary>
    /// Resolves the module handle once and caches it at offset 4; later calls return the cache
    /// without touching the loader.
    /// </summary>
    internal static unsafe HINSTANCE__* GetIsolationModuleHandle(CDllIsolationWrapperBase* wrapper) {
        int loaded;
        if (*(int*)((nint)wrapper + 4) == 0) {
            *(int*)((nint)wrapper + 4) = (int)GetModuleHandleW(ffd((ModuleNameBuffer*)((nint)wrapper + 12)));
            // LoadLibraryW is tried only when GetModuleHandleW finds nothing; the byte at offset 8
            // becomes 1 only when this call loaded the module, and an already-loaded module leaves
            // it unchanged.
            if (*(int*)((nint)wrapper + 4) == 0) {
                *(int*)((nint)wrapper + 4) = (int)LoadLibraryW(ffd((ModuleNameBuffer*)((nint)wrapper + 12)));
                if (*(int*)((nint)wrapper + 4) != 0) {
                    loaded = 1;
                } else {
                    loaded = 0;
                }
                *(sbyte*)((nint)wrapper + 8) = (sbyte)loaded;
            }
        }
        return *(HINSTANCE__**)((nint)wrapper + 4);
    }

    /// <summary>
    /// The app pointer sits at offset 4 of the module state.
    /// </summary>
    internal static unsafe CWinApp* AfxGetApp() => *(CWinApp**)((nint)AfxGetModuleState() + 4);

    internal static unsafe void DestroyCObject(CObject* c) {
    }

    internal static unsafe void dcx(void* p) {
        delete(p);
    }

    /// <summary>
    /// Only -2147024882 becomes a memory exception; every other value, including the argument
    /// errors from AllocateWideBuffer, is raised as an OLE exception with that code.
    /// </summary>
    internal static void AtlThrow(int hr) {
        if (hr == -2147024882) {
            AfxThrowMemoryException();
        } else {
            AfxThrowOleException(hr);
        }
    }

    /// <summary>
    /// Frees the GCHandle stored at offset 4 and zeroes the slot so a later free cannot hit a stale
    /// handle.
    /// </summary>
    internal static unsafe void FreeRadioTabHandle(CRadioTab* tab) {
        GcHandleRef* handle = (GcHandleRef*)((nint)tab + 4);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)((IntPtr)(*(int*)handle));
        gCHandle.Free();
        *(int*)handle = 0;
    }

    /// <summary>
    /// Releases the shared count at offset 4 through cmr only when one is held.
    /// </summary>
    internal static unsafe void ReleaseHolderSharedCount(SharedCountHolder* holder) {
        boost.detail.shared_count* pn = (boost.detail.shared_count*)((nint)holder + 4);
        if (*(int*)pn != 0) {
            cmr(*(int*)pn);
        }
    }

    /// <summary>
    /// Frees the listener's GCHandle, then releases the listener's own memory only when bit 1 of
    /// flags is set; the pointer is returned either way.
    /// </summary>
    internal static unsafe void* DeleteRecTimerListener(CRecTimerListener* listener, uint flags) {
        GcHandleOwner* handle = (GcHandleOwner*)((nint)listener + 4);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)((IntPtr)(*(int*)handle));
        gCHandle.Free();
        *(int*)handle = 0;
        if ((flags & 1U) != 0U) {
            delete((void*)listener);
        }
        return (void*)listener;
    }

    [DebuggerStepThrough]
    internal static unsafe void FreeGcHandleRef(GcHandleRef* handle) {
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)((IntPtr)(*(int*)handle));
        gCHandle.Free();
        *(int*)handle = 0;
    }

    [DebuggerStepThrough]
    internal static unsafe void FreeGcHandleOwner(GcHandleOwner* handle) {
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)((IntPtr)(*(int*)handle));
        gCHandle.Free();
        *(int*)handle = 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReserveIntStorage(IntStorage* storage, uint _Capacity) {
        *(int*)((nint)storage + 12) = 0;
        *(int*)((nint)storage + 16) = 0;
        *(int*)((nint)storage + 20) = 0;
        // A zero capacity reserves nothing and returns false.
        if (_Capacity == 0U) {
            return false;
        }
        uint maxSize = 1073741823U;
        // The guard reduces to _Capacity > 1073741823, the largest count whose byte size fits in
        // 32 bits; larger requests go to dee.
        if ((0U < maxSize ? maxSize : 1U) < _Capacity) {
            dee();
        } else {
            *(int*)((nint)storage + 12) = (int)del(_Capacity, 0);
            *(int*)((nint)storage + 16) = *(int*)((nint)storage + 12);
            *(int*)((nint)storage + 20) = *(int*)((nint)storage + 12) + (int)_Capacity * 4;
        }
        return true;
    }

    /// <summary>
    /// Passes each 4-byte element from first to last to fez, deletes the block and clears all three
    /// pointers, so calling it on empty storage only clears them.
    /// </summary>
    internal static unsafe void DestroyIntStorage(IntStorage* storage) {
        if (*(int*)((nint)storage + 12) != 0) {
            CopyDestroyHelper* end = *(CopyDestroyHelper**)((nint)storage + 16);
            for (CopyDestroyHelper* element = *(CopyDestroyHelper**)((nint)storage + 12); element != end; element = (CopyDestroyHelper*)((nint)element + 4)) {
                fez(element);
            }
            delete(*(void**)((nint)storage + 12));
        }
        *(int*)((nint)storage + 12) = 0;
        *(int*)((nint)storage + 16) = 0;
        *(int*)((nint)storage + 20) = 0;
    }

    internal static unsafe int PointerIteratorDistance(PointerIterator* iterator, PointerIterator* _Right) {
        if (*(int*)iterator == 0 || *(int*)iterator != *(int*)_Right) {
            _invalid_parameter_noinfo();
        }
        return *(int*)((nint)iterator + 4) - *(int*)((nint)_Right + 4) >> 2;
    }

    internal static unsafe void DeallocateListeners(ListenerStorage* storage, CRipperListener** _Ptr, uint unusedCount) {
        delete((void*)_Ptr);
    }

    internal static int _AfxInitManaged() => 0;

    internal static unsafe int IntIteratorDistance(IntIterator* iterator, IntIterator* _Right) {
        if (*(int*)iterator == 0 || *(int*)iterator != *(int*)_Right) {
            _invalid_parameter_noinfo();
        }
        return *(int*)((nint)iterator + 4) - *(int*)((nint)_Right + 4) >> 2;
    }

    /// <summary>
    /// Subtracts two date values into a span; negative values are first turned into a linear scale,
    /// so -1.25 becomes -1 - (-0.25) = -0.75.
    /// </summary>
    internal static unsafe ATL.COleDateTimeSpan* SubtractDates(ATL.COleDateTime* dateTime, ATL.COleDateTimeSpan* span, ATL.COleDateTime* date) {
        double value = *(double*)dateTime;
        double left;
        if (value >= 0d) {
            left = value;
        } else {
            double whole = ceil(value);
            left = whole - (value - whole);
        }
        double otherValue = *(double*)date;
        double right;
        if (otherValue >= 0d) {
            right = otherValue;
        } else {
            double whole = ceil(otherValue);
            right = whole - (otherValue - whole);
        }
        *(double*)span = left - right;
        *(int*)((nint)span + 8) = 0;
        // The status word at offset 8 is set to 1 when the difference lies outside ±3615897.
        if (*(double*)span < -3.615897e+06 || *(double*)span > 3.615897e+06) {
            *(int*)((nint)span + 8) = 1;
        }
        return span;
    }

    internal static unsafe CRuntimeClass* dfr() => fhn();

    /// <summary>
    /// Same release as ReleaseHolderSharedCount.
    /// </summary>
    internal static unsafe void ReleaseReleaserSharedCount(SharedCountReleaser* releaser) {
        boost.detail.shared_count* pn = (boost.detail.shared_count*)((nint)releaser + 4);
        if (*(int*)pn != 0) {
            cmr(*(int*)pn);
        }
    }

    /// <summary>
    /// Binds the two controls with ids 2094 and 5050 to the members at offsets 116 and 248, and
    /// exchanges four text values with the fields at 332, 340, 344 and 336.
    /// </summary>
    internal static unsafe void StationDoDataExchange(CDlgStation* dialog, CDataExchange* pDX) {
        DDX_Control(pDX, 2094, (CWnd*)((nint)dialog + 116));
        DDX_Control(pDX, 5050, (CWnd*)((nint)dialog + 248));
        DDX_Text(pDX, 5053, (CopyDestroyHelper*)((nint)dialog + 332));
        DDX_Text(pDX, 5054, (int*)((nint)dialog + 340));
        DDX_Text(pDX, 5048, (CopyDestroyHelper*)((nint)dialog + 344));
        DDX_Text(pDX, 5051, (CopyDestroyHelper*)((nint)dialog + 336));
    }

    internal static unsafe AFX_MSGMAP* GetStationDialogMessageMap(CDlgStation* dialog) => dfz();

    /// <summary>
    /// Recomputes the dialog's hint text and the enabled state of the control with id 1; dgi and
    /// dgj both lead here.
    /// </summary>
    internal static unsafe void UpdateStationHintAndOkButton(CDlgStation* dialog) {
        // The text at offset 336 is passed to ffb before any string is loaded, so no earlier hint
        // remains when both controls have a selection.
        ffb((ModuleNameBuffer*)((nint)dialog + 336));
        // Message 327 returning -1 from the first control loads string 5056; only when that
        // control passes is the second checked, loading 5057, so at most one hint is shown.
        if (SendMessageW(*(int*)((nint)dialog + 116 + 32), 327U, 0U, 0) == -1) {
            ffa((CopyDestroyHelper*)((nint)dialog + 336), 5056U);
        } else if (SendMessageW(*(int*)((nint)dialog + 248 + 32), 327U, 0U, 0) == -1) {
            ffa((CopyDestroyHelper*)((nint)dialog + 336), 5057U);
        }
        // The int at offset 348 decides whether the control with id 1 gets 0 or 1.
        if (*(int*)((nint)dialog + 348) == 0) {
            fca(fbz((CWnd*)dialog, 1), 0);
        } else {
            fca(fbz((CWnd*)dialog, 1), 1);
        }
        // Called last with 0, after the hint text and enabled state are settled.
        fat((CWnd*)dialog, 0);
    }

    internal static unsafe void dgi(CDlgStation* dialog) {
        UpdateStationHintAndOkButton(dialog);
    }

    internal static unsafe void dgj(CDlgStation* dialog) {
        UpdateStationHintAndOkButton(dialog);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReserveMirrorDbStorage(MirrorDbStorage* storage, uint _Capacity) {
        *(int*)((nint)storage + 12) = 0;
        *(int*)((nint)storage + 16) = 0;
        *(int*)((nint)storage + 20) = 0;
        if (_Capacity == 0U) {
            return false;
        }
        uint maxSize = 178956970U;
        if ((0U < maxSize ? maxSize : 1U) < _Capacity) {
            dgt();
        } else {
            *(int*)((nint)storage + 12) = (int)dgv(_Capacity, 0);
            *(int*)((nint)storage + 16) = *(int*)((nint)storage + 12);
            *(int*)((nint)storage + 20) = *(int*)((nint)storage + 12) + (int)_Capacity * 24;
        }
        return true;
    }

    /// <summary>
    /// Passes the field at offset 8 of each 24-byte item to fez before deleting the block.
    /// </summary>
    internal static unsafe void DestroyMirrorDbStorage(MirrorDbStorage* storage) {
        if (*(int*)((nint)storage + 12) != 0) {
            MirrorDbItem* end = *(MirrorDbItem**)((nint)storage + 16);
            for (MirrorDbItem* item = *(MirrorDbItem**)((nint)storage + 12); item != end; item = (MirrorDbItem*)((nint)item + 24)) {
                fez((CopyDestroyHelper*)((nint)item + 8));
            }
            delete(*(void**)((nint)storage + 12));
        }
        *(int*)((nint)storage + 12) = 0;
        *(int*)((nint)storage + 16) = 0;
        *(int*)((nint)storage + 20) = 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReserveStationStorage(StationStorage* storage, uint _Capacity) {
        *(int*)((nint)storage + 12) = 0;
        *(int*)((nint)storage + 16) = 0;
        *(int*)((nint)storage + 20) = 0;
        if (_Capacity == 0U) {
            return false;
        }
        uint maxSize = 357913941U;
        if ((0U < maxSize ? maxSize : 1U) < _Capacity) {
            dgu();
        } else {
            *(int*)((nint)storage + 12) = (int)dgw(_Capacity, 0);
            *(int*)((nint)storage + 16) = *(int*)((nint)storage + 12);
            *(int*)((nint)storage + 20) = *(int*)((nint)storage + 12) + (int)_Capacity * 12;
        }
        return true;
    }
}
