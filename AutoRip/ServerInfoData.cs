/*
 * Wraps a native server-info pointer for binding and reports the server's stream format and name
 * as strings. Both properties read through the pointer on every access and return an empty string
 * when it is null.
 */
using System;
using ManagedInterfaces;

namespace AutoRip
{
    partial class ServerInfoData : BindableObject, IServerInfo
    {
        public unsafe CServerInfo* m_pUnmanagedServerInfo;

        public unsafe ServerInfoData(CServerInfo* pInfo)
        {
            m_pUnmanagedServerInfo = pInfo;
        }

        public virtual unsafe string ServerType
        {
            get
            {
                if (((IntPtr) m_pUnmanagedServerInfo != IntPtr.Zero))
                {
                    // The pointer is reinterpreted as CSHServerInfo* to read the stream type.
                    // Several formats collapse to "MP3": MPEG3, encoded AAC, encoded OGG and MPEG1
                    // all report it, and only plain AAC gives "AAC". Unlisted types fall through
                    // to the empty string.
                    switch (Module1.GetStreamType((CSHServerInfo*) m_pUnmanagedServerInfo))
                    {
                        case CSHServerInfo.StreamType.eTypeMPEG3:
                        case CSHServerInfo.StreamType.eTypeEncodedAAC:
                        case CSHServerInfo.StreamType.eTypeEncodedOGG:
                            return "MP3";
                        case CSHServerInfo.StreamType.eTypeAAC:
                            return "AAC";
                        case CSHServerInfo.StreamType.eTypeWMA:
                            return "WMA";
                        case CSHServerInfo.StreamType.eTypeMPEG1:
                            return "MP3";
                    }
                }
                return "";
            }
        }

        public virtual unsafe string ServerName
        {
            get
            {
                if (((IntPtr) m_pUnmanagedServerInfo != IntPtr.Zero))
                {
                    // The name arrives as a BSTR and is converted to a managed string on each
                    // read, not cached.
                    return CStringExtractor.extract_bstr(m_pUnmanagedServerInfo->GetServerName());
                }
                return "";
            }
        }

        public override string ToString() {
            // Text conversion shows the server name, which is empty while the pointer is null.
            return this.ServerName;
        }
    }
}
