/*
 * Two counters keep the two lock kinds, CoreCalcProtocolChange and GuiCalcProtocolLoad, mutually
 * exclusive, while one kind may be taken several times at once. Lock polls until the other kind's
 * count is zero, then rechecks and increments its own count under _LockObject. Unlock decrements
 * under the same object. Callers must pair every Lock with an Unlock of the same type, or the
 * other kind stays blocked.
 */
namespace nmProjInfo
{
    public class nmProjInfoLocker
    {
        /// <summary>
        /// Hold count per kind: any value above zero makes Lock of the other kind wait.
        /// </summary>
        protected int m_iCoreCalcProtocolChange = 0;
        protected int m_iGuiCalcProtocolLoad = 0;

        protected object _LockObject = new object();

        private System.Collections.Generic.Stack< System.Diagnostics.StackTrace> CoreCalcProtocolChangeStack = new System.Collections.Generic.Stack<System.Diagnostics.StackTrace>();
        private System.Collections.Generic.Stack< System.Diagnostics.StackTrace> GuiCalcProtocolLoadStack = new System.Collections.Generic.Stack< System.Diagnostics.StackTrace>();

        /// <summary>
        /// Uses 50 as the pause between polls.
        /// </summary>
        public int Lock(nmProjInfoLockType enmLockType)
        {
            return Lock(enmLockType, 50);
        }
        /// <summary>
        /// iTimeout is the pause per poll, not an overall limit: the outer loop only ends after an
        /// increment, so the call waits for as long as the other kind stays held.
        /// </summary>
        public int Lock(nmProjInfoLockType enmLockType, int iTimeout)
        {
            int iRet;

            while (true)
            {
                switch (enmLockType)
                {
                    case nmProjInfoLockType.CoreCalcProtocolChange:

                        // The check below is only a pre-wait; it is repeated under the lock before
                        // the increment so both sides cannot end up locked.
                        while (IsLocked(nmProjInfoLockType.GuiCalcProtocolLoad))
                            nmShared.nmThreadHlpr.WaitMSec(iTimeout, true);

                        // Only the recheck and the counter update are guarded; the wait loop above
                        // runs outside the lock so the other side can still unlock.
                        lock (_LockObject)
                        {
                            // continue restarts the outer while(true) after leaving the lock, so
                            // the pre-wait runs again if the other side locked between the wait
                            // and this recheck.
                            if (m_iGuiCalcProtocolLoad > 0)
                                continue;
                            // Returns the new hold count, e.g. two nested Core locks return 1,
                            // then 2.
                            iRet = ++m_iCoreCalcProtocolChange;
                        }
                        break;

                    case nmProjInfoLockType.GuiCalcProtocolLoad:

                        while (IsLocked(nmProjInfoLockType.CoreCalcProtocolChange))
                            nmShared.nmThreadHlpr.WaitMSec(iTimeout, true);

                        lock (_LockObject)
                        {
                            if (m_iCoreCalcProtocolChange > 0)
                                continue;
                            iRet = ++m_iGuiCalcProtocolLoad;
                        }
                        break;

                    default:
                        // An unknown type returns -1 and changes no counter.
                        return -1;
                }
                break;
            }

            return iRet;
        }
        public int Unlock(nmProjInfoLockType enmLockType)
        {
            int iRet;
           
            lock (_LockObject)
            {
                switch (enmLockType)
                {
                    case nmProjInfoLockType.CoreCalcProtocolChange:

                        // An Unlock without a matching Lock keeps the count at zero instead of
                        // going negative and returns 0.
                        if (m_iCoreCalcProtocolChange <= 0)
                        {
                            m_iCoreCalcProtocolChange = 0;
                            return 0;
                        }

                        // Returns the remaining count; at 0 a waiting Lock of the other kind can
                        // go on at its next poll.
                        iRet = --m_iCoreCalcProtocolChange;

                        break;

                    case nmProjInfoLockType.GuiCalcProtocolLoad:

                        if (m_iGuiCalcProtocolLoad <= 0)
                        {
                            m_iGuiCalcProtocolLoad = 0;
                            return 0;
                        }

                        iRet = --m_iGuiCalcProtocolLoad;

                        break;

                    default:
                        return -1;
                }
            }
            return iRet;
        }

        /// <summary>
        /// Reads without taking _LockObject, so the value can change right after it is returned;
        /// Lock rechecks under the lock for that reason.
        /// </summary>
        public int LockCount(nmProjInfoLockType enmLockType)
        {
            switch (enmLockType)
            {
                case nmProjInfoLockType.CoreCalcProtocolChange:
                    return m_iCoreCalcProtocolChange;
                case nmProjInfoLockType.GuiCalcProtocolLoad:
                    return m_iGuiCalcProtocolLoad;
                default:
                    return -1;
            }
        }
        public bool IsLocked(nmProjInfoLockType enmLockType)
        {
            return (LockCount(enmLockType) > 0);
        }
    }
}
