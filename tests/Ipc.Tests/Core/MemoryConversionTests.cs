/*
 * Builds a raw device list in memory and reads records from it with MemoryConversion, checking
 * that each field lands at its offset. Records are 57 + 1972 = 2029 bytes apart. ConvertFromMemory
 * rejects a start whose record would run past the end of the buffer.
 */
using System;
using System.Text;
using EthernetMonitorView;
using Xunit;

namespace Ipc.Tests.Core
{
    public class MemoryConversionTests
    {
        /// <summary>
        /// Layout used here: the DHCP flag as an int at +2, the IPv4 address at +6, the subnet mask
        /// at +10 and the UTF-8 name at NumberBytes; 11 text fields later comes the device part,
        /// with the occupy state as an int and the PC name 4 bytes after it.
        /// </summary>
        private static void WriteRecord(byte[] data, int start, string name, uint ip, int dhcp, int occupyState)
        {
            BitConverter.GetBytes(dhcp).CopyTo(data, start + 2);
            BitConverter.GetBytes(ip).CopyTo(data, start + 6);
            BitConverter.GetBytes(0xFFFFFF00u).CopyTo(data, start + 10);
            Encoding.UTF8.GetBytes(name).CopyTo(data, start + MemoryConversion.NumberBytes);
            var device = start + MemoryConversion.NumberBytes + 11 * MemoryConversion.TextSize;
            BitConverter.GetBytes(occupyState).CopyTo(data, device);
            Encoding.UTF8.GetBytes("PC1").CopyTo(data, device + 4);
        }

        [Fact]
        public void RecordsOfTheDeviceList_AreReadAtTheirOffsets()
        {
            var data = new byte[2 * (57 + 1972)];
            WriteRecord(data, 0, "Server A", 0x0A000002, 1, 0);
            WriteRecord(data, 57 + 1972, "Server B", 0x0A000005, 0, 1);

            sCPS a, b;
            MemoryConversion.ConvertFromMemory(data, 0, out a);
            MemoryConversion.ConvertFromMemory(data, 57 + 1972, out b);

            Assert.Equal("Server A", a.m_chServerName);
            // The address is shown most significant byte first, so 0x0A000002 reads as 10.0.0.2.
            Assert.Equal("10.0.0.2", a.IP);
            Assert.True(a.DHCP);
            Assert.Equal(0, a.IsConnected);
            Assert.Equal("Server B", b.m_chServerName);
            Assert.Equal("10.0.0.5", b.IP);
            Assert.Equal(0xFFFFFF00u, b.m_unSubNet);
            Assert.True(b.Static);
            Assert.Equal(1, b.IsConnected);
            Assert.Equal("PC1", b.PcName);
        }

        [Fact]
        public void ShortDeviceList_Throws()
        {
            sCPS record;
            // A start of 2029 leaves only 100 of the buffer's 2129 bytes, less than one record.
            Assert.Throws<ArgumentException>(() => MemoryConversion.ConvertFromMemory(new byte[57 + 1972 + 100], 57 + 1972, out record));
        }
    }
}
