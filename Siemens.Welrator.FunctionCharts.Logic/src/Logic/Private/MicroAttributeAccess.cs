/*
 * Reads and writes one micro attribute of a domain object, with optional converters applied on the
 * way in and out. When the object type is known, values equal to the attribute's default are not
 * forced into new storage. Uniqueness checks and unique value assignment go through the micro
 * context's name service.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.MicroFrame;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class MicroAttributeAccess : AttributeDataAccess
    {
        private readonly MicroAttributeId m_MicroAttributeId;
        private readonly Converter<object, object> m_InConverter;
        private readonly Converter<object, object> m_OutConverter;
        /// <summary>
        /// Stays null when the short constructor is used; then only null counts as a default value
        /// in WriteValue.
        /// </summary>
        private readonly IMicroAttributeInfo m_AttributeInfo;

        public MicroAttributeAccess(MicroAttributeId microAttributeId, Converter<object, object> inConverter = null,
            Converter<object, object> outConverter = null)
        {
            m_MicroAttributeId = microAttributeId;
            m_InConverter = inConverter;
            m_OutConverter = outConverter;
        }

        /// <summary>
        /// Looks up the attribute's meta info so that WriteValue can compare against its
        /// DefaultValue.
        /// </summary>
        public MicroAttributeAccess(IWorkingContext workingContext, MicroTypeId microTypeId,
            MicroAttributeId microAttributeId, Converter<object, object> inConverter = null,
            Converter<object, object> outConverter = null)
            : this(microAttributeId, inConverter, outConverter)
        {
            var microContext = workingContext.LoadMicroContext();
            var microType = microContext.Meta.GetObjectType(microTypeId);
            m_AttributeInfo = microType.GetAttribute(microAttributeId);
        }

        /// <summary>
        /// A domain object without a micro object reads as null, and the out converter is skipped
        /// in that case.
        /// </summary>
        public override object ReadValue(DomainObject/*!*/ obj)
        {
            var microObject = obj.MicroObject;
            if (microObject == null)
                return null;

            var value = microObject.GetAttribute(m_MicroAttributeId);
            if (m_OutConverter != null)
                value = m_OutConverter(value);

            return value;
        }

        public override void WriteValue(DomainObject/*!*/ obj, object value)
        {
            // Conversion runs first, so the default comparison below sees the stored form of the
            // value.
            if (m_InConverter != null)
                value = m_InConverter(value);

            // We don't want to write default values to workspace.
            if (value == null || m_AttributeInfo != null && value.Equals(m_AttributeInfo.DefaultValue))
            {
                // Null or default values are written only to a micro object that already exists,
                // while other values fetch data through GetData(true), the form these classes use
                // before any write.
                var microObject = obj.MicroObject;
                if (microObject != null)
                    microObject.SetAttribute(m_MicroAttributeId, value);
            }
            else
            {
                var microObject = DataHelper.ToMicroObject(obj.GetData(true));
                microObject.SetAttribute(m_MicroAttributeId, value);
            }
        }

        public override bool IsUniqueValue(DomainObject/*!*/ obj, object suggestedValue)
        {
            // Asks the name service whether suggestedValue would be unique for this attribute on
            // the object's current micro object.
            var microObject = obj.MicroObject;
            return microObject.Context.NameService.IsUniqueValue(microObject, m_MicroAttributeId, suggestedValue);
        }

        public override object SetUniqueValue(DomainObject/*!*/ obj, object suggestedValue)
        {
            // Obtains the data with GetData(true) and lets the name service store a unique value
            // derived from suggestedValue, returning the value actually set.
            var microObject = DataHelper.ToMicroObject(obj.GetData(true));
            return microObject.Context.NameService.SetUniqueValue(microObject, m_MicroAttributeId, suggestedValue);
        }

        public override object GetDataId()
        {
            return m_MicroAttributeId;
        }
    }
}
