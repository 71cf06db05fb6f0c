/*
 * Handler signature that takes the sender and a BuyProgressEventArgs.
 */
namespace AmazonPurchase
{
    public delegate void OnBuy(object sender, BuyProgressEventArgs e);
}
