/*
 * Writes the Name, Group and Audio values of each channel in the shared menu table to an XML file,
 * keeping one row per channel name.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace MulticastTV
{
    class ExportGroups
    {
        char[] plusdelimiter = { '+' };

        public void Start(string filename)
        {
            DataTable Groups = new DataTable();
            Groups.Columns.Add("Name", typeof(string));
            Groups.Columns.Add("Group", typeof(string));
            Groups.Columns.Add("Audio", typeof(string));
            Groups.Columns["Name"].DefaultValue = "";
            Groups.Columns["Group"].DefaultValue = "";
            Groups.Columns["Audio"].DefaultValue = "";
            Groups.PrimaryKey = new DataColumn[] { Groups.Columns["Name"] };
            // The current culture's IETF tag, such as "en-US", becomes the table name, which
            // WriteXml uses as the element name of each row.
            Groups.TableName = System.Threading.Thread.CurrentThread.CurrentCulture.IetfLanguageTag;

            foreach (DataRow row in ChannelTable.menu.Tables["Menu"].Rows)
            {
                // чтение таблицы с каналами
                DataRow dr1 = Groups.NewRow();
                dr1["Name"] = row["Name"];
                dr1["Group"] = row["Group"];
                dr1["Audio"] = row["Audio"];

                // Names that match after trimming and ignoring case, such as "News " and "news",
                // count as duplicates, so only the first such menu row is kept; skipping later
                // ones also keeps Rows.Add from adding the same primary-key Name twice.
                bool found = false;
                foreach (DataRow drn in Groups.Rows)
                {
                    if (string.Equals(drn["Name"].ToString().Trim(), dr1["Name"].ToString().Trim(), StringComparison.CurrentCultureIgnoreCase))
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                    Groups.Rows.Add(dr1);
            }
            Groups.WriteXml(filename);
        }
    }
}
