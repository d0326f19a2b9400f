/*
 * Connects .NET handlers to a COM object's connection-point events. The constructor keeps the
 * source object as a connection-point container. The first handler added calls Init, which finds
 * the connection point and creates the sink list. Each added handler gets its own sink helper,
 * advised with its own cookie. Removing a handler unadvises its helper, and removing the last one
 * releases the connection point so a later add starts over. Add and remove lock on the instance
 * because both change the connection point and the sink list together.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
namespace COMNtwrkHlprLibLib
{
    internal sealed class _IsigmaLicServerCoreEvents_EventProvider : _IsigmaLicServerCoreEvents_Event, IDisposable
    {
        /// <summary>
        /// Init asks this container for the connection point of the event interface.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// Holds one sink helper per added handler, for either event. It is null before the first
        /// add and again after the last remove.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Null means Init has not run yet or the last handler was removed, so the next add runs
        /// Init again.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Finds the connection point for the fixed interface ID below and starts an empty sink
        /// list, replacing any earlier list.
        /// </summary>
        private void Init()
        {
            IConnectionPoint result = null;
            Guid iIDSource = new Guid(new byte[]
            {
                55,
                248,
                101,
                82,
                119,
                52,
                124,
                69,
                150,
                73,
                228,
                113,
                81,
                126,
                95,
                48
            });
            this.m_ConnectionPointContainer.FindConnectionPoint(ref iIDSource, out result);
            this.m_ConnectionPoint = (IConnectionPoint)result;
            this.m_aEventSinkHelpers = new ArrayList();
        }

        public event _IsigmaLicServerCoreEvents_LicenseStatusChangedEventHandler LicenseStatusChanged
        {
            add
            {
                lock (this)
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _IsigmaLicServerCoreEvents_SinkHelper sinkHelper = new _IsigmaLicServerCoreEvents_SinkHelper();
                    int iCookie = 0;
                    // Advise registers the sink with the COM source. The cookie it returns is
                    // stored so remove can unadvise exactly this sink.
                    this.m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                    sinkHelper.m_dwCookie = iCookie;
                    sinkHelper.m_LicenseStatusChangedDelegate = value;
                    this.m_aEventSinkHelpers.Add(sinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IsigmaLicServerCoreEvents_SinkHelper sinkHelper = (_IsigmaLicServerCoreEvents_SinkHelper)this.m_aEventSinkHelpers[i];
                            // Both events share one list, so a helper matches only when this
                            // event's delegate field is set and equals the given handler. Each
                            // call removes at most one helper.
                            if (sinkHelper.m_LicenseStatusChangedDelegate != null && sinkHelper.m_LicenseStatusChangedDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // The count was read before RemoveAt, so 1 means the list is now
                                // empty. For example, one LicenseStatusChanged handler plus one
                                // OnLogMessageFromCore handler gives a count of 2, and the
                                // connection point stays held.
                                if (count == 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                // Stops the loop because RemoveAt shifted the later items and made
                                // the stored count stale.
                                break;
                            }
                        }
                    }
                }
            }
        }

        public event _IsigmaLicServerCoreEvents_OnLogMessageFromCoreEventHandler OnLogMessageFromCore
        {
            add
            {
                lock (this)
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _IsigmaLicServerCoreEvents_SinkHelper sinkHelper = new _IsigmaLicServerCoreEvents_SinkHelper();
                    int iCookie = 0;
                    this.m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                    sinkHelper.m_dwCookie = iCookie;
                    sinkHelper.m_OnLogMessageFromCoreDelegate = value;
                    this.m_aEventSinkHelpers.Add(sinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IsigmaLicServerCoreEvents_SinkHelper sinkHelper = (_IsigmaLicServerCoreEvents_SinkHelper)this.m_aEventSinkHelpers[i];
                            // Works like LicenseStatusChanged's remove, but matches on the
                            // log-message delegate field.
                            if (sinkHelper.m_OnLogMessageFromCoreDelegate != null && sinkHelper.m_OnLogMessageFromCoreDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (count == 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }

        public _IsigmaLicServerCoreEvents_EventProvider(object pointContainer_)
        {
            // The cast throws InvalidCastException if the object does not implement
            // IConnectionPointContainer.
            this.m_ConnectionPointContainer = (IConnectionPointContainer)pointContainer_;
        }

        public void Dispose()
        {
            // Does nothing more than suppress finalization. Sinks are unadvised only by removing
            // handlers.
            GC.SuppressFinalize(this);
        }
    }
}
