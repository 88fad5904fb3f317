/*
 * Runs the scanner, the scan button and the player against real MPEG-TS files sent by multicast
 * over loopback. A Sender thread keeps streaming a test file to one group. Meanwhile the test
 * thread starts the work and calls PumpUntil, which keeps the form's messages flowing until a
 * condition holds or a time limit runs out. The constructor refuses to run unless loopback is the
 * only network interface.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Player;
using Xunit;

namespace MctvPlaylistEditor.Tests
{
    /// <summary>
    /// Multicast: these run only inside a network namespace with loopback alone (README).
    /// </summary>
    public class StreamTests
    {
        const ushort Port = 5500;

        public StreamTests()
        {
            // The multicast groups used here must only reach loopback, so any other interface
            // fails every test in the class before it starts.
            Assert.True(NetworkInterface.GetAllNetworkInterfaces().All(nic => nic.Name == "lo"), "Run the tests inside a network namespace with loopback alone.");
        }

        /// <summary>
        /// Sends a test file's packets to one group, over and over, until disposed.
        /// </summary>
        sealed class Sender : IDisposable
        {
            readonly UdpClient client = new UdpClient();
            readonly Thread thread;
            volatile bool sending = true;

            public Sender(string file, string group)
            {
                byte[] ts = File.ReadAllBytes(WindowTests.Data(file));
                IPEndPoint to = new IPEndPoint(IPAddress.Parse(group), Port);
                thread = new Thread(delegate ()
                {
                    // Each datagram holds up to seven 188-byte packets (1316 bytes), with a 1 ms
                    // pause between sends. For example, a 1880-byte file of 10 packets is sent as
                    // 7 packets from offset 0, then the 3 left from 1316. The next offset is 2632
                    // % 1880 = 752, packet 4, so sending stays on packet boundaries but does not
                    // restart at 0.
                    for (int i = 0; sending; i = (i + 7 * 188) % ts.Length, Thread.Sleep(1))
                        client.Send(ts.Skip(i).Take(7 * 188).ToArray(), Math.Min(7 * 188, ts.Length - i), to);
                });
                thread.Start();
            }

            public void Dispose()
            {
                sending = false;
                thread.Join();
                client.Close();
            }
        }

        /// <summary>
        /// Returns when done() holds or after ms milliseconds, whichever comes first. It does not
        /// fail by itself, so each caller asserts afterwards.
        /// </summary>
        static void PumpUntil(Func<bool> done, int ms)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < ms)
            {
                // The test thread owns the forms, so it must handle window messages while it
                // waits, or form updates from other threads cannot go through.
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        [Fact]
        public void ScanAddsTheAddressThatCarriesAStreamWithItsNameAndLanguage()
        {
            DataTable menu = WindowTests.EmptyMenu();
            // The existing row numbered 4 must survive the scan, and the found stream is expected
            // to get the next number, 5.
            menu.Rows.Add("239.9.9.9:5500", 4, "Old", "", "", "");
            using (new Sender("mpeg2.ts", "239.5.5.2"))
            using (Form1 form = new Form1())
            {
                form.Show();
                Thread scan = new Thread(() => form.scan(new Scanner.Scanner(IPAddress.Any, -1, 2000), IPAddress.Parse("239.5.5.1"), IPAddress.Parse("239.5.5.2"), Port));
                scan.Start();
                PumpUntil(() => !scan.IsAlive, 10000);
                // One more pass handles messages posted just before the scan thread ended, before
                // the table is read.
                Application.DoEvents();
                Assert.False(scan.IsAlive);
            }
            Assert.Equal(new[] { "239.9.9.9:5500|4|Old|||", "239.5.5.2:5500|5|Test MPEG2||eng|" }, WindowTests.Rows(menu));
        }

        [Fact]
        public void StopEndsARunningScan()
        {
            WindowTests.EmptyMenu();
            using (Form1 form = new Form1())
            {
                form.Show();
                Control[] Find(string name) => form.Controls.Find(name, true);
                // No sender feeds any of these 200 addresses, so the scan is still running when
                // Stop is pressed.
                Find("firstAddressTextBox")[0].Text = "239.6.6.1";
                Find("lastAddressTextBox")[0].Text = "239.6.6.200";
                Find("portTextBox")[0].Text = Port.ToString();
                Button scan = (Button)Find("scanButton")[0];
                scan.PerformClick();
                Assert.Equal("Stop", scan.Text);
                PumpUntil(() => false, 500);
                Stopwatch watch = Stopwatch.StartNew();
                scan.PerformClick();
                PumpUntil(() => scan.Text == "Scan", 5000);
                Assert.Equal("Scan", scan.Text);
                // Stop must end the scan in under 5 seconds; this holds only if the scan checks
                // for the stop between addresses instead of running through the whole range.
                Assert.True(watch.ElapsedMilliseconds < 5000);
            }
        }

        [Theory]
        [InlineData("mpeg2.ts", 1024)]
        [InlineData("h264.ts", 1024)]
        public void PlayerTakesThePictureSizeAndClosesCleanly(string file, int width)
        {
            WindowTests.EmptyMenu().Rows.Add("239.5.5.3:5500", 1, "Film", "", "", "");
            using (new Sender(file, "239.5.5.3"))
            using (Form1 form = new Form1())
            {
                form.Show();
                DataGridView grid = form.Controls.OfType<DataGridView>().Single();
                grid.CurrentCell = grid.Rows[0].Cells[0];
                form.MainMenuStrip.Items.Find("playToolStripMenuItem", false)[0].PerformClick();
                PlayerWindow player = Application.OpenForms.OfType<PlayerWindow>().Single();
                Assert.Equal("239.5.5.3:5500", player.Text);
                // The window reaches the stream's picture size, 1024 by 576 in both test files,
                // only after the stream has been described, so the test waits up to 5 seconds.
                PumpUntil(() => player.ClientSize.Width == width, 5000);
                Assert.Equal(new System.Drawing.Size(width, 576), player.ClientSize);
                player.Close();
            }
        }
    }
}
