using System;
using System.Collections.Generic;
using System.Linq;
using f;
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

        initializeLoginData();

        this.captchaChallenge = string.Empty;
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
