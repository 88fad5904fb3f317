/*
 * Keeps the shared Menu table bound to the grid, fills it from Excel or CSV imports or from a
 * multicast scan, and hands it to the exporters and the player. Imports and scan results both add
 * rows through addChannels, passing values by position in the same order: address:port, channel
 * number, name, group, audio language, locked. A scan runs on a background thread with its own
 * Scanner and posts each result and its end back to the UI thread with BeginInvoke. While the
 * scanner field is non-null a scan is running, and pressing the button again stops it.
 */
using System;
using System.Data;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using DirectShowLib;
using MctvPlaylistEditor.Properties;
using MulticastTV;
using Player;

namespace MctvPlaylistEditor
{
    /// <summary>
    /// The main window: the channel grid, the imports and exports, the scan and the player.
    /// </summary>
    public partial class Form1 : Form
    {
        /// <summary>
        /// The position of each card in Nics is the Index carried by its item in nicComboBox.
        /// </summary>
        private NetworkInterfaces nics = new NetworkInterfaces();
        /// <summary>
        /// Non-null from the start of a scan until scanEnded clears it on the UI thread.
        /// </summary>
        private Scanner.Scanner scanner = null;

        public Form1()
        {
            InitializeComponent();
            channelGridView.DataSource = ChannelTable.menu.Tables["Menu"];
            // The Index of each item (0, 1 or 2) is the value passed to ExportToXspf as the
            // extension choice.
            extensionComboBox.Items.Add(new ComboBoxItem("VLC and MulticastTV", 0));
            extensionComboBox.Items.Add(new ComboBoxItem("VLC only", 1));
            extensionComboBox.Items.Add(new ComboBoxItem("MulticastTV only", 2));
            extensionComboBox.SelectedIndex = 0;
            // The "Any" item carries -1, which selectedNic turns into IPAddress.Any and interface
            // -1; the other items carry their position i in nics.Nics.
            nicComboBox.Items.Add(new ComboBoxItem("Any", -1));
            for (int i = 0; i < nics.Nics.Count; i++)
                nicComboBox.Items.Add(new ComboBoxItem(nics.Nics[i].Name + " " + nics.Nics[i].Address, i));
            nicComboBox.SelectedIndex = 0;
            statusLabel.Image = Resources.Default;
        }

        /// <summary>
        /// Runs an import into a blueprint table and turns each "language+address:port" entry of
        /// its rows into one row of the Menu table. False when the workbook can't be opened.
        /// </summary>
        internal bool importChannels(string file, bool excel)
        {
            // Tells the importer which columns to fill; Ip holds an array of
            // "language+address:port" entries per channel.
            DataTable blueprint = new DataTable();
            blueprint.Columns.Add("Channel", typeof(int));
            blueprint.Columns.Add("Name", typeof(string));
            blueprint.Columns.Add("Group", typeof(string));
            blueprint.Columns.Add("Locked", typeof(string));
            blueprint.Columns.Add("Ip", typeof(string[]));
            ImportFromExcelAndCsv import = new ImportFromExcelAndCsv(file);
            // Null means the source could not be read; the CSV handler ignores the result.
            DataTable channels = excel ? import.FromExcell(blueprint, true) : import.fromCsv(blueprint);
            if (channels == null)
                return false;
            addChannels(delegate (DataTable menu)
            {
                foreach (DataRow row in channels.Rows)
                {
                    foreach (string stream in (string[])row["Ip"])
                    {
                        string[] audioAndIp = stream.Split(new char[] { '+' }, 2);
                        menu.Rows.Add(audioAndIp[1], row["Channel"], row["Name"], row["Group"], audioAndIp[0], row["Locked"]);
                    }
                }
            });
            return true;
        }

        /// <summary>
        /// Adds rows to the Menu table. Mono's grid takes the first row added to an empty table
        /// for a row that the user has started, so the grid is unbound meanwhile.
        /// </summary>
        private void addChannels(Action<DataTable> add)
        {
            DataTable menu = ChannelTable.menu.Tables["Menu"];
            // Checked before the add, so the grid is rebound only when the table started with no
            // visible rows.
            bool empty = menu.DefaultView.Count == 0;
            if (empty)
                channelGridView.DataSource = null;
            add(menu);
            if (empty)
                channelGridView.DataSource = menu;
        }

