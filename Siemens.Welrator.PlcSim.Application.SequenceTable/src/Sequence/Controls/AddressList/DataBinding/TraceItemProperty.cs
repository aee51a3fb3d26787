/*
 * Implements a minimal property adapter that stores one typed value under a fixed name. Setting
 * the value through either PropertyValue or SetValueWithoutCommand stores it and raises
 * PropertyChanged.
 */
using System;
using System.ComponentModel;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.PlcSim.Sequence.Controls.AddressList.DataBinding
{
    class TraceItemProperty<T> : IPropertyAdapter
    {
        private T Value;


        /**************************************
         **        Public Methods
         **************************************/

        public TraceItemProperty(string propertyName, T propertyValue)
        {
            PropertyName = propertyName;
            Value = propertyValue;
        }


        #region IPropertyAdapter Inherited Members


        /// <summary>
        /// Has no setter and is not assigned here, so it stays null.
        /// </summary>
        public object PropertyOwner { get; }

        /// <summary>
        /// Only stored; the setters below do not check it.
        /// </summary>
        public bool ReadOnly { get; set; }

        #endregion IPropertyAdapter Inherited Members

        
        #region IServiceProvider Inherited Members

        public object GetService(Type serviceType)
        {
            return null;
        }


        #endregion IServiceProvider Inherited Members

        #region IBrowsableIconAccess Inherited Members

        public bool Browsable => true;

        #endregion IBrowsableIconAccess Inherited Members

        #region IBrowsableMemberAccess Inherited Members

        public bool Enable => true;

        #endregion IBrowsableMemberAccess Inherited Members
        
        #region IPropertyAdapter Inherited Members


        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged;

        public string PropertyName { get; }

        public Type PropertyType => typeof(T);

        public object PropertyValue
        {
            get => Value;

            set => SetValueWithoutCommand(value);
        }

        /// <summary>
        /// Looks up a new converter for T on every access.
        /// </summary>
        public TypeConverter TypeConverter => TypeDescriptor.GetConverter(typeof(T));


        public object TypeEditor => null;


        public void SetValueWithoutCommand(object value)
        {
            // The value must be a T: a value of another type throws InvalidCastException, and for
            // T = bool a null value throws as well.
            Value = (T)value;
            // The reason is All combined by XOR with Browsing, which drops the Browsing flag when
            // All includes it.
            OnPropertyChanged(new PropertyAdapterUpdateEventArgs { PropertyChangedReason = PropertyChangedReason.All ^ PropertyChangedReason.Browsing });
        }

        private void OnPropertyChanged(PropertyAdapterUpdateEventArgs args)
        {
            PropertyChanged?.Invoke(this, args);
        }

        #endregion IPropertyAdapter Inherited Members
    }
}
