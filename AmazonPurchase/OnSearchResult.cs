/*
 * Handler signature that takes the sender and one search result's SearchResultEventArgs.
 */
namespace AmazonPurchase
{
    public delegate void OnSearchResult(object sender, SearchResultEventArgs e);
}