        /// <summary>
        /// Returns null when the user cancels. The filter is pairs of "description|pattern".
        /// </summary>
        private string askFile(FileDialog dialog, string filter)
        {
            dialog.Filter = filter;
            if (dialog.ShowDialog(this) == DialogResult.OK)
                return dialog.FileName;
            return null;
        }

        private void importExcelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string file = askFile(new OpenFileDialog(), "Excel workbook (*.xls)|*.xls|All files|*.*");
            // The message is shown only when a file was chosen and the import returned false.
            if (file != null && !importChannels(file, true))
                MessageBox.Show("The workbook " + file + " could not be opened.", "Import", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void importCsvToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string file = askFile(new OpenFileDialog(), "CSV file (*.csv)|*.csv|All files|*.*");
            if (file != null)
                importChannels(file, false);
        }

        private void xspfToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string file = askFile(new SaveFileDialog(), "XSPF playlist (*.xspf)|*.xspf");
            if (file != null)
                ExportToXspf.Start(file, ipPrefixTextBox.Text, ((ComboBoxItem)extensionComboBox.SelectedItem).Index);
        }

        private void m3uToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string file = askFile(new SaveFileDialog(), "M3U playlist (*.m3u)|*.m3u");
            if (file != null)
                ExportToM3U.Start(file, !chanInTitleCheckBox.Checked, ipPrefixTextBox.Text);
        }

        private void tanoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string file = askFile(new SaveFileDialog(), "M3U playlist (*.m3u)|*.m3u");
            if (file != null)
                new ExportToM3uTano().Start(file, playlistNameTextBox.Text);
        }

        private void simplicityToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string file = askFile(new SaveFileDialog(), "JavaScript (*.js)|*.js");
            if (file != null)
                ExportToSimplicityJs.Start(file, false);
        }

        private void recServToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string file = askFile(new SaveFileDialog(), "JavaScript (*.js)|*.js");
            if (file != null)
                ExportToSimplicityJs.Start(file, true);
        }

        private void atvlistToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string file = askFile(new SaveFileDialog(), "Atvlist (*.txt)|*.txt|All files|*.*");
            if (file != null)
                ExportToAtvlist.Start(file);
        }

        private void groupsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string file = askFile(new SaveFileDialog(), "Groups (*.xml)|*.xml");
            if (file != null)
                new ExportGroups().Start(file);
        }

        /// <summary>
        /// The card chosen in the scan panel: Any, or its address and interface index.
        /// </summary>
        private void selectedNic(out IPAddress nicIp, out int nicIndex)
        {
            int i = ((ComboBoxItem)nicComboBox.SelectedItem).Index;
            nicIp = i < 0 ? IPAddress.Any : nics.Nics[i].Address;
            // nicIndex is the interface's own Index, not its position in the list.
            nicIndex = i < 0 ? -1 : nics.Nics[i].Index;
        }

        private void playToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // CurrentRow is null on an empty grid, and the new-row placeholder has no bound
            // DataRowView.
            if (channelGridView.CurrentRow == null || channelGridView.CurrentRow.IsNewRow)
                return;
            string[] ipPort = ((DataRowView)channelGridView.CurrentRow.DataBoundItem)["Ip"].ToString().Split(':');
            IPAddress address;
            UInt16 port;
            if (ipPort.Length != 2 || !IPAddress.TryParse(ipPort[0], out address) || !UInt16.TryParse(ipPort[1], out port))
            {
                MessageBox.Show("The channel's Ip is not address:port.", "Play", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            IPAddress nicIp;
            int nicIndex;
            selectedNic(out nicIp, out nicIndex);
            // The player window is not modal, so several channels can be open at once.
            new PlayerWindow(nicIp, nicIndex, port, address).Show();
        }

        private void scanButton_Click(object sender, EventArgs e)
        {
            // A second press while scanning stops the scan. The field is reset later by scanEnded,
            // which the worker posts once its loop exits.
            if (scanner != null)
            {
                // Blocks until the scan's loop has ended.
                scanner.DestroyGraph();
                return;
            }
            IPAddress first, last;
            UInt16 port;
            int timeout;
            if (!IPAddress.TryParse(firstAddressTextBox.Text, out first) || !IPAddress.TryParse(lastAddressTextBox.Text, out last)
                || !UInt16.TryParse(portTextBox.Text, out port) || !Int32.TryParse(timeoutTextBox.Text, out timeout))
            {
                MessageBox.Show("Give the first and last address, the port and the timeout in ms.", "Scan", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            IPAddress nicIp;
            int nicIndex;
            selectedNic(out nicIp, out nicIndex);
            // The thread gets this local instance, so clearing the field in scanEnded does not
            // affect the running loop.
            Scanner.Scanner running = new Scanner.Scanner(nicIp, nicIndex, timeout);
            scanner = running;
            scanButton.Text = "Stop";
            Thread thread = new Thread(delegate () { scan(running, first, last, port); });
            // As a background thread it does not keep the process alive when the window closes.
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// The scan's loop, on a worker thread: each address from first to last gets the source
        /// filter for up to the timeout, and the stream it describes becomes a ParseResult.
        /// </summary>
        internal void scan(Scanner.Scanner scanner, IPAddress first, IPAddress last, UInt16 port)
        {
            scanner.initGraph();
            uint from = (uint)IPAddress.NetworkToHostOrder(BitConverter.ToInt32(first.GetAddressBytes(), 0));
            uint to = (uint)IPAddress.NetworkToHostOrder(BitConverter.ToInt32(last.GetAddressBytes(), 0));
            for (uint address = from; address <= to && scanner.m_State != GraphState.Exiting; address++)
            {
                IPAddress ip = new IPAddress(BitConverter.GetBytes(IPAddress.HostToNetworkOrder((int)address)));
                ParseResult result = new ParseResult();
                result.IpPort = ip + ":" + port;
                scanner.startGraph(ip, port);
                // Events are read only if the graph reached Running, m_mre was signalled within
                // m_Timeout, and no stop was requested meanwhile.
                if (scanner.m_State == GraphState.Running && scanner.m_mre.WaitOne(scanner.m_Timeout) && scanner.m_State != GraphState.Exiting)
                {
                    EventCode code;
                    IntPtr p1, p2;
                    // A timeout of 0 makes GetEvent return at once, so the loop drains only the
                    // events already queued.
                    while (scanner.m_mediaEvent.GetEvent(out code, out p1, out p2, 0) == 0)
                    {
                        if ((int)code == 800000)
                        {
                            scanner.m_parser.GetInfo();
                            if (scanner.m_parser.ProgrameList.Count > 0)
                            {
                                result.Name = scanner.m_parser.ProgrameList[0].Name;
                                if (scanner.m_parser.ProgrameList[0].Audio.Count > 0)
                                    result.FirstAudLang = scanner.m_parser.ProgrameList[0].Audio[0].Language;
                            }
                            // This is set even when the parser lists no programme, so the channel
                            // is still added without a name.
                            result.DataReceived = true;
                        }
                        // The parameters of every event taken from the queue are released,
                        // whatever its code.
                        scanner.m_mediaEvent.FreeEventParams(code, p1, p2);
                    }
                }
                // The filter is stopped and the graph cleaned for every address, whether or not
                // data arrived, before the next address is tried.
                scanner.stopFilter();
                scanner.cleanGraph();
                // The result is posted without waiting, so the scan goes on while the UI adds the
                // row.
                BeginInvoke(new Action<ParseResult>(addScanResult), result);
            }
            // Read before m_mreEventLoop is set, which marks the end of the loop for a stop in
            // progress.
            bool stopped = scanner.m_State == GraphState.Exiting;
            scanner.m_mreEventLoop.Set();
            // After a stop, the button's handler has already called DestroyGraph, so it is called
            // here only when the range ran to its end.
            if (!stopped)
                scanner.DestroyGraph();
            // It is posted after every addScanResult, so the scanner is reset only after all
            // results have been applied.
            BeginInvoke(new MethodInvoker(scanEnded));
        }

        private void addScanResult(ParseResult result)
        {
            statusLabel.Image = result.DataReceived ? Resources.Green : Resources.Default;
            statusLabel.Text = result.IpPort + " " + result.Name;
            if (result.DataReceived)
            {
                addChannels(delegate (DataTable menu)
                {
                    // On an empty table Max returns DBNull and the channel becomes 1. Otherwise it
                    // is one past the highest, so with a highest of 12 the new channel is 13.
                    object lastChan = menu.Compute("Max(Chan)", "");
                    int chan = lastChan == DBNull.Value ? 1 : (int)lastChan + 1;
                    // Group and Locked start empty for scanned channels.
                    menu.Rows.Add(result.IpPort, chan, result.Name, "", result.FirstAudLang, "");
                });
            }
        }

        private void scanEnded()
        {
            // Clearing the field lets the next click start a new scan instead of stopping one.
            scanner = null;
            scanButton.Text = "Scan";
        }
    }
}
