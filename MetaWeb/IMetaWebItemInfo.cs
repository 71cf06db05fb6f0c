/*
 * Item info exposing only whether the item is video; MetaWebItemInfo implements it.
 */
namespace MetaWeb
{
    public interface IMetaWebItemInfo
    {
        bool IsVideo { get; }
    }
}
