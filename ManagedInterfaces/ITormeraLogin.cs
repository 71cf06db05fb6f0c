/*
 * Account access: the current account, registration of change listeners, the login data model,
 * log-in and sign-up dialogs, and username validation.
 */
namespace ManagedInterfaces
{
    public interface ITormeraLogin
    {
        ITormeraLoginAccount getCurrentAccount();
        void RegisterAccountChangesListener(ITormeraAccountChangesListener listener);
        void UnregisterAccountChangesListener(ITormeraAccountChangesListener listener);
        ITormeraLoginDataModel getDataModel();
        void openLogInDialog();
        void openSignUpDialog();
        bool isValidUsername(string username);
    }
}
