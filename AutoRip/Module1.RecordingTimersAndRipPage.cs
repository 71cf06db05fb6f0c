/*
 * Helper routines for a ripping application work on native objects through raw pointers and fixed
 * byte offsets. They cover container upkeep, loading recording timers from XML, an interlocked
 * state word per timer, date comparisons, a bit-flag rip mode with its popup menu, and message
 * handlers for the rip page. Rip page handlers reach shared parts through fields of the page: the
 * decoder slot at +672, the ripping list at +1180, the decoder manager at +1060, and GCHandles at
 * +680 and +684 that point to managed objects. Notification handlers take ownership of the buffer
 * or message passed in wParam or lParam and release it before they return.
 */
using System;
using System.Runtime.InteropServices;
using ATL;

using COleDateTime = ATL.COleDateTime;

internal unsafe partial class Module1
{
    /// <summary>
    /// Fills a two-int iterator at c: the node pointer goes in the second int and the first int of
    /// _Plist goes in the first. Returns c so the call can be chained.
    /// </summary>
    internal static unsafe std.lm.ln* CreateListIterator(std.lm.ln* c,std.lu._Node* _Pnode,std.lm* _Plist)
    {
        *(int*)c=0;
        *(int*)((nint)c+4)=(int)_Pnode;
        // A null list reports an invalid parameter before the list's first int is copied.
        if(_Plist==null)
        {
            _invalid_parameter_noinfo();
        }
        *(int*)c=*(int*)_Plist;
        return(c);
    }
    
    /// <summary>
    /// Frees a node tree recursively. The walk stops at any node whose byte at offset 49 is
    /// nonzero. Each node first recurses into the child pointer at +8, then moves on through the
    /// pointer at +0, and only then releases the current node.
    /// </summary>
    internal static unsafe void FreeListNodes(std.lj* c,std.ls._Node* _Rootnode)
    {
        std.ls._Node* d=_Rootnode;
        while(0==*((sbyte*)d+49))
        {
            FreeListNodes(c,(std.ls._Node*)(*(int*)((nint)d+8)));
            // The next pointer is read before the node is deleted, because the node's memory is
            // gone after the delete.
            d=(std.ls._Node*)(*(int*)d);
            dub(_Rootnode);
            delete((void*)_Rootnode);
            _Rootnode=d;
        }
    }
    
    internal static unsafe void ReleaseSourceCategory(SourceCategory* c)
    {
        fez((CopyDestroyHelper*)c);
        return;
    }
    
    /// <summary>
    /// Returns an association to a free chain. d is linked in front of the head kept at +16, and
    /// the count at +12 is decremented. When the count reaches zero, dtw runs on the container.
    /// </summary>
    internal static unsafe void UnlinkAssociation(ic* c,ic.CAssoc* d)
    {
        *(int*)((nint)d+8)=*(int*)((nint)c+16);
        *(int*)((nint)c+16)=(int)d;
        *(int*)((nint)c+12)=*(int*)((nint)c+12)-1;
        if(*(int*)((nint)c+12)==0)
        {
            dtw(c);
        }
    }
    
    /// <summary>
    /// Moves nCount pointer-sized (4-byte) elements between pElements and the archive in chunks.
    /// Bit 0 of the archive's int at index 6 picks the branch. When the bit is clear, each chunk
    /// goes to ewt. When it is set, each chunk goes to ews, and a transfer shorter than asked for
    /// raises archive exception code 3.
    /// </summary>
    internal static unsafe void WriteTrackPointers(CArchive* ar, CRadioRipTrack** pElements, int nCount)
    {
        CRadioRipTrack** pSrc;
        uint uiElemRead;
        uint uiRead;
        uint uiRemainingToRead;
        CRadioRipTrack** ppDest;
        uint uiElemToRead;
        uint uiToRead;
        uint uiRemainingCount;
        // A null buffer is only rejected when there are elements to move. nCount 0 with null does
        // nothing.
        if(nCount!=0&&pElements==null)
        {
            AfxThrowInvalidArgException();
        }
        if((*((int*)ar+6)&1)==0)
        {
            uiRemainingToRead=(uint)nCount;
            ppDest=pElements;
            while(uiRemainingToRead>0U)
            {
                // Each chunk is capped at 536870911 elements, so the byte count stays at
                // 2147483644 or less. That keeps the (int) pointer advance from overflowing. For
                // example, nCount 10 moves all 40 bytes in one pass.
                uiElemToRead=(uiRemainingToRead<536870911U)?uiRemainingToRead:536870911U;
                ewt(ar,(void*)ppDest,uiElemToRead*4U);
                uiRemainingToRead=uiRemainingToRead-uiElemToRead;
                ppDest=(CRadioRipTrack**)((nint)ppDest+(int)(uiElemToRead*4U));
            }
        }
        else
        {
            uiRemainingCount=(uint)nCount;
            pSrc=pElements;
            while(uiRemainingCount>0U)
            {
                uiElemRead=(uiRemainingCount<536870911U)?uiRemainingCount:536870911U;
                uiRead=uiElemRead*4U;
                uiToRead=ews(ar,(void*)pSrc,uiRead);
                // ews returns the byte count it actually transferred. A short transfer raises an
                // exception instead of leaving the rest of the buffer partly filled.
                if(uiToRead!=uiRead)
                {
                    AfxThrowArchiveException(3,null);
                }
                uiRemainingCount=uiRemainingCount-uiElemRead;
                pSrc=(CRadioRipTrack**)((nint)pSrc+(int)(uiElemRead*4U));
            }
        }
    }

