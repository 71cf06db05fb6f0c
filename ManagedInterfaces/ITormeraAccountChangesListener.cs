/*
 * Callback that receives the account after a change; it is registered through ITormeraLogin.
 */
namespace ManagedInterfaces
{
    public interface ITormeraAccountChangesListener
    {
        void OnAccountChanged(ITormeraLoginAccount account);
    }
}
