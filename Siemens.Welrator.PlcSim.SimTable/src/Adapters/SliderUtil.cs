/*
 * Helpers for the slider range child that a row links under the name "SliderRange". They find that
 * child or create it, and fill its Min and Max with defaults derived from bit width and process
 * value format.
 */
namespace Siemens.Welrator.PlcSim.SimTable.Adapters
{
    using Siemens.Automation.ObjectFrame;
    using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
    using Siemens.Welrator.PlcSim.Common;
    using Siemens.Welrator.PlcSim.SimTable.Model;

    static internal class SliderUtil
    {
        internal static ICoreObject GetSliderRangeObject(ICoreObject parent, bool create)
        {
            var formattable = parent.GetAttributes<IFormattableRow>();
            // A deleted parent yields null even when create is true.
            if (parent.IsDeleted) {
                return null;
            }

            var child = parent.GetLinkedObject(GetChildLinkName());
            // A newly created child gets default bounds through SetDefaultMinMax, using the bit
            // width from the row's IAddress.
            if (create && child == null) {
                child = SliderRange.CreateInstance(parent.Context, parent);
                var address = parent.GetAttributes<IAddress>();
                SetDefaultMinMax(parent, address.BitWidth, formattable);
            }

            return child;
        }

        public static string GetChildLinkName()
        {
            return "SliderRange";
        }

        public static void SetDefaultMinMax(
            ICoreObject prmParent,
            long bitwidth,
            IFormattableRow processValueFormat)
        {
            // Expanded rows get neither a range object nor defaults from this method.
            if (prmParent.IsTypeOf(typeof(ExpandedRow))) {
                return;
            }

            // Passing create true makes the range object if it is still missing before the bounds
            // are written.
            var minMaxObj = GetSliderRangeObject(prmParent, true);
            var minMax = minMaxObj.GetAttributes<ISliderRange>();
            minMax.Min = SliderDefault.GetMinBlob(bitwidth, processValueFormat);
            minMax.Max = SliderDefault.GetMaxBlob(bitwidth, processValueFormat);
        }
    }
}
