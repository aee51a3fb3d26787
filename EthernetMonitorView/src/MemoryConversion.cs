/*
 * Turns the raw bytes of one device server record into an sCPS. It steps a cursor through the
 * fixed-size numbers, the eleven texts and the device slots in turn. Each read advances by its
 * field's size, so the order of the statements is the layout and must not be changed.
 */
using System;
using System.Text;

namespace EthernetMonitorView
{
    /// <summary>
    /// Reads one device server record of the list EMApiConnection hands to ETHDataCallback.
    /// A record is 57 + 1972 = 2029 bytes, little-endian:
    /// 57 bytes of numbers in the field order of sCPS (m_Status to m_chBonding; bytes, ushorts,
    /// m_bDHCP and the uints as 4 bytes; addresses as in sCPS.IP, 10.0.0.2 = 0x0A000002),
    /// then 1972 bytes: the 11 texts of sCPS in field order, 32 bytes each, NUL-terminated
    /// (352 bytes), and DeviceSlots devices of 36 bytes (occupy state as int, computer name as a
    /// 32-byte text).
    /// </summary>
    public static class MemoryConversion
    {
        public const int NumberBytes = 57;
        public const int TextAndDeviceBytes = 1972;
        /// <summary>
        /// 57 + 1972 = 2029 bytes.
        /// </summary>
        public const int RecordSize = NumberBytes + TextAndDeviceBytes;
        public const int TextSize = 32;
        public const int DeviceSlots = 45;
        /// <summary>
        /// An int occupy state plus a 32-byte name, 36 bytes; 45 slots take 1620 bytes.
        /// </summary>
        public const int DeviceSize = 4 + TextSize;

        public static void ConvertFromMemory(byte[] data, int index, out sCPS record)
        {
            // For example, a record at index 2029 needs at least 4058 bytes. This checks up front
            // that the whole record fits before any field is read.
            if (data.Length < index + RecordSize)
                throw new ArgumentException("The device data holds no whole record at " + index + ".");

            record = new sCPS();
            // Cursor that every read advances; after the numbers it stands at index + 57, and
            // after the texts at index + 409.
            var p = index;
            record.m_Status = (SERVERSTATUS)data[p++];
            // Any nonzero byte counts as true.
            record.m_bIsEmpty = data[p++] != 0;
            record.m_bDHCP = BitConverter.ToInt32(data, p); p += 4;
            record.m_unIPAddress = BitConverter.ToUInt32(data, p); p += 4;
            record.m_unSubNet = BitConverter.ToUInt32(data, p); p += 4;
            record.m_unGateway = BitConverter.ToUInt32(data, p); p += 4;
            record.m_unMACAddress = BitConverter.ToUInt32(data, p); p += 4;
            record.m_chHub = data[p++];
            record.m_usHWVersion = BitConverter.ToUInt16(data, p); p += 2;
            record.m_usFWVersion = BitConverter.ToUInt16(data, p); p += 2;
            record.m_chFWVendorVersion = data[p++];
            record.m_unChipModel = BitConverter.ToUInt32(data, p); p += 4;
            record.m_chHubSpeed = data[p++];
            record.m_chSegment = data[p++];
            record.m_usDateYear = BitConverter.ToUInt16(data, p); p += 2;
            record.m_usDateMonthDay = BitConverter.ToUInt16(data, p); p += 2;
            record.m_chEmbedded = data[p++];
            record.m_chEmbededDeviceMap = data[p++];
            record.m_chMounted = data[p++];
            record.m_usPowerSaveTime = BitConverter.ToUInt16(data, p); p += 2;
            record.m_chRootHubMultiTT = data[p++];
            record.m_chRaiseCounter = data[p++];
            record.m_chServerType = data[p++];
            record.m_uchEnumerated = data[p++];
            record.m_chHubEnumeratedFailed = data[p++];
            record.m_uchChipID = data[p++];
            record.m_uchsupport7Port = data[p++];
            record.m_uchDevicenumber = data[p++];
            record.m_chDeviceExistStatus = data[p++];
            record.m_chDeviceConfigStatus = data[p++];
            record.m_chUnicodeClientName = data[p++];
            record.m_chUnicodeLocationName = data[p++];
            record.m_chInitNotification = data[p++];
            record.m_chBonding = data[p++];

            record.m_chServerName = ReadText(data, ref p);
            record.m_chServerLocation = ReadText(data, ref p);
            record.m_chIPAddress = ReadText(data, ref p);
            record.m_chMacAddress = ReadText(data, ref p);
            record.m_chServerVersion = ReadText(data, ref p);
            record.m_chVendorVersion = ReadText(data, ref p);
            record.m_chCustomerVersion = ReadText(data, ref p);
            record.m_chWirelessVersion = ReadText(data, ref p);
            record.m_chPassword = ReadText(data, ref p);
            record.m_chPushScanDestionation = ReadText(data, ref p);
            record.m_uchLockedUser = ReadText(data, ref p);

            // SDevice is a struct, so each slot already exists in the array and is filled in
            // place.
            record.m_Device = new SDevice[DeviceSlots];
            for (var i = 0; i < DeviceSlots; i++)
            {
                record.m_Device[i].m_nOccupyState = BitConverter.ToInt32(data, p); p += 4;
                record.m_Device[i].m_chComputerName = ReadText(data, ref p);
            }
        }

        private static string ReadText(byte[] data, ref int p)
        {
            // Searches only this field's 32 bytes. For example, "ABC" then NUL at p = 57 gives 60,
            // decodes bytes 57 to 59 and moves p to 89. With no NUL, all 32 bytes are decoded.
            var length = Array.IndexOf(data, (byte)0, p, TextSize);
            var text = Encoding.UTF8.GetString(data, p, (length < 0 ? p + TextSize : length) - p);
            p += TextSize;
            return text;
        }
    }
}
