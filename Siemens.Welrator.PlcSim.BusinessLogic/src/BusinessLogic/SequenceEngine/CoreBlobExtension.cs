/*
 * Decodes a blob's first four bytes, zero-padded at the end when shorter, as a big-endian integer
 * on little-endian hosts by reversing them for BitConverter.
 */
namespace Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine
{
    using System;
    using System.Linq;
    using Siemens.Automation.ObjectFrame;

    public static class CoreBlobExtension
    {
        public static int ReadLittleEndianInt32FromBigEndian(this CoreBlob blob)
        {
            byte[] array = blob.ReadToArray().Concat(Enumerable.Repeat((byte)0, 4)).Take(4).ToArray();
            Array.Reverse(array);
            return BitConverter.ToInt32(array, 0);
        }
    }
}
