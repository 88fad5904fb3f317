/*
 * Writes the rows of the "Menu" table in ChannelTable.menu to an XSPF playlist file. Start sorts
 * the rows by channel number and renumbers them through EnsureUniqueChanNumbers so the numbers
 * strictly increase. It then streams one track per row through an XmlTextWriter, and at the same
 * time collects each comma-separated group name into Node objects that hold channel numbers. After
 * the track list, createVlcNodesExtension writes those Nodes as VLC node and item entries. The
 * extension argument chooses the extension blocks: 0 writes both, 1 writes VLC only, 2 writes
 * MulticastTV only, and any other value writes neither.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Data;

using System.Windows.Forms;


namespace MulticastTV
{
    static class ExportToXspf
    {
        public static void Start(string file, string IpPrefix, int extension)
        {
            // Only an exact empty string is replaced by the default prefix; a null prefix stays
            // null, so the location then holds just the row's address text.
            if (IpPrefix == string.Empty)
                IpPrefix = "udp://@";

            DataView dw = ChannelTable.menu.Tables["Menu"].DefaultView;
            // Renumbering below depends on this ascending order, because each row is compared only
            // with the row before it.
            dw.Sort = "Chan";

            // This changes the Chan values in the underlying rows as well as in the written file.
            EnsureUniqueChanNumbers(dw);

            List<Node> groups = new List<Node>();

            XmlTextWriter strw = new XmlTextWriter(file, Encoding.UTF8);
            strw.Formatting = Formatting.Indented;

            strw.WriteStartDocument();
            strw.WriteStartElement("playlist", "http://xspf.org/ns/0/");
            strw.WriteAttributeString("version", "1");
            strw.WriteAttributeString("xmlns:vlc", "http://www.videolan.org/vlc/playlist/0");
            strw.WriteAttributeString("xmlns:MulticastTV", "http://multicasttv.example/Home/playlist/0");

            strw.WriteStartElement("date");
            strw.WriteString(XmlConvert.ToString(DateTime.Now, XmlDateTimeSerializationMode.Local));
            strw.WriteEndElement();

            strw.WriteStartElement("creator");
            strw.WriteString("MulticastTV Playlist Editor");
            strw.WriteEndElement();

            strw.WriteStartElement("info");
            strw.WriteString("http://multicasttv.example/Home");
            strw.WriteEndElement();

            strw.WriteStartElement("trackList");

            // The 1-based position written as trackNum, counted separately from the channel
            // number.
            int t = 1;
            foreach (DataRowView drv in dw)
            {
                // Columns are read by position: 0 address, 1 channel number (cast to int, so the
                // column must hold ints), 2 title, 3 groups, 4 languages, 5 EPG id.
                string ip = drv[0].ToString();
                int num = (int)drv[1];
                string name = drv[2].ToString();
                // Only the first language is kept, so "eng,deu" gives "eng".
                string lang = drv[4].ToString().Split(@",".ToCharArray())[0];
                string group = drv[3].ToString();
                string epgid = drv[5].ToString();

                //collect groups 
                if (group != "")
                {
                    string[] glist = group.Split(",".ToCharArray());

                    foreach (string grp in glist)
                    {
                        // This is a linear search by name, so groups keep the order of first
                        // appearance; a name repeated within one row's list adds that channel
                        // twice.
                        int index = groups.FindIndex(delegate (Node n) { return n.Group == grp; });
                        if (index == -1)
                        {
                            Node node = new Node(grp);
                            // Channels are stored as channel-number strings because the VLC items
                            // refer to tracks by the vlc:id values written below.
                            node.Channels.Add(num.ToString());
                            groups.Add(node);
                        }
                        else
                            groups[index].Channels.Add(num.ToString());
                    }
                }

                strw.WriteStartElement("track");

                strw.WriteStartElement("location");
                strw.WriteString(IpPrefix + ip);
                strw.WriteEndElement();

                strw.WriteStartElement("title");
                strw.WriteString(name);
                strw.WriteEndElement();

                strw.WriteStartElement("trackNum");
                strw.WriteString(t.ToString());
                strw.WriteEndElement();

                if (extension == 0 || extension == 2)
                {
                    strw.WriteStartElement("extension");
                    strw.WriteAttributeString("application", "http://multicasttv.example/Home/playlist/0");

                    strw.WriteStartElement("MulticastTV:chan");
                    strw.WriteString(num.ToString());
                    strw.WriteEndElement();

                    if (group != "")
                    {
                        strw.WriteStartElement("MulticastTV:group");
                        // The whole comma-separated group string is written unsplit.
                        strw.WriteString(group);
                        strw.WriteEndElement();
                    }

                    if (lang != "")
                    {
                        strw.WriteStartElement("MulticastTV:lang");
                        strw.WriteString(lang);
                        strw.WriteEndElement();
                    }

                    if (epgid != "")
                    {
                        strw.WriteStartElement("MulticastTV:epgid");
                        strw.WriteString(epgid);
                        strw.WriteEndElement();
                    }

                    strw.WriteEndElement();//application
                }

                if (extension == 0 || extension == 1)
                {
                    strw.WriteStartElement("extension");
                    strw.WriteAttributeString("application", "http://www.videolan.org/vlc/playlist/0");

                    strw.WriteStartElement("vlc:id");
                    // vlc:id is the channel number, which the vlc:item tid values written after
                    // the track list must match.
                    strw.WriteString(num.ToString());
                    strw.WriteEndElement();
                    strw.WriteEndElement();//application
                }

                strw.WriteEndElement();//track

                t++;
            }
            strw.WriteEndElement();//tracklist

            // Groups are collected for every extension value, but they are written only with the
            // VLC extension.
            if (extension == 0 || extension == 1)
                createVlcNodesExtension(strw, groups);

            strw.WriteEndElement();//playlist
            strw.WriteEndDocument();
            strw.Close();
        }

        /// <summary>
        /// Walks the view in its current order, and any Chan not above the previous one becomes
        /// previous + 1, so 1,1,3,3,7 becomes 1,2,3,4,7, and a first value of 0 or below becomes 1.
        /// </summary>
        public static void EnsureUniqueChanNumbers(DataView dw)
        {
            int previous = 0;
            foreach (DataRowView drv in dw)
            {
                //check for empty or duplicated chan numbers
                if ((int)drv["Chan"] <= previous)
                {
                    drv["Chan"] = previous + 1;
                }
                previous = (int)drv["Chan"];
            }
        }

        private static void createVlcNodesExtension(XmlTextWriter textWriter, List<Node> list)
        {
            // With no groups, no empty extension element is written.
            if (list.Count > 0)
            {
                textWriter.WriteStartElement("extension");
                textWriter.WriteAttributeString("application", "http://www.videolan.org/vlc/playlist/0");

                foreach (Node node in list)
                {
                    textWriter.WriteStartElement("vlc:node");
                    textWriter.WriteAttributeString("title", node.Group);

                    foreach (string chann in node.Channels)
                    {
                        textWriter.WriteStartElement("vlc:item");
                        textWriter.WriteAttributeString("tid", chann);
                        textWriter.WriteEndElement();
                    }
                    textWriter.WriteEndElement();//node
                }
                textWriter.WriteEndElement();//extension
            }
        }
    }

    /// <summary>
    /// A group name together with the channel-number strings of the tracks listed under it in the
    /// VLC node extension.
    /// </summary>
    public class Node
    {
        private string group;
        private List<string> channels;

        public Node(string grp)
        {
            group = grp;
            channels = new List<string>();
        }

        public string Group
        {
            get { return group; }
        }

        public List<string> Channels
        {
            get { return channels; }
        }

        /// <summary>
        /// Does the same as Channels.Add; Start adds through the Channels list directly.
        /// </summary>
        public void AddChannels(string ch)
        {
            channels.Add(ch);
        }
    }
}
