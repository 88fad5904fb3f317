/*
 * Receives a UDP multicast stream through a single DirectShow source filter and hands that filter
 * to a TSParser. Calls run in order: the constructor stores the network card settings, initGraph
 * creates the graph and its event handles, startGraph configures and runs the source, stopFilter
 * stops it, cleanGraph removes and releases it, and DestroyGraph tears down the rest. m_State is
 * shared across threads and is written under lock(this). DestroyGraph blocks until m_mreEventLoop
 * is set, and nothing in this class sets it.
 */
using System;
using System.Threading;
using System.Collections;
using System.Net;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using DirectShowLib;
using MulticastTV;
using UdpSrcCom;

namespace MctvPlaylistEditor.Scanner
{
    class Scanner
    {
        IBaseFilter m_UdpSource;
        /// <summary>
        /// Obtained by casting m_UdpSource, so it is usable only while m_UdpSource is.
        /// </summary>
        IUdpMulticast m_IUdpMulticast;

        IFilterGraph2 m_FilterGraph;

        /// <summary>
        /// IPAddress.Any means no card is chosen, and startGraph then passes 0 as the card address.
        /// </summary>
        IPAddress m_NicIp = IPAddress.Any;

        /// <summary>
        /// A negative index makes startGraph skip SetNicIndex.
        /// </summary>
        int m_NicIndex;

        public TSParser m_parser = null;

        NetworkInterfaces m_nicInfo = new NetworkInterfaces();

        /// <summary>
        /// The graph's event handle, which m_mre takes ownership of, so closing m_mre also closes
        /// it.
        /// </summary>
        IntPtr m_hEvent;

        public UInt16 m_multicastPort;
        public IPAddress m_multicastIp;

        public IMediaEvent m_mediaEvent = null;

        public ManualResetEvent m_mre = null;
        public ManualResetEvent m_mreEventLoop = null;

        /// <summary>
        /// Volatile, so threads that read the state without taking the lock still see the latest
        /// value.
        /// </summary>
        public volatile GraphState m_State = GraphState.NoGraph;

        public int m_Timeout = 0;

        public Scanner(IPAddress NicIp, int NicIndex, int timeout)
        {
            m_NicIp = NicIp;
            m_NicIndex = NicIndex;

            m_Timeout = timeout;
        }

        ~Scanner()
        {
        }

        /// <summary>
        /// Create a new filter graph and media event.
        /// </summary>
        public void initGraph()
        {
            int hr = 0;

            // Each part is created only when null, so repeated calls reuse the existing objects.
            if (m_FilterGraph == null)
            {
                m_FilterGraph = (IFilterGraph2)new FilterGraph();
            }

            if (m_mediaEvent == null)
            {
                // The graph object itself implements IMediaEvent, so this cast creates no new
                // object.
                m_mediaEvent = (IMediaEvent)m_FilterGraph;
                hr = m_mediaEvent.GetEventHandle(out m_hEvent);
                DsError.ThrowExceptionForHR(hr);

                m_mre = new ManualResetEvent(false);
                // The wait handle is replaced by the graph's event handle (owned, true), so waits
                // on m_mre wake on graph events.
                m_mre.SafeWaitHandle = new SafeWaitHandle(m_hEvent, true);
            }

            if (m_mreEventLoop == null)
            {
                m_mreEventLoop = new ManualResetEvent(false);
            }
        }

        /// <summary>
        /// Build the filter graph and run it.
        /// </summary>
        public void startGraph(IPAddress ip, UInt16 port)
        {
            int hr = 0;
            // If Run returns 2049 or an exception occurs, the state stays Preparing, and callers
            // can check for that.
            m_State = GraphState.Preparing;

            m_multicastIp = ip;
            m_multicastPort = port;

            try
            {
                lock (this)
                {

                    if (m_UdpSource == null)
                    {
                        m_UdpSource = (IBaseFilter)new UdpSourceFilter();
                    }

                    if (m_IUdpMulticast == null)
                    {
                        m_IUdpMulticast = (IUdpMulticast)m_UdpSource;
                    }

                    // A new parser is made on every start and replaces any previous one.
                    m_parser = new TSParser(m_IUdpMulticast);

                    hr = m_IUdpMulticast.SetMulticastIp(BitConverter.ToUInt32(ip.GetAddressBytes(), 0));
                    DsError.ThrowExceptionForHR(hr);
                    hr = m_IUdpMulticast.SetPort(port);
                    DsError.ThrowExceptionForHR(hr);

                    if (m_NicIp != IPAddress.Any)
                    {
                        hr = m_IUdpMulticast.SetNicIp(BitConverter.ToUInt32(m_NicIp.GetAddressBytes(), 0));
                    }
                    else
                    {
                        hr = m_IUdpMulticast.SetNicIp(0);
                    }

                    DsError.ThrowExceptionForHR(hr);

                    hr = m_IUdpMulticast.SetMode(2);
                    DsError.ThrowExceptionForHR(hr);

                    // Binding to an index is optional and happens in addition to the address set
                    // above.
                    if (m_NicIndex >= 0)
                    {
                        hr = m_IUdpMulticast.SetNicIndex((uint)m_NicIndex);
                        DsError.ThrowExceptionForHR(hr);
                    }

                    hr = m_FilterGraph.AddFilter(m_UdpSource, "Udp Source and TS Parser Filter (MulticastTV)");
                    DsError.ThrowExceptionForHR(hr);

                    // The source filter is run directly at time 0 rather than through the graph's
                    // control interface.
                    hr = m_UdpSource.Run(0);
                    // This result returns without throwing and without marking the graph Running;
                    // the filter stays added to the graph.
                    if (hr == 2049)
                    {
                        return;
                    }
                    DsError.ThrowExceptionForHR(hr);

                    m_State = GraphState.Running;
                }

            }
            catch
            {
                // A failure removes and releases the source so the next startGraph creates a fresh
                // one; the exception itself is discarded.
                cleanGraph();
            }
        }

