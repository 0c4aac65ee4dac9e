/*
 * Tests RinexDB's profile save and load, how it reads one or more binary logs, and how
 * ConfigControlView picks its grid rows from the logs' message ids and the RINEX version. The
 * constructor clears the shared instance, so each test starts from the defaults.
 */
using System;
using System.IO;
using System.Linq;
using CustomControls;
using RinexTool.Util;
using Xunit;

namespace RinexTool.Tests
{
    public class RinexDBTests
    {
        private readonly RinexDB db = RinexDB.Instance;

        public RinexDBTests()
        {
            db.Clear();
        }

        [Fact]
        public void ASavedProfileLoadsBackUnchanged()
        {
            db.BinaryFile = TestLog.Receiver(2).Save("profile.bin");
            // Collects every public settable string property except BinaryFile, which reads the
            // log when assigned and already holds a real file.
            string[] names = typeof(RinexDB).GetProperties()
                .Where(p => p.PropertyType == typeof(string) && p.GetSetMethod() != null && p.Name != "BinaryFile").Select(p => p.Name).ToArray();
            foreach (string name in names)
            {
                // The double space in each value checks that runs of spaces survive the XML round
                // trip.
                typeof(RinexDB).GetProperty(name).SetValue(db, name + "  value", null);
            }
            db.ConvertToRINEX2 = true;
            db.DataChanged = true;
            string profile = Path.Combine(Path.GetTempPath(), "RinexToolTests", "profile.xml");
            db.WriteOutDbToXmlFile(profile);
            // Saving the profile clears DataChanged.
            Assert.False(db.DataChanged);

            db.Clear();
            // Clear restores DataRate "1" and RINEX 3, so the values checked after loading can
            // only have come from the file.
            Assert.Equal("1", db.DataRate);
            Assert.False(db.ConvertToRINEX2);
            db.DataChanged = true;
            db.ReadInXmlFromFile(profile);

            Assert.True(db.ConvertToRINEX2);
            Assert.False(db.DataChanged);
            // The log's messages are known again after loading, although Clear wiped them.
            Assert.True(db.ContainsBin76);
            foreach (string name in names)
            {
                Assert.Equal(name + "  value", typeof(RinexDB).GetProperty(name).GetValue(db, null));
            }

            File.WriteAllText(profile, "<Other />");
            // A file whose root element is not a profile is rejected with InvalidDataException.
            Exception error = Assert.Throws<InvalidDataException>(() => db.ReadInXmlFromFile(profile));
            Assert.Contains("not a RINEX profile", error.Message);
        }

        [Fact]
        public void ABinaryFileTellsItsMessagesReceiverAndFirstEpoch()
        {
            string first = TestLog.Receiver(3).Save("receiver.bin");
            string glonass = new TestLog().Message(66, new byte[352]).Save("glonass.bin");

            db.RxType = "KEPT";
            db.BinaryFile = glonass;
            Assert.True(db.ContainsBin66);
            Assert.False(db.ContainsBin76 || db.ContainsBin96 || db.ContainsBin65);
            // A log with no $>JT reply leaves RxType as it was.
            Assert.Equal("KEPT", db.RxType);

            // A semicolon list unions the message ids of every file, and the missing file adds
            // nothing.
            db.BinaryFile = first + ";" + glonass + ";" + "/missing.bin";
            Assert.True(db.ContainsBin66 && db.ContainsBin76 && db.ContainsBin96);
            Assert.Equal("12345", db.RxSerialNumber);
            Assert.Equal("MYRX", db.RxType);
            Assert.Equal("SW1.2", db.RxFirmware);

            Assert.Equal(TestLog.FirstEpoch, BinaryLog.Read(first).FirstEpoch);
            // A Bin76 at second 5 ahead of a Bin96 at second 6 makes the first epoch 5 s: the
            // first message carrying an epoch wins, whatever its id.
            Assert.Equal(TestLog.FirstEpoch.AddSeconds(5), BinaryLog.Read(new TestLog().Bin76(5).Bin96(6).Save("bin76.bin")).FirstEpoch);
        }

        private static string[] RowNames(ConfigControlView view)
        {
            // The rows are rebuilt on each call, so they follow the current state of RinexDB.
            view.AddRowsToPropertyControl();
            return view.propertiesControlView1.Rows.Select(row => row.Name).ToArray();
        }

        [Fact]
        public void TheRowsFollowTheMessagesAndTheVersion()
        {
            db.BinaryFile = TestLog.Receiver(2).Save("both.bin");
            ConfigControlView view = new ConfigControlView();
            Assert.Contains("LengthLimit", RowNames(view));
            // In RINEX 3 the length-limit row is present and the frequency row is absent.
            Assert.DoesNotContain("L1L2Mode", RowNames(view));
            Assert.Contains("GalileoNavOutputFile", RowNames(view));

            db.ConvertToRINEX2 = true;
            string[] rows = RowNames(view);
            // RINEX 2 drops the length-limit row; this log has no Bin66, so there is no GLONASS
            // nav row either.
            Assert.DoesNotContain("LengthLimit", rows);
            Assert.DoesNotContain("GlonassNavOutputFile", rows);
            CustomRow frequency = view.propertiesControlView1.Rows.Single(row => row.Name == "L1L2Mode");
            Assert.Equal(EditMode.Dropdown, frequency.Items[1].Editable);

            // A log with Bin96 and Bin66 but no Bin76 brings back the GLONASS nav row and fixes
            // the frequency to L1 ONLY, both in the grid and in RinexDB.
            db.BinaryFile = new TestLog().Bin96(0).Message(66, new byte[352]).Save("l1.bin");
            Assert.Contains("GlonassNavOutputFile", RowNames(view));
            frequency = view.propertiesControlView1.Rows.Single(row => row.Name == "L1L2Mode");
            Assert.Equal("L1 ONLY", frequency.Items[1].Text);
            Assert.Equal("L1 ONLY", db.L1L2Mode);
        }

        [Fact]
        public void EditingTheGridMarksTheProfileAndANewBinaryFileRebuildsTheRows()
        {
            string input = TestLog.Receiver(2).Save("edit.bin");
            db.BinaryFile = input;
            ConfigControlView view = new ConfigControlView();
            view.propertiesControlView1_Bind();
            PropertiesControlView grid = view.propertiesControlView1;
            string year = (DateTime.Now.Year % 100).ToString();
            // The default observation path is the log's folder and base name, a dot, the year's
            // last two digits and "o".
            Assert.Equal(Path.Combine(Path.GetDirectoryName(input), "edit." + year + "o"), db.ObsFile);

            db.ObsFile = "/chosen.obs";
            grid.BeginEdit(0, 1);
            grid.activeEditor.Text = "SITE";
            grid.EndEdit(true);
            Assert.True(db.DataChanged);
            // A path set by hand survives a later grid edit.
            Assert.Equal("/chosen.obs", db.ObsFile);

            db.ConvertToRINEX2 = true;
            db.BinaryFile = new TestLog().Bin96(0).Save("other.bin");
            grid.BeginEdit(0, 1);
            grid.activeEditor.Text = "SITE2";
            grid.EndEdit(true);
            Assert.Contains(grid.Rows, row => row.Name == "L1L2Mode");
            // After a new log and RINEX 2, the next accepted edit rebuilds the rows and derives
            // the nav path from the new base name, ending in "n".
            Assert.Equal(Path.Combine(Path.GetDirectoryName(input), "other." + year + "n"), db.NavFile);
        }
    }
}
