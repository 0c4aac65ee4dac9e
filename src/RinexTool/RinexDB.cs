using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using RinexTool.Util;

namespace RinexTool
{
    /// <summary>
    /// The profile shared by every form: the station and output settings that the grid edits,
    /// what the binary data files hold, saving and loading as XML, and the conversion to RINEX,
    /// which RTKLIB's convbin does.
    /// </summary>
    public class RinexDB
    {
        public delegate void RinexConversionErrorHandler(string message);

        /// <summary>
        /// Fires on the thread that started the conversion once every convbin run has ended well.
        /// </summary>
        public event EventHandler RinexConversionComplete;

        /// <summary>
        /// Fires on the thread that started the conversion when a run fails or cannot start.
        /// </summary>
        public event RinexConversionErrorHandler RinexConversionError;

        /// <summary>
        /// The settings a profile holds, in the order they are saved and loaded. BinaryFile comes
        /// first: reading it fills the receiver fields, which the saved values then replace.
        /// </summary>
        private static readonly string[] ProfileSettings = {
            "BinaryFile", "SiteName", "SiteNumber", "ObserverName", "CompanyName",
            "RxSerialNumber", "RxType", "RxFirmware", "AntSerialNumber", "AntType",
            "ApproxLatitude", "ApproxLongitude", "ApproxHeight",
            "AntDeltaHeight", "AntDeltaEast", "AntDeltaNorth", "DataRate", "LengthLimit",
            "ObsFile", "NavFile", "L1L2Mode",
            "GlonassNavOutputFile", "BeiDouNavOutputFile", "GalileoNavOutputFile", "ConvertToRINEX2" };

        private const string ProfileRoot = "RinexProfile";

        // Made after the settings list, which its constructor uses.
        private static readonly RinexDB instance = new RinexDB();

        private string binaryFile = "";
        private List<BinaryLog> logs = new List<BinaryLog>();
        private CancellationTokenSource conversion = new CancellationTokenSource();

        public static RinexDB Instance
        {
            get { return instance; }
        }

        private RinexDB()
        {
            Clear();
        }

        public string SiteName { get; set; }
        public string SiteNumber { get; set; }
        public string ObserverName { get; set; }
        public string CompanyName { get; set; }
        public string RxSerialNumber { get; set; }
        public string RxType { get; set; }
        public string RxFirmware { get; set; }
        public string AntSerialNumber { get; set; }
        public string AntType { get; set; }
        public string ApproxLatitude { get; set; }
        public string ApproxLongitude { get; set; }
        public string ApproxHeight { get; set; }
        public string AntDeltaHeight { get; set; }
        public string AntDeltaEast { get; set; }
        public string AntDeltaNorth { get; set; }
        public string DataRate { get; set; }
        public string LengthLimit { get; set; }
        public string ObsFile { get; set; }
        public string NavFile { get; set; }
        public string L1L2Mode { get; set; }
        public string GlonassNavOutputFile { get; set; }
        public string BeiDouNavOutputFile { get; set; }
        public string GalileoNavOutputFile { get; set; }
        public bool ConvertToRINEX2 { get; set; }
        public bool DataChanged { get; set; }

        /// <summary>
        /// The report of the last conversion, as a terminal shows convbin's messages.
        /// </summary>
        public string SummaryFileContents { get; private set; }

        /// <summary>
        /// The input files, separated by ';'. Setting it reads each file: the message ids, the
        /// receiver's serial number, type and firmware where the file has them, the first epoch.
        /// </summary>
        public string BinaryFile
        {
            get { return binaryFile; }
            set
            {
                binaryFile = value;
                logs = value.Split(';').Select(BinaryLog.Read).ToList();
                foreach (BinaryLog log in logs)
                {
                    RxSerialNumber = log.SerialNumber ?? RxSerialNumber;
                    RxType = log.ReceiverType ?? RxType;
                    RxFirmware = log.Firmware ?? RxFirmware;
                }
            }
        }

        public bool ContainsBin65
        {
            get { return Holds(65); }
        }

        public bool ContainsBin66
        {
            get { return Holds(66); }
        }

        public bool ContainsBin76
        {
            get { return Holds(76); }
        }

        public bool ContainsBin96
        {
            get { return Holds(96); }
        }

        /// <summary>
        /// Whether any of the binary files holds a message with this id.
        /// </summary>
        private bool Holds(int id)
        {
            return logs.Any(log => log.MessageIds.Contains(id));
        }

