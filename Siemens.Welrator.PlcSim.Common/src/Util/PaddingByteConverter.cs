using System;
using System.Linq;
using System.Numerics;

namespace Siemens.Welrator.PlcSim.Common.Util
{
    /// <summary>
    /// Process values as the controller holds them: most significant byte first, padded to the width of the
    /// address. Integers in two's complement, floating-point values as REAL (4 bytes) or LREAL (8 bytes).
    /// </summary>
    public class PaddingByteConverter
    {
        public byte[] GetBytes(double value, int byteCount)
        {
            byte[] bytes = byteCount == 4 ? BitConverter.GetBytes((float)value) : BitConverter.GetBytes(value);
            return BitConverter.IsLittleEndian ? bytes.Reverse().ToArray() : bytes;
        }

        // An unsigned integer (byte to ulong) binds here rather than to the double overload.
        public byte[] GetBytes(ulong value, int byteCount) => GetBytes((BigInteger)value, byteCount);

        public byte[] GetBytes(BigInteger value, int byteCount, bool signed = false)
        {
            // BigInteger gives the shortest little-endian two's complement; it is extended with its sign to the width.
            byte[] little = value.ToByteArray();
            byte pad = value.Sign < 0 ? (byte)0xFF : (byte)0x00;
            var bytes = new byte[byteCount];
            for (int i = 0; i < byteCount; i++)
            {
                bytes[byteCount - 1 - i] = i < little.Length ? little[i] : pad;
            }
            return bytes;
        }

        public BigInteger GetProcessValueInt(byte[] bytes, bool signed)
        {
            // The sign byte that BigInteger expects is added for an unsigned value.
            var little = bytes.Reverse().Concat(signed ? new byte[0] : new byte[] { 0 }).ToArray();
            return new BigInteger(little);
        }

        public double GetProcessValueDouble(byte[] bytes)
        {
            byte[] machine = BitConverter.IsLittleEndian ? bytes.Reverse().ToArray() : bytes;
            return bytes.Length == 4 ? BitConverter.ToSingle(machine, 0) : BitConverter.ToDouble(machine, 0);
        }
    }

    /// <summary>
    /// Maps a value linearly from one range onto another (the slider's position and the process value).
    /// </summary>
    public class ValueScaler
    {
        public double ScaleDouble(double value, double fromMin, double fromMax, double toMin, double toMax)
        {
            return fromMax == fromMin ? toMin : toMin + (value - fromMin) * (toMax - toMin) / (fromMax - fromMin);
        }

        public double ScaleIntegerToDouble(BigInteger value, BigInteger fromMin, BigInteger fromMax, double toMin, double toMax)
        {
            return ScaleDouble((double)value, (double)fromMin, (double)fromMax, toMin, toMax);
        }

        public BigInteger ScaleDoubleToInteger(double value, double fromMin, double fromMax, BigInteger toMin, BigInteger toMax)
        {
            var scaled = new BigInteger(Math.Round(ScaleDouble(value, fromMin, fromMax, (double)toMin, (double)toMax)));
            return BigInteger.Max(toMin, BigInteger.Min(toMax, scaled));
        }
    }
}
