/*
 * Wraps a named system mutex that records whether this instance holds it, and provides static
 * thread helpers for a blocking pause and a forced full garbage collection. The mutex name is a
 * fixed GUID string plus an optional "_" suffix, so any processes that pass the same name share
 * one mutex.
 */
using System;


namespace RendaRia
{
  public class lornetroMutex
  {
    private const string csLornetroPMGuid = "2BA959EB-801C-47cc-8F60-6D6544D93296";
    private System.Threading.Mutex _mutex = null;
    /// <summary>
    /// Lock sets this before it waits and Unlock clears it, and callers read it to decide whether
    /// an unlock is needed.
    /// </summary>
    public bool isLocked = false;

    public lornetroMutex() : this(null)
    {
    }

    public lornetroMutex(string name)
    {
      // A null or empty name gives the bare GUID name, and "abc" gives the GUID followed by
      // "_abc". Passing false means the creating thread does not own the mutex at first.
      _mutex = new System.Threading.Mutex(false, csLornetroPMGuid + (String.IsNullOrEmpty(name) ? "" : "_" + name));
    }

    /// <summary>
    /// The finalizer runs on the finalizer thread, and ReleaseMutex throws ApplicationException
    /// when the calling thread does not own the mutex, so that exception is swallowed here.
    /// </summary>
    ~lornetroMutex()
    {
      try
      {
        if (isLocked) Unlock();
      }
      catch (System.ApplicationException)
      {
      }
    }

    public void Lock()
    {
      if (!isLocked)
      {
        isLocked = true;
        _mutex.WaitOne();
      }
    }

    public void Unlock()
    {
      if (isLocked)
      {
        _mutex.ReleaseMutex();
        isLocked = false;
      }
    }
  }

  public class nmThreadHlpr
  {
    public nmThreadHlpr()
    {
    }
    
    public static System.Boolean WaitMSec(long iMSec)
    {
      return nmThreadHlpr.WaitMSec((int)iMSec);
    }

    // ПРЕДНАЗНАЧЕНИЕ          : Делает паузу
    // ПАРАМЕТРЫ               : iMSec - Длительность паузы в мсек
    // ВОЗВРАЩАЕМ. ЗНАЧЕНИЕ    : true
    public static System.Boolean WaitMSec(System.Int32 iMSec)
    {
      try
      {
        System.Threading.AutoResetEvent are = new System.Threading.AutoResetEvent(false);
        // The event is never signalled, so the wait always times out and acts as a pause of iMSec
        // milliseconds.
        are.WaitOne(iMSec, false);
      }
      catch (System.Exception)
      {
        return true;
      }
      return true;
    }


    public static System.Boolean IntrlckdCheck(ref System.Boolean bCheckVar, System.Boolean bCheckVal)
    {
      return true;
    }

    public static void GCCollect()
    {
      // Collects, waits for finalizers, then collects again, so objects freed by those finalizers
      // are reclaimed in the same call.
      GC.Collect();
      GC.WaitForPendingFinalizers();
      GC.Collect();
    }

  }
}