        /// <summary>
        /// Back to a new profile: every setting empty but the data rate of 1 Hz, RINEX 3, no
        /// binary file and so no messages, nothing changed.
        /// </summary>
        public void Clear()
        {
            foreach (string name in ProfileSettings.Where(name => name != "ConvertToRINEX2"))
            {
                typeof(RinexDB).GetProperty(name).SetValue(this, "", null);
            }
            DataRate = "1";
            ConvertToRINEX2 = false;
            DataChanged = false;
        }

        public void WriteOutDbToXmlFile(string fileName)
        {
            new XElement(ProfileRoot, ProfileSettings.Select(
                name => new XElement(name, typeof(RinexDB).GetProperty(name).GetValue(this, null)))).Save(fileName);
            DataChanged = false;
        }

        public void ReadInXmlFromFile(string fileName)
        {
            XElement profile = XElement.Load(fileName);
            if (profile.Name != ProfileRoot)
            {
                throw new InvalidDataException(fileName + " is not a RINEX profile.");
            }
            foreach (string name in ProfileSettings)
            {
                XElement setting = profile.Element(name);
                PropertyInfo property = typeof(RinexDB).GetProperty(name);
                if (setting != null)
                {
                    property.SetValue(this, property.PropertyType == typeof(bool) ? (object)(bool)setting : setting.Value, null);
                }
            }
            DataChanged = false;
        }

