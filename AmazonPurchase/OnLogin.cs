/*
 * Handler signature that takes the sender and the LoginEventArgs for a login step.
 */
namespace AmazonPurchase
{
    public delegate void OnLogin(object sender, LoginEventArgs e);
}
