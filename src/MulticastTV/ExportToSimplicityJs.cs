/*
 * Writes the channel table as one JavaScript array assignment, to MctvRecSrvPlaylist when recserv
 * is set and to la otherwise. Rows are sorted by channel number, and the view is first passed to
 * ExportToXspf.EnsureUniqueChanNumbers. Each row becomes an inner array of a running id, name,
 * channel, IP, port, group, first audio value, locked value and the string "false"; every item
 * except the id is quoted.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Windows.Forms;

namespace MulticastTV
{
    static class ExportToSimplicityJs
    {
        public static void Start(string file, bool recserv)
        {
            StreamWriter s = File.CreateText(file);
            if (recserv)
            {
                s.Write("MctvRecSrvPlaylist=[");
            }
            else
            {
                s.Write("la=[");
            }

            DataView dv = ChannelTable.menu.Tables["Menu"].DefaultView;
            dv.Sort = "Chan";
            ExportToXspf.EnsureUniqueChanNumbers(dv);

            int id = 0;
            foreach (DataRowView dr in dv)
            {
                string[] ipport = dr[0].ToString().Split(":".ToCharArray());
                string ip = HttpUtility.JavaScriptStringEncode(ipport[0]);
                string port = "";
                if (ipport.Length > 1)
                {
                    port = HttpUtility.JavaScriptStringEncode(ipport[1]);
                }
                int chan = (int)dr[1];
                // Only the first comma-separated value of name, audio, group and locked is kept.
                // Each value is escaped for the JavaScript string that it is written into.
                string name = HttpUtility.JavaScriptStringEncode(dr[2].ToString().Split(",".ToCharArray())[0]);
                string firstaudio = HttpUtility.JavaScriptStringEncode(dr[4].ToString().Split(",".ToCharArray())[0]);
                string group = HttpUtility.JavaScriptStringEncode(dr[3].ToString().Split(",".ToCharArray())[0]);
                string locked = HttpUtility.JavaScriptStringEncode(dr[5].ToString().Split(",".ToCharArray())[0]);

                // A comma goes before every entry except the first, so the list has no leading or
                // trailing comma.
                if (id > 0) s.Write(",");
                s.Write("[" + id.ToString() + ",\"" + name + "\",\""+chan.ToString()+"\",\"" + ip + "\",\"" + port + "\",\""+group+"\",\""+firstaudio+"\",\""+locked+"\",\"false\"]");
                id++;
            }
            s.Write("];");
            s.Close();
        }
    }
}
