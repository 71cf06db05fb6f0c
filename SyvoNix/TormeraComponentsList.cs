/*
 * Keeps an ordered set of components and passes calls on to them. Interface collection, gathering
 * of thread-safe operation objects and notifications each go to every registered component in the
 * order the components were added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ManagedInterfaces;

class TormeraComponentsList:IDisposable
{
    List<ITormeraComponent> componentsList;
    Dictionary<int, ICommandLineExecutor> commandLineExecutors;
    public TormeraComponentsList()
    {
        componentsList=new List<ITormeraComponent>();
        commandLineExecutors = new Dictionary<int, ICommandLineExecutor>();
    }
    /// <summary>
    /// Rejects null and components already present (by List.Contains equality) by returning false;
    /// returns true only when the component was appended.
    /// </summary>
    public bool AddComponent(ITormeraComponent component)
    {
        bool bResult = false;
        if((null==component) || componentsList.Contains(component))
        {
            bResult = false;
        }
        else
        {
            componentsList.Add(component);
            bResult = true;
        }
        return bResult;
    }

    public void CollectInterfaces(InterfacesCollector collector)
    {
        foreach(ITormeraComponent component in componentsList)
        {
            // Each component adds its own interfaces to the shared collector, so later components
            // see what earlier ones added.
            component.getInterfaces(collector);
        }
    }

    /// <summary>
    /// Components that return null are skipped, so the result may be shorter than the component
    /// list, or empty.
    /// </summary>
    public List<IComponentThreadSafeOperations> getComponentThreadSafeOperations()
    {
        List<IComponentThreadSafeOperations> allComponentsThreadSafeOperations = new List<IComponentThreadSafeOperations>();
        foreach (ITormeraComponent component in componentsList)
        {
            IComponentThreadSafeOperations componentThreadSafeOperations = component.getComponentThreadSafeOperations();
            if (null != componentThreadSafeOperations)
            {
                allComponentsThreadSafeOperations.Add(componentThreadSafeOperations);
            }
        }
        return allComponentsThreadSafeOperations;
    }
    public void NotifyComponents(EAudialsNotifications notification)
    {
        foreach (ITormeraComponent component in componentsList)
        {
            component.Notify(notification);
        }
    }

    protected virtual void Dispose(bool bFromUserCode)
    {
    }
    #region IDisposable Members
    /// <summary>
    /// Dispose pattern: any cleanup belongs in the virtual overload, and finalization is suppressed
    /// once it has run.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    #endregion
}
