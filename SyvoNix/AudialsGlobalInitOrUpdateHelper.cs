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
        IComponentThreadSafeOperations tso = null;
        foreach (IComponentThreadSafeOperations it in tsoList)
        {
            tso = it;
            tso.InitOrUpdateComponentDataOnMyThread();
        }

        return;
    }      
}
