/*
 * Property adapter over one slider range bound whose storage comes in as delegates. A read calls
 * GetValue and copies the CoreBlob into a byte array. A write wraps a byte array in a new CoreBlob
 * and passes it to SetValue. The type converter is obtained from a factory delegate rather than
 * stored.
 */
namespace Siemens.Welrator.PlcSim.SimTable.Adapters
{
    using System;
    using System.ComponentModel;

    using Siemens.Automation.ObjectFrame;
    using Siemens.Welrator.PlcSim.Common.PropertyAdapters;
    using Siemens.Welrator.PlcSim.Common.PropertyAdapters.V15;

    internal class SliderRangeAdapter : CommonModelPropertyAdapter<byte[]>
    {
        private readonly Func<TypeConverter> GetConverter;

        private readonly Func<CoreBlob> GetValue;

        private readonly SliderRelevantRowChanges RowChanges;

        private readonly Action<CoreBlob> SetValue;

        public SliderRangeAdapter(
            ICoreObject range,
            string propertyName,
            Func<CoreBlob> getValue,
            Action<CoreBlob> setValue,
            Func<TypeConverter> getConverter,
            SliderRelevantRowChanges rowChanges)
            : base(range, propertyName)
        {
            GetValue = getValue;
            SetValue = setValue;
            GetConverter = getConverter;
            RowChanges = rowChanges;
        }

        /// <summary>
        /// Each read of TypeConverter calls the delegate; the factories in this code pass one that
        /// builds a new SliderRangeConverter each time.
        /// </summary>
        public override TypeConverter TypeConverter => GetConverter();

        public override Type PropertyType { get; } = typeof(byte[]);

        public override void SetValueWithoutCommand(object value)
        {
            // Values that are not byte arrays, including null, are ignored without error.
            if (!(value is byte[] blobValue)) {
                return;
            }

            SetValue(new CoreBlob(blobValue));
        }

        protected override object GetPropertyValue()
        {
            return GetValue().ReadToArray();
        }
    }
}
