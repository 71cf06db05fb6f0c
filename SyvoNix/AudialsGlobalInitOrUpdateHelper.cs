/*
 * Runs InitOrUpdateComponentDataOnMyThread on every component of the given list, in list order, on
 * whatever thread calls DoWorkOnThread. Sender and event arguments are ignored, so the method can
 * be called directly with null.
 */
using System.Collections.Generic;

using System.ComponentModel;
using ManagedInterfaces;

class AudialsGlobalInitOrUpdateHelper
{    
    private List<IComponentThreadSafeOperations> tsoList;
    
    public AudialsGlobalInitOrUpdateHelper(List<IComponentThreadSafeOperations> tsoList)
	{
        this.tsoList = tsoList;
	}


    public void DoWorkOnThread(object sender, DoWorkEventArgs e)
    {
        foreach (IComponentThreadSafeOperations tso in tsoList)
        {
            tso.InitOrUpdateComponentDataOnMyThread();
        }
    }      
}
