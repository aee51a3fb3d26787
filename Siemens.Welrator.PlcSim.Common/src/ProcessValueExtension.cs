using System;
using System.Linq;
using Siemens.Welrator.PlcSim.VplcApi.Types;

namespace Siemens.Welrator.PlcSim.Common
{
    public static class ProcessValueExtension
    {
        /// <summary>
        /// Values are kept in the controller's byte order (most significant byte first); the runtime takes them in
        /// this machine's order. A bit value is one byte and stays as it is. The value gets a reversed copy: the caller's
        /// array (which the write also hands to its listeners) stays as it is.
        /// </summary>
        public static void FixEndianness(this ProcessValue value)
        {
            if (BitConverter.IsLittleEndian && !value.Address.IsBool && value.Value != null)
            {
                value.Value = value.Value.Reverse().ToArray();
            }
        }
    }
}
