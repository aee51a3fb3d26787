using Siemens.Automation.OMSPlus.Managed;

namespace Siemens.Welrator.PlcSim.Common.Oms
{
    /// <summary>
    /// Reads typed values from the attributes of an uploaded object: a plain attribute by its id, or an element of a
    /// structured attribute by the attribute's and the element's id.
    /// </summary>
    public static class OmsBlob
    {
        /// <summary>
        /// The secondary result a monitored value carries when it is valid.
        /// </summary>
        public const byte SecondaryrResultOk = 0;

        public static bool ReadUint32(Object obj, uint aid, uint elementAid, out uint value)
        {
            return Read(obj, aid, elementAid, out value);
        }

        public static bool ReadUInt16(Object obj, uint aid, uint elementAid, out ushort value)
        {
            return Read(obj, aid, elementAid, out value);
        }

        public static bool ReadUInt16(Object obj, uint aid, out ushort value)
        {
            return Read(obj, aid, out value);
        }

        public static int ReadLength(Object obj, uint aid, ref Error error)
        {
            byte[] blob = ReadByte(obj, aid, ref error);
            return blob == null ? 0 : blob.Length;
        }

        public static byte[] ReadByte(Object obj, uint aid, ref Error error)
        {
            var value = new Value();
            error = obj.GetVariable(new Aid(aid), value);
            byte[] blob = null;
            if (error.Succeeded)
            {
                error = value.GetValue(ref blob);
            }
            return blob;
        }

        public static Bitset32 ReadBitset32(Object obj, uint aid, ref Error error)
        {
            var value = new Value();
            uint bits = 0;
            error = obj.GetVariable(new Aid(aid), value);
            if (error.Succeeded)
            {
                error = value.GetValue(ref bits);
            }
            return new Bitset32(bits);
        }

        private static bool Read<T>(Object obj, uint aid, out T value)
        {
            var read = new Value();
            value = default(T);
            return obj.GetVariable(new Aid(aid), read).Succeeded && read.GetValue(ref value).Succeeded;
        }

        private static bool Read<T>(Object obj, uint aid, uint elementAid, out T value)
        {
            var read = new Value();
            value = default(T);
            return obj.GetVariableSubrange(new[] { aid, elementAid }, read).Succeeded && read.GetValue(ref value).Succeeded;
        }
    }

    /// <summary>
    /// A 32-bit flag word read from an object.
    /// </summary>
    public struct Bitset32
    {
        public Bitset32(uint value)
        {
            Value = value;
        }

        public uint Value { get; }

        public bool GetFlag(uint flag)
        {
            return (Value & flag) == flag;
        }
    }
}
