/*
 * Writes a value to modify as the marker byte 6 followed by its immediate long encoding;
 * ModifyValueDecoder reads the same layout back.
 */
using System.Collections.Generic;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Tis.Encoding
{
    internal class ModifyValueEncoder
    {
        private readonly ImmediateLongTisEncoder ImmLongTisEncoder;

        public ModifyValueEncoder(ImmediateLongTisEncoder immLongTisEncoder)
        {
            ImmLongTisEncoder = immLongTisEncoder;
        }

        public IEnumerable<byte> Encode(byte[] value)
        {
            yield return 6;
            foreach (var b in ImmLongTisEncoder.Encode(value))
                yield return b;
        }
    }
}
