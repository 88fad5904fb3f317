/*
 * Tests each exporter by filling the program's shared Menu table, writing to a temporary file and
 * comparing the file's exact lines, text or XML. The exporters are given only a file name and
 * options, so they see the test rows only through that shared table; this is why tests can call
 * TwoChannels and ignore what it returns. xUnit makes a new instance of the class for each test,
 * so each test gets its own temporary file from the field, and Dispose deletes it.
 */
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using MulticastTV;
using Xunit;

namespace MctvPlaylistEditor.Tests
{
    public class ExportTests : System.IDisposable
    {
        /// <summary>
        /// GetTempFileName already creates an empty file, so exporters overwrite an existing file
        /// rather than create one.
        /// </summary>
        readonly string file = Path.GetTempFileName();

        public void Dispose()
        {
            File.Delete(file);
        }

        /// <summary>
        /// Two channels: news in two languages, both rows numbered 1, and sport in two groups.
        /// </summary>
        static DataTable TwoChannels()
        {
            DataTable menu = WindowTests.EmptyMenu();
            // Values in column order: address and port, channel number, name, comma-separated
            // groups, audio language, and a last "0" or "1" that the Atvlist export writes as
            // LOCKED.
            menu.Rows.Add("239.0.0.1:1234", 1, "news", "news", "eng", "0");
            menu.Rows.Add("239.0.0.2:1234", 1, "news", "news", "ger", "0");
            menu.Rows.Add("239.0.0.3:1234", 2, "sport", "sport,hd", "eng", "1");
            return menu;
        }

        [Fact]
        public void EnsureUniqueChanNumbersRaisesEachNumberNotAboveTheOneBefore()
        {
            DataTable menu = WindowTests.EmptyMenu();
            // Sorted, these are 0, 3, 3, 7; the expected 1, 3, 4, 7 shows 0 raised to 1, the
            // second 3 raised to 4 because it is not above the 3 before it, and 7 kept.
            foreach (int chan in new[] { 7, 3, 0, 3 })
                menu.Rows.Add("", chan);
            menu.DefaultView.Sort = "Chan";
            ExportToXspf.EnsureUniqueChanNumbers(menu.DefaultView);
            Assert.Equal(new[] { 1, 3, 4, 7 }, menu.DefaultView.Cast<DataRowView>().Select(row => (int)row["Chan"]));
        }

        [Fact]
        public void XspfWritesRenumberedTracksWithTheChosenExtensions()
        {
            TwoChannels();
            ExportToXspf.Start(file, "", 0);
            XDocument xspf = XDocument.Load(file);
            XNamespace ns = "http://xspf.org/ns/0/", mctv = "http://multicasttv.example/Home/playlist/0", vlc = "http://www.videolan.org/vlc/playlist/0";
            Assert.Equal(new[] { "udp://@239.0.0.1:1234", "udp://@239.0.0.2:1234", "udp://@239.0.0.3:1234" }, xspf.Descendants(ns + "location").Select(e => e.Value));
            // The numbers 1, 1, 2 are renumbered on export: the second 1 becomes 2, which pushes
            // the old 2 to 3.
            Assert.Equal(new[] { "1", "2", "3" }, xspf.Descendants(mctv + "chan").Select(e => e.Value));
            // Each group in a row's comma list becomes its own VLC node, so the "sport,hd" track
            // is listed under both the sport and hd nodes.
            Assert.Equal(new[] { "news:1,2", "sport:3", "hd:3" }, xspf.Descendants(vlc + "node").Select(n => n.Attribute("title").Value + ":" + string.Join(",", n.Elements().Select(i => i.Attribute("tid").Value))));

            ExportToXspf.Start(file, "rtp://@", 1);
            xspf = XDocument.Load(file);
            Assert.Equal("rtp://@239.0.0.1:1234", xspf.Descendants(ns + "location").First().Value);
            Assert.Empty(xspf.Descendants(mctv + "chan"));
            Assert.Equal(3, xspf.Descendants(vlc + "id").Count());

            ExportToXspf.Start(file, "", 2);
            xspf = XDocument.Load(file);
            Assert.Equal(3, xspf.Descendants(mctv + "chan").Count());
            Assert.Empty(xspf.Descendants(vlc + "id"));
            Assert.Empty(xspf.Descendants(vlc + "node"));
        }

