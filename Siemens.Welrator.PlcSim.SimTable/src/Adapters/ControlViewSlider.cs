/*
 * Two factories lazily expose the Min and Max bounds of a sim-table row's slider range as
 * byte-array properties. Each passes its base class the row's core object, a property name, a
 * SliderRangeConverter, a SliderRelevantRowChanges watcher and a default byte array computed from
 * bit width and process value format. GetChildObject finds the slider range child through
 * SliderUtil, or creates it when asked. CreatePropertyAdapter wraps that child in a
 * SliderRangeAdapter whose getter and setter read and write the Min or Max blob. The Max factory
 * mirrors the Min factory, touching the other bound.
 */
namespace Siemens.Welrator.PlcSim.SimTable.Adapters
{
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Automation.ObjectFrame;
    using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
    using Siemens.Welrator.PlcSim.Common;
    using Siemens.Welrator.PlcSim.SimTable.Model;
    using Siemens.Welrator.PlcSim.SimTable.TypeConverters;

    internal class ControlViewSliderMinFactory : LazyAdapterFactory
    {
        /// <summary>
        /// Kept so the adapter's getter can rebuild the default blob once the range object has been
        /// deleted.
        /// </summary>
        private long BitWidth;

        public ControlViewSliderMinFactory(
            ISimTableRow parent,
            long bitWidth,
            IFormattableRow processValueFormat)
            : base(
                parent.CoreObject,
                MinPropertyName,
                new SliderRangeConverter(parent),
                new SliderRelevantRowChanges(parent),
                SliderDefault.GetMinByteArray(bitWidth, processValueFormat))
        {
            BitWidth = bitWidth;
        }

        private static string MinPropertyName =>
            "Siemens.Welrator.PlcSim.SimTable.Slider.SliderRange.Min";

        /// <summary>
        /// With create false, this only looks up an existing child and may return null; with true,
        /// SliderUtil also creates the child and writes default bounds into it.
        /// </summary>
        protected override ICoreObject GetChildObject(bool create = false)
        {
            return SliderUtil.GetSliderRangeObject(Parent, create);
        }

        protected override IPropertyAdapter CreatePropertyAdapter(ICoreObject childObject)
        {
            // Attributes are fetched once, when the adapter is built, and the lambdas below
            // capture these instances.
            var range = childObject.GetAttributes<ISliderRange>();
            var simtable = Parent.GetAttributes<ISimTableRow>();
            var formattable = Parent.GetAttributes<IFormattableRow>();
            // A deleted range reads as the default bound instead of its stored blob, so the
            // adapter still yields a value after deletion.
            return new SliderRangeAdapter(
                childObject,
                MinPropertyName,
                () => !range.CoreObject.IsDeleted
                    ? range.Min
                    : SliderDefault.GetMinBlob(BitWidth, formattable),
                blob => {
                    // Writes to a deleted range object are dropped without error.
                    if (!range.CoreObject.IsDeleted) {
                        range.Min = blob;
                    }
                },
                () => new SliderRangeConverter(simtable),
                new SliderRelevantRowChanges(simtable));
        }
    }

    internal class ControlViewSliderMaxFactory : LazyAdapterFactory
    {
        private long BitWidth;

        public ControlViewSliderMaxFactory(
            ISimTableRow parent,
            long bitWidth,
            IFormattableRow processValueFormat)
            : base(
                parent.CoreObject,
                MaxPropertyName,
                new SliderRangeConverter(parent),
                new SliderRelevantRowChanges(parent),
                SliderDefault.GetMaxByteArray(bitWidth, processValueFormat))
        {
            BitWidth = bitWidth;
        }

        private static string MaxPropertyName =>
            "Siemens.Welrator.PlcSim.SimTable.Slider.SliderRange.Max";

        protected override ICoreObject GetChildObject(bool create = false)
        {
            return SliderUtil.GetSliderRangeObject(Parent, create);
        }

        protected override IPropertyAdapter CreatePropertyAdapter(ICoreObject childObject)
        {
            var range = childObject.GetAttributes<ISliderRange>();
            var simtable = Parent.GetAttributes<ISimTableRow>();
            var formattable = Parent.GetAttributes<IFormattableRow>();

            // Same pattern as the Min factory, using Max, GetMaxBlob and MaxPropertyName.
            return new SliderRangeAdapter(
                childObject,
                MaxPropertyName,
                () => !range.CoreObject.IsDeleted
                    ? range.Max
                    : SliderDefault.GetMaxBlob(BitWidth, formattable),
                blob => {
                    if (!range.CoreObject.IsDeleted) {
                        range.Max = blob;
                    }
                },
                () => new SliderRangeConverter(simtable),
                new SliderRelevantRowChanges(simtable));
        }
    }
}
