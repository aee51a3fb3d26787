/*
 * Immutable holder for a tag name, address, format and value, all fixed in the constructor; the
 * value defaults to an empty string when omitted.
 */
namespace Siemens.Welrator.PlcSim.Sequence.BusinessLogic.Sequence
{
    public class Trigger
    {
        public Trigger(string tagName, string address, string format, string value = "")
        {
            TagName = tagName;
            Address = address;
            Format = format;
            Value = value;
        }

        public string TagName { get; }

        public string Address { get; }

        public string Format { get; }

        public string Value { get; }
    }
}
