/*
 * Pairs an item's MetaWeb info with its managed item state.
 */
namespace MetaWeb
{
    public interface IMetaWebTormeraItem
    {
        IMetaWebItemInfo MetaWebInfo { get; }
        TormeraItems.ManagedTormeraItemState TormeraItem { get; }
    }
}
