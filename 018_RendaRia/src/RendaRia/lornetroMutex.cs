/*
 * Wraps a named system mutex so that processes using the same name suffix share one lock. Lock
 * blocks until the mutex is acquired, and Unlock releases it. The isLocked flag turns repeated
 * Lock or Unlock calls into no-ops, and the finalizer releases a lock that is still held.
 */
using System;
using System.Threading;

namespace RendaRia {

    public class lornetroMutex {

        private Mutex _mutex;
        public bool isLocked = false;
        private const String csLornetroPMGuid = "2BA959EB-801C-47cc-8F60-6D6544D93296";

        public lornetroMutex(String name) {
            // The mutex is not owned on creation, so only Lock acquires it. For example, the name
            // "db" gives the GUID plus "_db", while a null or empty name gives the GUID alone.
            _mutex = new Mutex(false,
               lornetroMutex.csLornetroPMGuid
               + (String.IsNullOrEmpty(name) ? "" : "_" + name));
        }

        public lornetroMutex() : this(null) {}

        ~lornetroMutex() {
            if (isLocked) {
                try {
                    this.Unlock();
                } catch (ApplicationException) {
                }
            }
        }

        public void Lock() {
            if (!isLocked) {
                isLocked = true;
                _mutex.WaitOne();
            }
        }

        public void Unlock() {
            if (isLocked) {
                _mutex.ReleaseMutex();
                isLocked = false;
            }
        }
    }
}
