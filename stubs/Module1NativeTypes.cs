// Stand-ins for the native types of the radio-ripper DLL that Module1*.cs reaches through pointers:
// MFC/Win32 (CWnd, CDialog, CArchive, tagMSG, ...), ATL (CString helpers, COleDateTime), the MSVC STL
// and boost internals, TinyXML, and the ripper's own native classes. The native host and engine are not
// rebuilt: these only let the code compile and run; Module1 reads their fields by offset.
global using ATL;

/// <summary>
/// Win32 MSG carries hwnd, message, wParam, lParam, time and pt. This stub has no fields at all.
/// </summary>
public struct tagMSG { }
/// <summary>
/// Win32 RECT holds the four ints left, top, right and bottom. This stub is empty.
/// </summary>
public struct tagRECT { }
/// <summary>
/// The Windows headers declare this handle struct with one int field named unused. This stub has no
/// field.
/// </summary>
public struct HINSTANCE__ { }
/// <summary>
/// The MFC CWinThread derives from CCmdTarget and also holds members such as m_pMainWnd and
/// m_bAutoDelete. This stub keeps only the thread handle and thread id, so its layout is not that
/// of MFC.
/// </summary>
public unsafe struct CWinThread { public void* m_hThread; public uint m_nThreadID; }

public struct AFX_MSGMAP { }
public struct AutoRipFileProperties
{
    public enum EncodeType { Lime, Flac }
}
public struct CAllStationsDlg { }
public unsafe struct CArchive { public int m_nMode; }
public struct CBasePage { }
public struct CBitmap { }
public struct CComboBoxSuper { }
public struct CDC { }
public struct CDataExchange { }
public struct CDecoderManager { }
public struct CDeleteFilesWorkerThread { }
public struct CDialog { }
public struct CDlgStation { }
public struct CDllIsolationWrapperBase { }
public struct CException { }
public struct CFileDeleteManager { }
public struct CFormatString { }
public struct CGdiObject { }
public struct CGemaWarningsHelper { }
public struct CGenericListCtrl { }
public struct CGenreWishlistMenu { }
public struct CImageList { }
public struct CListCtrl { }
public struct CListOfLinks { }
public struct CManualRipMenu { }
public struct CMenu { }
public struct CObject { }
public struct CPromptFilterCtl { }
public struct CRTListCtrlAllStations { }
public unsafe struct CRadioPlaylistImpl { public void* m_pRipList; }
public unsafe struct CRadioRipManager { public struct RecordingList { public int m_nCount; } public RecordingList m_activeRecordings; public bool m_bRadioRipEnabled; public System.IntPtr m_hActiveAction; public System.IntPtr m_hPassiveAction; public int m_nRippedBytes; public void* m_pFeatureListener; }
public struct CRadioRipTrack { }
public struct CRadioTab { }
public struct CResizableDialog { }
public struct CResizableDialogWithExceptionHandler { }
public unsafe struct CRipPage { public HWND__* m_hWnd; public CRadioRipManager* m_pRadioRipManager; public int m_pRecTimersDataModel; public int ManualRipHandlerthrown; public int RadioBusinessLogic; }
public unsafe struct CRipperDllApp
{
    public struct sPostGuiCmd { }

