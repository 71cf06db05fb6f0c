/*
 * Tracks running actions per tab and turns them into a LED state on that tab's icon.
 * TormeraActionsMaster creates one SynchronisedActionsList per tab selection the first time that
 * tab is used and binds it to the icon states obtained from the provider. Registering adds a
 * TormeraAction to that list's active or passive group. Whenever an action's status changes or it
 * is unregistered, the list recomputes the LED: on-active if any active action runs, else
 * on-passive if any passive one runs, else off. Each list locks on itself, and the master locks
 * its dictionary while looking up or creating lists.
 */
using System.Collections.Generic;
using ManagedInterfaces;
using System.Threading;

class TormeraAction : ManagedInterfaces.ITormeraAction
{
    SynchronisedActionsList parentList;
    bool actionStatus;
    public TormeraAction(SynchronisedActionsList parent)
    {
        parentList = parent;
        actionStatus = false;
    }

    public bool isRunning()
    {
        return actionStatus;
    }

    /// <summary>
    /// Only a real change of status makes the parent list recompute the LED state.
    /// </summary>
    public virtual void setActionStatus(bool status)
    {
        if (actionStatus != status)
        {
            actionStatus = status;
            parentList.onActionStatusChanged();
        }
    }
    /// <summary>
    /// Unregistering also recomputes the LED, so a removed action that was still running stops
    /// lighting the tab.
    /// </summary>
    public virtual void unregisterAction()
    {
        parentList.RemoveAction(this);
    }
};

class SynchronisedActionsList
{
    ITabIconStates tabIconStates;
    List<TormeraAction> activeActionsList;
    List<TormeraAction> passiveActionsList;

    public SynchronisedActionsList(ITabIconStates tabIconStates)
    {
        this.tabIconStates = tabIconStates;
        activeActionsList = new List<TormeraAction>();
        passiveActionsList = new List<TormeraAction>();
    }

    /// <summary>
    /// true puts the action in the active group and false in the passive one. A new action starts
    /// as not running, so the LED does not need recomputing here.
    /// </summary>
    public TormeraAction addNewAction(bool activeOrPassive)
    {
        TormeraAction newAction = new TormeraAction(this);

        Monitor.Enter(this);
        if (activeOrPassive)
        {
            activeActionsList.Add(newAction);
        }
        else
        {
            passiveActionsList.Add(newAction);
        }
        Monitor.Exit(this);
        return newAction;
    }

    public void RemoveAction(TormeraAction action)
    {
        Monitor.Enter(this);
        // The action is removed from both groups because the caller does not say which one holds
        // it; List.Remove returns false without error for the group that lacks it.
        activeActionsList.Remove(action);
        passiveActionsList.Remove(action);
        Monitor.Exit(this);
        onActionStatusChanged();
    }

    public void onActionStatusChanged()
    {
        ELedState newLedState = ELedState.LEDSTATE_OFF;

        // Active actions are checked first because they take priority; the passive group is
        // scanned only when no active action runs.
        Monitor.Enter(this);
        foreach (TormeraAction a in activeActionsList)
        {
            if (a.isRunning()) // if an active action is running, always we have to show Active state!
            {
                newLedState = ELedState.LEDSTATE_ON_ACTIVE;
                break;
            }
        }
        if (ELedState.LEDSTATE_OFF == newLedState) // if we don't have any running active action - maybe we have a passive action running...
        {
            foreach (TormeraAction a in passiveActionsList)
            {
                if (a.isRunning()) // if a passive action is running, we show Passive state
                {
                    newLedState = ELedState.LEDSTATE_ON_PASSIVE;
                    break;
                }
            }
        }
        Monitor.Exit(this);

        // The state is computed under the lock, but the icon is updated after the lock is
        // released, and this happens on every recompute even when the state is unchanged.
        tabIconStates.LedState = newLedState;
    }
}

class TormeraActionsMaster : ManagedInterfaces.ITormeraActionsMaster
{
    ITabIconStatesProvider tabIconStatesProvider = null;

    Dictionary<ETabButtonsSelection, SynchronisedActionsList> allActions;

    public TormeraActionsMaster(ITabIconStatesProvider provider)
    {
        tabIconStatesProvider = provider;
        allActions = new Dictionary<ETabButtonsSelection, SynchronisedActionsList>();
    }

    public virtual ITormeraAction registerActiveAction(ETabButtonsSelection actionType, string loggableName)
    {
        
        return getActionsList(actionType).addNewAction(true);
    }
    public virtual ITormeraAction registerPassiveAction(ETabButtonsSelection actionType, string loggableName)
    {
        return getActionsList(actionType).addNewAction(false);
    }

  

    /// <summary>
    /// Lookup and creation happen under one lock on the dictionary, so two threads asking for the
    /// same tab get the same list. The provider is asked for icon states only the first time a tab
    /// is seen.
    /// </summary>
    SynchronisedActionsList getActionsList(ETabButtonsSelection type)
    {
        SynchronisedActionsList result = null;

        Monitor.Enter(allActions);
        if (allActions.ContainsKey(type))
        {
            result = allActions[type];
        }
        else
        {
            result = new SynchronisedActionsList(tabIconStatesProvider.getTabIconStates(type));
            allActions.Add(type, result);
        }
        Monitor.Exit(allActions);
        return result;
    }
}
