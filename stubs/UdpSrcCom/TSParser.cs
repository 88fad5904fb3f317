// Stand-in for the TS parser of the UDP multicast source filter (UdpSrcCom): it parses the
// MPEG-TS packets that the filter received, the PAT, each PMT, the SDT, the MPEG-2 sequence
// header and the H.264 SPS, into the programmes that the player and the scanner read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using DirectShowLib;

namespace UdpSrcCom
{
    public class Programe
    {
        public int Number;
        public string Name = "";
        public List<VideoInfo> Video = new List<VideoInfo>();
        public List<AudioInfo> Audio = new List<AudioInfo>();
        internal bool PmtFound;
    }

    public class VideoInfo
    {
        public ushort PID;
        public ushort Type;
        public int Width;
        public int Height;
        public uint AspectRatioX;
        public uint AspectRatioY;
    }

    public class AudioInfo
    {
        public ushort PID;
        public ushort Type;
        public string Language = "";
    }

    public class TSParser
    {
        static readonly int[] videoTypes = { 0x01, 0x02, 0x10, 0x1B, 0x24 };
        static readonly int[] audioTypes = { 0x03, 0x04, 0x0F, 0x11, 0x81 };
        static readonly uint[,] sampleAspects = { { 0, 0 }, { 1, 1 }, { 12, 11 }, { 10, 11 }, { 16, 11 }, { 40, 33 }, { 24, 11 }, { 20, 11 }, { 32, 11 },
            { 80, 33 }, { 18, 11 }, { 15, 11 }, { 64, 33 }, { 160, 99 }, { 4, 3 }, { 3, 2 }, { 2, 1 } };

        IUdpMulticast filter;
        public List<Programe> ProgrameList = new List<Programe>();
        internal bool SdtFound;

        Dictionary<int, MemoryStream> sections;
        Dictionary<int, MemoryStream> pesStarts;
        Dictionary<int, VideoInfo> videoPids;
        HashSet<int> pmtPids;
        Dictionary<int, string> serviceNames;

        public TSParser(IUdpMulticast filter)
        {
            this.filter = filter;
        }

        /// <summary>
        /// Parses every packet received so far. True once the PAT, each PMT that it lists and a
        /// picture header for each MPEG-2 and H.264 video stream were found.
        /// </summary>
        public bool GetInfo()
        {
            IntPtr data;
            int length;
            DsError.ThrowExceptionForHR(filter.GetPackets(out data, out length));
            byte[] ts = new byte[length];
            Marshal.Copy(data, ts, 0, length);
            Marshal.FreeCoTaskMem(data);

            ProgrameList.Clear();
            SdtFound = false;
            sections = new Dictionary<int, MemoryStream>();
            pesStarts = new Dictionary<int, MemoryStream>();
            videoPids = new Dictionary<int, VideoInfo>();
            pmtPids = new HashSet<int>();
            serviceNames = new Dictionary<int, string>();
            for (int i = 0; i + 188 <= length; i += 188)
            {
                int pid = (ts[i + 1] & 0x1F) << 8 | ts[i + 2];
                bool unitStart = (ts[i + 1] & 0x40) != 0;
                int adaptation = ts[i + 3] >> 4 & 3;
                int payload = adaptation == 3 ? i + 5 + ts[i + 4] : i + 4;
                if (ts[i] != 0x47 || adaptation < 1 || payload >= i + 188)
                    continue;
                if (pid == 0 || pid == 0x11 || pmtPids.Contains(pid))
                    addToSection(pid, ts, payload, i + 188, unitStart);
                else if (videoPids.ContainsKey(pid))
                    addToVideo(pid, ts, payload, i + 188, unitStart);
            }

            bool complete = pmtPids.Count > 0;
            foreach (Programe programe in ProgrameList)
            {
                serviceNames.TryGetValue(programe.Number, out programe.Name);
                programe.Name = programe.Name ?? "";
                complete &= programe.PmtFound;
                foreach (VideoInfo video in programe.Video)
                    complete &= video.Width > 0 || (video.Type != 0x01 && video.Type != 0x02 && video.Type != 0x1B);
            }
            return complete;
        }

        void addToSection(int pid, byte[] ts, int start, int end, bool unitStart)
        {
            MemoryStream section;
            if (unitStart)
            {
                start += 1 + ts[start];
                sections[pid] = section = new MemoryStream();
            }
            else if (!sections.TryGetValue(pid, out section))
                return;
            if (start < end)
                section.Write(ts, start, end - start);
            byte[] b = section.GetBuffer();
            if (section.Length < 3 || section.Length < 3 + ((b[1] & 0x0F) << 8 | b[2]))
                return;
            sections.Remove(pid);
            int sectionEnd = 3 + ((b[1] & 0x0F) << 8 | b[2]) - 4;
            if (b[0] == 0x00 && pid == 0)
                parsePat(b, sectionEnd);
            else if (b[0] == 0x02)
                parsePmt(b, sectionEnd);
            else if (b[0] == 0x42 && pid == 0x11)
                parseSdt(b, sectionEnd);
        }

