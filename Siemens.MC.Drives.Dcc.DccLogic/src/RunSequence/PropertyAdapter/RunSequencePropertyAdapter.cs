/*
 * Exposes one named, string-typed property of a run-sequence browsable to grid data binding. The
 * getter resolves the value by property name. "Target.SequenceView.Type" yields the chart type
 * text for task objects, "Target.Name" yields the domain object's name, and anything else yields
 * null. The setter and SetValueWithoutCommand have empty bodies. Parameter updates raised by a
 * DomainObjectBrowsable owner are re-raised as PropertyChanged with the adapter as sender.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.UI.Controls;
using Siemens.MC.Drives.Dcc.DccLogic.RunSequence.Browsing;
using Siemens.MC.Drives.Dcc.DccLogic.RunSequence.Logic;
using Siemens.MC.Drives.Dcc.DccLogic.RunSequence.UI;
using Siemens.MC.Drives.Dcc.DccLogic.UI;
using Siemens.Welrator.ES.Interfaces;

using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.RunSequence.PropertyAdapter
{
    /// <summary>
    /// Property adapter for the RunSequence.
    /// </summary>
    internal class RunSequencePropertyAdapter : IPropertyAdapter, IPropertyValidateValue
    {
        private readonly IWorkingContext m_WorkingContext;
        private readonly string m_PropertyName;
        private readonly IBrowsable m_RunSequenceBrowsable;
        private readonly IDomainObject m_DomainObject;
        /// <summary>
        /// Backing delegate for the PropertyChanged event; OnPropertyChanged invokes it.
        /// </summary>
        private EventHandler<PropertyAdapterUpdateEventArgs> m_PropertyChangedHandler;

        public object PropertyValue
        {
            get
            {
                // For example, "Target.SequenceView.Type" on a non-task object breaks out of the
                // switch and returns null.
                switch (m_PropertyName)
                {
                    case "Target.SequenceView.Type":
                        if (m_DomainObject.IsTypeOf(DomainObjectIds.Task.Type))
                        {
                            return Resources.SequenceView_TypeChart;
                        }
                        break;

                    case "Target.Name":
                        // The domain object is queried again on every read, so a rename is
                        // reflected without rebuilding the adapter. A missing service yields null.
                        IDomainObject domainObject = m_RunSequenceBrowsable.GetService<IDomainObject>();
                        return domainObject?.Name;
                }
                return null;
            }
            set { }
        }

        public System.ComponentModel.TypeConverter TypeConverter
        {
            get
            {
                // The value is plain text in every case, so the framework's standard string
                // converter and editor are used.
                return TypeDescriptor.GetConverter(typeof(string));
            }
        }

        public object TypeEditor
        {
            get
            {
                return TypeDescriptor.GetEditor(typeof(string), typeof(UITypeEditor));
            }
        }

        public bool ReadOnly
        {
            get
            {
                return false;
            }
        }

        public bool Browsable
        {
            get
            {
                return true;
            }
        }

        public bool Enable
        {
            get { return true; }
        }

        public string PropertyName
        {
            get { return m_PropertyName; }
        }

        public object PropertyOwner
        {
            get { return m_RunSequenceBrowsable; }
        }

        public Type PropertyType
        {
            get { return typeof(string); }
        }

        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged
        {
            add { m_PropertyChangedHandler += value; }
            remove
            {
                if (m_PropertyChangedHandler != null)
                {
                    m_PropertyChangedHandler -= value;
                }
            }
        }

        /// <summary>
        /// Creates a Type Adapter for the Browsable Group.
        /// </summary>
        public RunSequencePropertyAdapter(IWorkingContext workingContext, IBrowsable runSequenceBrowsable, string propertyName)
        {
            m_WorkingContext = workingContext;
            m_RunSequenceBrowsable = runSequenceBrowsable;
            m_PropertyName = propertyName;
            // Cached once, and the Type branch of the getter tests this cached object instead of
            // re-querying.
            m_DomainObject = runSequenceBrowsable.GetService<IDomainObject>();

            // Only DomainObjectBrowsable owners raise parameter updates. With any other owner,
            // this adapter never raises PropertyChanged.
            if (runSequenceBrowsable is DomainObjectBrowsable browsableGroup)
            {
                // Allow to receive the groups parameter updates.
                // Needed for example for changing "Name".
                browsableGroup.ParameterUpdatedEventHandler += OnPropertyChanged;
            }
        }

        /// <summary>
        /// Returns this adapter for adapter, validation and error-info requests. Returns the shared
        /// control facade extension factory instance for ICustomFacadeFactory, and null for
        /// anything else.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IPropertyAdapter))
            {
                return this;
            }

            if (serviceType == typeof(IPropertyValidateValue))
            {
                return this;
            }

            if (serviceType == typeof(IErrorInfo))
            {
                return this;
            }


            if (serviceType == typeof(ICustomFacadeFactory))
            {
                IControlFacadeExtensionFactory controlFacadeExtensionFactory =
                    ControlFacadeExtensionFactory.Instance;

                return controlFacadeExtensionFactory;
            }

            if (serviceType == typeof(IPropertyValidateValue))
            {
                return new CommonParameterValidateValue();
            }

            return null;
        }

        public void SetValueWithoutCommand(object value)
        {

        }
        /// <summary>
        /// A null input is rejected, but ErrorState is set to NoError so no error is shown. Any
        /// non-null value, including an empty string, is accepted.
        /// </summary>
        public bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            if (inputValue == null)
            {
                errorInfo.ErrorState = ErrorState.NoError;
                return false;
            }

            return true;
        }
        #region private methods

        /// <summary>
        /// Re-raises the event with this adapter as the sender, so subscribers see the adapter
        /// rather than the browsable.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyAdapterUpdateEventArgs eventArgs)
        {
            m_PropertyChangedHandler?.Invoke(this, eventArgs);
        }

        #endregion
    }
}
