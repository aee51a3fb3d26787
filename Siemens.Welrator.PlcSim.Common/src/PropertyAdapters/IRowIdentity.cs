using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.PlcSim.Common.PropertyAdapters
{
    /// <summary>
    /// Names a table row for the user (in undo texts and messages): by its tag, its address or as empty.
    /// </summary>
    public interface IRowIdentity
    {
        RowIdentityResult Get(ICoreObject row);
    }

    /// <summary>
    /// What identifies a row: a valid tag, a valid address, address or tag text that is not valid, or nothing.
    /// </summary>
    public enum RowIdentityType
    {
        Empty,
        Tag,
        AddressValid,
        Address,
        Tag2
    }

    public class RowIdentityResult
    {
        public RowIdentityResult(RowIdentityType type, MultiLanguageString text)
        {
            Type = type;
            String = text;
        }

        public RowIdentityType Type { get; }

        public MultiLanguageString String { get; }
    }
}
