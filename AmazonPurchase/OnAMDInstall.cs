/*
 * Handler signature that takes the sender and the InstallEventArgs describing progress.
 */
namespace AmazonPurchase
{
    public delegate void OnAMDInstall(object sender, InstallEventArgs e);
}
