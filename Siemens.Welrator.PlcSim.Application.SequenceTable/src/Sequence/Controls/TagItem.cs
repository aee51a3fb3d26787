/*
 * Immutable pair of a name string and an address string, both set once by the constructor.
 */
namespace Siemens.Welrator.PlcSim.Sequence.Controls
{
    public class TagItem
    {
        public TagItem(string name, string addr)
        {
            Name = name;
            Addr = addr;
        }

        public string Name { get; }

        public string Addr { get; }
    }
}
