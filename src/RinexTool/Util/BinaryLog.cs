using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace RinexTool.Util
{
    /// <summary>
    /// What a receiver's binary data file holds: the ids of its $BIN messages, the receiver's
    /// text replies to $JI and $JT, and the GPS time of its first observation epoch.
    /// </summary>
    public class BinaryLog
    {
        private static readonly DateTime GpsEpoch = new DateTime(1980, 1, 6);

        public readonly HashSet<int> MessageIds = new HashSet<int>();

        /// <summary>
        /// Fields of the receiver's replies; null where the file holds no reply.
        /// </summary>
        public string SerialNumber, Firmware, ReceiverType;

        public DateTime? FirstEpoch;

        /// <summary>
        /// Reads the file; a missing file holds nothing. A message is "$BIN", the id and the data
        /// length (uint16, little-endian), the data, a 2-byte checksum and CR LF.
        /// </summary>
        public static BinaryLog Read(string path)
        {
            BinaryLog log = new BinaryLog();
            byte[] data = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
            int i = 0;
            while (i < data.Length)
            {
                if (StartsWith(data, i, "$BIN") && i + 8 <= data.Length)
                {
                    int id = BitConverter.ToUInt16(data, i + 4);
                    int length = BitConverter.ToUInt16(data, i + 6);
                    log.MessageIds.Add(id);
                    if (log.FirstEpoch == null && i + 8 + length <= data.Length)
                    {
                        log.FirstEpoch = Epoch(id, data, i + 8, length);
                    }
                    i += 8 + length + 4;
                }
                else if (StartsWith(data, i, "$>J"))
                {
                    // $>JI,SN,FLT,HW,PROD,SDATE,EDATE,SW,DSP and $>JT,TYPE
                    int end = Array.IndexOf(data, (byte)'\n', i);
                    if (end < 0)
                    {
                        end = data.Length;
                    }
                    string[] fields = Encoding.ASCII.GetString(data, i, end - i).TrimEnd('\r').Split(',');
                    if (fields[0] == "$>JI" && fields.Length > 7)
                    {
                        log.SerialNumber = fields[1];
                        log.Firmware = fields[7];
                    }
                    else if (fields[0] == "$>JT" && fields.Length > 1)
                    {
                        log.ReceiverType = fields[1];
                    }
                    i = end;
                }
                else
                {
                    i++;
                }
            }
            return log;
        }

        private static bool StartsWith(byte[] data, int offset, string text)
        {
            if (offset + text.Length > data.Length)
            {
                return false;
            }
            for (int i = 0; i < text.Length; i++)
            {
                if (data[offset + i] != text[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Bin96 holds the week at data offset 2 and the time of week at 4; Bin76 and Bin66 hold
        /// the time of week at 0 and the week at 8. Other messages carry no epoch.
        /// </summary>
        private static DateTime? Epoch(int id, byte[] data, int offset, int length)
        {
            if (id == 96 && length >= 12)
            {
                return GpsEpoch.AddDays(7 * BitConverter.ToUInt16(data, offset + 2)).AddSeconds(BitConverter.ToDouble(data, offset + 4));
            }
            if ((id == 76 || id == 66) && length >= 10)
            {
                return GpsEpoch.AddDays(7 * BitConverter.ToUInt16(data, offset + 8)).AddSeconds(BitConverter.ToDouble(data, offset));
            }
            return null;
        }
    }
}
