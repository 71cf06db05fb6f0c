/*
 * Runs one scenario with two tabs to show that each tab icon's LED and the Stop-all flag follow
 * the actions registered on that tab. A running passive action lights its tab passive and enables
 * Stop all. A running active action lights its tab active and keeps the machine awake through the
 * power manager. Unregistering or stopping the actions brings the LED and the flags back down.
 */
using ManagedInterfaces;
using Xunit;

namespace Tormera.Tests.Kernel
{
    public unsafe class ActivityLedTest
    {
        [Fact]
        public void LedsAndStopAllFollowTheActionsOfTwoTabs()
        {
            var handler = new AllActionsActivityStatesHandler();
            CPowerManagement* power = CPowerManagement.Create();
            // The power manager is handed to the handler before any action runs, so the keepAwake
            // flag read later through the same pointer reflects what the handler did.
            handler.setPowerManager((IPowerManager*)power);
            var provider = new TabIconStatesProvider(handler);
            var master = new TormeraActionsMaster(provider);
            ITabIconStates actionsTab = provider.getTabIconStates(ETabButtonsSelection.TAB_MO_ACTIONS);
            ITabIconStates searchTab = provider.getTabIconStates(ETabButtonsSelection.TAB_MO_SEARCH);

            // Registering an action does not start it: right after the three registrations the LED
            // is off and Stop all is disabled.
            ITormeraAction active = master.registerActiveAction(ETabButtonsSelection.TAB_MO_ACTIONS, "rip");
            ITormeraAction passive = master.registerPassiveAction(ETabButtonsSelection.TAB_MO_ACTIONS, "watch");
            ITormeraAction search = master.registerPassiveAction(ETabButtonsSelection.TAB_MO_SEARCH, "search");
            Assert.Equal(ELedState.LEDSTATE_OFF, actionsTab.LedState);
            Assert.False(handler.IsStopAllEnabled);

            passive.setActionStatus(true);
            Assert.Equal(ELedState.LEDSTATE_ON_PASSIVE, actionsTab.LedState);
            Assert.True(handler.IsStopAllEnabled);
            // A running passive action enables Stop all but does not count for IsAnyActionRunning,
            // which only active actions turn on.
            Assert.False(handler.IsAnyActionRunning());

            active.setActionStatus(true);
            search.setActionStatus(true);
            // Each tab is judged on its own actions: the Actions tab has a passive and an active
            // action running and shows active, while the Search tab has only a passive one and
            // shows passive.
            Assert.Equal(ELedState.LEDSTATE_ON_ACTIVE, actionsTab.LedState);
            Assert.Equal(ELedState.LEDSTATE_ON_PASSIVE, searchTab.LedState);
            Assert.True(handler.IsAnyActionRunning());
            Assert.True(power->powerManager.keepAwake);

            // Unregistering the running active action, without first setting its status to false,
            // is enough to drop the tab to passive and release keepAwake.
            active.unregisterAction();
            Assert.Equal(ELedState.LEDSTATE_ON_PASSIVE, actionsTab.LedState);
            Assert.False(handler.IsAnyActionRunning());
            Assert.False(power->powerManager.keepAwake);

            passive.setActionStatus(false);
            search.setActionStatus(false);
            Assert.Equal(ELedState.LEDSTATE_OFF, actionsTab.LedState);
            // Stop all goes off only after the passive actions on both tabs have stopped.
            Assert.False(handler.IsStopAllEnabled);
        }
    }
}
