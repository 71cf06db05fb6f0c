// Stand-ins for the native functions of the radio-ripper DLL and of the frameworks it is built on
// (Win32, the CRT, MFC, ATL, the MSVC STL and boost, TinyXML) that Module1*.cs calls and no file holds;
// seen from C# they are members of Module1. The native host and engine are not rebuilt: each does
// nothing or returns the default value, except the C runtime's number functions (atof, atol, ceil)
// and the string length and text conversions (lstrlenA, MultiByteToWideChar, WideCharToMultiByte),
// which hand on to .NET.
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using ATL;

internal unsafe partial class Module1
{
    internal static void* aao;
    internal static CAllStationsDlg* AllStationsDialog;
    internal static uint bnw;
    internal static int cmh;
    internal static int cmi;
    internal static bool cmj;
    internal static uint RipProgressMessage;
    internal static uint bqq;
    internal static ATL.COleDateTime* bhj;
    internal static sbyte* bhn, bho, bhp, bhq, bhr, bhs, bht, bhu;
    internal static int cml;
    internal static bool cmm;
    internal static eMultiStreams MultiStreamsMode;
    internal static uint RefreshListMessage;
    internal static uint StationsUpdateMessage;

    /// <summary>
    /// The C runtime's default handler for an invalid parameter ends the process; this one returns
    /// and lets the caller go on.
    /// </summary>
    internal static void _invalid_parameter_noinfo() { }
    internal static char* _recalloc(char* a0, uint a1, uint a2) { return default; }
    internal static int AddServerToList(CRTListCtrlAllStations* a0, CServerInfo* a1, bool a2) { return default; }
    internal static void AddToolTip(CToolTipCtrl* a0, uint a1, CWnd* a2, uint a3) { }
    internal static int AfxFindResourceHandle(ushort a0, int a1) { return default; }
    internal static nint AfxGetModuleState() { return default; }
    /// <summary>
    /// MFC's AfxThrow functions throw a CException-derived object and never return; these return
    /// normally, so the code after the call runs.
    /// </summary>
    internal static void AfxThrowArchiveException(int a0, void* a1) { }
    internal static void AfxThrowArchiveException(int a0, int a1) { }
    internal static void AfxThrowInvalidArgException() { }
    internal static void AfxThrowMemoryException() { }
    internal static void AfxThrowOleException(int a0) { }
    internal static int AllocateDoubles(uint a0, int a1) { return default; }
    internal static int AllocateInts(uint a0, int a1) { return default; }
    internal static int AllocateLikelihoods(uint a0, int a1) { return default; }
    internal static sbyte* AllocateMemory(uint a0) { return default; }
    internal static void ApplyMode(CAllStationsDlg* a0, uint a1) { }
    /// <summary>
    /// Unlike the Microsoft C runtime's atof, which also reads "inf", "nan" and hexadecimal forms
    /// and uses the locale's decimal point, this reads only decimal digits with '.'; "0x1p3" gives
    /// 0 here, from its leading "0", but 8 from the runtime.
    /// </summary>
    internal static double atof(sbyte* a0)
    {
        Match number = Regex.Match(new string(a0), @"^\s*[+-]?(\d+\.?\d*|\.\d+)([eE][+-]?\d+)?");
        return number.Success ? double.Parse(number.Value, NumberStyles.Float, CultureInfo.InvariantCulture) : 0;
    }
    /// <summary>
    /// A number outside the int range fails TryParse and gives 0, where the Microsoft C runtime's
    /// atol gives LONG_MAX or LONG_MIN; "99999999999" gives 0 here.
    /// </summary>
    internal static int atol(sbyte* a0)
    {
        int value;
        return int.TryParse(Regex.Match(new string(a0), @"^\s*[+-]?\d+").Value, NumberStyles.AllowLeadingWhite | NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value) ? value : 0;
    }
    internal static void BaseOnHScroll(CWnd* a0, uint a1, uint a2, CScrollBar* a3) { }
    internal static int BaseOnInitDialog(CWnd* a0) { return default; }
    internal static int BasePreTranslateMessage(CDialog* a0, tagMSG* a1) { return default; }
    internal static void CallDefault(CWnd* a0) { }
    /// <summary>
    /// The C runtime's calloc returns a zeroed block and gives null only when memory runs out; this
    /// always returns null, as _recalloc above does, so callers see every allocation fail.
    /// </summary>
    internal static char* calloc(uint a0, uint a1) { return default; }
    internal static double ceil(double a0) { return Math.Ceiling(a0); }
    internal static void ClearLikelihoods(std.LikelihoodVector* a0) { }
    internal static void ClearStationEntries(StationEntryList* a0) { }
    internal static void cmr(int a0) { }
    internal static void ConstructResizableDialog(CResizableDialog* a0) { }
    internal static void CopyLikelihoods(StationLikelihood* a0, StationLikelihood* a1, StationLikelihood* a2) { }
    internal static void CreateControls(CAllStationsDlg* a0) { }
    internal static void csc(void* a0, CServerInfo* a1, bool a2) { }
    internal static void cuo(void* a0) { }
    internal static void cyc(RefCountedAssocList* a0) { }
    internal static void czv(ServerList* a0, int a1, int a2) { }
    internal static void dal(StationLikelihood* a0, StationLikelihood* a1) { }
    internal static void daq(StationLikelihood* a0, StationLikelihood* a1, compareStationLikelihoodsById a2, int a3) { }
    internal static void DDX_Control(CDataExchange* a0, int a1, CWnd* a2) { }
    internal static void DDX_Text(CDataExchange* a0, int a1, ATL.CopyDestroyHelper* a2) { }
    internal static void DDX_Text(CDataExchange* a0, int a1, int* a2) { }
    internal static void dee() { }
    internal static int del(uint a0, int a1) { return default; }
    internal static void DestroyDoubles(std.DoubleVector* a0, int a1, int a2) { }
    internal static AFX_MSGMAP* dfz() { return default; }
    internal static void dgt() { }
    internal static void dgu() { }
    internal static int dgv(uint a0, int a1) { return default; }
    internal static int dgw(uint a0, int a1) { return default; }
    internal static void doy(int a0) { }
    internal static void doz(int a0, CServerInfo* a1) { }
    internal static void dpb(int a0, int a1) { }
    internal static void dpc(int a0, int a1) { }
    internal static void dpe(int a0, sAUDIO_DEVICE* a1, CWnd* a2, int a3) { }
    internal static void dpf(int a0) { }
    internal static bool dsg(int a0) { return default; }
    internal static void dsh(int a0) { }
    internal static int dss(int a0) { return default; }
    internal static void dtw(ic* a0) { }
    internal static void dub(std.ls._Node* a0) { }
    internal static void dxv(CRipModeUIHelper* a0) { }
    internal static void dxz(CRipModeUIHelper* a0) { }
    internal static void dyb(CRipModeUIHelper* a0, int a1) { }
    internal static void dyp(CRipModeUIHelper* a0) { }
    internal static AFX_MSGMAP* ebz() { return default; }
    internal static void ecs(CRipPage* a0) { }
    internal static void ecv(CRipPage* a0, CRippingListItem* a1, int a2) { }
    internal static void ecw(CRipPage* a0, int a1, int a2) { }
    internal static void eda(CRipPage* a0) { }
    internal static void edb(CRipPage* a0) { }
    internal static void edc(CRipPage* a0, int a1, int a2) { }
    internal static void ede(CRipPage* a0, int a1, int a2) { }
    internal static void edh(CRipPage* a0, int a1) { }
    internal static void edi(CRipPage* a0, int a1) { }
    internal static void edj(CRipPage* a0, int a1) { }
    internal static void edn(CRipPage* a0, int a1, int a2) { }
    internal static void eds(RIPNOTIFY_MESSAGE* a0, uint a1) { }
    internal static void edw(CRipPage* a0) { }
    internal static void eet(CRipPage* a0) { }
    internal static void eez(CRipPage* a0) { }
    internal static void efm(CRipPage* a0, AutoRipFileProperties* a1) { }
    internal static void efu(CRipPage* a0, int a1) { }
    internal static void efv(CRipPage* a0, CServerInfo* a1) { }
    internal static void egg(std.ms* a0) { }
    internal static void ehc(std.hm* a0) { }
    internal static std.nh._Node* ehs(uint a0, int a1) { return default; }
    internal static std.hw._Node* eht(uint a0, int a1) { return default; }
    internal static std.ni._Node* ehu(uint a0, int a1) { return default; }
    internal static void eib(nl* a0, int a1, int a2) { }
    internal static AFX_MSGMAP* emf() { return default; }
    internal static CServerInfo* enx(CRipperListHelper* a0, AutoRip.RadioItem a1) { return default; }
    internal static int eoa(CRipperListHelper* a0, CRippingListItem* a1, int a2) { return default; }
    internal static void eod(int a0, CRippingListItem* a1) { }
    internal static void eoo(int a0) { }
    internal static void eoo(CRipperListHelper* a0) { }
    internal static void eor(int a0, int a1) { }
    internal static void eor(CRipperListHelper* a0, int a1) { }
    internal static void eos(int a0) { }
    internal static void eos(CRipperListHelper* a0) { }
    internal static void eow(int a0) { }
    internal static std.ld._Node* erw(uint a0, int a1) { return default; }
    internal static void esa(CStationLogoBuffer* a0, int a1) { }
    internal static uint ews(CArchive* a0, void* a1, uint a2) { return default; }
    internal static uint ews(CArchive* a0, int* a1, uint a2) { return default; }
    internal static uint ews(CArchive* a0, uint* a1, uint a2) { return default; }
    internal static uint ews(CArchive* a0, CServerInfo** a1, uint a2) { return default; }
    internal static uint ews(CArchive* a0, RSTagLib.CPictureTag* a1, uint a2) { return default; }
    internal static void ewt(CArchive* a0, void* a1, uint a2) { }
    internal static void ewt(CArchive* a0, int* a1, uint a2) { }
    internal static void ewt(CArchive* a0, uint* a1, uint a2) { }
    internal static void ewt(CArchive* a0, CServerInfo** a1, uint a2) { }
    internal static void ewt(CArchive* a0, RSTagLib.CPictureTag* a1, uint a2) { }
    internal static void ewx(int a0) { }
    internal static uint ewy(CArchive* a0) { return default; }
    internal static void ewz(CArchive* a0, uint a1) { }
    internal static void ExecutePrimaryOperation(CAllStationsDlg* a0) { }
    internal static void ExecuteSecondaryOperation(CAllStationsDlg* a0) { }
    internal static void exf(CSkinPopupMenu* a0, int a1) { }
    internal static void eym(CSkinPopupMenu* a0, CRipPage* a1) { }
    internal static int eyx(CMenu* a0, int a1) { return default; }
    internal static int ezo(void* a0, CServerListMenuHelper.eOperationType a1) { return default; }
    internal static void fag(IRSConfigListener* a0) { }
    internal static void fah(IRSConfigListener* a0) { }
    internal static void fak(CResizableDialog* a0) { }
    internal static void fat(CWnd* a0, int a1) { }
    internal static void faz(CSkinPopupMenu* a0, int a1) { }
    internal static void fba(CServerMap* a0, bool a1) { a0->UnlockMap(a1); }
    internal static void fbd(CServerMap* a0, bool a1, int a2) { a0->LockMap(a1, a2); }
    internal static CServerInfo* fbg(CServerMap* a0, int a1, bool a2) { return a0->GetServerInfoById(a1, a2); }
    internal static int fbu() { return default; }
    internal static int fbz(CWnd* a0, int a1) { return default; }
    internal static void fca(int a0, int a1) { }
    internal static CImageList* fcr(int a0) { return default; }
    internal static void fcv(CSkinPopupMenu* a0) { }
    internal static CServerMap* fcw() { return CServerMap.GetInstance(); }
    internal static void fei(CWnd* a0) { }
    internal static int fej(CGdiObject* a0, void* a1) { return default; }
    internal static void fem(SizedValueHelper* a0) { }
    internal static void fev(CopyDestroyHelper* a0, char* a1) { }
    internal static void fex(void* a0) { }
    internal static void fez(CopyDestroyHelper* a0) { ReleaseString(a0); }
    internal static void ffa(CopyDestroyHelper* a0, uint a1) { }
    internal static void ffb(ModuleNameBuffer* a0) { }
    internal static int ffd(ModuleNameBuffer* a0) { return default; }
    internal static CRipperThreadManager* ffw() { return CRipperThreadManager.GetInstance(); }
    internal static int fgs(CRipperThreadManager* a0) { return default; }
    internal static int fhb(CAutoRipConfig* a0) { return default; }
    internal static CRuntimeClass* fhn() { return default; }
    internal static void FillGenreTree(CAllStationsDlg* a0) { }
    internal static int FindServerIndex(CAllStationsDlg* a0, CServerInfo* a1) { return default; }
    internal static void FinishUpdate(CAllStationsDlg* a0) { }
    internal static bool fjt() { return default; }
    internal static void fju(CDecoderManager* a0, int a1) { }
    internal static void fkg(CRipperThreadManager* a0, DoubleVector* a1, DoubleVector* a2) { }
    internal static void fkh(CRipperThreadManager* a0, DoubleVector* a1) { }
    internal static void fki(CRipperThreadManager* a0, DoubleVector* a1) { }
    internal static void fkj(CRipperThreadManager* a0) { }
    internal static char* fkm(sbyte* a0, uint a1) { return default; }
    internal static sbyte* fkn(TiXmlElement* a0) { return default; }
    internal static TiXmlElement* fla(TiXmlNode* a0, sbyte* a1) { return default; }
    internal static void fld(CStringArray* a0, int a1, CopyDestroyHelper* a2) { }
    internal static uint flg(CSkinPopupMenu* a0, int a1, int a2, bool a3, uint a4) { return default; }
    internal static void flh(CSkinPopupMenu* a0, CWnd* a1) { }
    internal static void fli(CSkinPopupMenu* a0) { }
    internal static void flp(CGenreWishlistMenu* a0) { }
    internal static int fmd(CBasePage* a0, CDC* a1) { return default; }
    internal static int fmg(int a0) { return default; }
    internal static int fmm(CAutoRipConfig* a0) { return default; }
    internal static bool fmn(CAutoRipConfig* a0) { return default; }
    internal static void fmo(CRipperThreadManager* a0, int a1) { }
    internal static void fmp(CRipperThreadManager* a0, int a1, int a2, int a3, int a4) { }
    internal static void fnj(bool a0) { }
    internal static void fnk() { }
    internal static void fnl(IRSConfigListener* a0) { }
    internal static void fnm(IRSConfigListener* a0) { }
    internal static void fnn() { }
    internal static void fno(CServerInfo* a0) { }
    internal static void fnp(int a0, AutoRipFileProperties* a1) { }
    internal static int fnq(CDecoderManager* a0) { return default; }
    internal static bool fnr(CDecoderManager* a0, MP3_BUFFER* a1) { return default; }
    internal static void fns(CRipperThreadManager* a0, eServerStopCode a1) { }
    internal static void fnt(CRipperThreadManager* a0, eServerStopCode a1) { }
    internal static void fnv(CAutoRipConfig* a0, int a1) { }
    internal static int fnw(CRipperThreadManager* a0) { return default; }
    internal static void fnx() { }
    internal static void foe(CDecoderManager* a0, int a1) { }
    internal static void fof(CRipperThreadManager* a0, eServerStopCode a1) { }
    internal static int fou(CServerInfo* a0) { return default; }
    internal static int fpb(CAutoRipConfig* a0) { return default; }
    internal static int fpc(CAutoRipConfig* a0) { return default; }
    internal static int fpd(CAutoRipConfig* a0) { return default; }
    internal static int fpe(CAutoRipConfig* a0) { return default; }
    internal static int fpf(CAutoRipConfig* a0) { return default; }
    internal static int fpg(CAutoRipConfig* a0) { return default; }
    internal static void fph(CSHServerInfo.StreamType a0, int a1, int a2) { }
    internal static CRuntimeClass* fpt() { return default; }
    internal static void fpv(CSingleLock* a0) { }
    internal static int fqm(CException* a0, tagMSG* a1) { return default; }
    internal static int fqn(CWinApp* a0) { return default; }
    internal static void fqv(CWinApp* a0) { }
    internal static void fqw(CDeleteFilesWorkerThread* a0) { }
    /// <summary>
    /// The C runtime's free releases the block; these do nothing.
    /// </summary>
    internal static void free(void* a0) { }
    internal static void free(char* a0) { }
    internal static void FreeMemory(sbyte* a0) { }
    internal static void FreeMemory(char* a0) { }
    internal static int frf(void* a0) { return default; }
    internal static int frg(CSkinPopupMenu* a0) { return default; }
    internal static IManagedRadioItemWrapper* frh(CRippingListItem* a0) { return default; }
    internal static int GetFirstDynamicGenreId() { return default; }
    internal static int GetGenreColumns(CRTListCtrlAllStations* a0) { return default; }
    internal static uint GetHiRipMode(uint a0) { return default; }
    /// <summary>
    /// Win32 gives the calling thread's last error code; this always gives 0 (no error), even after
    /// the conversions below fail for lack of room.
    /// </summary>
    internal static uint GetLastError() { return default; }
    internal static int GetLastGenre(CAutoRipConfig* a0) { return default; }
    internal static CWinThread* GetMainThread() { return default; }
    /// <summary>
    /// Win32 returns a module handle, with 0 meaning failure; GetModuleHandleW and LoadLibraryW
    /// here always return 0.
    /// </summary>
    internal static int GetModuleHandleW(int a0) { return default; }
    internal static int GetStoredVolume() { return default; }
    internal static char* GetStringBuffer(ATL.CopyDestroyHelper* a0) { return default; }
    internal static AFX_MSGMAP* GetThisMessageMap() { return default; }
    internal static int GetTreeItemData(CTreeCtrl* a0, _TREEITEM* a1) { return default; }
    internal static void HandleDefaultCommand(CAllStationsDlg* a0) { }
    internal static void HandleDroppedFiles(int a0, HDROP__* a1) { }
    internal static void HandleListNotification(CAllStationsDlg* a0, CListCtrl* a1, tagNMHDR* a2) { }
    internal static void ImportStationList(ATL.CopyDestroyHelper* a0, int a1, CWnd* a2) { }
    internal static void InitializeModule() { }
    internal static void InitializeResources() { }
    internal static int InterlockedCompareExchange(int* a0, int a1, int a2) { return System.Threading.Interlocked.CompareExchange(ref *a0, a1, a2); }
    internal static void InvalidateControl(CWnd* a0) { }
    internal static void InvalidateRect(int a0, int a1, int a2) { }
    internal static bool IsGenreTreeOutdated(CAllStationsDlg* a0) { return default; }
    internal static bool IsImportInProgress() { return default; }
    internal static int IsListenOnly(uint a0) { return default; }
    internal static int IsOperationRequested(CServerListMenuHelper* a0, CServerListMenuHelper.eOperationType a1) { return ezo(a0, a1); }
    // the licence manager licenses nothing: radio ripping stays refused
    internal static bool IsRadioRipLicensed() { return ((IAudialsFeatures*)IRSLicenseManager.Instance())->IsFeatureLicensed((int)ManagedInterfaces.EnumAudialsFeatures.RADIO_RIP_ALLOWED); }
    internal static bool IsThreadRunning(CWinThread* a0) { return default; }
    internal static int ItemHasChildren(CTreeCtrl* a0, _TREEITEM* a1) { return default; }
    internal static void KillTimer(HWND__* a0, uint a1) { }
    internal static void* LoadBitmapW(int a0, ushort a1) { return default; }
    internal static int LoadLibraryW(int a0) { return default; }
    internal static int LoadMenuW(int a0, ushort a1) { return default; }
    internal static int LoadStationList(CAllStationsDlg* a0, ATL.CopyDestroyHelper* a1) { return default; }
    internal static int lstrlenA(sbyte* a0)
    {
        int length = 0;
        while (a0 != null && a0[length] != 0)
            length++;
        return length;
    }
    internal static uint MakeRipMode(int a0, ushort a1) { return default; }
    // the text conversions: a length of -1 takes the terminator too; no room for the output gives 0
    static Encoding CodePage(uint codePage)
    {
        return codePage == 0 ? Encoding.Default : Encoding.GetEncoding((int)codePage);
    }
    /// <summary>
    /// The flags in a1 are ignored, so MB_ERR_INVALID_CHARS does not make invalid input fail as it
    /// does in Win32, and a code page that Win32 resolves itself, such as CP_OEMCP (1), goes to
    /// Encoding.GetEncoding, which has no code page 1 and throws.
    /// </summary>
    internal static int MultiByteToWideChar(uint a0, uint a1, sbyte* a2, int a3, char* a4, int a5)
    {
        Encoding encoding = CodePage(a0);
        int bytes = a3 < 0 ? lstrlenA(a2) + 1 : a3;
        int needed = encoding.GetCharCount((byte*)a2, bytes);
        if (a5 == 0)
            return needed;
        return a4 == null || needed > a5 ? 0 : encoding.GetChars((byte*)a2, bytes, a4, a5);
    }
    internal static int MultiByteToWideChar(uint a0, uint a1, sbyte* a2, int a3, void* a4, int a5) { return MultiByteToWideChar(a0, a1, a2, a3, (char*)a4, a5); }
    internal static void NotifyFeatureListener(void* a0) { }
    internal static void PostMessageW(HWND__* a0, uint a1, uint a2, int a3) { }
    internal static void PostMessageW(int a0, int a1, uint a2, int a3) { }
    /// <summary>
    /// Win32 returns nonzero when the message is queued; the 0 here reads as a failure to the
    /// caller.
    /// </summary>
    internal static int PostThreadMessageW(uint a0, uint a1, uint a2, int a3) { return default; }
    internal static void RefreshRipList(void* a0) { }
    internal static void RefreshView(CAllStationsDlg* a0) { }
    internal static void ReleaseCountedBase(int a0) { cmr(a0); }
    internal static void ReleaseString(ATL.CopyDestroyHelper* a0) { }
    internal static void ReloadStations(CAllStationsDlg* a0) { }
    internal static void RemoveSelectedStations(CAllStationsDlg* a0) { }
    internal static void RemoveStationTypeListener(int a0, IStationTypeUpdateListener* a1) { }
    internal static void ResizableGetMinMaxInfo(CResizableDialog* a0, tagMINMAXINFO* a1) { }
    internal static void ResizableOnDestroy(CResizableDialog* a0) { }
    internal static void SaveListSettings(CRTListCtrlAllStations* a0) { }
    internal static void SelectGenre(CAllStationsDlg* a0, int a1) { }
    /// <summary>
    /// Win32 delivers the message to the window procedure and returns its result; these deliver
    /// nothing and return 0.
    /// </summary>
    internal static int SendMessageW(HWND__* a0, uint a1, uint a2, int a3) { return default; }
    internal static int SendMessageW(int a0, uint a1, uint a2, ushort a3) { return default; }
    internal static int SendMessageW(int a0, uint a1, uint a2, _IMAGELIST* a3) { return default; }
    internal static int SendMessageW(int a0, uint a1, uint a2, int a3) { return default; }
    internal static void SetComboColumnData(CComboBoxSuper* a0, int a1, int a2) { }
    internal static void SetComboStyle(CComboBoxSuper* a0, int a1) { }
    internal static void SetCurrentRipItem(void* a0, CRippingListItem* a1) { }
    internal static void SetLastGenre(CAutoRipConfig* a0, int a1) { }
    internal static void SetQualityIndex(CAutoRipConfig* a0, int a1) { }
    internal static void SetSliderRange(CSliderCtrl* a0, int a1, int a2, int a3) { }
    internal static void SetSourceIndex(CAutoRipConfig* a0, int a1) { }
    /// <summary>
    /// Win32 returns a nonzero timer id on success; this returns 0, which means no timer was made,
    /// and no WM_TIMER ever arrives.
    /// </summary>
    internal static int SetTimer(HWND__* a0, uint a1, uint a2, int a3) { return default; }
    internal static void SetupListCtrl(CGenericListCtrl* a0) { }
    internal static void StartRipping(CAllStationsDlg* a0) { }
    internal static void StoreVolume(int a0) { }
    /// <summary>
    /// OLE Automation's SysFreeString frees the BSTR; this keeps it.
    /// </summary>
    internal static void SysFreeString(char* a0) { }
    internal static void ThrowDoubleVectorTooLong() { }
    internal static void ThrowIntVectorTooLong() { }
    internal static void ThrowLikelihoodVectorTooLong() { }
    internal static int UninitializedCopyLikelihoods(std.LikelihoodVector* a0, StationLikelihood* a1, StationLikelihood* a2, StationLikelihood* a3) { return default; }
    internal static void UnregisterConfigListener(IRSConfigListener* a0) { }
    internal static void UnregisterSettingsListener(IRSConfigListener* a0) { }
    internal static void UpdateControlStates(CAllStationsDlg* a0) { }
    internal static void UpdateStationList(CAllStationsDlg* a0, uint a1, int a2) { }
    internal static void UpdateStatusBar(CAllStationsDlg* a0) { }
    internal static void UpdateWindow(int a0) { }
    /// <summary>
    /// As in MultiByteToWideChar, the flags are ignored, and the default-character arguments a6 and
    /// a7 are neither used nor written, whereas Win32 stores through a7 whether a character had no
    /// mapping.
    /// </summary>
    internal static uint WideCharToMultiByte(uint a0, uint a1, char* a2, int a3, sbyte* a4, int a5, void* a6, void* a7)
    {
        Encoding encoding = CodePage(a0);
        int chars = a3 < 0 ? new string(a2).Length + 1 : a3;
        int needed = encoding.GetByteCount(a2, chars);
        if (a5 == 0)
            return (uint)needed;
        return a4 == null || needed > a5 ? 0u : (uint)encoding.GetBytes(a2, chars, (byte*)a4, a5);
    }
    /// <summary>
    /// libxml2's xmlFreeDoc frees the whole document tree; this does nothing.
    /// </summary>
    internal static void xmlFreeDoc(void* a0) { }
    // calls whose shape differs from the definition that Module1 holds
    internal static CRippingListItem* GetSelectedRippingItem(CAllStationsDlg* a0) { return default; }
    internal static std.NodeList._Node* AllocateNodes(uint a0, int a1) { return default; }
    internal static void delete(void* a0) { }
    internal static ATL.COleDateTimeSpan* SubtractDates(ATL.COleDateTime* a0, ATL.COleDateTime* a1, ATL.COleDateTime* a2) { return SubtractDates(a0, (ATL.COleDateTimeSpan*)a1, a2); }
}
