/*
 * Keeps a COM task generator source as a connection-point container. It shares the lazy
 * connection-point and sink-list setup used by the license server event provider.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
namespace COMNtwrkHlprLibLib
{
    internal sealed class _IsigmaTaskGeneratorEvents_EventProvider : _IsigmaTaskGeneratorEvents_Event, IDisposable
    {
        private IConnectionPointContainer m_ConnectionPointContainer;

        private ArrayList m_aEventSinkHelpers;

        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the connection point for this fixed interface ID and starts a new, empty sink
        /// list.
        /// </summary>
        private void Init()
        {
            IConnectionPoint result = null;
            Guid iIDSource = new Guid(new byte[]
            {
                104,
                204,
                172,
                158,
                46,
                109,
                203,
                77,
                164,
                89,
                147,
                7,
                8,
                90,
                250,
                138
            });
            this.m_ConnectionPointContainer.FindConnectionPoint(ref iIDSource, out result);
            this.m_ConnectionPoint = (IConnectionPoint)result;
            this.m_aEventSinkHelpers = new ArrayList();
        }

        public _IsigmaTaskGeneratorEvents_EventProvider(object pointContainer_)
        {
            // The cast throws InvalidCastException if the object is not a connection-point
            // container.
            this.m_ConnectionPointContainer = (IConnectionPointContainer)pointContainer_;
        }

        public void Dispose()
        {
            // Only suppresses finalization and releases nothing.
            GC.SuppressFinalize(this);
        }
    }
}
