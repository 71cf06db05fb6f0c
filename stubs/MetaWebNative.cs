// Stand-ins for the native capture side of the captured-media registry: the thread that ticks the
// mapper (CMetaWebMapperThread, here a timer) and the native listener that receives the items the mapper
// forwards or drops (IMetaWebMapperListener, here a log of "forward:<id>" and "drop:<id>").
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

public struct CMetaWebMapperThread
{
    public int handle;

    static readonly List<Action> ticks = new List<Action>();
    static readonly Dictionary<int, Timer> timers = new Dictionary<int, Timer>();

    public static unsafe CMetaWebMapperThread* Create(Action tick)
    {
        CMetaWebMapperThread* p = (CMetaWebMapperThread*)Marshal.AllocHGlobal(sizeof(CMetaWebMapperThread));
        lock (ticks)
        {
            ticks.Add(tick);
            p->handle = ticks.Count - 1;
        }
        return p;
    }

    public static unsafe void Start(CMetaWebMapperThread* thread)
    {
        Action tick = ticks[thread->handle];
        lock (timers)
            timers[thread->handle] = new Timer(state => tick(), null, 500, 500);
    }

    public static unsafe void Stop(CMetaWebMapperThread* thread)
    {
        lock (timers)
        {
            Timer timer;
            if (timers.TryGetValue(thread->handle, out timer))
            {
                timer.Dispose();
                timers.Remove(thread->handle);
            }
        }
    }

    public static unsafe void Destroy(CMetaWebMapperThread* thread)
    {
        Stop(thread);
        Marshal.FreeHGlobal((IntPtr)thread);
    }
}

public struct IMetaWebMapperListener
{
    public int handle;

    static readonly List<List<string>> logs = new List<List<string>>();

    public static unsafe IMetaWebMapperListener* Create()
    {
        IMetaWebMapperListener* p = (IMetaWebMapperListener*)Marshal.AllocHGlobal(sizeof(IMetaWebMapperListener));
        lock (logs)
        {
            logs.Add(new List<string>());
            p->handle = logs.Count - 1;
        }
        return p;
    }

    public List<string> Log
    {
        get { lock (logs) return logs[handle]; }
    }

    public void OnItemForwarded(uint id)
    {
        lock (logs) logs[handle].Add("forward:" + id);
    }

    public void OnItemDropped(uint id)
    {
        lock (logs) logs[handle].Add("drop:" + id);
    }
}