    public CRipPage* m_rip_ripPage;
    public CStationTypeUpdater m_rip_stationTypeUpdater;
}
public struct CRipperListener { }
public struct CRuntimeClass { }
public struct CScrollBar { }
public struct CServerListMenuHelper
{
    public enum eOperationType { ECM_None = 0, ECM_OpenServerWebPage = 2, ECM_SimilarArtists = 13 }
}
public struct CSingleLock { }
public struct CSkinPopupMenu { }
public struct CSliderCtrl { }
public struct CStationLicenseGuiHelper { }
public struct CStationLogoBuffer { }
public struct CStationTypeUpdater { }
public struct CStationsUpdateParam { }
public struct CStringArray { }
public struct CToolBarCtrl { }
public struct CToolTipCtrl { }
public struct CTreeCtrl { }
public struct CWinApp { }
public struct CWnd { }
public struct ContainerIterator { }
public struct DoubleVector { }
public struct ElementIterator { }
public struct GCHandleHolder { }
public struct GcHandleHolder { }
public struct GcHandleOwner { }
public struct GcHandleRef { }
public struct HDROP__ { }
public struct IEncoder
{
    public enum ECustomFormat { CF_Invalid, CF_Lame_Lime, CF_Flac }
}
public struct IGlobalPlayerPlaylist { }
public struct IManagedRadioItemWrapper { }
public struct IRSConfigListener { }
public struct IStationTypeUpdateListener { }
public struct IntIterator { }
public struct IntStorage { }
public enum InternetMediaFeature { None, RadioRip }
public struct ListenerStorage { }
public struct MP3_BUFFER { }
public unsafe struct ManagedRadioItemWrapper { public System.IntPtr m_hRadioItem; }
public struct MirrorDbItem { }
public struct MirrorDbStorage { }
public struct ModuleNameBuffer { }
public struct NodeList { }
public struct PointerIterator { }
public struct ProgressDlgTextInfo { }
public struct RIPNOTIFY_MESSAGE { }
public struct RefCountedAssocList
{
    public struct CAssoc { }
}
public struct SharedCountReleaser { }
public struct SizedValueHelper { }
public struct SourceCategory { }
public struct StationEntryList { }
public struct StationLikelihood { }
public struct StationStorage { }
public struct TiXmlElement { }
public struct TiXmlNode { }
public enum WorkerThreadNotificationType { Started, Progress, Finished }
public unsafe struct XmlDocHandle { public void* m_pDocument; public void* m_pRootNode; public void* m_pCurrentNode; }
public struct _IMAGELIST { }
public struct _TREEITEM { }
public struct __POSITION { }
public struct compareStationLikelihoodsById { }
public enum eMultiStreams { Single, Multi }
public struct ic
{
    public struct CAssoc { }
}
public unsafe struct nl { public RSTagLib.CPictureTag* m_pData; public int m_nCount; }
public unsafe struct oa { public int _Mycont; }
public unsafe struct ob { public int _Mycont; }
public struct sAUDIO_DEVICE { }
public struct tagMINMAXINFO { }
/// <summary>
/// Win32 NMHDR has the fields hwndFrom, idFrom and code. This stub is empty.
/// </summary>
public struct tagNMHDR { }
public struct tagNMLISTVIEW { }
public struct type_info { }

namespace ATL
{
    public struct CComBSTR { }
    public struct CopyDestroyHelper { }
    public struct StringBuffer { }
}

namespace Fingerprint
{
    public struct FingerprintCutInformation { }
}

namespace RSTagLib
{
    public struct CPictureTag { }
}

namespace boost
{
    public struct kv { }
    public struct mv { }
    public struct mx { }
    public struct oc { }
}

namespace boost.detail
{
    public struct nw { }
    public unsafe struct od { public byte initialized_; }
    public unsafe struct oe { public byte initialized_; }
    public struct of { }
    public struct og { }
}

namespace boost.noncopyable_
{
    public struct noncopyable { }
}

namespace std
{
    public struct CheckedIterator { }
    public struct CheckedIteratorAlt { }
    public struct DoubleVector { }
    public struct IntVector { }
    public struct IntVectorIterator { }
    public struct LikelihoodVector { }
    public struct NodeAllocator { }
    public struct NodeList
    {
        public struct _Node { }
    }
    public struct ServerInfoVector { }
    public struct TrivialValueHelperSeven { }
    public struct TrivialValueHelperThree { }
    public struct WideVector { }
    public struct WideVectorIterator { }
    public struct _Container_base_aux { }
    public unsafe struct hm { public void* _Myhead; }
    public struct hw
    {
        public struct _Node { }
    }
    public struct hy { }
    public struct kl
    {
        public unsafe struct km { public std._Container_base_aux* _Mycont; public std.ld._Node* _Ptr; }
        public unsafe struct kn { public std.ld._Node* _Ptr; }
    }
    public struct ld
    {
        public unsafe struct _Node { public _Node* _Next; public _Node* _Prev; public boost.kv _Myval; }
    }
    public struct le { }
    public struct lj { }
    public struct lm
    {
        public struct ln { }
    }
    public struct ls
    {
        public struct _Node { }
    }
    public struct lu
    {
        public struct _Node { }
    }
    public struct mn
    {
        public unsafe struct mo { public std._Container_base_aux* _Mycont; public std.nh._Node* _Ptr; }
        public unsafe struct mp { public std.nh._Node* _Ptr; }
    }
    public struct ms
    {
        public unsafe struct mt { public std._Container_base_aux* _Mycont; public std.ni._Node* _Ptr; }
    }
    public struct nh
    {
        public unsafe struct _Node { public _Node* _Next; public _Node* _Prev; public CServerInfo* _Myval; }
    }
    public struct ni
    {
        public unsafe struct _Node { public _Node* _Next; public _Node* _Prev; public int _Myval; }
    }
    public struct nj { }
    public struct nk { }
}