    /// <summary>
    /// Like the three methods below it, this ignores c and passes the object returned by ffw() to
    /// the track operation.
    /// </summary>
    internal static unsafe void ResetRadioTabTracks(CRadioTab* c)
    {
        fkj(ffw());
    }
    
    internal static unsafe void AddRadioTabTracks(CRadioTab* c,DoubleVector* vectTracks)
    {
        fki(ffw(),vectTracks);
    }
    
    internal static unsafe void RemoveRadioTabTracks(CRadioTab* c,DoubleVector* vectTracks)
    {
        fkh(ffw(),vectTracks);
    }
    
    internal static unsafe void ReplaceRadioTabTracks(CRadioTab* c,DoubleVector* vectOldTracks,DoubleVector* vectNewTracks)
    {
        fkg(ffw(),vectOldTracks,vectNewTracks);
    }
    
    /// <summary>
    /// The stop code lives at +64. LoadRecordingTimerFromXml fills the same field from XML.
    /// </summary>
    internal static unsafe CRecordingTimer.eRipJobStopCode GetRipJobStopCode(CRecordingTimer* c)
    {
        CRecordingTimer.eRipJobStopCode r=(CRecordingTimer.eRipJobStopCode)(*(int*)((nint)c+64));
        return r;
    }
    
    /// <summary>
    /// The attempt count at +48 is the same int that LoadRecordingTimerFromXml reads from XML.
    /// </summary>
    internal static unsafe int GetRecordingAttempts(CRecordingTimer* c)
    {
        int r=*(int*)((nint)c+48);
        return r;
    }
    
    /// <summary>
    /// Leaves strOut unchanged when the element is null or has no text. Otherwise the text is
    /// converted with code page 65001, copied into strOut, and the converted buffer is freed with
    /// fex.
    /// </summary>
    internal static unsafe void ReadXmlString(TiXmlElement* pElem,CopyDestroyHelper* strOut)
    {
        if(!(0==(nint)pElem))
        {
            sbyte* pszVal=fkn(pElem);
            if(pszVal!=null)
            {
                char* pszUni=fkm(pszVal,65001U);
                fev(strOut,pszUni);
                fex((void*)pszUni);
            }
        }
    }
    
    /// <summary>
    /// Parses the element text with atof into the date's double and writes status 0 at +8. That
    /// status word is the one IsDateGreater, IsDateLess and IsDateEqual read.
    /// </summary>
    internal static unsafe void ReadXmlDate(TiXmlElement* pElem,COleDateTime* date)
    {
        if(!(0==(nint)pElem))
        {
            sbyte* pszVal=fkn(pElem);
            if(pszVal!=null)
            {
                *(double*)date=(double)atof(pszVal);
                *(int*)((nint)date+8)=(int)0;
            }
        }
    }
    
    /// <summary>
    /// A missing element or missing text leaves *lValue unchanged. Text atol cannot parse stores 0.
    /// </summary>
    internal static unsafe void ReadXmlLong(TiXmlElement* pElem,int* lValue)
    {
        if(!(0==(nint)pElem))
        {
            sbyte* pszVal=fkn(pElem);
            if(pszVal!=null)
            {
                *lValue=atol(pszVal);
            }
        }
    }
    
    /// <summary>
    /// Fills the timer from child elements of pJob, each looked up by fla. Any missing child keeps
    /// the field's current value. The int written at +52 is the state word that the interlocked
    /// Try/Is methods use, so a load sets the timer state directly without a compare-exchange.
    /// </summary>
    internal static unsafe void LoadRecordingTimerFromXml(CRecordingTimer* c,TiXmlElement* pJob)
    {
        ReadXmlString(fla((TiXmlNode*)pJob,bhu),(CopyDestroyHelper*)((nint)c+20));
        ReadXmlDate(fla((TiXmlNode*)pJob,bht),(COleDateTime*)((nint)c+24));
        ReadXmlDate(fla((TiXmlNode*)pJob,bhs),(COleDateTime*)((nint)c+36));
        ReadXmlLong(fla((TiXmlNode*)pJob,bhr),(int*)((nint)c+52));
        ReadXmlLong(fla((TiXmlNode*)pJob,bhq),(int*)((nint)c+48));
        ReadXmlString(fla((TiXmlNode*)pJob,bhp),(CopyDestroyHelper*)((nint)c+56));
        ReadXmlLong(fla((TiXmlNode*)pJob,bho),(int*)((nint)c+64));
        ReadXmlDate(fla((TiXmlNode*)pJob,bhn),(COleDateTime*)((nint)c+68));
    }
    
    /// <summary>
    /// Maps server stop codes to job stop codes, for example 9→2, 11→1, 17→5, 21 or 22→3, 25→4 and
    /// 26→6. Any other value, 0 included, becomes 8.
    /// </summary>
    internal static CRecordingTimer.eRipJobStopCode ConvertServerStopCode(eServerStopCode servStCode)
    {
        CRecordingTimer.eRipJobStopCode r=(CRecordingTimer.eRipJobStopCode)0;
        switch(servStCode)
        {
            case (eServerStopCode)9:
            {
                r=(CRecordingTimer.eRipJobStopCode)2;
                break;
            }

            case (eServerStopCode)11:
            {
                r=(CRecordingTimer.eRipJobStopCode)1;
                break;
            }

            case (eServerStopCode)17:
            {
                r=(CRecordingTimer.eRipJobStopCode)5;
                break;
            }

            case (eServerStopCode)21:
            case (eServerStopCode)22:
            {
                r=(CRecordingTimer.eRipJobStopCode)3;
                break;
            }

            case (eServerStopCode)25:
            {
                r=(CRecordingTimer.eRipJobStopCode)4;
                break;
            }

            case (eServerStopCode)26:
            {
                r=(CRecordingTimer.eRipJobStopCode)6;
                break;
            }

            default:
            {
                r=(CRecordingTimer.eRipJobStopCode)8;
                break;
            }
        }
        return r;
    }

