/*
 * Acts as the single instance through which the host obtains the recording-timer data model and
 * the radio business logic, both built over native singleton managers. The host creates it with
 * Instance() and then calls InitComponent. Before InitComponent runs, GetRecTimersDataModel and
 * GetBussinessLogic return null. Once it is registered as an account listener, each account change
 * synchronizes the favorite stations. An abort notification stops all native ripper threads.
 */
using boost;
using System.Collections.Concurrent;

namespace AutoRip
{
    unsafe public class AutoRipAudialsComponent : ManagedInterfaces.ITormeraComponent, ManagedInterfaces.ICommandLineExecutor, ManagedInterfaces.ITormeraAccountChangesListener
    {
        /// <summary>
        /// Created lazily by Instance() and shared by every caller afterwards.
        /// </summary>
        static AutoRipAudialsComponent theComponent = null;

        RecTimersDataModel recTimersDataModel;

        unsafe CRecordingTimerManager* m_pRecordingTimerManager;
        unsafe CRecTimerListener* m_pRecTimerListener;
        unsafe ICOMediator* m_pCriticalOperations;

        RadioBussinessLogic bussinessLogic;
        RadioDataModel dataModel;
        ManagedInterfaces.ITormeraInterfaces audialsInterfacesProvider;

        /// <summary>
        /// The first call creates the component through the private constructor, and later calls
        /// return that same object.
        /// </summary>
        public static AutoRipAudialsComponent Instance()
        {
            if (null == theComponent)
            {
                theComponent = new AutoRipAudialsComponent();
            }
            return theComponent;
        }

        public virtual void getInterfaces(ManagedInterfaces.InterfacesCollector collector)
        { }

        public virtual ManagedInterfaces.IComponentThreadSafeOperations getComponentThreadSafeOperations()
        {
            return null;
        }

        public virtual void Notify(ManagedInterfaces.EAudialsNotifications notification)
        {
            if (notification == ManagedInterfaces.EAudialsNotifications.ABORT_RUNNING_ACTION)
            {
                // Every other notification value is ignored.
                CRipperThreadManager.GetInstance()->StopAll();
            }
        }

        // creates the component's models over the native managers; the kernel calls it once its interfaces are collected
        public void InitComponent(ManagedInterfaces.ITormeraInterfaces interfaces)
        {
            this.audialsInterfacesProvider = interfaces;
            this.m_pRecordingTimerManager = CRecordingTimerManager.GetInstance();
            this.recTimersDataModel = new RecTimersDataModel(interfaces, m_pRecordingTimerManager, CRipperThreadManager.GetInstance());
            this.dataModel = new RadioDataModel();
            // License-dependent settings are refreshed before the data model is handed to the
            // business logic below.
            this.dataModel.UpdateLicenseDependentSettings();
            this.bussinessLogic = new RadioBussinessLogic(dataModel, new BelsaTra.DataBase.FavoriteStationsRepository(new BelsaTra.DataBase.FavoriteStationsDb()), interfaces.getTormeraLogin());
            // Without a login interface, no listener is registered and favorites are not
            // synchronized when the component starts.
            if (null != interfaces.getTormeraLogin())
            {
                interfaces.getTormeraLogin().RegisterAccountChangesListener(this);
                // the account of the last run was logged in before the component registered
                if (interfaces.getTormeraLogin().getDataModel().LoginState != ManagedInterfaces.EnumLoginState.LOGIN_OFFLINE)
                {
                    OnAccountChanged(interfaces.getTormeraLogin().getCurrentAccount());
                }
            }
        }

        /// <summary>
        /// Also called directly from InitComponent, so it can run before any account change has
        /// been reported.
        /// </summary>
        public virtual void OnAccountChanged(ManagedInterfaces.ITormeraLoginAccount account)
        {
            try
            {
                // A WebException is logged as a warning and swallowed, so a network failure does
                // not stop initialization or the listener callback. Other exceptions propagate to
                // the caller.
                this.bussinessLogic.SynchronizeFavorites();
            }
            catch (System.Net.WebException ex)
            {
                BelsaTra.Utils.Logger.Instance().WriteLog(BelsaTra.Utils.LogLevels.WARNING, "Favourites not synchronised: " + ex.Message);
            }
        }

        /// <summary>
        /// Null until InitComponent has run.
        /// </summary>
        public IRecTimersDataModel GetRecTimersDataModel() {
            return this.recTimersDataModel;
        }

        public IRadioBussinessLogic GetBussinessLogic() {
            return this.bussinessLogic;
        }

        /// <summary>
        /// Private so that components are only created through Instance(); InitComponent fills in
        /// the models and the timer manager later.
        /// </summary>
        unsafe private AutoRipAudialsComponent() {
            this.recTimersDataModel = null;
            this.bussinessLogic = null;

            this.m_pRecordingTimerManager = null;
            this.m_pRecTimerListener = null;
            this.m_pCriticalOperations = null;
        }

    }
}