        [Fact]
        public void M3uPutsTheNumberInTheDurationOrInTheTitle()
        {
            TwoChannels();
            // With true the number goes in the EXTINF duration field; every entry is followed by
            // an empty line. The numbers are renumbered to 1, 2, 3 as in the XSPF export.
            ExportToM3U.Start(file, true, "");
            Assert.Equal(new[] { "#EXTM3U", "#EXTINF:1,news", "udp://@239.0.0.1:1234", "", "#EXTINF:2,news", "udp://@239.0.0.2:1234", "", "#EXTINF:3,sport", "udp://@239.0.0.3:1234", "" }, File.ReadAllLines(file));
            ExportToM3U.Start(file, false, " http://proxy/udp/ ");
            Assert.Equal(new[] { "#EXTINF:0,1 - news", "http://proxy/udp/239.0.0.1:1234" }, File.ReadAllLines(file).Skip(1).Take(2));
        }

        [Fact]
        public void TanoNamesThePlaylistAndCapitalisesNamesAndGroups()
        {
            DataTable menu = WindowTests.EmptyMenu();
            // The rows are added out of order and are written sorted by number. Only the first of
            // the languages "eng,ger" is written, and the empty group between the two commas is
            // kept as ",,".
            menu.Rows.Add("239.0.0.3:1234", 2, "sport", "sport,,hd", "eng,ger", "1");
            menu.Rows.Add("239.0.0.1:1234", 1, "news", "news", "eng", "0");
            new ExportToM3uTano().Start(file, "My list");
            Assert.Equal(new[] { "#EXTM3U", "#EXTNAME:My list", "", "#EXTINF:1,News", "#EXTTV:News;eng;0", "udp://@239.0.0.1:1234", "",
                "#EXTINF:2,Sport", "#EXTTV:Sport,,Hd;eng;1", "udp://@239.0.0.3:1234", "" }, File.ReadAllLines(file));
        }

        [Fact]
        public void JavaScriptWritesTheSimplicityOrTheRecordingServerPlaylist()
        {
            // The quotes and the backslash must come out escaped as \" and \\ so that the
            // JavaScript string stays valid.
            TwoChannels().Rows[0]["Name"] = "say \"hi\" \\o/";
            ExportToSimplicityJs.Start(file, false);
            // Each entry holds a 0-based index, the renumbered channel as a string, the address
            // split into IP and port, and then the group, language, last value and "false".
            Assert.Equal("la=[[0,\"say \\\"hi\\\" \\\\o/\",\"1\",\"239.0.0.1\",\"1234\",\"news\",\"eng\",\"0\",\"false\"],[1,\"news\",\"2\",\"239.0.0.2\",\"1234\",\"news\",\"ger\",\"0\",\"false\"],"
                + "[2,\"sport\",\"3\",\"239.0.0.3\",\"1234\",\"sport\",\"eng\",\"1\",\"false\"]];", File.ReadAllText(file));
            ExportToSimplicityJs.Start(file, true);
            // true changes only the variable name, here MctvRecSrvPlaylist instead of la.
            Assert.StartsWith("MctvRecSrvPlaylist=[[0,\"say ", File.ReadAllText(file));
        }

        [Fact]
        public void AtvlistJoinsTheStreamsOfOneNumber()
        {
            // Number 0 stays 0 and is written first, so this export does not renumber. The two
            // rows numbered 1 are joined into one CHANNEL line with a language+address pair for
            // each stream.
            TwoChannels().Rows.Add("239.0.0.9:1234", 0, "radio", "radio", "eng", "0");
            ExportToAtvlist.Start(file);
            Assert.Equal("CHANNEL=0;NAME=radio;LOCKED=0;GROUP=radio;AUDIO=eng+239.0.0.9:1234\r\nCHANNEL=1;NAME=news;LOCKED=0;GROUP=news;AUDIO=eng+239.0.0.1:1234,ger+239.0.0.2:1234\r\n"
                + "CHANNEL=2;NAME=sport;LOCKED=0;GROUP=sport,hd;AUDIO=eng+239.0.0.3:1234\r\n", File.ReadAllText(file));
        }

        [Fact]
        public void GroupsKeepOneRowPerName()
        {
            // The culture is fixed because the exported rows are elements named after the current
            // culture, here "en-US".
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            // " NEWS " matches "news" once it is trimmed and compared without case, so only the
            // first news row (eng) is kept and the rows in ger and fre are dropped.
            TwoChannels().Rows.Add("239.0.0.4:1234", 3, " NEWS ", "other", "fre", "0");
            new ExportGroups().Start(file);
            Assert.Equal(new[] { "news|news|eng", "sport|sport,hd|eng" }, XDocument.Load(file).Root.Elements("en-US")
                .Select(row => row.Element("Name").Value + "|" + row.Element("Group").Value + "|" + row.Element("Audio").Value));
        }
    }
}
