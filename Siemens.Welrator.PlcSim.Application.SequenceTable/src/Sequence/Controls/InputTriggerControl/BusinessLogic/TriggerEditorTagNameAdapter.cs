/*
 * Binds the trigger editor's tag text box to a string value and supplies the tag autocompletion
 * provider through GetService. Setting the value stores strings only and raises PropertyChanged;
 * validation accepts every input.
 */
using System;
using System.ComponentModel;
using System.Globalization;

using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.BL.VariableService.Tags;

namespace Siemens.Welrator.PlcSim.Sequence.Controls.InputTriggerControl.BusinessLogic
{
    internal class TriggerEditorTagNameAdapter : IPropertyAdapter, IServiceProvider, IPropertyValidateValue
    {
        private readonly IAutoCompletionSolutionProvider SolutionProvider;
        private string _Value;

        public TriggerEditorTagNameAdapter()
        {
            SolutionProvider = Ioc.Resolve<TagAutoComplete>();
        }

        public bool Browsable => true;

        public bool Enable => true;

        public string PropertyName => "TagTextBoxAdapter";

        public object PropertyOwner => null;

        public Type PropertyType => typeof(string);

        public object PropertyValue
        {
            get => _Value;
            set => SetValueWithoutCommand(value);
        }

        public bool ReadOnly => false;

        /// <summary>
        /// Starting with an empty handler lets the event be raised without a null check.
        /// </summary>
        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged = (sender, args) => { };

        public void SetValueWithoutCommand(object value)
        {
            // Non-string values, including null, leave the stored value unchanged and raise no
            // event.
            if (value is not string stringValue)
            {
                return;
            }

            _Value = stringValue;
            PropertyChanged(this, new PropertyAdapterUpdateEventArgs());
        }

        public TypeConverter TypeConverter => null;

        public object TypeEditor => null;

        /// <summary>
        /// Autocompletion requests get the TagAutoComplete instance, adapter and validation
        /// requests get this object itself, and any other type gets null.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IAutoCompletionSolutionProvider))
            {
                return SolutionProvider;
            }

            if (serviceType == typeof(IPropertyAdapter))
            {
                return this;
            }
            if (serviceType == typeof(IPropertyValidateValue))
            {
                return this;
            }

            return null;
        }

        public bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            // Every value passes, so this adapter never reports an input error.
            return true;
        }
    }
}
