/*
 * Manages the signed-in account. At construction it starts with an anonymous account. If an
 * account file from an earlier run exists, it decrypts the file with the Windows data protection
 * API for the current user, parses the fields and makes that account current. LogIn writes the
 * account fields as JSON-like text, encrypts and saves them, then switches to the account; LogOut
 * deletes the file and returns to the shared anonymous account. Every switch goes through
 * SetCurrentAccount, which updates the bindable data model, calls the state-change delegate and
 * informs each registered listener.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyvoNix;
using System.Security.Cryptography;
using ManagedInterfaces;

partial class TormeraLogin : ManagedInterfaces.ITormeraLogin
{
    TormeraLoginAccount currentAccount;
    TormeraLoginAccount anonymousAccount;
    OnLoginStateChangeDelegate loginStateChangeDelegate;
    List<ITormeraAccountChangesListener> accountChangesListeners;
    TormeraLoginDataModel dataModel;

    string captchaChallenge;

    public TormeraLogin(OnLoginStateChangeDelegate deleg)
    {
        loginStateChangeDelegate = deleg;
        accountChangesListeners = new List<ITormeraAccountChangesListener>();
        this.dataModel = new TormeraLoginDataModel();

        // Must run after the delegate, the listener list and the data model exist, because
        // restoring a saved account goes through SetCurrentAccount, which uses all three.
        initializeLoginData();

        this.captchaChallenge = string.Empty;
    }

    // the account of the last run, kept for the current user only
    public static string AccountFilePath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BelsaTra", "Account.dat");
    public const string AccountBaseUrl = "https://my.tormera.com/";

    private void initializeLoginData()
    {
        anonymousAccount = new TormeraLoginAccount();
        currentAccount = anonymousAccount;
        dataModel.LoginState = EnumLoginState.LOGIN_OFFLINE;
        if (System.IO.File.Exists(AccountFilePath))
        {
            // Unprotect can only decrypt data written under the same Windows user. An unreadable
            // file throws here and aborts construction.
            byte[] stored = ProtectedData.Unprotect(System.IO.File.ReadAllBytes(AccountFilePath), null, DataProtectionScope.CurrentUser);
            JSONMapping_FromString fields = new JSONMapping_FromString(System.Text.Encoding.UTF8.GetString(stored));
            // Fields missing from the file come back as empty strings, yet the account is still
            // built as non-anonymous.
            SetCurrentAccount(new TormeraLoginAccount(fields.getFieldValue("username"), fields.getFieldValue("password"),
                fields.getFieldValue("baseUrl"), fields.getFieldValue("editAccountUrl")));
        }
    }

    // called by the log-in dialog: the account becomes the current one and is kept for the next run
    public void LogIn(string username, string password)
    {
        // The edit-account address is the base address with "account" appended.
        TormeraLoginAccount account = new TormeraLoginAccount(username, password, AccountBaseUrl, AccountBaseUrl + "account");
        JSONMapping_ToString fields = new JSONMapping_ToString();
        fields.AddField("username", account.username);
        fields.AddField("password", account.password);
        fields.AddField("baseUrl", account.baseUrl);
        fields.AddField("editAccountUrl", account.editAccountUrl);
        byte[] stored = ProtectedData.Protect(System.Text.Encoding.UTF8.GetBytes(fields.FinalizeString()), null, DataProtectionScope.CurrentUser);
        // Creates the folder on first save; WriteAllBytes replaces any earlier account file.
        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(AccountFilePath));
        System.IO.File.WriteAllBytes(AccountFilePath, stored);
        SetCurrentAccount(account);
    }

    public void LogOut()
    {
        // File.Delete does not throw when the file is absent, so logging out without a saved
        // account still succeeds.
        System.IO.File.Delete(AccountFilePath);
        SetCurrentAccount(anonymousAccount);
    }

    private void SetCurrentAccount(TormeraLoginAccount account)
    {
        currentAccount = account;
        dataModel.LoginedUsername = account.username;
        // The data model shows offline for the anonymous account and logged for any other, and the
        // delegate receives true for a real account.
        dataModel.LoginState = account.isAnonymous ? EnumLoginState.LOGIN_OFFLINE : EnumLoginState.logged;
        if (loginStateChangeDelegate != null)
        {
            loginStateChangeDelegate(!account.isAnonymous);
        }
        // Loops over a copy, so a listener may unregister itself inside OnAccountChanged without
        // breaking the loop.
        foreach (ITormeraAccountChangesListener listener in accountChangesListeners.ToList())
        {
            listener.OnAccountChanged(account);
        }
    }

    public virtual ITormeraLoginAccount getCurrentAccount()
    {
        return this.currentAccount;
    }

    public virtual void RegisterAccountChangesListener(ITormeraAccountChangesListener listener)
    {
        this.accountChangesListeners.Add(listener);
    }

    public virtual void UnregisterAccountChangesListener(ITormeraAccountChangesListener listener)
    {
        this.accountChangesListeners.Remove(listener);
    }

    public virtual ITormeraLoginDataModel getDataModel()
    {
        return this.dataModel;
    }

    public virtual void openLogInDialog()
    {
        // The dialog is shown only while not logged in; otherwise the call does nothing.
        bool isLogged = (this.dataModel.LoginState == EnumLoginState.logged);

        if (!isLogged)
        {
            TormeraGUI.LoginDialogWhenNotLoggedIn.ShowLoginDialog(this);
        }
    }
    public virtual void openSignUpDialog()  
    {
        bool isLogged = (this.dataModel.LoginState == EnumLoginState.logged);
        if (!isLogged)
        {
            TormeraGUI.LoginDialogWhenNotLoggedIn.ShowSignUpDialog(this);
        }
    }

    /// <summary>
    /// Rejects empty names, names ending in a dot and names containing a colon, backslash or slash;
    /// a.b passes while a. and a/b fail. A colon would also split the username:password pair of the
    /// Basic header at the wrong place.
    /// </summary>
    public virtual bool isValidUsername(string username)
    {
        if (string.IsNullOrEmpty(username))
        {
            return false;
        }

        if (username.EndsWith("."))
        {
            return false;
        }

        if (username.Contains(":"))
        {
            return false;
        }

        if (username.Contains("\\"))
        {
            return false;
        }

        if (username.Contains("/"))
        {
            return false;
        }

        return true;
    }
}