    /// <summary>
    /// Returns 1 only for the caller whose compare-exchange moves the state at +52 from 0 to 1. A
    /// concurrent caller, or a timer in any other state, gets 0.
    /// </summary>
    internal static unsafe int TryBeginRecordingTimer(CRecordingTimer* c)
    {
        int r=0;
        if(InterlockedCompareExchange((int*)((nint)c+52),1,0)==0)
        {
            r=1;
        }
        return r;
    }
    
    /// <summary>
    /// Moves the state to 3 from 2 first, then from 1, and returns 1 if either exchange succeeds.
    /// States 0 and 3 give 0. For example, state 2 becomes 3 and returns 1.
    /// </summary>
    internal static unsafe int TryFinishRecordingTimer(CRecordingTimer* c)
    {
        int r=0;
        if(InterlockedCompareExchange((int*)((nint)c+52),3,2)==2)
        {
            r=1;
        }
        else
        {
            if(InterlockedCompareExchange((int*)((nint)c+52),3,1)==1)
            {
                r=1;
            }
        }
        return r;
    }
    
    /// <summary>
    /// Comparing and exchanging a value with itself reads the state atomically without changing it.
    /// The three checks below use the same pattern for 2, 1 and 3.
    /// </summary>
    internal static unsafe int IsTimerIdle(CRecordingTimer* c)
    {
        int r=(InterlockedCompareExchange((int*)((nint)c+52),0,0)==0)?1:0;
        return r;
    }
    
    internal static unsafe int IsTimerStopping(CRecordingTimer* c)
    {
        int r=(InterlockedCompareExchange((int*)((nint)c+52),2,2)==2)?1:0;
        return r;
    }
    
    internal static unsafe int IsTimerRunning(CRecordingTimer* c)
    {
        int r=(InterlockedCompareExchange((int*)((nint)c+52),1,1)==1)?1:0;
        return r;
    }
    
    internal static unsafe int IsTimerDone(CRecordingTimer* c)
    {
        int r=(InterlockedCompareExchange((int*)((nint)c+52),3,3)==3)?1:0;
        return r;
    }
    
