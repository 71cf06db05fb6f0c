/*
 * Creates one TabIconState per ETabButtonsSelection value, all sharing one activity handler, and
 * returns the same instance for a tab on every call.
 */
using System;
using ManagedInterfaces;
using System.Collections.Generic;

class TabIconStatesProvider : ITabIconStatesProvider
{
    Dictionary<ETabButtonsSelection, TabIconState> allTabIconStates;

    public TabIconStatesProvider(AllActionsActivityStatesHandler allActionsActivityStatesHandler)
    {
        allTabIconStates = new Dictionary<ETabButtonsSelection, TabIconState>();

        foreach (ETabButtonsSelection tab in Enum.GetValues(typeof(ETabButtonsSelection)))
        {
            allTabIconStates.Add(tab, new TabIconState(tab, allActionsActivityStatesHandler));
        }
    }
 
    #region ITabIconStatesProvider Members

    public virtual ITabIconStates getTabIconStates(ETabButtonsSelection tabType)
    {
        // A value with no entry, such as an integer cast outside the enum, throws
        // KeyNotFoundException.
        ITabIconStates states = allTabIconStates[tabType];
        return states;
    }

    #endregion
}
