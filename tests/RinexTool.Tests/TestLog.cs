using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RinexTool.Tests
{
    /// <summary>
    /// Writes a small receiver log in the $BIN format that convbin decodes, epochs from GPS week
    /// 2400, second 345600 (2026-01-08 00:00:00 GPS time), with four GPS satellites.
    /// </summary>
    internal class TestLog
    {
        public static readonly DateTime FirstEpoch = new DateTime(2026, 1, 8);
        private static readonly int[] Satellites = { 3, 7, 12, 19 };
        private readonly MemoryStream stream = new MemoryStream();

        public TestLog Text(string line)
        {
            byte[] text = Encoding.ASCII.GetBytes(line + "\r\n");
            stream.Write(text, 0, text.Length);
            return this;
        }

        public TestLog Message(int id, byte[] data)
        {
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(Encoding.ASCII.GetBytes("$BIN"));
            writer.Write((ushort)id);
            writer.Write((ushort)data.Length);
            writer.Write(data);
            writer.Write((ushort)data.Sum(b => b));
            writer.Write(new byte[] { 13, 10 });
            return this;
        }

        /// <summary>
        /// L1 code and carrier: week at 2, time of week at 4, then 12 channels of 24 bytes.
        /// </summary>
        public TestLog Bin96(int second)
        {
            byte[] data = new byte[300];
            Put(data, 2, BitConverter.GetBytes((ushort)2400));
            Put(data, 4, BitConverter.GetBytes(345600.0 + second));
            for (int i = 0; i < Satellites.Length; i++)
            {
                double range = 2.1e7 + Satellites[i] * 1000 + second * 100;
                Put(data, 12 + 24 * i, BitConverter.GetBytes(Satellites[i] | 40 << 8 | 5 << 24));
                Put(data, 16 + 24 * i, BitConverter.GetBytes(1 | 1000 << 4));
                Put(data, 20 + 24 * i, BitConverter.GetBytes(range));
                Put(data, 28 + 24 * i, BitConverter.GetBytes(range + 1));
            }
            return Message(96, data);
        }

        /// <summary>
        /// L1 and L2: time of week at 0, week at 8; from 16, L2 channels, L1 channels and the
        /// upper bits of each L1 range with its satellite.
        /// </summary>
        public TestLog Bin76(int second)
        {
            byte[] data = new byte[448];
            Put(data, 0, BitConverter.GetBytes(345600.0 + second));
            Put(data, 8, BitConverter.GetBytes((ushort)2400));
            for (int i = 0; i < Satellites.Length; i++)
            {
                double range = 2.1e7 + Satellites[i] * 1000 + second * 100;
                int upper = (int)(range / 256), lower = (int)((range - upper * 256.0) * 256);
                Put(data, 340 + 4 * i, BitConverter.GetBytes(Satellites[i] | upper << 13));
                Put(data, 160 + 12 * i, BitConverter.GetBytes(400 | 5 << 24));
                Put(data, 164 + 12 * i, BitConverter.GetBytes(1000 << 1));
                Put(data, 168 + 12 * i, BitConverter.GetBytes(lower));
                Put(data, 16 + 12 * i, BitConverter.GetBytes(300 | 5 << 24));
                Put(data, 20 + 12 * i, BitConverter.GetBytes(900 << 1));
                Put(data, 24 + 12 * i, BitConverter.GetBytes((lower + 100) & 0xFFFF));
            }
            return Message(76, data);
        }

        /// <summary>
        /// A GPS ephemeris of satellite 3: subframes 1 to 3, each word's 24 data bits shifted up by 6.
        /// </summary>
        public TestLog Bin95()
        {
            byte[] data = new byte[128];
            Put(data, 0, BitConverter.GetBytes((ushort)3));
            for (int subframe = 1; subframe <= 3; subframe++)
            {
                Put(data, 12 + (subframe - 1) * 40, BitConverter.GetBytes((57600 << 7 | subframe << 2) << 6));
            }
            return Message(95, data);
        }

        /// <summary>
        /// The receiver's replies, a Bin96 epoch, an ephemeris and a Bin76 epoch each second after.
        /// </summary>
        public static TestLog Receiver(int seconds)
        {
            TestLog log = new TestLog().Text("$>JI,12345,FLT,HW,PROD,SDATE,EDATE,SW1.2,DSP").Text("$>JT,MYRX").Bin96(0).Bin95();
            for (int second = 1; second < seconds; second++)
            {
                log.Bin76(second);
            }
            return log;
        }

        public string Save(string name)
        {
            string path = Path.Combine(Path.GetTempPath(), "RinexToolTests", name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, stream.ToArray());
            return path;
        }

        private static void Put(byte[] data, int offset, byte[] value)
        {
            value.CopyTo(data, offset);
        }

        /// <summary>
        /// Lets posted callbacks run on this thread until the condition holds or time runs out.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int seconds = 30)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return condition();
        }
    }
}