    /// <summary>
    /// SubtractDates takes dtStart, c and bhj. c is returned to the caller.
    /// </summary>
    internal static unsafe COleDateTime* ComputeDateOffset(COleDateTime* c,COleDateTime* dtStart)
    {
        SubtractDates(dtStart,c,bhj);
        return c;
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    internal static unsafe void FreeGcHandle(GcHandleHolder* c)
    {
        nint h=new System.IntPtr(*(int*)c);
        System.Runtime.InteropServices.GCHandle handle=(System.Runtime.InteropServices.GCHandle)h;
        handle.Free();
        *(int*)c=0;
        return;
    }
    
    /// <summary>
    /// The BSTR pointer is in the first int. Unlike FreeGcHandle, this does not clear the slot
    /// after freeing.
    /// </summary>
    internal static unsafe void FreeBstr(ATL.CComBSTR* c)
    {
        SysFreeString((char*)(*(int*)c));
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDateGreater(COleDateTime* c,COleDateTime* date)
    {
        COleDateTime.DateTimeStatus status=(COleDateTime.DateTimeStatus)(*(int*)((nint)c+8));
        if(status==COleDateTime.DateTimeStatus.valid)
        {
            if(status==(COleDateTime.DateTimeStatus)(*(int*)((nint)date+8)))
            {
                double r1;
                // A negative date is changed to 2*ceil(v)-v before the comparison. For example,
                // -1.25 gives ceil -1 and becomes -0.75. This keeps the day part and its time
                // fraction ordered on one number line.
                if(*(double*)c>=0.0)
                {
                    r1=*(double*)c;
                }
                else
                {
                    double r=ceil(*(double*)c);
                    r1=r-((*(double*)c)-r);
                }
                double r2;
                if(*(double*)date>=0.0)
                {
                    r2=*(double*)date;
                }
                else
                {
                    double r=ceil(*(double*)date);
                    r2=r-((*(double*)date)-r);
                }
                return r1>r2;
            }
        }
        return false;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDateLess(COleDateTime* c,COleDateTime* date)
    {
        COleDateTime.DateTimeStatus status=(COleDateTime.DateTimeStatus)(*(int*)((nint)c+8));
        if(status==COleDateTime.DateTimeStatus.valid)
        {
            if(status==(COleDateTime.DateTimeStatus)(*(int*)((nint)date+8)))
            {
                double r1;
                if(*(double*)c>=0.0)
                {
                    r1=*(double*)c;
                }
                else
                {
                    double r=ceil(*(double*)c);
                    r1=r-((*(double*)c)-r);
                }
                double r2;
                if(*(double*)date>=0.0)
                {
                    r2=*(double*)date;
                }
                else
                {
                    double r=ceil(*(double*)date);
                    r2=r-((*(double*)date)-r);
                }
                return r1<r2;
            }
        }
        return false;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDateEqual(COleDateTime* c,COleDateTime* date)
    {
        COleDateTime.DateTimeStatus status=(COleDateTime.DateTimeStatus)(*(int*)((nint)c+8));
        if(status==(COleDateTime.DateTimeStatus)(*(int*)((nint)date+8)))
        {
            if(status==COleDateTime.DateTimeStatus.valid)
            {
                return (*(double*)c)==(*(double*)date);
            }
            return status==COleDateTime.DateTimeStatus.@null;
        }
        return false;
    }
    
    /// <summary>
    /// The rip mode is a ushort bit set at +236 that uses bits 1, 2 and 4. This ORs in a bit
    /// without touching the others.
    /// </summary>
    internal static unsafe void AddRipModeFlag(CRipModeUIHelper* c,ushort lowRipMode)
    {
        *(short*)((nint)c+236)=(short)(*(ushort*)((nint)c+236)|lowRipMode);
    }
    
    /// <summary>
    /// Clears the bit. If no bit is left, the mode falls back on the id at +232: 1 when
    /// IsGenreUnset holds for that id, otherwise 4. For example, mode 4 with a plain genre id
    /// becomes 1 after removing 4.
    /// </summary>
    internal static unsafe void RemoveRipModeFlag(CRipModeUIHelper* c,ushort lowRipMode)
    {
        bool f=true;
        *(short*)((nint)c+236)=(short)(*(ushort*)((nint)c+236)&~lowRipMode);
        if(*(ushort*)((nint)c+236)==0)
        {
            if(f==IsGenreUnset(c,*(int*)((nint)c+232)))
            {
                *(short*)((nint)c+236)=(short)1;
            }
            else
            {
                *(short*)((nint)c+236)=(short)4;
            }
        }
    }
    
    /// <summary>
    /// MakeRipMode combines the constant 1 with the current flag bits.
    /// </summary>
    internal static unsafe uint GetRipModeValue(CRipModeUIHelper* c)
    {
        uint r=MakeRipMode(1,*(ushort*)((nint)c+236));
        return r;
    }
    
    /// <summary>
    /// Bit 1 is added before 4 and 2 are removed, so the field never reaches zero and
    /// RemoveRipModeFlag's fallback cannot change the result.
    /// </summary>
    internal static unsafe void SetGenreRipMode(CRipModeUIHelper* c,int idGenre)
    {
        *(int*)((nint)c+232)=idGenre;
        AddRipModeFlag(c,1);
        RemoveRipModeFlag(c,4);
        RemoveRipModeFlag(c,2);
    }
    
    internal static unsafe void ShowGenreWishlistMenu(CRipModeUIHelper* c)
    {
        flp((CGenreWishlistMenu*)((nint)c+8));
        dyp(c);
    }
    
    /// <summary>
    /// Stores the id with every bit of cmi set, so HasPrimaryRipFlag recognises it afterwards. Then
    /// the mode switches to bit 4.
    /// </summary>
    internal static unsafe void SetWishlistRipMode(CRipModeUIHelper* c,int iWishID)
    {
        *(int*)((nint)c+232)=iWishID;
        int iWishId=*(int*)((nint)c+232)&~(int)cmi;
        *(int*)((nint)c+232)=iWishId|(int)cmi;
        ApplyRipModeWishlist(c);
    }
    
    /// <summary>
    /// Rebuilds the popup menu at +8 with parent, shows it at (x, y), and acts on the returned id.
    /// 0 means nothing was chosen.
    /// </summary>
    internal static unsafe void TrackPopupRipMenu(CRipModeUIHelper* c,int x,int y,CWnd* parent)
    {
        fli((CSkinPopupMenu*)((nint)c+8));
        flh((CSkinPopupMenu*)((nint)c+8),parent);
        dyp(c);
        uint uiMenuId=flg((CSkinPopupMenu*)((nint)c+8),x,y,true,(uint)0);
        if(uiMenuId>0U)
        {
            // A chosen id is tested for the cmi pattern first, then the cmh pattern. Anything else
            // is a genre index stored as id-1, so menu id 5 gives genre 4.
            if(HasPrimaryRipFlag(c,(int)uiMenuId))
            {
                SetWishlistRipMode(c,(int)uiMenuId);
            }
            else
            {
                if(HasSecondaryRipFlag(c,(int)uiMenuId))
                {
                    dyb(c,(int)uiMenuId);
                }
                else
                {
                    SetGenreRipMode(c,(int)uiMenuId-1);
                }
            }
        }
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsGenreUnset(CRipModeUIHelper* c,int iIDGenre)
    {
        // Uses non-short-circuit &, so both flag tests always run. The result is true when neither
        // the cmi pattern nor the cmh pattern is present.
        bool r=!HasPrimaryRipFlag(c,iIDGenre)&!HasSecondaryRipFlag(c,iIDGenre);
        return r;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasPrimaryRipFlag(CRipModeUIHelper* c,int iIDGenre)
    {
        bool b=false;
        if(((int)cmi&iIDGenre)!=0)
        {
            int iSetWishId=iIDGenre&~(int)cmi;
            if((iIDGenre&~iSetWishId)==(int)cmi)
            {
                b=true;
            }
        }
        return b;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasSecondaryRipFlag(CRipModeUIHelper* c,int iIDGenre)
    {
        bool b=false;
        if(((int)cmh&iIDGenre)!=0)
        {
            int i=iIDGenre&~(int)cmh;
            if((iIDGenre&~i)==(int)cmh)
            {
                b=true;
            }
        }
        return b;
    }
    
    /// <summary>
    /// The order matches SetGenreRipMode: add the target bit first, then remove the other two, so
    /// the zero fallback never runs. ApplyRipModeWishlist and ApplyRipModeOther use the same order.
    /// </summary>
    internal static unsafe void ApplyRipModeDefault(CRipModeUIHelper* c)
    {
        AddRipModeFlag(c,1);
        RemoveRipModeFlag(c,4);
        RemoveRipModeFlag(c,2);
    }
    
    internal static unsafe void ApplyRipModeWishlist(CRipModeUIHelper* c)
    {
        AddRipModeFlag(c,4);
        RemoveRipModeFlag(c,1);
        RemoveRipModeFlag(c,2);
    }
    
    internal static unsafe void ApplyRipModeOther(CRipModeUIHelper* c)
    {
        AddRipModeFlag(c,2);
        RemoveRipModeFlag(c,1);
        RemoveRipModeFlag(c,4);
    }
    
    /// <summary>
    /// Writes 0 to the byte at +228, then calls dxv and dxz. SetRipModeEnabled writes 1 and makes
    /// the same two calls.
    /// </summary>
    internal static unsafe void SetRipModeDisabled(CRipModeUIHelper* c)
    {
        *(sbyte*)((nint)c+228)=(sbyte)0;
        dxv(c);
        dxz(c);
    }
    
    internal static unsafe void SetRipModeEnabled(CRipModeUIHelper* c)
    {
        *(sbyte*)((nint)c+228)=(sbyte)1;
        dxv(c);
        dxz(c);
    }
    
    /// <summary>
    /// Exact equality is used, so a combined value such as 6 makes all three IsRipMode checks
    /// return 0.
    /// </summary>
    internal static unsafe int IsRipModeSecondary(CRipModeUIHelper* c)
    {
        int r=(2==*(ushort*)((nint)c+236))?1:0;
        return r;
    }
    
    internal static unsafe int IsRipModeTertiary(CRipModeUIHelper* c)
    {
        int r=(4==*(ushort*)((nint)c+236))?1:0;
        return r;
    }
    
    internal static unsafe int IsRipModePrimary(CRipModeUIHelper* c)
    {
        int r=(1==*(ushort*)((nint)c+236))?1:0;
        return r;
    }

    /// <summary>
    /// Writes at index equal to the current size read from +8 and returns that index. For example,
    /// size 3 stores at 3 and returns 3.
    /// </summary>
    internal static unsafe int AppendStringArray(CStringArray* c,CopyDestroyHelper* newElement)
    {
        int lIndex=*(int*)((nint)c+8);
        fld(c,lIndex,newElement);
        int r=lIndex;
        return r;
    }

    /// <summary>
    /// Sets the five ints at 0–16 and the two longs at 24 and 32 to int.MaxValue. Bytes 20–23 are
    /// not written.
    /// </summary>
    internal static unsafe Fingerprint.FingerprintCutInformation* ResetCutInformation(Fingerprint.FingerprintCutInformation* c)
    {
        *(int*)c=(int)int.MaxValue;
        *(int*)((nint)c+4)=(int)int.MaxValue;
        *(int*)((nint)c+8)=(int)int.MaxValue;
        *(int*)((nint)c+12)=(int)int.MaxValue;
        *(int*)((nint)c+16)=(int)int.MaxValue;
        *(long*)((nint)c+24)=(long)2147483647L;
        *(long*)((nint)c+32)=(long)2147483647L;
        return c;
    }
    
    /// <summary>
    /// cx and cy are not used. After fei, the window whose handle is stored at +32 is invalidated
    /// over its whole client area without erasing, then repainted at once.
    /// </summary>
    internal static unsafe void OnRipPageResized(CRipPage* c,int cx,int cy)
    {
        fei((CWnd*)c);
        InvalidateRect(*(int*)((nint)c+32),(int)0,(int)0);
        UpdateWindow(*(int*)((nint)c+32));
    }
    
    /// <summary>
    /// Clears each int and short field of the buffer, including the data pointer at +4. Nothing
    /// that pointer referred to is freed, so ReleaseMp3Buffer is the method that releases data.
    /// </summary>
    internal static unsafe MP3_BUFFER* ResetMp3Buffer(MP3_BUFFER* c)
    {
        *(int*)((nint)c+4)=(int)0;
        *(int*)c=(int)0;
        *(int*)((nint)c+8)=(int)0;
        *(int*)((nint)c+12)=(int)0;
        *(int*)((nint)c+16)=(int)0;
        *(short*)((nint)c+36)=(short)0;
        *(int*)((nint)c+28)=(int)0;
        *(short*)((nint)c+32)=(short)0;
        *(short*)((nint)c+22)=(short)0;
        *(int*)((nint)c+24)=(int)0;
        *(short*)((nint)c+34)=(short)0;
        *(short*)((nint)c+20)=(short)0;
        return c;
    }
    
    /// <summary>
    /// cmr runs only when the stored count pointer is nonzero. An empty shared pointer does
    /// nothing.
    /// </summary>
    internal static unsafe void ReleaseSharedCount(boost.mv* c)
    {
        boost.detail.shared_count* pCount=(boost.detail.shared_count*)((nint)c+4);
        if(*(int*)pCount!=0)
        {
            cmr(*(int*)pCount);
        }
    }
    
    internal static unsafe CRuntimeClass* GetRuntimeClass()
    {
        CRuntimeClass* r=fpt();
        return r;
    }
    
    internal static unsafe void ReleaseAudioDevice(sAUDIO_DEVICE* c)
    {
        fem((SizedValueHelper*)c);
    }
    
    internal static unsafe AFX_MSGMAP* GetMessageMap(CRipPage* c)
    {
        AFX_MSGMAP* r=ebz();
        return r;
    }
    
    internal static unsafe void StopRipDecoder(CRipPage* c)
    {
        doy(*(int*)((nint)c+672));
    }
    
    internal static unsafe void RefreshRippingListView(CRipPage* c)
    {
        StopSelectedPlay((CRipperListHelper*)(*(int*)((nint)c+1180)));
    }
    
    internal static unsafe void ClearRippingListView(CRipPage* c)
    {
        eos(*(int*)((nint)c+1180));
    }
    
    internal static unsafe void DisableRippingList(CRipPage* c)
    {
        eor(*(int*)((nint)c+1180),(int)0);
    }
    
    internal static unsafe void EnableRippingList(CRipPage* c)
    {
        eor(*(int*)((nint)c+1180),(int)1);
    }
    
    internal static unsafe void SortRippingList(CRipPage* c)
    {
        OpenWebPageForSelected((CRipperListHelper*)(*(int*)((nint)c+1180)));
    }
    
    internal static unsafe void CloseRipPage(CRipPage* c)
    {
        edb(c);
    }
    
    internal static unsafe void ResetRippingList(CRipPage* c)
    {
        OpenSimilarArtistForSelected((CRipperListHelper*)(*(int*)((nint)c+1180)));
    }
    
    internal static unsafe void UpdateRippingList(CRipPage* c)
    {
        eow(*(int*)((nint)c+1180));
    }
    
    internal static unsafe void ShutdownRipPage(CRipPage* c)
    {
        eda(c);
    }
    
    internal static unsafe void SetRipServerId(CRipPage* c,int lServerID)
    {
        foe((CDecoderManager*)((nint)c+1060),lServerID);
    }
    
    /// <summary>
    /// Forwards the server info to aao only when that global is set. The flag is false for
    /// notification types 38 and 42 and true for the others, for example 29. The list at +1180 and
    /// the decoder at +672 always receive the info.
    /// </summary>
    internal static unsafe void HandleServerNotification(CRipPage* c,CServerInfo* pInfo,int iNotifyMessage)
    {
        if(!(0==(nint)aao))
        {
            bool b=42!=iNotifyMessage&&38!=iNotifyMessage;
            csc(aao,pInfo,b);
        }
        eod(*(int*)((nint)c+1180),(CRippingListItem*)pInfo);
        eoo(*(int*)((nint)c+1180));
        doz(*(int*)((nint)c+672),pInfo);
    }
    
    internal static unsafe void ResetRipSession(CRipPage* c)
    {
        fnx();
    }
    
    /// <summary>
    /// Only the high part of the mode is compared. When it is 1 and cmj is false, the ripping
    /// button is enabled and set to Rip, and the mode helper at +676 is enabled. In every case, a
    /// positive selection count from fnw is saved to the config.
    /// </summary>
    internal static unsafe void OnRipModeChanged(CRipPage* c,uint uiRipMode)
    {
        uiRipMode=GetHiRipMode(uiRipMode);
        if(uiRipMode==(uint)1)
        {
            // The value returned by ffw() here is discarded.
            ffw();
            if(false==cmj)
            {
                nint h=new System.IntPtr(*(int*)((nint)c+680));
                System.Runtime.InteropServices.GCHandle handle=(System.Runtime.InteropServices.GCHandle)h;
                ((object)((AutoRip.RadioBussinessLogic)handle.Target).DataModel as AutoRip.RadioDataModel).IsRippingButtonEnabled=true;
                nint h1=new System.IntPtr(*(int*)((nint)c+680));
                System.Runtime.InteropServices.GCHandle handle1=(System.Runtime.InteropServices.GCHandle)h1;
                ((object)((AutoRip.RadioBussinessLogic)handle1.Target).DataModel as AutoRip.RadioDataModel).RippingButtonState=AutoRip.EnumRippingButtonState.RippingButtonStateRip;
                ecs(c);
                SetRipModeEnabled((CRipModeUIHelper*)(*(int*)((nint)c+676)));
            }
        }
        int nSelected=fnw(ffw());
        if(nSelected>0)
        {
            fnv(GetAutoRipConfig(),nSelected);
        }
    }
    
    /// <summary>
    /// Calls eoo on the list first, then shows the string resource iIDString with message box flags
    /// 64 and help context uint.MaxValue.
    /// </summary>
    internal static unsafe void ShowRipErrorMessage(CRipPage* c,int iIDString)
    {
        eoo(*(int*)((nint)c+1180));
        AfxMessageBox((uint)iIDString,64U,uint.MaxValue);
    }
    
    /// <summary>
    /// ecv receives only the station count, while the status counter shows stations plus playlists.
    /// For example, 5 stations and 2 playlists show 7. Playlists count as 0 when the pointer at
    /// +668 is null.
    /// </summary>
    internal static unsafe void HandleRipItemUpdate(CRipPage* c,CRippingListItem* pItem)
    {
        int iStations=fgs(ffw());
        int iPlaylists=0;
        if(*(int*)((nint)c+668)!=0)
        {
            iPlaylists=dss(*(int*)((nint)c+668));
        }
        ecv(c,pItem,iStations);
        nint h=new System.IntPtr(*(int*)((nint)c+680));
        System.Runtime.InteropServices.GCHandle handle=(System.Runtime.InteropServices.GCHandle)h;
        ((object)((AutoRip.RadioBussinessLogic)handle.Target).DataModel as AutoRip.RadioDataModel).StatusCounters.setStationsCount(iStations+iPlaylists);
    }
    
    /// <summary>
    /// wParam 1 clears the flag at +1176, calls fkj, posts a message to the thread id found at +48
    /// of the ffw() object, and passes stop code 13 to three calls. wParam 3 sets the flag and
    /// disables the ripping button. Every wParam, these included, is then passed on to edn.
    /// </summary>
    internal static unsafe int OnRipStartMessage(CRipPage* c,uint wParam,int lParam)
    {
        fnx();
        if(wParam==1U)
        {
            *(int*)((nint)c+1176)=0;
            fkj(ffw());
            PostThreadMessageW((uint)(*(int*)((nint)ffw()+48)),bqq,(uint)1,(int)2);
            fof(ffw(),(eServerStopCode)13);
            fnt(ffw(),(eServerStopCode)13);
            fns(ffw(),(eServerStopCode)13);
        }
        else
        {
            if(wParam==3U)
            {
                *(int*)((nint)c+1176)=1;
                nint h=new System.IntPtr(*(int*)((nint)c+680));
                System.Runtime.InteropServices.GCHandle handle=(System.Runtime.InteropServices.GCHandle)h;
                ((object)((AutoRip.RadioBussinessLogic)handle.Target).DataModel as AutoRip.RadioDataModel).IsRippingButtonEnabled=false;
            }
        }
        edn(c,(int)wParam,lParam);
        int r=0;
        return r;
    }
    
    /// <summary>
    /// When fnr does not accept the buffer and fnq is nonzero, playback of the selected list item
    /// is stopped.
    /// </summary>
    internal static unsafe void ProcessDecodedBuffer(CRipPage* c,MP3_BUFFER* pBuf)
    {
        if(!fnr((CDecoderManager*)((nint)c+1060),pBuf))
        {
            if(fnq((CDecoderManager*)((nint)c+1060))!=0)
            {
                StopSelectedPlay((CRipperListHelper*)(*(int*)((nint)c+1180)));
            }
        }
    }
    
    /// <summary>
    /// wParam carries a buffer pointer that this handler owns. ProcessDecodedBuffer runs even for
    /// null, but the release with flag 1, which also deletes the buffer, happens only for a
    /// non-null pointer.
    /// </summary>
    internal static unsafe int OnAudioBufferMessage(CRipPage* c,uint wParam,int lParam)
    {
        MP3_BUFFER* pBuf=(MP3_BUFFER*)wParam;
        ProcessDecodedBuffer(c,pBuf);
        if(pBuf!=null)
        {
            ReleaseMp3Buffer(pBuf,1U);
        }
        int r=0;
        return r;
    }
    
    /// <summary>
    /// Frees the data at +4 with fex and nulls it, zeroes +0 and sets +8 to -1. The object itself
    /// is deleted only when bit 0 of d is set. The returned pointer must not be used after such a
    /// delete.
    /// </summary>
    internal static unsafe void* ReleaseMp3Buffer(MP3_BUFFER* c,uint d)
    {
        if(*(int*)((nint)c+4)!=0)
        {
            fex((void*)(*(int*)((nint)c+4)));
            *(int*)((nint)c+4)=0;
        }
        *(int*)c=(int)0;
        *(int*)((nint)c+8)=(int)(-1);
        if((d&1U)!=0U)
        {
            delete((void*)c);
        }
        void* r=(void*)c;
        return r;
    }
    
    /// <summary>
    /// lParam points to a message whose first int is its type. The type decides which fields at +4,
    /// +8, +20, +24, +52 and +56 are read. Unknown types are ignored. The message is released with
    /// eds in every case, so callers must not use it afterwards.
    /// </summary>
    internal static unsafe int HandleRipNotification(CRipPage* c,uint wParam,int lParam)
    {
        RIPNOTIFY_MESSAGE* pMw=(RIPNOTIFY_MESSAGE*)lParam;
        switch(*(int*)pMw)
        {
            case (int)1:
            {
                edi(c,*(int*)((nint)pMw+4));
                break;
            }

            case (int)5:
            {
                ShowRipErrorMessage(c,*(int*)((nint)pMw+4));
                break;
            }

            case (int)6:
            {
                // IsListenOnly is checked on the value at +56. When it returns 0 the properties at
                // +24 go to efm. Otherwise they go to the object at +688, and fno receives the
                // result of fbg applied to fcw() and the id at +52.
                if(0==IsListenOnly((uint)(*(int*)((nint)pMw+56))))
                {
                    efm(c,(AutoRipFileProperties*)((nint)pMw+24));
                }
                else
                {
                    fnp(*(int*)((nint)c+688),(AutoRipFileProperties*)((nint)pMw+24));
                    fno(fbg(fcw(),*(int*)((nint)pMw+52),true));
                }
                break;
            }

            case (int)22:
            {
                ede(c,*(int*)((nint)pMw+4),*(int*)((nint)pMw+8));
                break;
            }

            case (int)24:
            {
                edj(c,*(int*)((nint)pMw+4));
                break;
            }

            case (int)27:
            {
                HandleRipItemUpdate(c,(CRippingListItem*)(*(int*)((nint)pMw+8)));
                break;
            }

            case (int)28:
            {
                ecw(c,*(int*)((nint)pMw+8),(int)0);
                efu(c,*(int*)((nint)pMw+8));
                break;
            }

            case (int)29:
            case (int)38:
            case (int)42:
            {
                // The type is passed on because HandleServerNotification treats 38 and 42
                // differently from 29.
                HandleServerNotification(c,(CServerInfo*)(*(int*)((nint)pMw+8)),*(int*)pMw);
                break;
            }

            case (int)30:
            {
                // dpe receives the audio device at +1132 and the sample rate at +1056, which
                // OnDecoderSettingsChanged keeps up to date. dpb then gets the value at +8.
                dpe(*(int*)((nint)c+672),(sAUDIO_DEVICE*)((nint)c+1132),(CWnd*)c,*(int*)((nint)c+1056));
                dpb(*(int*)((nint)c+672),*(int*)((nint)pMw+8));
                break;
            }

            case (int)31:
            {
                dpc(*(int*)((nint)c+672),*(int*)((nint)pMw+8));
                break;
            }

            case (int)32:
            case (int)33:
            case (int)34:
            case (int)35:
            {
                edh(c,*(int*)pMw);
                break;
            }

            case (int)36:
            {
                ResetRipSession(c);
                break;
            }

            case (int)37:
            {
                OnRipModeChanged(c,(uint)(*(int*)((nint)pMw+4)));
                break;
            }

            case (int)40:
            {
                edc(c,*(int*)((nint)pMw+20),*(int*)((nint)pMw+4));
                break;
            }

            case (int)43:
            {
                CServerInfo* pCurServInfo=(CServerInfo*)(*(int*)((nint)pMw+8));
                efv(c,pCurServInfo);
                break;
            }

            default:
            {
                break;
            }
        }
        if(pMw!=null)
        {
            eds(pMw,1U);
        }
        int r=0;
        return r;
    }
    
    /// <summary>
    /// In order, this calls fnn and fak, sets the ripping button to Cancel, makes four calls on the
    /// listener at +472, calls dpf on the decoder slot, calls edw and eet, tears down the server
    /// info manager behind the handle at +684, and ends with fnk.
    /// </summary>
    internal static unsafe void InitializeRipPage(CRipPage* c)
    {
        fnn();
        fak((CResizableDialog*)c);
        nint h=new System.IntPtr(*(int*)((nint)c+680));
        System.Runtime.InteropServices.GCHandle handle=(System.Runtime.InteropServices.GCHandle)h;
        ((object)((AutoRip.RadioBussinessLogic)handle.Target).DataModel as AutoRip.RadioDataModel).RippingButtonState=AutoRip.EnumRippingButtonState.RippingButtonStateCancel;
        fnm((IRSConfigListener*)((nint)c+472));
        fah((IRSConfigListener*)((nint)c+472));
        fag((IRSConfigListener*)((nint)c+472));
        fnl((IRSConfigListener*)((nint)c+472));
        dpf(*(int*)((nint)c+672));
        edw(c);
        eet(c);
        nint h1=new System.IntPtr(*(int*)((nint)c+684));
        System.Runtime.InteropServices.GCHandle handle1=(System.Runtime.InteropServices.GCHandle)h1;
        ((CServerInfoOperationManager)handle1.Target).DestroyServerInfoOperationManager();
        fnk();
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsRipAutoEnabled(CRipPage* c)
    {
        // The value from dsg is passed to fnj and returned unchanged.
        bool r=dsg(*(int*)((nint)c+668));
        fnj(r);
        return r;
    }
    
    internal static unsafe void DisableRipAutoMode(CRipPage* c)
    {
        dsh(*(int*)((nint)c+668));
        fnj(false);
    }
    
    internal static unsafe void ReleaseLinkList(CListOfLinks* c)
    {
        egg((std.ms*)((nint)c+4));
    }
    
    /// <summary>
    /// The sample rate from fbu is read in every case, but it is stored at +1056 and passed to the
    /// decoder manager only when fjt is false. Otherwise fju receives 0 and the stored rate is left
    /// unchanged.
    /// </summary>
    internal static unsafe int OnDecoderSettingsChanged(CRipPage* c,uint wParam,int lParam)
    {
        int iSampleRate=fbu();
        if(fjt())
        {
            fju((CDecoderManager*)((nint)c+1060),0);
        }
        else
        {
            *(int*)((nint)c+1056)=iSampleRate;
            fju((CDecoderManager*)((nint)c+1060),*(int*)((nint)c+1056));
        }
        int r=0;
        return r;
    }
    
    internal static unsafe int ApplyStreamTypes(CRipPage* c,uint wParam,int lParam)
    {
        // fmp gets four config values. Then fph receives the same two config values for stream
        // types 0, 3, 5 and 4, in that order.
        fmp(ffw(),fhb(GetAutoRipConfig()),fpg(GetAutoRipConfig()),fpe(GetAutoRipConfig()),fpf(GetAutoRipConfig()));
        fph((CSHServerInfo.StreamType)0,fhb(GetAutoRipConfig()),fpg(GetAutoRipConfig()));
        fph((CSHServerInfo.StreamType)3,fhb(GetAutoRipConfig()),fpg(GetAutoRipConfig()));
        fph((CSHServerInfo.StreamType)5,fhb(GetAutoRipConfig()),fpg(GetAutoRipConfig()));
        fph((CSHServerInfo.StreamType)4,fhb(GetAutoRipConfig()),fpg(GetAutoRipConfig()));
        int r=0;
        return r;
    }
}
