using ManagedInterfaces;

class TabIconState : BindableObject, ITabIconStates
{
    private ETabButtonsSelection tabType;
    private AllActionsActivityStatesHandler allActionsActivityStatesHandler;
    private ELedState ledState;
    private bool playingIconShouldBeVisible;            

    public TabIconState(ETabButtonsSelection type, AllActionsActivityStatesHandler handler)
    {
        tabType = type;
        allActionsActivityStatesHandler = handler;
        ledState = ELedState.Off;
        playingIconShouldBeVisible = false;
    }
       
    #region ITabIconStates Members

    public virtual ELedState LedState
    {        
        get { return ledState; }
        set
        {
            if (ledState != value)
            {
                ledState = value;
                Notify("LedState");
                allActionsActivityStatesHandler.onTabActivityStatusChanged(tabType, ledState);
            }
        }
    }

    public virtual bool PlayingIconShouldBeVisible
    {
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        get
        {
            return playingIconShouldBeVisible;
        }
   
        [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        set
        {
            if (playingIconShouldBeVisible != value)
            {
                playingIconShouldBeVisible = value;
                Notify("PlayingIconShouldBeVisible");
            }
        }
    }

    #endregion
}
