/*
 * Keeps a row's default display format in line with its tag type. Update finds the tag for the
 * row's address, falling back to a default chosen from memory area and bit width, then stores that
 * tag's default format on the row. It replaces the selected format only when the user had not
 * chosen a different one or when the chosen format is unsupported. Both writes run in transactions
 * that undo ignores.
 */
namespace Siemens.Welrator.PlcSim.SimTable.Variable.BusinessLogic
{
    using Siemens.Automation.ObjectFrame;
    using Siemens.Automation.ObjectFrame.BusinessLogic;
    using Siemens.Automation.CommonServices;
    using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
    using Siemens.Welrator.PlcSim.BL.VariableService.Tags;
    using Siemens.Welrator.PlcSim.Common;
    using Siemens.Welrator.PlcSim.VariableService;
    using Siemens.Welrator.PlcSim.VariableService.Tags;

    public class DefaultFormat : IBusinessLogicObject
    {
        public ICoreObject CoreObject { get; set; }

        public static DefaultFormat GetBl(ICoreObject co)
        {
            return co.GetBl<DefaultFormat>("PlcSim.Variable.DefaultFormat");
        }

        public void Update()
        {
            var address = CoreObject.GetAttributes<IAddress>();
            var tagType = GetTagType(address);

            var dtRow = CoreObject.GetAttributes<IFormattableRow>();
            var currentFormat = dtRow.FormatSelection;
            // Read before the default is overwritten, so the check below can tell whether the
            // selection still equals the old default.
            var lastaddressFormat = dtRow.DefaultFormat;
            CoreObject.InTransaction(() => { dtRow.DefaultFormat = tagType.DefaultFormat; }, TargetUndoBehavior.Ignore);
            if (currentFormat == tagType.DefaultFormat)
            {
                return;
            }
            // check if the user has not set a proper format manually
            if (lastaddressFormat == currentFormat || !Ioc.Resolve<FormatSupport>().GetSupportedFormatsFor(tagType.DefaultFormat, tagType.Size).ContainsKey(currentFormat))
            {
                CoreObject.InTransaction(() => { dtRow.FormatSelection = tagType.DefaultFormat; }, TargetUndoBehavior.Ignore);
            }
        }

        private static TagFormat GetTagType(IAddress address)
        {
            var tag = Ioc.Resolve<TagService>().FindMemberTag(address.Tag);
            // A tag that is not found, or that has no format, falls back to the default based on
            // the address.
            return tag?.Format ?? GetDefaultTypeForAddress(address);
        }

        public static TagFormat GetDefaultTypeForAddress(IAddress addr)
        {
            var size = new BitWidth((int)addr.BitWidth);
            switch (addr.Area)
            {
                case Area.Input:
                    return new TagFormat(Format.Hexadecimal, size);   // we default to binary for IQ

                // Memory is always Boolean, whatever its bit width.
                case Area.Memory:
                    return new TagFormat(Format.Boolean, size);

                default:
                    // Outside Input and Memory, a 1-bit address is Boolean and any wider address
                    // is Unsigned.
                    return addr.BitWidth == 1
                        ? new TagFormat(Format.Boolean, size)
                        : new TagFormat(Format.Unsigned, size);
            }
        }
    }
}
