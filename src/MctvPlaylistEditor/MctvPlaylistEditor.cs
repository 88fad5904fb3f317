/*
 * Three plain data holders with read-write properties and no logic of their own. ComboBoxItem
 * pairs a display name with an integer index. ParseResult holds an address string, a name, a first
 * audio language and a received flag. ChanInfo holds a channel number, a group, an IP and a name.
 */
using System;
using System.Windows.Forms;
using MulticastTV;

namespace MctvPlaylistEditor
{
    class ComboBoxItem
    {
        private string name;
        private int index;

        public ComboBoxItem(string name, int index)
        {
            this.name = name;
            this.index = index;
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public int Index
        {
            get { return index; }
            set { index = value; }
        }
    }

    /// <summary>
    /// Every field starts as an empty string or false, so a new instance returns no null from its
    /// getters until a caller sets one to null.
    /// </summary>
    public class ParseResult
    {
        private string ipPort = "";
        private string name = "";
        private string firstAudLang = "";
        private bool dataReceived = false;

        public bool DataReceived
        {
            get { return dataReceived; }
            set { dataReceived = value; }
        }
        public string IpPort
        {
            get { return ipPort; }
            set { ipPort = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public string FirstAudLang
        {
            get { return firstAudLang; }
            set { firstAudLang = value; }
        }
    }

    public class ChanInfo
    {
        /// <summary>
        /// The four arguments are stored as given, with no check, so null or empty strings pass
        /// straight through to the getters.
        /// </summary>
        public ChanInfo(int num, string grp, string ipaddr, string ChanName)
        {
            chanNum = num;
            group = grp;
            ip = ipaddr;
            name = ChanName;
        }
        private int chanNum;
        public int ChanNum
        {
            get { return chanNum; }
            set { chanNum = value; }
        }
        private string group;
        public string Group
        {
            get { return group; }
            set { group = value; }
        }
        private string ip;
        public string Ip
        {
            get { return ip; }
            set { ip = value; }
        }
        private string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
    }
}
