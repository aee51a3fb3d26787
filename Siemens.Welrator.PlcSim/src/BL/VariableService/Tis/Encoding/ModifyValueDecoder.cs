/*
 * Reads a modify value written by ModifyValueEncoder: a marker byte 6 followed by an immediate
 * long encoding.
 */
namespace Siemens.Welrator.PlcSim.BL.VariableService.Tis.Encoding
{
    internal class ModifyValueDecoder
    {
        private readonly ImmediateLongTisDecoder ImmLongTisDecoder;

        public ModifyValueDecoder(ImmediateLongTisDecoder immLongTisDecoder)
        {
            ImmLongTisDecoder = immLongTisDecoder;
        }

        public byte[] Decode(byte[] value, ref int position)
        {
            // The marker byte is consumed even when it does not match, and a mismatch yields an
            // empty array.
            if (value[position++] != 6)
                return new byte[0];
            return ImmLongTisDecoder.Decode(value, ref position);
        }
    }
}
