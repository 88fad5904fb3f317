// Makes the managed stand-ins of stubs/ the COM objects that the project creates with new: Mono
// has no COM registry, so each [ComImport] class gets a creation callback in the table of
// ExtensibleClassFactory when the program's module loads.
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using DirectShowLib;
using UdpSrcCom;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

static class ComStandIns
{
    [ModuleInitializer]
    internal static void Register()
    {
        Hashtable table = (Hashtable)typeof(ExtensibleClassFactory).GetField("hashtable", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        table[typeof(FilterGraph)] = new ObjectCreationDelegate(aggregator => Marshal.GetIUnknownForObject(new FilterGraphStandIn()));
        table[typeof(CaptureGraphBuilder2)] = new ObjectCreationDelegate(aggregator => Marshal.GetIUnknownForObject(new CaptureGraphBuilderStandIn()));
        table[typeof(VideoMixingRenderer9)] = new ObjectCreationDelegate(aggregator => Marshal.GetIUnknownForObject(new VideoMixingRendererStandIn()));
        table[typeof(UdpSourceFilter)] = new ObjectCreationDelegate(aggregator => Marshal.GetIUnknownForObject(new UdpSource()));
    }
}
