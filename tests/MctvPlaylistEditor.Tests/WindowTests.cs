/*
 * Holds the helpers that the other test classes use, and tests CSV and Excel import into the
 * program's one static Menu table and its grid. EmptyMenu gives every test that table with no rows
 * and no sort. Data finds the test files in the "data" folder beside the test build. Rows turns
 * each row into "|"-joined text so that a test can compare whole rows at once.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MulticastTV;
using Xunit;

// The Menu table is one static table for the whole program.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MctvPlaylistEditor.Tests
{
    public class WindowTests
    {
        internal static DataTable EmptyMenu()
        {
            DataTable menu = ChannelTable.menu.Tables["Menu"];
            menu.Clear();
            // Tests sort the table's DefaultView by "Chan"; without this reset, that sort would
            // carry into later tests that read the view or the grid.
            menu.DefaultView.Sort = "";
            return menu;
        }

        internal static string Data(string name)
        {
            return Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "data", name);
        }

        internal static string[] Rows(DataTable table)
        {
            return table.Rows.Cast<DataRow>().Select(row => string.Join("|", row.ItemArray)).ToArray();
        }

        [Fact]
        public void TheGridShowsTheRowsOfTheMenuTable()
        {
            DataTable menu = EmptyMenu();
            using (Form1 form = new Form1())
            {
                form.Show();
                DataGridView grid = form.Controls.OfType<DataGridView>().Single();
                form.importChannels(Data("channels.csv"), false);
                menu.Rows.Add("239.1.1.2:1234", 7, "Sport", "", "eng", "");
                // The grid is bound to the shared table: rows added after the form opens, by
                // import or directly, appear with no refresh, and the grid's new-row line is
                // skipped.
                Assert.Equal(new object[] { "Music", "Music", "Film, Classic", "Sport" }, grid.Rows.Cast<DataGridViewRow>().Where(row => !row.IsNewRow).Select(row => row.Cells["Name"].Value));
            }
        }

        [Fact]
        public void ExcelImportGivesARowForEachStreamAndSkipsRowsWithoutIp()
        {
            DataTable menu = EmptyMenu();
            using (Form1 form = new Form1())
                Assert.True(form.importChannels(Data("channels.xls"), true));
            // One channel in two languages comes out as two rows with the same number. The
            // workbook row with no IP gives no row.
            Assert.Equal(new[] { "239.1.1.1:1234|1|News One|news|eng|0", "239.1.1.2:1234|1|News One|news|ger|0", "239.1.1.3:1234|3|Sport|sport,hd|eng|1" }, Rows(menu));
        }

        [Fact]
        public void CsvImportGivesARowForEachStream()
        {
            DataTable menu = EmptyMenu();
            using (Form1 form = new Form1())
                Assert.True(form.importChannels(Data("channels.csv"), false));
            Assert.Equal(new[] { "239.2.2.1:5000|5|Music|music|eng|0", "239.2.2.2:5000|5|Music|music|fre|0", "239.2.2.3:5000|6|Film, Classic|film,classic|eng|1" }, Rows(menu));
        }

        [Fact]
        public void AFileThatIsNotAWorkbookImportsNothing()
        {
            DataTable menu = EmptyMenu();
            // Read as a workbook, a CSV file gives null, not an empty table.
            Assert.Null(new ImportFromExcelAndCsv(Data("channels.csv")).FromExcell(new DataTable(), true));
            using (Form1 form = new Form1())
                Assert.False(form.importChannels(Data("mpeg2.ts"), true));
            Assert.Empty(menu.Rows);
        }
    }
}
