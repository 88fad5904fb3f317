using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace MulticastTV
{
    class ExportToM3uTano
    {
        public void Start(string file, string datasetname)
        {
            bool found = false;
            bool correct = false;
            List<string> duplSet = new List<string>();

            // Each pass recreates the file from scratch, so the correcting pass replaces the first
            // output instead of appending to it.
            while (true)
            {
                using StreamWriter s = File.CreateText(file);
                s.WriteLine("#EXTM3U");
                s.WriteLine("#EXTNAME:" + datasetname);
                s.WriteLine();

                int prevNum = 0;
                string prevName = "";
                DataView dv = ChannelTable.menu.Tables["Menu"].DefaultView;
                dv.Sort = "Chan";
                if (correct)
                {
                    ExportToXspf.EnsureUniqueChanNumbers(dv);
                }

                foreach (DataRowView dr in dv)
                {
                    string ip = dr[0].ToString();
                    int num = (int)dr[1];
                    string name = FirstToUpper(dr[2].ToString(), false);
                    string audio = dr[4].ToString().Split(",".ToCharArray())[0];
                    string group = FirstToUpper(dr[3].ToString(), true);
                    string locked = dr[5].ToString();
                    s.WriteLine("#EXTINF:" + num + "," + name);
                    s.WriteLine("#EXTTV:" + group + ";" + audio + ";" + locked);
                    s.WriteLine("udp://@" + ip);
                    s.WriteLine();

                    // Sorting by Chan puts equal numbers next to each other, so comparing each row
                    // with the previous one finds every duplicate; channel 0 is excluded. A run of
                    // 5, 5, 5 named A, B, C adds 5.A, 5.B, 5.B, 5.C.
                    if ((prevNum == num)&&(num!=0))
                    {
                        found = true;
                        duplSet.Add(prevNum.ToString() + "." + prevName);
                        duplSet.Add(num.ToString() + "." + name);
                    }
                    prevNum = num;
                    prevName = name;
                }
                s.Close();

                if (found)
                {
                    string sset = "";
                    foreach (string s1 in duplSet)
                    {
                        sset = sset + " " + s1;
                    }

                    if (MessageBox.Show("Some channels have the same number! ( " + sset + " ) Click OK to correct", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.OK)
                    {
                        correct = true;
                        found = false;
                        continue;
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
            }
        }
        /// <summary>
        /// Upper-cases only the first character. With commasep, each comma piece is handled on its
        /// own and the outer commas are trimmed, so "news,sport" becomes "News,Sport". An empty
        /// input is returned unchanged.
        /// </summary>
        string FirstToUpper(string input, bool commasep)
        {
            if (input.Length > 0)
            {
                if (commasep)
                {
                    string[] strarr = input.Split(",".ToCharArray());
                    string rstr = "";
                    foreach (string s in strarr)
                    {
                        string restWord = FirstToUpper(s, false) + ",";
                        rstr += restWord;
                    }
                    rstr = rstr.Trim(",".ToCharArray());
                    return rstr;
                }
                else
                {
                    string firstLetter = input.Substring(0, 1);
                    string restWord = firstLetter.ToUpper() + input.Remove(0, 1);
                    return restWord;
                }
            }
            else
                return input;
        }
    }

}
