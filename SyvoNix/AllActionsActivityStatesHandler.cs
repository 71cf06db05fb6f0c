/*
 * Keeps two sets of tabs: those whose LED is on in any way, and those whose LED is active. From
 * them it derives whether Stop All is enabled and whether any action runs. Each LED change arrives
 * through onTabActivityStatusChanged, which updates both sets, notifies IsStopAllEnabled bindings
 * and passes the running flag to the power manager if setPowerManager supplied one.
 */
using System.Collections.Generic;

using ManagedInterfaces;

unsafe class AllActionsActivityStatesHandler : BindableObject, IAudialsActionsDataModel
{
    private bool isStopAllEnabled;
    private bool isAnyActionRunning;

    private HashSet<ETabButtonsSelection> tabsWithAnyActions;
    private HashSet<ETabButtonsSelection> tabsWithRunningActions;

    private unsafe IPowerManager *m_pIPowerManager;

    public unsafe AllActionsActivityStatesHandler()
    {
        isAnyActionRunning = false;
        isStopAllEnabled = false;
        tabsWithAnyActions = new HashSet<ETabButtonsSelection>();
        tabsWithRunningActions = new HashSet<ETabButtonsSelection>();

        m_pIPowerManager = null; 
    }   
  
    #region IAudialsActionsDataModel Members

    public virtual bool IsStopAllEnabled
    {
        get { return isStopAllEnabled; }       
    }

    #endregion

    

    #region IAudialsActionsDataModel Members

    public bool IsAnyActionRunning()
    {
        return isAnyActionRunning;
    }

    #endregion

    public void onTabActivityStatusChanged(ETabButtonsSelection tab, ELedState ledState)
    {
        // The lock on tabsWithAnyActions also guards tabsWithRunningActions. Example: a tab going
        // active lands in both sets. Moving it to another non-off state keeps it only in the
        // first, so Stop All stays enabled while IsAnyActionRunning turns false.
        lock (tabsWithAnyActions)
        {
            if (ELedState.LEDSTATE_OFF == ledState)
                tabsWithAnyActions.Remove(tab);
            else
                tabsWithAnyActions.Add(tab);
            if (ELedState.LEDSTATE_ON_ACTIVE == ledState)
                tabsWithRunningActions.Add(tab);
            else
                tabsWithRunningActions.Remove(tab);

            isStopAllEnabled = tabsWithAnyActions.Count > 0;
            isAnyActionRunning = tabsWithRunningActions.Count > 0;
        }
        Notify("IsStopAllEnabled");
        if (m_pIPowerManager != null)
            m_pIPowerManager->SetActionRunning(isAnyActionRunning);
    }

    public unsafe void setPowerManager(IPowerManager *p)
    {
        m_pIPowerManager = p;
    }
  
}