        void parsePat(byte[] b, int end)
        {
            for (int j = 8; j + 4 <= end; j += 4)
            {
                int number = b[j] << 8 | b[j + 1];
                int pmtPid = (b[j + 2] & 0x1F) << 8 | b[j + 3];
                if (number != 0 && ProgrameList.Find(p => p.Number == number) == null)
                {
                    Programe programe = new Programe();
                    programe.Number = number;
                    ProgrameList.Add(programe);
                    pmtPids.Add(pmtPid);
                }
            }
        }

        void parsePmt(byte[] b, int end)
        {
            Programe programe = ProgrameList.Find(p => p.Number == (b[3] << 8 | b[4]));
            if (programe == null || programe.PmtFound)
                return;
            programe.PmtFound = true;
            for (int j = 12 + ((b[10] & 0x0F) << 8 | b[11]); j + 5 <= end; j += 5 + ((b[j + 3] & 0x0F) << 8 | b[j + 4]))
            {
                int type = b[j];
                ushort pid = (ushort)((b[j + 1] & 0x1F) << 8 | b[j + 2]);
                int descriptorsEnd = j + 5 + ((b[j + 3] & 0x0F) << 8 | b[j + 4]);
                if (Array.IndexOf(videoTypes, type) >= 0)
                {
                    VideoInfo video = new VideoInfo();
                    video.PID = pid;
                    video.Type = (ushort)type;
                    programe.Video.Add(video);
                    videoPids[pid] = video;
                }
                else if (Array.IndexOf(audioTypes, type) >= 0)
                {
                    AudioInfo audio = new AudioInfo();
                    audio.PID = pid;
                    audio.Type = (ushort)type;
                    // The ISO 639 language descriptor.
                    for (int k = j + 5; k + 2 <= descriptorsEnd; k += 2 + b[k + 1])
                        if (b[k] == 0x0A && b[k + 1] >= 3)
                            audio.Language = Encoding.ASCII.GetString(b, k + 2, 3);
                    programe.Audio.Add(audio);
                }
            }
        }

        void parseSdt(byte[] b, int end)
        {
            SdtFound = true;
            for (int j = 11; j + 5 <= end; j += 5 + ((b[j + 3] & 0x0F) << 8 | b[j + 4]))
            {
                int descriptorsEnd = j + 5 + ((b[j + 3] & 0x0F) << 8 | b[j + 4]);
                // The service descriptor: type, provider name, service name.
                for (int k = j + 5; k + 2 <= descriptorsEnd; k += 2 + b[k + 1])
                {
                    if (b[k] != 0x48)
                        continue;
                    int nameAt = k + 4 + b[k + 3];
                    int nameLength = b[nameAt];
                    nameAt++;
                    // A first byte under 0x20 selects the character table.
                    if (nameLength > 0 && b[nameAt] < 0x20)
                    {
                        nameAt++;
                        nameLength--;
                    }
                    serviceNames[b[j] << 8 | b[j + 1]] = Encoding.UTF8.GetString(b, nameAt, nameLength);
                }
            }
        }

