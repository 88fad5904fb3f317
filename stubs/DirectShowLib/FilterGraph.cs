// Stand-in for DirectShow's filter graph manager, capture graph builder and video mixing
// renderer, which don't exist here. The graph keeps its filters and queues their events; the
// renderer draws nothing and the video window only keeps what it is given.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace DirectShowLib
{
    class FilterGraphStandIn : IFilterGraph2, IMediaControl, IMediaEventEx, IMediaEventSink, IVideoWindow
    {
        const int E_ABORT = unchecked((int)0x80004004);

        readonly List<IBaseFilter> filters = new List<IBaseFilter>();
        readonly Queue<(EventCode, IntPtr, IntPtr)> events = new Queue<(EventCode, IntPtr, IntPtr)>();
        readonly ManualResetEvent eventsWaiting = new ManualResetEvent(false);
        IntPtr notifyWindow;
        int notifyMessage;
        IntPtr notifyData;
        IntPtr owner, messageDrain;
        WindowStyle windowStyle;
        OABool visible;
        int left, top, width, height;

        public int AddFilter(IBaseFilter pFilter, string pName)
        {
            lock (filters)
                filters.Add(pFilter);
            return pFilter.JoinFilterGraph(this, pName);
        }

        public int RemoveFilter(IBaseFilter pFilter)
        {
            lock (filters)
                filters.Remove(pFilter);
            return pFilter.JoinFilterGraph(null, null);
        }

        public int EnumFilters(out IEnumFilters ppEnum)
        {
            ppEnum = new FilterEnumerator(Filters());
            return 0;
        }

        public int Run()
        {
            // Runs each filter with start time 0 and returns at the first failure; DirectShow's
            // graph manager pauses a stopped graph first and gives the filters a start time from
            // its reference clock.
            foreach (IBaseFilter filter in Filters())
            {
                int hr = filter.Run(0);
                if (hr < 0)
                    return hr;
            }
            return 0;
        }

        public int Stop()
        {
            foreach (IBaseFilter filter in Filters())
                filter.Stop();
            return 0;
        }

        IBaseFilter[] Filters()
        {
            lock (filters)
                return filters.ToArray();
        }

        /// <summary>
        /// The caller owns the handle from now on and closes it, so this side never does.
        /// </summary>
        public int GetEventHandle(out IntPtr hEvent)
        {
            GC.SuppressFinalize(eventsWaiting.SafeWaitHandle);
            hEvent = eventsWaiting.SafeWaitHandle.DangerousGetHandle();
            return 0;
        }

        public int Notify(EventCode evCode, IntPtr EventParam1, IntPtr EventParam2)
        {
            // Queues every event as it comes; DirectShow's graph manager handles some codes itself
            // by default, such as collecting EC_COMPLETE from each renderer.
            lock (events)
            {
                events.Enqueue((evCode, EventParam1, EventParam2));
                eventsWaiting.Set();
                Monitor.PulseAll(events);
            }
            if (notifyWindow != IntPtr.Zero)
            {
                // Mono's own PostMessage delivers to the window's WndProc on its UI thread.
                Assembly forms = typeof(Control).Assembly;
                Type msg = forms.GetType("System.Windows.Forms.Msg");
                MethodInfo post = forms.GetType("System.Windows.Forms.XplatUI").GetMethod("PostMessage", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic,
                    null, new Type[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null);
                post.Invoke(null, new object[] { notifyWindow, Enum.ToObject(msg, notifyMessage), IntPtr.Zero, notifyData });
            }
            return 0;
        }

        public int GetEvent(out EventCode lEventCode, out IntPtr lParam1, out IntPtr lParam2, int msTimeout)
        {
            lock (events)
            {
                if (events.Count == 0)
                    Monitor.Wait(events, msTimeout);
                if (events.Count == 0)
                {
                    eventsWaiting.Reset();
                    lEventCode = 0;
                    lParam1 = lParam2 = IntPtr.Zero;
                    return E_ABORT;
                }
                (lEventCode, lParam1, lParam2) = events.Dequeue();
                if (events.Count == 0)
                    eventsWaiting.Reset();
                return 0;
            }
        }

        public int FreeEventParams(EventCode lEvCode, IntPtr lParam1, IntPtr lParam2)
        {
            // Frees nothing in this stub, while DirectShow frees what some event codes carry in
            // their parameters.
            return 0;
        }

        public int SetNotifyWindow(IntPtr hwnd, int lMsg, IntPtr lInstanceData)
        {
            notifyWindow = hwnd;
            notifyMessage = lMsg;
            notifyData = lInstanceData;
            return 0;
        }

        public int put_WindowStyle(WindowStyle WindowStyle)
        {
            windowStyle = WindowStyle;
            return 0;
        }

        public int put_Visible(OABool Visible)
        {
            visible = Visible;
            return 0;
        }

        public int put_Owner(IntPtr Owner)
        {
            owner = Owner;
            return 0;
        }

        public int put_MessageDrain(IntPtr Drain)
        {
            messageDrain = Drain;
            return 0;
        }

        public int SetWindowPosition(int Left, int Top, int Width, int Height)
        {
            left = Left;
            top = Top;
            width = Width;
            height = Height;
            return 0;
        }
    }

    class FilterEnumerator : IEnumFilters
    {
        readonly IBaseFilter[] filters;
        int next;

        public FilterEnumerator(IBaseFilter[] filters)
        {
            this.filters = filters;
        }

        public int Next(int cFilters, IBaseFilter[] ppFilter, IntPtr pcFetched)
        {
            int fetched = 0;
            while (fetched < cFilters && next < filters.Length)
                ppFilter[fetched++] = filters[next++];
            if (pcFetched != IntPtr.Zero)
                System.Runtime.InteropServices.Marshal.WriteInt32(pcFetched, fetched);
            return fetched == cFilters ? 0 : 1;
        }
    }

    class CaptureGraphBuilderStandIn : ICaptureGraphBuilder2
    {
        const int E_FAIL = unchecked((int)0x80004005);
        IGraphBuilder graph;

        public int SetFiltergraph(IGraphBuilder pfg)
        {
            graph = pfg;
            return 0;
        }

        /// <summary>
        /// Succeeds when the source's demultiplexer has a PID for that media type.
        /// </summary>
        public int RenderStream(DsGuid PinCategory, DsGuid MediaType, object pSource, IBaseFilter pfCompressor, IBaseFilter pfRenderer)
        {
            UdpSrcCom.UdpSource source = pSource as UdpSrcCom.UdpSource;
            if (graph == null || source == null)
                return E_FAIL;
            // Adds no filters and connects no pins, unlike DirectShow's capture graph builder,
            // which builds the chain to a renderer; PinCategory, pfCompressor and pfRenderer are
            // ignored.
            int pid = MediaType.guid == DirectShowLib.MediaType.Video ? source.VideoPid : source.AudioPid;
            return pid != 0 ? 0 : E_FAIL;
        }
    }

    class VideoMixingRendererStandIn : IBaseFilter
    {
        public int Stop()
        {
            return 0;
        }

        public int Run(long tStart)
        {
            return 0;
        }

        public int JoinFilterGraph(IFilterGraph pGraph, string pName)
        {
            return 0;
        }
    }
}
