/*
 * Edits a colour attribute of a domain object that is stored as an integer ARGB value, while the
 * property grid sees a Color. Reads turn a stored Int32 into a Color, and writes and conversions
 * turn a Color back into an Int32. Input that is not a Color is ignored on write and passed
 * through unchanged on conversion. The colour picker editor is created on first use and released
 * by Dispose.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using Siemens.Automation.Basics;
    using Siemens.Automation.UI.Controls;
    using Siemens.Welrator.ES.Interfaces;
    using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
    using Siemens.Welrator.FunctionCharts.Logic.Common;

    internal class PropertyAdapterColorPicker : PropertyAdapterDomainConv, IDisposable
    {
        private ColorPickerTypeEditor m_TypeEditor;

        public PropertyAdapterColorPicker(string name, IDomainObject domainObject, int attributeId, string undoTextId, bool addDefaultEntry)
            : base(name, domainObject, attributeId, typeof(Color), undoTextId, new ColorTypeConverter(addDefaultEntry))
        {
        }

        public void Dispose()
        {
            if (m_TypeEditor != null)
            {
                m_TypeEditor.Dispose();
                m_TypeEditor = null;
            }
        }

        public override object PropertyValue
        {
            get
            {
                object value = base.PropertyValue;
                if (value is Int32)
                {
                    // For example, a stored value of -16777216 becomes opaque black; any value
                    // that is not an integer is returned as the base produced it.
                    value = Color.FromArgb((Int32)value);
                }
                return value;
            }
        }

        public override void SetValueWithoutCommand(object value)
        {
            if (value is Color)
            {
                base.SetValueWithoutCommand(((Color)value).ToArgb());
            }
        }

        public override object TypeEditor
        {
            get
            {
                if (m_TypeEditor == null)
                {
                    m_TypeEditor = new ColorPickerTypeEditor();
                }
                return m_TypeEditor;
            }
        }

        protected override object TryConvertValue(object inputValue)
        {
            if (!(inputValue is Color))
            {
                // Leave invalid values untouched.
                return inputValue;
            }
            // The converter is asked to produce Int32 so the converted value matches what
            // SetValueWithoutCommand writes.
            return TypeConverter.ConvertTo(inputValue, typeof(Int32));
        }
    }
}
