/*
 * Small value wrappers keep byte and bit widths apart as types, and a tag format pairs a default
 * display format with a size and a packed size.
 */
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Tags
{
    public struct ByteWidth
    {
        public ByteWidth(int value) : this()
        {
            Value = value;
        }

        public int Value { get; private set; }
    }

    public struct BitWidth
    {
        public BitWidth(int value) : this()
        {
            Value = value;
        }

        public int Value { get; private set; }
    }

    public class TagFormat
    {
        public TagFormat(Format defaultFormat, BitWidth size, BitWidth? packedSize = null)
        {
            DefaultFormat = defaultFormat;
            Size = size;
            // When no packed size is given, the packed size equals the full size.
            PackedSize = packedSize ?? size;
        }

        public Format DefaultFormat { get; private set; }

        public BitWidth Size { get; private set; }

        public BitWidth PackedSize { get; private set; }
    }
}
