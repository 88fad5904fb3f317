using System;
using System.Data;

namespace MulticastTV
{
    /// <summary>
    /// The channel list. One row of the "Menu" table is one stream; the exports read its columns
    /// by index, so their order stays: Ip, Chan, Name, Group, Audio, Locked.
    /// </summary>
    static class ChannelTable
    {
        public static DataSet menu = new DataSet();

        static ChannelTable()
        {
            DataTable table = menu.Tables.Add("Menu");
            table.Columns.Add("Ip", typeof(string)).DefaultValue = "";
            table.Columns.Add("Chan", typeof(int)).DefaultValue = 0;
            table.Columns.Add("Name", typeof(string)).DefaultValue = "";
            table.Columns.Add("Group", typeof(string)).DefaultValue = "";
            table.Columns.Add("Audio", typeof(string)).DefaultValue = "";
            table.Columns.Add("Locked", typeof(string)).DefaultValue = "";
        }
    }
}
