/*
 * Holds one password value for a platform dialog field, validates through the
 * IPropertyValidateValue it is given, and converts text with a SecurePasswordTypeConverter. Every
 * assignment to PropertyValue raises PropertyChanged, and ChartKhpDialogService reads the final
 * value back once the dialog returns.
 */
using System;
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Utilities = Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;

namespace Siemens.MC.Drives.Dcc.DccLogic.KnowHowProtection.DialogPropertyAdapter
{
    internal class ChartKhpDialogPropertyAdapter : IPropertyAdapter
    {
        private readonly IPropertyValidateValue m_Validator;
        private Type m_PropertyType;
        private TypeConverter m_TypeConverter;
        private object m_PropertyValue;

        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged;

        public ChartKhpDialogPropertyAdapter(IPropertyValidateValue validator)
        {
            // A null validator throws here, so GetService never hands out null for the validator
            // type.
            Utilities.Argument.VerifyNotNull(validator, nameof(validator));
            m_Validator = validator;
        }

        public object GetService(Type serviceType)
        {
            // Only the validator type is served; any other service request returns null.
            if (serviceType == typeof(IPropertyValidateValue))
            {
                return m_Validator;
            }

            return null;
        }

        public void SetValueWithoutCommand(object value)
        {
            //empty by design
        }

        #region PropertyAdapter interface: Nothing special implemented by any future

        public object PropertyValue
        {
            get { return m_PropertyValue; }
            set
            {
                // Raised on every set, even when the value is unchanged, and always tagged as a UI
                // change.
                m_PropertyValue = value;
                var args = new PropertyAdapterUpdateEventArgs
                {
                    PropertyChangedReason = PropertyChangedReason.UIChanged
                };
                OnPropertyChanged(args);
            }
        }

        /// <summary>
        /// Created on first read and reused afterwards.
        /// </summary>
        public TypeConverter TypeConverter => m_TypeConverter ?? (m_TypeConverter = new SecurePasswordTypeConverter());

        public object TypeEditor => null;

        /// <summary>
        /// Never assigned, so it reads false; PropertyOwner likewise stays null.
        /// </summary>
        public bool ReadOnly { get; }

        public bool Browsable => true;

        public bool Enable => true;

        public string PropertyName => string.Empty;

        public object PropertyOwner { get; }

        public Type PropertyType
        {
            get
            {
                // The type is fixed by the first non-null value seen here; later values of another
                // type do not change it, and before any value is set it returns null.
                if (m_PropertyType == null)
                {
                    var type = PropertyValue;
                    if (type != null)
                    {
                        m_PropertyType = type.GetType();
                    }
                }

                return m_PropertyType;
            }
        }

        #endregion

        protected virtual void OnPropertyChanged(PropertyAdapterUpdateEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }
    }
}