        public void stopFilter()
        {
            lock (this)
            {
                // Stops only from Running, so a second call, or a call before start, does nothing.
                if (m_UdpSource != null && m_State == GraphState.Running)
                {
                    m_UdpSource.Stop();

                    m_State = GraphState.Stopped;
                }
            }
        }

        /// <summary>
        /// Remove and release the UDP source filter.
        /// </summary>
        public void cleanGraph()
        {
            lock (this)
            {
                if (m_parser != null)
                {
                    m_parser.ProgrameList.Clear();

                    m_parser = null;
                }

                if (m_UdpSource != null)
                {
                    // The filter is removed from the graph before its COM reference is released
                    // below.
                    m_FilterGraph.RemoveFilter(m_UdpSource);
                }

                // m_IUdpMulticast is m_UdpSource cast to another interface, so only m_UdpSource
                // is released.
                m_IUdpMulticast = null;

                if (m_UdpSource != null)
                {
                    Marshal.ReleaseComObject(m_UdpSource);
                    m_UdpSource = null;
                }
            }
        }

        /// <summary>
        /// Tear down everything
        /// </summary>
        public void DestroyGraph()
        {
            lock (this)
            {
                // Exiting is set before m_mre is signalled, so a thread woken by m_mre can see
                // that it is meant to stop.
                m_State = GraphState.Exiting;

                if (m_mre != null)
                {
                    // Signalling is skipped for a closed handle, and errors from Set are ignored.
                    if (!m_mre.SafeWaitHandle.IsInvalid)
                    {
                        try
                        {
                            m_mre.Set();
                        }
                        catch
                        {
                        }
                    }
                }
            }

            if (m_mediaEvent != null)
            {
                // Waits outside the lock, with no timeout, until m_mreEventLoop is set.
                m_mreEventLoop.WaitOne();

                m_mediaEvent = null;
                m_hEvent = IntPtr.Zero;

                try
                {
                    // Closing m_mre also closes the graph's event handle it owns.
                    m_mre.Close();
                    m_mre = null;
                }
                catch
                {
                    m_mre = null;
                }
            }

            if (m_FilterGraph != null)
            {
                // The graph is released only after its event handle is closed.
                Marshal.ReleaseComObject(m_FilterGraph);
                m_FilterGraph = null;
                m_mediaEvent = null;
            }

            lock (this)
            {
                m_State = GraphState.NoGraph;
            }
        }

        /// <summary>
        /// Release all active DirectShow filters.
        /// </summary>
        /// <param name="graphBuilder">The IGraphBuilder instance to remove all the filters from</param>
        private static void removeAllFilters(IGraphBuilder graphBuilder)
        {
            int hr = 0;
            IEnumFilters enumFilters;
            // Filters are collected first and removed afterwards, so the enumerator is never used
            // while the graph changes.
            ArrayList filterList = new ArrayList();

            if (graphBuilder == null)
                return;

            hr = graphBuilder.EnumFilters(out enumFilters);
            DsError.ThrowExceptionForHR(hr);
            try
            {
                IBaseFilter[] filters = new IBaseFilter[1];
                IntPtr fetched = IntPtr.Zero;

                // Next returns 0 while it fetches a filter, one per call here.
                while (enumFilters.Next(filters.Length, filters, fetched) == 0)
                {
                    filterList.Add(filters[0]);
                }
            }
            finally
            {
                Marshal.ReleaseComObject(enumFilters);
            }

            foreach (IBaseFilter filter in filterList)
            {
                // The result of RemoveFilter is not checked, and each filter is released after
                // removal.
                hr = graphBuilder.RemoveFilter(filter);
                Marshal.ReleaseComObject(filter);
            }
        }
    }
}
