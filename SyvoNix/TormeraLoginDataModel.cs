/*
 * Exposes the login state and signed-in user name as bindable properties. Each setter raises
 * Notify with its property name only when the value changes, so views bound to them refresh only
 * on real changes.
 */
using ManagedInterfaces;
using SyvoNix;

class TormeraLoginDataModel : ManagedInterfaces.BindableObject, ITormeraLoginDataModel
{
    private EnumLoginState loginState;
    private string loginedUsername;

    public virtual EnumLoginState LoginState
    {
        get { return this.loginState; }
        set
        {
            if (this.loginState != value)
            {
                this.loginState = value;
                base.Notify("LoginState");
            }
        }
    }

    public virtual string LoginedUsername
    {
        get { return this.loginedUsername; }
        set
        {
            // String != compares by value, so assigning an equal string raises nothing.
            if (this.loginedUsername != value)
            {
                this.loginedUsername = value;
                base.Notify("LoginedUsername");
            }
        }
    }
}