        /// <summary>
        /// Collects the first packets of each PES packet and looks there for the picture header.
        /// </summary>
        void addToVideo(int pid, byte[] ts, int start, int end, bool unitStart)
        {
            VideoInfo video = videoPids[pid];
            MemoryStream pes;
            if (unitStart)
                pesStarts[pid] = pes = new MemoryStream();
            else if (!pesStarts.TryGetValue(pid, out pes))
                return;
            pes.Write(ts, start, end - start);
            if (video.Width > 0 || pes.Length < 1024)
                return;
            pesStarts.Remove(pid);
            byte[] b = pes.ToArray();
            for (int k = 0; k + 8 <= b.Length && video.Width == 0; k++)
            {
                if (b[k] != 0 || b[k + 1] != 0 || b[k + 2] != 1)
                    continue;
                if (b[k + 3] == 0xB3 && video.Type != 0x1B)
                    readSequenceHeader(b, k + 4, video);
                else if ((b[k + 3] & 0x1F) == 7 && video.Type == 0x1B)
                {
                    try
                    {
                        readSps(new BitReader(b, k + 4), video);
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        video.Width = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Size and display aspect of an MPEG-1 or MPEG-2 sequence header.
        /// </summary>
        static void readSequenceHeader(byte[] b, int k, VideoInfo video)
        {
            video.Width = b[k] << 4 | b[k + 1] >> 4;
            video.Height = (b[k + 1] & 0x0F) << 8 | b[k + 2];
            switch (b[k + 3] >> 4)
            {
                case 1: video.AspectRatioX = (uint)video.Width; video.AspectRatioY = (uint)video.Height; break;
                case 2: video.AspectRatioX = 4; video.AspectRatioY = 3; break;
                case 3: video.AspectRatioX = 16; video.AspectRatioY = 9; break;
                case 4: video.AspectRatioX = 221; video.AspectRatioY = 100; break;
            }
        }

        /// <summary>
        /// Size and sample aspect of an H.264 sequence parameter set.
        /// </summary>
        static void readSps(BitReader r, VideoInfo video)
        {
            int profile = r.Bits(8);
            r.Bits(16);
            r.Ue();
            int chroma = 1;
            if (Array.IndexOf(new int[] { 100, 110, 122, 244, 44, 83, 86, 118, 128, 138, 139, 134, 135 }, profile) >= 0)
            {
                chroma = r.Ue();
                if (chroma == 3)
                    r.Bits(1);
                r.Ue();
                r.Ue();
                r.Bits(1);
                if (r.Bits(1) == 1)
                    for (int i = 0; i < (chroma != 3 ? 8 : 12); i++)
                        if (r.Bits(1) == 1)
                            for (int j = 0, last = 8, next = 8; j < (i < 6 ? 16 : 64) && next != 0; j++)
                            {
                                next = (last + r.Se() + 256) % 256;
                                last = next == 0 ? last : next;
                            }
            }
            r.Ue();
            int pocType = r.Ue();
            if (pocType == 0)
                r.Ue();
            else if (pocType == 1)
            {
                r.Bits(1);
                r.Se();
                r.Se();
                for (int i = r.Ue(); i > 0; i--)
                    r.Se();
            }
            r.Ue();
            r.Bits(1);
            int widthInMbs = r.Ue() + 1;
            int heightInMaps = r.Ue() + 1;
            int frameMbsOnly = r.Bits(1);
            if (frameMbsOnly == 0)
                r.Bits(1);
            r.Bits(1);
            int cropLeft = 0, cropRight = 0, cropTop = 0, cropBottom = 0;
            if (r.Bits(1) == 1)
            {
                cropLeft = r.Ue();
                cropRight = r.Ue();
                cropTop = r.Ue();
                cropBottom = r.Ue();
            }
            video.Width = widthInMbs * 16 - (cropLeft + cropRight) * (chroma == 1 || chroma == 2 ? 2 : 1);
            video.Height = (2 - frameMbsOnly) * heightInMaps * 16 - (cropTop + cropBottom) * (chroma == 1 ? 2 : 1) * (2 - frameMbsOnly);
            // The VUI's aspect_ratio_idc: 255 gives the sample aspect itself.
            if (r.Bits(1) == 1 && r.Bits(1) == 1)
            {
                int idc = r.Bits(8);
                if (idc == 255)
                {
                    video.AspectRatioX = (uint)r.Bits(16);
                    video.AspectRatioY = (uint)r.Bits(16);
                }
                else if (idc < sampleAspects.GetLength(0))
                {
                    video.AspectRatioX = sampleAspects[idc, 0];
                    video.AspectRatioY = sampleAspects[idc, 1];
                }
            }
        }

        /// <summary>
        /// Reads the bits of a NAL unit, skipping its emulation prevention bytes.
        /// </summary>
        class BitReader
        {
            readonly List<byte> rbsp = new List<byte>();
            int position;

            public BitReader(byte[] b, int start)
            {
                int zeros = 0;
                for (int k = start; k < b.Length; k++)
                {
                    if (b[k] == 3 && zeros >= 2)
                    {
                        zeros = 0;
                        continue;
                    }
                    zeros = b[k] == 0 ? zeros + 1 : 0;
                    rbsp.Add(b[k]);
                }
            }

            public int Bits(int n)
            {
                int value = 0;
                for (; n > 0; n--, position++)
                    value = value << 1 | rbsp[position >> 3] >> (7 - (position & 7)) & 1;
                return value;
            }

            public int Ue()
            {
                int zeros = 0;
                while (Bits(1) == 0)
                    zeros++;
                return (1 << zeros) - 1 + Bits(zeros);
            }

            public int Se()
            {
                int value = Ue();
                return (value & 1) != 0 ? (value + 1) / 2 : -(value / 2);
            }
        }
    }
}