        /// <summary>
        /// Starts the convbin runs on another thread; the events come back on this thread.
        /// </summary>
        public void StartRinexConversionProcess()
        {
            SynchronizationContext caller = SynchronizationContext.Current ?? new SynchronizationContext();
            CancellationToken token = (conversion = new CancellationTokenSource()).Token;
            SummaryFileContents = "";
            new Thread(() => RunConversion(caller, token)) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Ends the running convbin and the runs still to come; no event follows.
        /// </summary>
        public void StopRinexConversionProcess()
        {
            conversion.Cancel();
        }

        private void RunConversion(SynchronizationContext caller, CancellationToken token)
        {
            StringBuilder report = new StringBuilder();
            string error = null;
            try
            {
                foreach (string arguments in ConvbinRuns())
                {
                    using (Process convbin = Process.Start(new ProcessStartInfo("convbin", arguments)
                        { UseShellExecute = false, RedirectStandardError = true, CreateNoWindow = true }))
                    using (token.Register(() => Kill(convbin)))
                    {
                        // convbin reports on standard error; a line shows what follows its last
                        // carriage return, as on a terminal.
                        foreach (string line in convbin.StandardError.ReadToEnd().TrimEnd('\n').Split('\n'))
                        {
                            string shown = line.TrimEnd('\r', ' ');
                            report.Append(shown.Substring(shown.LastIndexOf('\r') + 1)).Append("\r\n");
                        }
                        convbin.WaitForExit();
                        if (token.IsCancellationRequested)
                        {
                            return;
                        }
                        if (convbin.ExitCode != 0)
                        {
                            error = report.ToString();
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            SummaryFileContents = report.ToString();
            caller.Post(state =>
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }
                if (error != null && RinexConversionError != null)
                {
                    RinexConversionError(error);
                }
                else if (error == null && RinexConversionComplete != null)
                {
                    RinexConversionComplete(this, EventArgs.Empty);
                }
            }, null);
        }

        private static void Kill(Process convbin)
        {
            try
            {
                convbin.Kill();
            }
            catch (Exception)
            {
                // It has ended already.
            }
        }

        /// <summary>
        /// The command line of each convbin run: one per input file, and for RINEX 3 one more for
        /// each GLONASS, Galileo or BeiDou navigation file, which the mixed nav file would hold.
        /// </summary>
        private IEnumerable<string> ConvbinRuns()
        {
            string[] inputs = BinaryFile.Split(';');
            for (int i = 0; i < inputs.Length; i++)
            {
                List<string> options = new List<string> { "-r", "hemis", "-v", ConvertToRINEX2 ? "2.11" : "3.03" };
                // With this option convbin waits for Bin66 after each GPS epoch.
                if (logs[i].MessageIds.Contains(66))
                {
                    options.AddRange(new[] { "-ro", "-ENAGLO" });
                }
                if (L1L2Mode == "L1 ONLY")
                {
                    options.AddRange(new[] { "-f", "1" });
                }
                else if (L1L2Mode == "L1/L2")
                {
                    options.AddRange(new[] { "-f", "2" });
                }
                if (DataRate != "")
                {
                    options.AddRange(new[] { "-ti", (1 / Number(DataRate)).ToString("R", CultureInfo.InvariantCulture) });
                }
                if (!ConvertToRINEX2 && LengthLimit != "" && logs[i].FirstEpoch != null)
                {
                    DateTime start = logs[i].FirstEpoch.Value;
                    options.Add("-ts");
                    options.AddRange(ConvbinTime(start));
                    options.Add("-te");
                    options.AddRange(ConvbinTime(start.AddSeconds(Number(LengthLimit))));
                }
                options.AddRange(new[] {
                    "-hm", SiteName, "-hn", SiteNumber, "-ho", HeaderFields(ObserverName, CompanyName),
                    "-hr", HeaderFields(RxSerialNumber, RxType, RxFirmware),
                    "-ha", HeaderFields(AntSerialNumber, AntType),
                    "-hd", HeaderFields(AntDeltaHeight, AntDeltaEast, AntDeltaNorth) });
                if (ApproxLatitude != "" && ApproxLongitude != "" && ApproxHeight != "")
                {
                    options.AddRange(new[] { "-hp", EarthCentredPosition() });
                }
                string[][] navFiles = {
                    new[] { "-g", Output(GlonassNavOutputFile, inputs[i], 'g'), "R" },
                    new[] { "-l", GalileoNavOutputFile, "E" }, new[] { "-b", BeiDouNavOutputFile, "C" } };
                List<string> run = new List<string>(options) {
                    "-o", Output(ObsFile, inputs[i], 'o'), "-n", Output(NavFile, inputs[i], 'n') };
                if (ConvertToRINEX2)
                {
                    run.AddRange(navFiles.Where(nav => nav[1] != "").SelectMany(nav => nav.Take(2)));
                }
                yield return CommandLine(run, inputs[i]);
                // RINEX 3 puts every system's navigation into the nav file, so one more run a file
                // writes only its system's there, every other system left out.
                foreach (string[] nav in navFiles.Where(nav => !ConvertToRINEX2 && nav[1] != ""))
                {
                    yield return CommandLine(options.Concat(new[] { "-n", nav[1] }).Concat("GREJSCI"
                        .Where(system => system.ToString() != nav[2]).SelectMany(system => new[] { "-y", system.ToString() })), inputs[i]);
                }
            }
        }

        /// <summary>
        /// Header fields separated by '/'. convbin skips an empty field, which would move the next
        /// one into its place, so an empty field is given as a space.
        /// </summary>
        private static string HeaderFields(params string[] fields)
        {
            return string.Join("/", fields.Select(field => field == "" ? " " : field));
        }

        private static double Number(string text)
        {
            return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// convbin reads a time as two arguments, y/m/d and h:m:s.
        /// </summary>
        private static string[] ConvbinTime(DateTime time)
        {
            return new[] {
                time.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture),
                time.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture) };
        }

        /// <summary>
        /// The approximate position as x/y/z in metres, earth-centred on WGS84, from the latitude
        /// and longitude in decimal degrees and the height in metres.
        /// </summary>
        private string EarthCentredPosition()
        {
            const double a = 6378137.0, f = 1 / 298.257223563, e2 = f * (2 - f);
            double latitude = Number(ApproxLatitude) * Math.PI / 180, longitude = Number(ApproxLongitude) * Math.PI / 180;
            double height = Number(ApproxHeight);
            double n = a / Math.Sqrt(1 - e2 * Math.Sin(latitude) * Math.Sin(latitude));
            double[] xyz = {
                (n + height) * Math.Cos(latitude) * Math.Cos(longitude),
                (n + height) * Math.Cos(latitude) * Math.Sin(longitude),
                (n * (1 - e2) + height) * Math.Sin(latitude) };
            return string.Join("/", xyz.Select(v => v.ToString("F4", CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// An output set to "AUTO" (several inputs) is named after each input as the grid names a
        /// single input's: its folder and name, the two-digit year and the type letter.
        /// </summary>
        private static string Output(string file, string input, char type)
        {
            if (file != "AUTO")
            {
                return file;
            }
            return Path.Combine(Path.GetDirectoryName(Path.GetFullPath(input)), Path.GetFileNameWithoutExtension(input)
                + "." + (DateTime.Now.Year % 100).ToString(CultureInfo.InvariantCulture) + type);
        }

        /// <summary>
        /// ProcessStartInfo takes one string: each argument quoted, a quote and the backslashes
        /// before a quote escaped, as Windows and Mono split a command line.
        /// </summary>
        private static string CommandLine(IEnumerable<string> options, string input)
        {
            return string.Join(" ", options.Concat(new[] { input }).Select(argument =>
                "\"" + Regex.Replace(Regex.Replace(argument, "(\\\\*)\"", "$1$1\\\""), "(\\\\+)$", "$1$1") + "\""));
        }
    }
}
