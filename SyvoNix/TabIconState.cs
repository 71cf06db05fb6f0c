/*
 * Holds one tab's LED state and playing-icon visibility for binding. A LED change notifies the
 * bindings, then reports the tab and its new state to the shared AllActionsActivityStatesHandler,
 * so the Stop All and running flags follow every tab.
 */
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
        // The starting state is not reported; the handler's empty sets already match an all-off
        // start.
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
        get
        {
            return playingIconShouldBeVisible;
        }
   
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
