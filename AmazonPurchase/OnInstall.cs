/*
 * Handler signature that takes the sender and an InstallEventArgs, the same arguments as
 * OnAMDInstall.
 */
namespace AmazonPurchase
{
    public delegate void OnInstall(object sender, InstallEventArgs e);
}
