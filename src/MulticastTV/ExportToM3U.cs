/*
 * Writes the channel menu as an extended M3U playlist sorted by channel number, with an EXTINF
 * line, a stream address and a blank line for each channel.
 */
using System;
using System.IO;
using System.Data;

namespace MulticastTV
{
    static class ExportToM3U
    {
        public static void Start(string file, bool chan_to_len_field, string IpPrefix)
        {
            bool ip_prefix = false;
            // A prefix made only of spaces still counts as set and trims to empty, so the
            // addresses are then written with no scheme.
            if (IpPrefix.Length > 0)
            {
                IpPrefix = IpPrefix.Trim();
                ip_prefix = true;
            }
            StreamWriter sw = File.CreateText(file);
            sw.WriteLine("#EXTM3U");
            DataView dv = ChannelTable.menu.Tables["Menu"].DefaultView;
            // Sorting the default view changes the order seen by any other code using this table's
            // DefaultView.
            dv.Sort = "Chan";
            ExportToXspf.EnsureUniqueChanNumbers(dv);
            foreach (DataRowView drv in dv)
            {
                // Columns are read by position: 0 is the address, 1 the channel number and 2 the
                // name; a value in column 1 that is not an int makes the cast throw.
                string chan_udp = drv[0].ToString();
                int chan = (int)drv[1];
                string chan_name = drv[2].ToString();
                // Channel 5 "News" gives "#EXTINF:5,News" here, the number in the duration field;
                // otherwise the number goes in the title, as "#EXTINF:0,5 - News".
                if (chan_to_len_field)
                    sw.WriteLine("#EXTINF:"+chan+","+chan_name);
                else
                    sw.WriteLine("#EXTINF:0,"+chan+" - "+chan_name);
                if (ip_prefix)
                    sw.WriteLine(IpPrefix + chan_udp);
                else
                    sw.WriteLine("udp://@" + chan_udp);
                sw.WriteLine("");
            }
            sw.Close();
        }
    }
}
