/*
 * Plays one multicast transport stream in its own window through a DirectShow graph. The
 * constructor stores the network interface and group address and calls setupGraph. setupGraph adds
 * only the UDP source filter, points graph events at this window and runs that filter alone. When
 * the graph posts GRAPH_NOTIFY, WndProc calls eventHandler to drain the event queue, and an event
 * with code 800000 calls startPlaying. startPlaying reads the parsed program list, stops the
 * source, sets the demultiplexer PIDs, renders video to a VMR9 and audio to a default renderer,
 * sizes the video and runs the whole graph. A caught failure, or closing the form, ends in
 * cleanGraph.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Net;
using System.Runtime.InteropServices;
using DirectShowLib;
using UdpSrcCom;

namespace Player
{
    public class PlayerWindow : Form
    {
        public delegate void delegateNoPrm();

        /// <summary>
        /// 0x8000 is WM_APP, so this is an application-defined message number; it is passed to
        /// SetNotifyWindow and matched in WndProc.
        /// </summary>
        private const int GRAPH_NOTIFY = 0x8000 + 2; // Private graphnotify message
        private System.ComponentModel.IContainer components = null;
        private IPAddress NicIp = null;
        /// <summary>
        /// -1 means no interface index; setupGraph then skips SetNicIndex and relies only on the
        /// interface IP.
        /// </summary>
        private int NicIndex = -1;
        private UInt16 Port = 0;
        private IPAddress MulticastAddress = null;

        private IBaseFilter m_UdpSource = null;
        private IUdpMulticast m_IUdpMulticast = null;
        private IFilterGraph2 m_FilterGraph = null;
        private IMediaControl m_mediaCtrl = null;
        private IMediaEventEx m_mediaEvent = null;
        private TSParser m_parser = null;
        private IVideoWindow m_videoWindow = null;
        private IBaseFilter m_vmr9 = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// FixedSingle and no maximize box stop the user from resizing the window; its client size
        /// is set only in code, by setVideoDimensions.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PlayerWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(634, 332);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "PlayerWindow";
            this.Text = "Player";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PlayerWindow_FormClosing);
            this.ResumeLayout(false);
        }

        public PlayerWindow(IPAddress nicIp, int nicIndex, UInt16 port, IPAddress multicastIp)
        {
            InitializeComponent();

            NicIp = nicIp;
            NicIndex = nicIndex;
            this.Port = port;
            this.MulticastAddress = multicastIp;
            this.Text = multicastIp.ToString() + ":" + port.ToString();
            // Runs after the fields are set, because setupGraph reads them; its use of this.Handle
            // creates the window handle here.
            setupGraph();
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == GRAPH_NOTIFY)
            {
                // The message is consumed here and never reaches base.WndProc.
                Invoke(new delegateNoPrm(eventHandler));
                return;
            }
            base.WndProc(ref m);
        }

        private void eventHandler()
        {
            IntPtr p1 = IntPtr.Zero, p2 = IntPtr.Zero;
            int hr = 0;
            EventCode ec = 0;

            // GetEvent with a zero timeout returns at once, with a negative HRESULT when the queue
            // is empty, and that ends the loop; the loop also repeats only while hr is 0. The lock
            // is the same one cleanGraph takes. The null check before FreeEventParams matters
            // because startPlaying may have cleaned the graph in between.
            do
            {
                hr = -1;
                lock (this)
                {
                    if (m_mediaEvent != null)
                    {
                        hr = m_mediaEvent.GetEvent(out ec, out p1, out p2, 0);
                    }
                }
                if (hr < 0)
                {
                    return;
                }

                switch ((int)ec)
                {
                    case 800000: startPlaying(); break;
                }

                lock (this)
                {
                    if (m_mediaEvent != null)
                    {
                        m_mediaEvent.FreeEventParams(ec, p1, p2);
                    }
                }
            } while (hr == 0);
        }

        private void setupGraph()
        {
            try
            {
                m_FilterGraph = new FilterGraph() as IFilterGraph2;
                m_videoWindow = (IVideoWindow)m_FilterGraph;

                m_UdpSource = new UdpSourceFilter() as IBaseFilter;
                m_IUdpMulticast = (IUdpMulticast)m_UdpSource;
                m_parser = new TSParser(m_IUdpMulticast);
                
                int hr = m_IUdpMulticast.SetMulticastIp(BitConverter.ToUInt32(MulticastAddress.GetAddressBytes(), 0));
                // Every setter result goes through ThrowExceptionForHR, so the first failing call
                // jumps to the catch and the graph is released.
                DsError.ThrowExceptionForHR(hr);
                hr = m_IUdpMulticast.SetPort(Port);
                DsError.ThrowExceptionForHR(hr);
                hr = m_IUdpMulticast.SendPTSToH264Dec(true);
                DsError.ThrowExceptionForHR(hr);
                hr = m_IUdpMulticast.SetNicIp(BitConverter.ToUInt32(NicIp.GetAddressBytes(), 0));
                DsError.ThrowExceptionForHR(hr);
                if (NicIndex >= 0)
                {
                    hr = m_IUdpMulticast.SetNicIndex((uint)NicIndex);
                    DsError.ThrowExceptionForHR(hr);
                }
                hr = m_FilterGraph.AddFilter(m_UdpSource, "Udp Source and TS Parser/Demultiplexer Filter (MulticastTV) " + MulticastAddress.ToString());
                DsError.ThrowExceptionForHR(hr);

                m_mediaEvent = (IMediaEventEx)m_FilterGraph;
                // This is set before the source is run below, so events raised once it starts are
                // posted to this window as GRAPH_NOTIFY.
                m_mediaEvent.SetNotifyWindow(this.Handle, GRAPH_NOTIFY, IntPtr.Zero);

                m_mediaCtrl = (IMediaControl)m_FilterGraph;

                // hr still holds the AddFilter result. Only the source filter runs here;
                // startPlaying runs the full graph later through m_mediaCtrl.
                if (hr == 0)
                {
                    m_UdpSource.Run(0);
                }
            }
            catch
            {
                cleanGraph();
            }
        }

        private void startPlaying()
        {
            // The parser's program list is read before the source is stopped. With no programs,
            // the graph is stopped and released and nothing is rendered.
            m_parser.GetInfo();
            m_UdpSource.Stop();
            if (m_parser.ProgrameList.Count == 0)
            {
                stopPlaying();
                return;
            }
            int hr;
            ICaptureGraphBuilder2 icgb = null;

            icgb = new CaptureGraphBuilder2() as ICaptureGraphBuilder2;
            hr = icgb.SetFiltergraph(m_FilterGraph);
            DsError.ThrowExceptionForHR(hr);

            // Find first Programe in List with a video stream
            int programeId = 0;
            // If no program has video, programeId stays 0 and that program takes the audio-only
            // branch.
            for (int i = 0; i < m_parser.ProgrameList.Count; i++)
            {
                if (m_parser.ProgrameList[i].Video.Count > 0)
                {
                    programeId = i;
                    break;
                }
            }

            try
            {
                byte rendRes = 0;
                bool audioFound = false;
                if (m_parser.ProgrameList[programeId].Audio.Count > 0)
                {
                    audioFound = true;
                }
                if (m_parser.ProgrameList[programeId].Video.Count > 0)
                {
                    if (audioFound)
                    {
                        // A PID of 0 is passed for a stream that is absent, as in the video-only
                        // and audio-only calls.
                        m_IUdpMulticast.ConfigureDemultiplexer(m_parser.ProgrameList[programeId].Video[0].PID, m_parser.ProgrameList[programeId].Audio[0].PID, 0);
                    }
                    else
                    {
                        m_IUdpMulticast.ConfigureDemultiplexer(m_parser.ProgrameList[programeId].Video[0].PID, 0, 0);
                    }

                    m_vmr9 = new VideoMixingRenderer9() as IBaseFilter;
                    hr = m_FilterGraph.AddFilter(m_vmr9, "Video Mixing Renderer 9");
                    // rendRes gets 4 for rendered video and 8 for rendered audio, but only when hr
                    // is exactly 0. Other success codes pass ThrowExceptionForHR without setting
                    // the bit. Video and audio renders that both return 0 report 12.
                    hr = icgb.RenderStream(null, MediaType.Video, m_UdpSource, null, m_vmr9);
                    if (hr == 0)
                    {
                        rendRes |= 4;
                    }
                    DsError.ThrowExceptionForHR(hr);

                    if (audioFound)
                    {
                        // A null renderer lets the capture graph builder choose and add the audio
                        // renderer itself.
                        hr = icgb.RenderStream(null, MediaType.Audio, m_UdpSource, null, null);
                        if (hr == 0)
                        {
                            rendRes |= 8;
                        }
                        DsError.ThrowExceptionForHR(hr);
                    }
                    ConfigureVideoWindow(this, m_parser.ProgrameList[programeId].Video[0].Width, m_parser.ProgrameList[programeId].Video[0].Height,
                        m_parser.ProgrameList[programeId].Video[0].AspectRatioX, m_parser.ProgrameList[programeId].Video[0].AspectRatioY, m_parser.ProgrameList[programeId].Video[0].Type);
                }
                else
                {
                    if (audioFound)
                    {
                        m_IUdpMulticast.ConfigureDemultiplexer(0, m_parser.ProgrameList[programeId].Audio[0].PID, 0);
                        hr = icgb.RenderStream(null, MediaType.Audio, m_UdpSource, null, null);
                        if (hr == 0)
                        {
                            rendRes |= 8;
                        }
                        DsError.ThrowExceptionForHR(hr);
                    }
                }
                m_IUdpMulticast.ReportRenderingSuccess(rendRes);
                hr = m_mediaCtrl.Run();
                DsError.ThrowExceptionForHR(hr);
            }
            catch
            {
                cleanGraph();
            }
            // This is reached after both success and a caught failure, so the builder is released
            // in both cases.
            if (icgb != null)
                Marshal.ReleaseComObject(icgb);
        }

        private void stopPlaying()
        {
            if (m_mediaCtrl != null)
            {
                m_mediaCtrl.Stop();
            }
            cleanGraph();
        }

        private void ConfigureVideoWindow(Control hWin, int pictWidth, int pictHeight, uint pictArx, uint pictAry, UInt16 decType)
        {
            // Makes the graph's video window a visible child of this form and forwards its mouse
            // and keyboard messages to the form through the message drain.
            int hr = m_videoWindow.put_Owner(hWin.Handle);
            DsError.ThrowExceptionForHR(hr);

            hr = m_videoWindow.put_WindowStyle(WindowStyle.Child | WindowStyle.ClipSiblings | WindowStyle.ClipChildren);
            DsError.ThrowExceptionForHR(hr);

            hr = m_videoWindow.put_Visible(OABool.True);
            DsError.ThrowExceptionForHR(hr);

            hr = m_videoWindow.put_MessageDrain(hWin.Handle);
            DsError.ThrowExceptionForHR(hr);

            setVideoDimensions(pictWidth, pictHeight, pictArx, pictAry, decType);
        }

        private void setVideoDimensions(int pictWidth, int pictHeight, uint pictArx, uint pictAry, UInt16 decType)
        {
            if (pictAry != 0)
            {
                // Types 1 and 2 give the display aspect, so 720x576 at 16:9 gives 576*1000*16/9/1000
                // = 1024. Other types give the sample aspect, which scales the picture width.
                ClientSize = new System.Drawing.Size(((decType == 0x0001) || (decType == 0x0002) ? pictHeight : pictWidth) * 1000 * (int)pictArx / (int)pictAry / 1000, pictHeight);
            }

            // All ratios below are width over height times 1000, so they stay integers. iSrcWidth
            // holds the picture's ratio and iSrcHeight the client area's.
            int iSrcHeight, iSrcWidth;
            int iDestHeight, iDestWidth;
            int iVideoWidth, iVideoHeight;
            int iTargetWidth, iTargetHeight;
            
            iDestHeight = ClientRectangle.Height;
            iDestWidth = ClientRectangle.Width;
            iSrcWidth = pictWidth * 1000 / pictHeight;
            iSrcHeight = iDestWidth * 1000 / iDestHeight;

            switch (decType)
            {
                case 0x0001:
                case 0x0002:
                    if (pictAry != 0)
                        iSrcWidth = (int)pictArx * 1000 / (int)pictAry;
                    break;
                // For H264 the sample aspect scales the pixel ratio: 1440x1080 at 4:3 gives
                // 1440*4*1000/(3*1080) = 1777, the same value that 16:9 gives for types 1 and 2.
                case 0x001B: // H264
                    if ((pictAry != 0) && (pictHeight != 0))
                        iSrcWidth = pictWidth * (int)pictArx * 1000 / ((int)pictAry * pictHeight);
                    break;
            }

            // A client area wider than the picture gets full height with equal bars at the sides;
            // otherwise it gets full width with equal bars above and below. A 1024x576 client
            // gives 1024000/576 = 1777, which against a picture ratio of 1777 is not greater. That
            // gives width 1024, height 1024000/1777 = 576 and no offset.
            if (iSrcHeight > iSrcWidth)
            {
                iVideoWidth = iSrcWidth * iDestHeight / 1000;
                iVideoHeight = iDestHeight;
                iTargetWidth = (iDestWidth - iVideoWidth) / 2;
                iTargetHeight = 0;
            }
            else
            {
                iVideoWidth = iDestWidth;
                iVideoHeight = iDestWidth * 1000 / iSrcWidth;
                iTargetWidth = 0;
                iTargetHeight = (iDestHeight - iVideoHeight) / 2;
            }

            m_videoWindow.SetWindowPosition(ClientRectangle.Left + iTargetWidth, ClientRectangle.Top + iTargetHeight, iVideoWidth, iVideoHeight);
        }

        /// <summary>
        /// Uses the same lock as eventHandler and nulls each field, so a repeated call does
        /// nothing. m_IUdpMulticast is m_UdpSource, and m_mediaCtrl, m_videoWindow and m_mediaEvent
        /// are m_FilterGraph, cast to other interfaces, so only the object itself is released.
        /// </summary>
        private void cleanGraph()
        {
            lock (this)
            {
                m_mediaCtrl = null;
                m_IUdpMulticast = null;
                if (m_UdpSource != null)
                {
                    Marshal.ReleaseComObject(m_UdpSource);
                    m_UdpSource = null;
                }
                m_videoWindow = null;
                if (m_vmr9 != null)
                {
                    Marshal.ReleaseComObject(m_vmr9);
                    m_vmr9 = null;
                }
                if (m_FilterGraph != null)
                {
                    Marshal.ReleaseComObject(m_FilterGraph);
                    m_FilterGraph = null;
                }
                m_mediaEvent = null;
            }
        }

        private void PlayerWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // stopPlaying calls Stop only while m_mediaCtrl is set, and cleanGraph nulls every
            // field, so closing after the graph was already cleaned only runs the null checks.
            stopPlaying();
        }
    }
}
