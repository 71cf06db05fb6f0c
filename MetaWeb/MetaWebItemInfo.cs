/*
 * Mutable item record with public fields. The constructor sets only MetaWebId, so Type starts as
 * UNDEFINED and IsVideo as false until assigned.
 */
namespace MetaWeb
{
    public class MetaWebItemInfo : IMetaWebItemInfo
    {
        public int MetaWebId;
        public bool IsEncrypted;
        public string RRPartsFilePath;
        public uint DownloadTotalSize;
        public string Url;
        public string AppTitle;
        public MetaWebCategory Type;

        public MetaWebItemInfo(int id)
        {
            MetaWebId = id;
        }

        public bool IsVideo { get; set; }

        public void SetType(MetaWebCategory type)
        {
            Type = type;
        }
    }
}
