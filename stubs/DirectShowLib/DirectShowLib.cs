// Stand-in for DirectShowLib, the .NET wrapper of DirectShow, which is not served and has no
// DirectShow to wrap here: only the types and members that the project calls. The COM classes
// are made by the managed stand-ins of FilterGraph.cs (see stubs/ComStandIns.cs).
using System;
using System.Runtime.InteropServices;

namespace DirectShowLib
{
    /// <summary>
    /// This stub's EventCode names no codes, unlike DirectShowLib's, which names DirectShow's event
    /// codes such as Complete.
    /// </summary>
    public enum EventCode
    {
    }

    [Flags]
    public enum WindowStyle
    {
        ClipChildren = 0x02000000,
        ClipSiblings = 0x04000000,
        Child = 0x40000000
    }

    public enum OABool
    {
        False = 0,
        True = -1
    }

    public static class MediaType
    {
        public static readonly Guid Video = new Guid("73646976-0000-0010-8000-00aa00389b71");
        public static readonly Guid Audio = new Guid("73647561-0000-0010-8000-00aa00389b71");
    }

    [StructLayout(LayoutKind.Explicit)]
    public class DsGuid
    {
        [FieldOffset(0)]
        internal Guid guid;

        public static implicit operator DsGuid(Guid g)
        {
            DsGuid dsGuid = new DsGuid();
            dsGuid.guid = g;
            return dsGuid;
        }
    }

    public static class DsError
    {
        public static void ThrowExceptionForHR(int hr)
        {
            // Any negative HRESULT throws a COMException with one fixed message here;
            // DirectShowLib takes the message from DirectShow's error text for that code.
            if (hr < 0)
                throw new COMException("DirectShow call failed", hr);
        }
    }

    [ComImport, Guid("e436ebb3-524f-11ce-9f53-0020af0ba770")]
    public class FilterGraph
    {
    }

    [ComImport, Guid("bf87b6e1-8c27-11d0-b3f0-00aa003761c5")]
    public class CaptureGraphBuilder2
    {
    }

    [ComImport, Guid("51b4abf3-748f-4e3b-a276-c828330e926a")]
    public class VideoMixingRenderer9
    {
    }

    [ComImport, Guid("56a86895-0ad4-11ce-b03a-0020af0ba770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IBaseFilter
    {
        [PreserveSig]
        int Stop();
        [PreserveSig]
        int Run(long tStart);
        [PreserveSig]
        int JoinFilterGraph(IFilterGraph pGraph, [MarshalAs(UnmanagedType.LPWStr)] string pName);
    }

    [ComImport, Guid("56a86893-0ad4-11ce-b03a-0020af0ba770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEnumFilters
    {
        [PreserveSig]
        int Next(int cFilters, [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] IBaseFilter[] ppFilter, IntPtr pcFetched);
    }

    [ComImport, Guid("56a8689f-0ad4-11ce-b03a-0020af0ba770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IFilterGraph
    {
        [PreserveSig]
        int AddFilter(IBaseFilter pFilter, [MarshalAs(UnmanagedType.LPWStr)] string pName);
        [PreserveSig]
        int RemoveFilter(IBaseFilter pFilter);
        [PreserveSig]
        int EnumFilters(out IEnumFilters ppEnum);
    }

    [ComImport, Guid("56a868a9-0ad4-11ce-b03a-0020af0ba770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IGraphBuilder : IFilterGraph
    {
    }

    [ComImport, Guid("36b73882-c2c8-11cf-8b46-00805f6cef60"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IFilterGraph2 : IGraphBuilder
    {
    }

    [ComImport, Guid("56a868b1-0ad4-11ce-b03a-0020af0ba770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMediaControl
    {
        [PreserveSig]
        int Run();
        [PreserveSig]
        int Stop();
    }

    [ComImport, Guid("56a868b6-0ad4-11ce-b03a-0020af0ba770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMediaEvent
    {
        [PreserveSig]
        int GetEventHandle(out IntPtr hEvent);
        [PreserveSig]
        int GetEvent(out EventCode lEventCode, out IntPtr lParam1, out IntPtr lParam2, int msTimeout);
        [PreserveSig]
        int FreeEventParams(EventCode lEvCode, IntPtr lParam1, IntPtr lParam2);
    }

    [ComImport, Guid("56a868c0-0ad4-11ce-b03a-0020af0ba770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMediaEventEx : IMediaEvent
    {
        [PreserveSig]
        int SetNotifyWindow(IntPtr hwnd, int lMsg, IntPtr lInstanceData);
    }

    /// <summary>
    /// How a filter queues an event on the graph that it was added to.
    /// </summary>
    [ComImport, Guid("56a868a2-0ad4-11ce-b03a-0020af0ba770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMediaEventSink
    {
        [PreserveSig]
        int Notify(EventCode evCode, IntPtr EventParam1, IntPtr EventParam2);
    }

    [ComImport, Guid("56a868b4-0ad4-11ce-b03a-0020af0ba770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IVideoWindow
    {
        [PreserveSig]
        int put_WindowStyle(WindowStyle WindowStyle);
        [PreserveSig]
        int put_Visible(OABool Visible);
        [PreserveSig]
        int put_Owner(IntPtr Owner);
        [PreserveSig]
        int put_MessageDrain(IntPtr Drain);
        [PreserveSig]
        int SetWindowPosition(int Left, int Top, int Width, int Height);
    }

    [ComImport, Guid("93e5a4e0-2d50-11d2-abfa-00a0c9c6e38d"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICaptureGraphBuilder2
    {
        [PreserveSig]
        int SetFiltergraph(IGraphBuilder pfg);
        [PreserveSig]
        int RenderStream([MarshalAs(UnmanagedType.LPStruct)] DsGuid PinCategory, [MarshalAs(UnmanagedType.LPStruct)] DsGuid MediaType,
            [MarshalAs(UnmanagedType.IUnknown)] object pSource, IBaseFilter pfCompressor, IBaseFilter pfRenderer);
    }
}
