/*
 * Runs whole conversions of generated receiver logs through the shared RinexDB instance and checks
 * the RINEX files it writes. The constructor clears the instance and subscribes to its completion
 * and error events, and Dispose unsubscribes. Convert saves a log, points the output paths next to
 * it, starts the conversion and pumps messages until either event arrives, then returns the
 * observation file's lines. Header picks a header line by the label RINEX keeps from column 61 on.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace RinexTool.Tests
{
    /// <summary>
    /// Conversions of the test logs by the machine's convbin.
    /// </summary>
    public class ConversionTests : IDisposable
    {
        /// <summary>
        /// RinexDB.Instance is one object for the whole process, so settings from an earlier test
        /// stay until Clear runs in the constructor.
        /// </summary>
        private readonly RinexDB db = RinexDB.Instance;
        private string error;
        private bool complete;

        public ConversionTests()
        {
            db.Clear();
            db.RinexConversionComplete += Complete;
            db.RinexConversionError += Error;
        }

        public void Dispose()
        {
            // Without this the instance would keep calling the handlers of every finished test on
            // later runs.
            db.RinexConversionComplete -= Complete;
            db.RinexConversionError -= Error;
        }

        private void Complete(object sender, EventArgs e)
        {
            complete = true;
        }

        private void Error(string message)
        {
            error = message;
        }

        private string[] Convert(string name, int seconds)
        {
            db.BinaryFile = TestLog.Receiver(seconds).Save(name + ".bin");
            db.ObsFile = Path.Combine(Path.GetDirectoryName(db.BinaryFile), name + " out.obs");
            db.NavFile = Path.ChangeExtension(db.ObsFile, "nav");
            // Removing the old output means a file from an earlier run can't satisfy the read at
            // the end.
            File.Delete(db.ObsFile);
            db.StartRinexConversionProcess();
            // WaitFor pumps the message loop, so events posted to this thread can reach the
            // handlers while it waits.
            Assert.True(TestLog.WaitFor(() => complete || error != null));
            Assert.Null(error);
            return File.ReadAllLines(db.ObsFile);
        }

        private static string Header(string[] lines, string label)
        {
            // Header lines shorter than 61 characters have no label; First throws if no line
            // carries the label.
            return lines.First(line => line.Length > 60 && line.Substring(60).Trim() == label);
        }

        [Fact]
        public void ALogBecomesRinex3FilesWithTheProfileInTheirHeaders()
        {
            db.SiteName = "TESTSITE";
            db.SiteNumber = "1234";
            db.ObserverName = "Observer";
            db.CompanyName = "Agency";
            db.AntSerialNumber = "A1";
            db.AntType = "HEMA42           NONE";
            db.AntDeltaHeight = "1.5";
            db.AntDeltaEast = "0.1";
            db.AntDeltaNorth = "0.2";
            db.ApproxLatitude = "45";
            db.ApproxLongitude = "-75";
            db.ApproxHeight = "100";

            // Twenty seconds give one Bin96 epoch and 19 Bin76 epochs, so 20 epoch lines start
            // with ">", and the single ephemeris gives N=1.
            string[] obs = Convert("rinex3", 20);

            Assert.StartsWith("     3.03", obs[0]);
            Assert.StartsWith("TESTSITE", Header(obs, "MARKER NAME"));
            Assert.StartsWith("1234", Header(obs, "MARKER NUMBER"));
            Assert.StartsWith("Observer            Agency", Header(obs, "OBSERVER / AGENCY"));
            // The serial number, receiver type and firmware come from the log's $>JI and $>JT
            // replies.
            Assert.StartsWith("12345               MYRX                SW1.2", Header(obs, "REC # / TYPE / VERS"));
            // The type's runs of spaces arrive intact; the header's field holds its first 20 characters.
            Assert.StartsWith("A1                  HEMA42           NON", Header(obs, "ANT # / TYPE"));
            Assert.StartsWith("        1.5000        0.1000        0.2000", Header(obs, "ANTENNA: DELTA H/E/N"));
            // The expected values are latitude 45, longitude -75 and height 100 turned into
            // Earth-centred X, Y and Z.
            Assert.StartsWith("  1169256.8587 -4363726.0038  4487419.1195", Header(obs, "APPROX POSITION XYZ"));
            Assert.Contains("C2P", Header(obs, "SYS / # / OBS TYPES"));
            Assert.Equal(20, obs.Count(line => line.StartsWith(">")));
            Assert.Contains(File.ReadAllLines(db.NavFile), line => line.StartsWith("G03"));
            Assert.Contains("->rinex nav : " + db.NavFile + "\r\n", db.SummaryFileContents);
            Assert.Contains(": O=20 N=1\r\n", db.SummaryFileContents);
        }

        [Fact]
        public void Rinex2WithL1OnlyLeavesTheL2ObservationsOut()
        {
            db.ConvertToRINEX2 = true;
            db.L1L2Mode = "L1 ONLY";
            string[] obs = Convert("rinex2", 5);
            Assert.StartsWith("     2.11", obs[0]);
            // RINEX 2 with L1 only leaves two observation types, C1 and L1.
            Assert.Equal("     2    C1    L1", Header(obs, "# / TYPES OF OBSERV").Substring(0, 18));
        }

        [Fact]
        public void ALengthLimitEndsTheObservationsThatLongAfterTheFirstEpoch()
        {
            db.LengthLimit = "60";
            // The log has epochs at seconds 0 to 119; a 60-second limit ends the output at the
            // epoch one minute after the first.
            string[] obs = Convert("limit", 120);
            Assert.StartsWith("  2026    01    08    00    00   00.0", Header(obs, "TIME OF FIRST OBS"));
            Assert.StartsWith("  2026    01    08    00    01   00.0", Header(obs, "TIME OF LAST OBS"));
        }

        [Fact]
        public void AMissingInputGivesConvbinsErrorAndAStoppedRunNoEvent()
        {
            db.BinaryFile = "/missing/site.bin";
            db.ObsFile = "/missing/site.obs";
            db.NavFile = "/missing/site.nav";
            db.StartRinexConversionProcess();
            Assert.True(TestLog.WaitFor(() => error != null || complete));
            // A missing input gives the converter's own message through the error event, and no
            // completion.
            Assert.Contains("no input file: /missing/site.bin", error);
            Assert.False(complete);

            error = null;
            db.BinaryFile = TestLog.Receiver(120).Save("stopped.bin");
            db.StartRinexConversionProcess();
            // Stopping right after starting lets neither event arrive within three seconds.
            db.StopRinexConversionProcess();
            Assert.False(TestLog.WaitFor(() => error != null || complete, 3));
        }
    }
}
