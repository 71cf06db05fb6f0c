// Stand-ins for the program's components that are not in this repository: options, music
// organizer (MOP), post-processing queue, encoding profiles, global player and plug-ins manager.
// Each is a plain component that the kernel registers; none offers interfaces of its own here.
using ManagedInterfaces;

public abstract class StandInComponent : ITormeraComponent
{
    public EAudialsNotifications? LastNotification;

    public virtual void getInterfaces(InterfacesCollector collector)
    {
    }

    public virtual IComponentThreadSafeOperations getComponentThreadSafeOperations()
    {
        return null;
    }

    public void Notify(EAudialsNotifications notification)
    {
        LastNotification = notification;
    }
}

namespace Options
{
    public class OptionsAudialsComponent : StandInComponent
    {
        static OptionsAudialsComponent theComponent;

        public static OptionsAudialsComponent Instance()
        {
            return theComponent ?? (theComponent = new OptionsAudialsComponent());
        }
    }
}

namespace EncodingProfiles
{
    public class EncodingProfilesComponent : StandInComponent
    {
        static EncodingProfilesComponent theComponent;

        public static EncodingProfilesComponent Instance()
        {
            return theComponent ?? (theComponent = new EncodingProfilesComponent());
        }
    }
}

namespace MOPComponent
{
    public class MOPAudialsComponent : StandInComponent
    {
    }
}

namespace PostProcessing
{
    public class PostProcessingComponent : StandInComponent, IPostProcessing
    {
        public IPPQCountersStatus getCountersDataModel()
        {
            return null;
        }
    }
}

namespace GlobalPlayer
{
    public class GlobalPlayerComponent : StandInComponent
    {
    }
}

namespace PluginsManager
{
    public class PluginsManagerComponent : StandInComponent
    {
    }
}

namespace Utils
{
    // The host's background task base class.
    public abstract class Task
    {
    }
}
