/*
 * Calls each delegate in a multicast chain in turn: a delegate whose target is a WinForms control
 * with a created handle runs through Control.Invoke on that control's thread, and any other
 * delegate runs directly on the calling thread. The second overload also returns a copy of the
 * argument array, so by-ref results can be read back.
 */
using System;
using System.Windows.Forms;

namespace nmShared
{
    public class MTDelegate
    {
        public static object Invoke(Delegate d, params object[] parms)
        {
            // Each entry is dispatched on its own, so one chain can mix UI-bound handlers and
            // plain handlers.
            Delegate[] delegates = d.GetInvocationList();
            object returnValue = null;
            foreach (Delegate del in delegates)
            {
                // Static methods have a null Target, so they always take the direct DynamicInvoke
                // path.
                if(del.Target is Control)
                {
                    Control ctrl = (Control)del.Target;
                    // Before the handle exists, Control.Invoke has no thread to marshal to, so the
                    // call runs on the caller's thread instead.
                    if (ctrl.IsHandleCreated)
                    {
                        returnValue = ctrl.Invoke(del, parms);
                    }
                    else
                    {                        
                        returnValue = del.DynamicInvoke(parms);
                    }
                }
                else
                {
                    returnValue = del.DynamicInvoke(parms);
                }
            }

            // Only the last delegate's return value is returned, because each call overwrites the
            // earlier ones.
            return returnValue;
        }

        /// <summary>
        /// доп функциональность - возвращает то, что передали в param - т.е. модифицированные retByRefDelArgs
        /// </summary>
        /// <param name="d">делегат</param>
        /// <param name="arrOutValue">обратно возвращенные значения - параметры делегата по ссылке</param>
        /// <param name="arrInValue">входные параметры делегата</param>
        public static object Invoke(Delegate d, out object[] arrOutValue, params object[] arrInValue)
        {
            Delegate[] delegates = d.GetInvocationList();
            object returnValue = null;
            foreach (Delegate del in delegates)
            {
                if (del.Target is Control && ((Control)del.Target).IsHandleCreated)
                {
                    returnValue = ((Control)del.Target).Invoke(del, arrInValue);
                }
                else
                {
                    returnValue = del.DynamicInvoke(arrInValue);
                }
            }

            // DynamicInvoke writes by-ref results back into arrInValue. Clone is shallow, so the
            // copy holds the same element objects.
            arrOutValue = (object[])arrInValue.Clone();

            return returnValue;
        }
    }
}
