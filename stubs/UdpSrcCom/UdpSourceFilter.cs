// Stand-in for the UDP multicast source filter (UdpSrcCom), a DirectShow filter that isn't to be
// had here: it joins the multicast group, keeps the MPEG-TS packets that arrive and tells the
// graph once they describe the stream. It demultiplexes and decodes nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using DirectShowLib;

namespace UdpSrcCom
{
    [ComImport, Guid("3c4a7d20-8a1b-4e55-9f62-0b7d1e5c9a11")]
    public class UdpSourceFilter
    {
    }

    [ComImport, Guid("3c4a7d21-8a1b-4e55-9f62-0b7d1e5c9a11"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IUdpMulticast
    {
        [PreserveSig]
        int SetMulticastIp(uint ip);
        [PreserveSig]
        int SetPort(ushort port);
        [PreserveSig]
        int SetNicIp(uint ip);
        [PreserveSig]
        int SetNicIndex(uint index);
        [PreserveSig]
        int SetMode(byte mode);
        [PreserveSig]
        int SendPTSToH264Dec(bool send);
        [PreserveSig]
        int ConfigureDemultiplexer(ushort videoPid, ushort audioPid, ushort subtitlePid);
        [PreserveSig]
        int ReportRenderingSuccess(byte flags);
        /// <summary>
        /// Copies the packets received so far to memory that the caller frees with FreeCoTaskMem.
        /// </summary>
        [PreserveSig]
        int GetPackets(out IntPtr packets, out int length);
    }

    class UdpSource : IBaseFilter, IUdpMulticast
    {
        /// <summary>
        /// The event that tells the graph that the stream has been described.
        /// </summary>
        public const int StreamDescribed = 800000;
        const int E_FAIL = unchecked((int)0x80004005);

        uint multicastIp, nicIp;
        int nicIndex = -1;
        ushort port;
        byte mode, renderingFlags;
        bool sendPts;
        internal ushort VideoPid, AudioPid, SubtitlePid;
        IMediaEventSink graph;
        readonly MemoryStream packets = new MemoryStream();
        Thread receiver;
        volatile bool receiving;
        bool described;

        public int SetMulticastIp(uint ip) { multicastIp = ip; return 0; }
        public int SetPort(ushort port) { this.port = port; return 0; }
        public int SetNicIp(uint ip) { nicIp = ip; return 0; }
        public int SetNicIndex(uint index) { nicIndex = (int)index; return 0; }
        public int SetMode(byte mode) { this.mode = mode; return 0; }
        public int SendPTSToH264Dec(bool send) { sendPts = send; return 0; }
        public int ReportRenderingSuccess(byte flags) { renderingFlags = flags; return 0; }

        public int ConfigureDemultiplexer(ushort videoPid, ushort audioPid, ushort subtitlePid)
        {
            VideoPid = videoPid;
            AudioPid = audioPid;
            SubtitlePid = subtitlePid;
            return 0;
        }

        public int JoinFilterGraph(IFilterGraph pGraph, string pName)
        {
            graph = pGraph as IMediaEventSink;
            return 0;
        }

        public int GetPackets(out IntPtr data, out int length)
        {
            lock (packets)
            {
                length = (int)packets.Length;
                data = Marshal.AllocCoTaskMem(Math.Max(length, 1));
                Marshal.Copy(packets.GetBuffer(), 0, data, length);
            }
            return 0;
        }

        public int Run(long tStart)
        {
            if (receiver != null)
                return 0;
            IPAddress group = new IPAddress(multicastIp);
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            try
            {
                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                socket.Bind(new IPEndPoint(group, port));
                MulticastOption membership;
                if (nicIp != 0 || nicIndex < 0)
                    membership = new MulticastOption(group, new IPAddress(nicIp));
                else
                    membership = new MulticastOption(group, nicIndex);
                socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, membership);
            }
            catch (SocketException)
            {
                socket.Close();
                return E_FAIL;
            }
            receiving = true;
            receiver = new Thread(Receive);
            receiver.IsBackground = true;
            receiver.Start(socket);
            return 0;
        }

        public int Stop()
        {
            receiving = false;
            if (receiver != null)
                receiver.Join();
            receiver = null;
            return 0;
        }

        void Receive(object state)
        {
            Socket socket = (Socket)state;
            byte[] datagram = new byte[65536];
            TSParser parser = new TSParser(this);
            DateTime start = DateTime.Now;
            using (socket)
            {
                while (receiving)
                {
                    if (!socket.Poll(100000, SelectMode.SelectRead))
                        continue;
                    int length = socket.Receive(datagram);
                    if (described)
                        continue;
                    lock (packets)
                        packets.Write(datagram, 0, length - length % 188);
                    // Told once: the PAT, each PMT and each picture header, and the SDT or a second without one.
                    if (parser.GetInfo() && (parser.SdtFound || DateTime.Now - start > TimeSpan.FromSeconds(1)) && graph != null)
                    {
                        described = true;
                        graph.Notify((EventCode)StreamDescribed, IntPtr.Zero, IntPtr.Zero);
                    }
                }
            }
        }
    }
}
