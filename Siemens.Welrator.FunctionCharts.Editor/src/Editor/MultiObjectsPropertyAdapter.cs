/*
 * Presents several property adapters as one, so that one property can be edited on several objects
 * at once. Reads, type information and services come from the first adapter in the list. A write
 * goes to every adapter inside a single multi-command from the editor's command processor. A value
 * passes validation only if no adapter's own validator rejects it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Global;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.FunctionCharts.EditorLogic;

namespace Siemens.Welrator.FunctionCharts.Editor
{
    class MultiObjectsPropertyAdapter : IPropertyAdapter, IServiceProvider, IPropertyValidateValue
    {
        /// <summary>
        /// Stores the list as given. Every getter reads element 0, so the list must not be empty.
        /// </summary>
        public MultiObjectsPropertyAdapter(List<IPropertyAdapter> propertyAdapters,IELEditor editor)
        {
            m_PropertyAdapters = propertyAdapters;
            m_Editor = editor;

            m_IsSettingValue = false;
        }

        #region IPropertyAdapter 成员

        public bool Browsable
        {
            get { return m_PropertyAdapters[0].Browsable; }
        }

        public bool Enable
        {
            get { return m_PropertyAdapters[0].Enable; }
        }

        /// <summary>
        /// Handlers are accepted and dropped, so this adapter raises no change notifications of its
        /// own.
        /// </summary>
        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged
        {
            add { }
            remove { }
        }

        public string PropertyName
        {
            get { return m_PropertyAdapters[0].PropertyName; }
        }

        public object PropertyOwner
        {
            get { return m_PropertyAdapters[0].PropertyOwner; }
        }

        public Type PropertyType
        {
            get { return m_PropertyAdapters[0].PropertyType; }
        }

        public object PropertyValue
        {
            // Only the first adapter's value is shown, even when the other objects hold different
            // values.
            get
            { return m_PropertyAdapters[0].PropertyValue; }

            set
            {
                // Setting a child adapter can call back into this setter. The flag makes such
                // nested calls return at once.
                if (m_IsSettingValue)
                {
                    return;
                }
                m_IsSettingValue = true;

                ICommand cmd = null;
                try
                {
                    // The old and new values go to the command as strings, so all child changes
                    // are grouped under one command.
                    cmd = m_Editor.CommandProcessor.StartMultiCommand("FunctionCharts.MultiCommandSetPropertyValue", m_Editor.GetType(),
                        new object[] { Convert.ToString(m_PropertyAdapters[0].PropertyValue), Convert.ToString(value) });
                    foreach (IPropertyAdapter propAdapter in m_PropertyAdapters)
                        propAdapter.PropertyValue = value;
                }
                finally
                {
                    // The command is ended only if it was started. The flag is cleared even when a
                    // child setter throws.
                    if (cmd != null)
                        m_Editor.CommandProcessor.EndMultiCommand(cmd, false);

                    m_IsSettingValue = false;
                }
            }
        }

        public bool ReadOnly
        {
            get { return m_PropertyAdapters[0].ReadOnly; }
        }

        /// <summary>
        /// Writes the value to each adapter directly, without starting a multi-command.
        /// </summary>
        public void SetValueWithoutCommand(object value)
        {
            foreach (IPropertyAdapter propAdapter in m_PropertyAdapters)
                propAdapter.SetValueWithoutCommand(value);
        }

        public TypeConverter TypeConverter
        {
           get { return m_PropertyAdapters[0].TypeConverter; }
        }

        public object TypeEditor
        {
            get { return m_PropertyAdapters[0].TypeEditor; }         
        }

        #endregion

        #region IServiceProvider 成员

        public object GetService(Type serviceType)
        {
            // Returns this adapter so that validation covers all objects, not only the first one.
            if (serviceType == typeof(IPropertyValidateValue))
                return this;

            // The first adapter must implement IServiceProvider for this cast to work.
            return (m_PropertyAdapters[0] as IServiceProvider).GetService(serviceType);
        }
        #endregion IServiceProvider 成员
        #region IPropertyValidateValue 成员

        bool IPropertyValidateValue.ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            bool bValid = true;

            // Adapters that have no validator are skipped. The loop stops at the first rejection:
            // with three adapters, if the second rejects, the third is not checked.
            foreach (IPropertyAdapter propAdapter in m_PropertyAdapters)
            {
                IPropertyValidateValue propValidateValue = (propAdapter as IServiceProvider).GetService(typeof(IPropertyValidateValue)) as IPropertyValidateValue;
                if (propValidateValue != null)
                {
                    if (!propValidateValue.ValidateValue(inputValue, typeContext, cultureInfo, errorInfo))
                    {
                        bValid = false;
                        break;
                    }
                }
            }
            return bValid;
        }

        #endregion
        List<IPropertyAdapter> m_PropertyAdapters;
        IELEditor m_Editor;
        /// <summary>
        /// True only while PropertyValue's setter is running.
        /// </summary>
        bool m_IsSettingValue;
    }
}
