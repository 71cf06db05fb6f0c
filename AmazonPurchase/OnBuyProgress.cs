/*
 * Handler signature that takes the sender and the BuyProgressEventArgs for a purchase step.
 */
namespace AmazonPurchase
{
    public delegate void OnBuyProgress(object sender, BuyProgressEventArgs e);
}
