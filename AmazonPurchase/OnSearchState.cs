/*
 * Handler signature that takes the sender and a SearchStatusEventArgs search progress report.
 */
namespace AmazonPurchase
{
    public delegate void OnSearchState(object sender, SearchStatusEventArgs e);
}
