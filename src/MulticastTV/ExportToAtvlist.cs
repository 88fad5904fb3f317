using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace MulticastTV
{
    class ExportToAtvlist
    {
        /// <summary>
        /// Rows are taken in channel order. A row with the same nonzero number as the one before it
        /// is appended to the current CHANNEL line as another "audio+ip" entry. Channel 0 rows are
        /// always appended this way, except the first row, which always starts a CHANNEL line.
        /// </summary>
        public static void Start(string file)
        {
            
            StreamWriter s = File.CreateText(file);
            int prevChan = 0;
            StringBuilder sb = new StringBuilder();
            DataView dv = ChannelTable.menu.Tables["Menu"].DefaultView;
            dv.Sort = "Chan";
            
            foreach (DataRowView dr in dv)
            {
                string ip = dr[0].ToString();
                int chan = (int)dr[1];
                string name = dr[2].ToString();
                string firstaudio = dr[4].ToString().Split(",".ToCharArray())[0];
                string group = dr[3].ToString();
                string locked = "LOCKED=0";

                if (((prevChan != chan)&&(chan!=0)) || (sb.Length == 0))
                {
                    sb.Append("\r\nCHANNEL=" + chan.ToString() + ";NAME=" + name + ";" + locked + ";GROUP=" + group + ";AUDIO=" + firstaudio + "+" + ip);
                }
                else
                {
                    sb.Append("," + firstaudio + "+" + ip);
                }
                prevChan = chan;
            }
            // Drops the "\r\n" written ahead of the first CHANNEL entry.
            if (sb.Length >= 2)
                sb.Remove(0, 2);
            sb.Append("\r\n");
            s.Write(sb);
            s.Close();
        }
    }
}
