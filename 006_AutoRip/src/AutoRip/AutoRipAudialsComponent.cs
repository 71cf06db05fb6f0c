using boost;
using System.Collections.Concurrent;

namespace AutoRip
{
    unsafe public class AutoRipAudialsComponent : ManagedInterfaces.IAudialsComponent, ManagedInterfaces.ICommandLineExecutor, ManagedInterfaces.IAudialsAccountChangesListener
    {
        static AutoRipAudialsComponent theComponent = null;

        RecTimersDataModel recTimersDataModel;

        unsafe CRecordingTimerManager* m_pRecordingTimerManager;
        unsafe CRecTimerListener* m_pRecTimerListener;
        unsafe ICOMediator* m_pCriticalOperations;

        RadioBussinessLogic bussinessLogic;
        RadioDataModel dataModel;
        ManagedInterfaces.IAudialsInterfaces audialsInterfacesProvider;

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
            ManagedInterfaces.IComponentThreadSafeOperations ret = null;

            return ret;
        }

        public IRecTimersDataModel GetRecTimersDataModel() {
            return this.recTimersDataModel;
        }

        public IRadioBussinessLogic GetBussinessLogic() {
            return this.bussinessLogic;
        }

        unsafe private AutoRipAudialsComponent() {
            this.recTimersDataModel = null;
            this.bussinessLogic = null;

            this.m_pRecordingTimerManager = null;
            this.m_pRecTimerListener = null;
            this.m_pCriticalOperations = null;
        }

    }
}
