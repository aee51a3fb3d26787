/*
 * Common base for property-grid adapters bound to one domain object and one property id. Its
 * constructor fixes the object, working context, property id, target attribute and value type. It
 * supplies the default read-only and enable rules, which depend on write privilege and on whether
 * the device is online. Writes go through a lazily loaded command processor as a
 * "Common.SetProperty" command. Change notification is wired to the domain object's change event
 * only through the PropertyChanged accessors, which subscribe and unsubscribe as EventHelper
 * reports.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.MC.Drives.Dcc.Common;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.Umac;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.OnlineChange;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.PropertyAdapter
{
    /// <summary>
    /// Subclasses must supply PropertyValue. To accept writes they also override
    /// SetValueWithoutCommand, whose base version throws.
    /// </summary>
    internal abstract class PropertyAdapterBase : IPropertyAdapter, IServiceProvider, IPropertyValidateValue 
    {
        private readonly IDomainObject m_DomainObject;
        private readonly IWorkingContext m_WorkingContext;
        private readonly IPropertyContainer m_Container;
        private readonly string m_PropertyNameId;
        private readonly string m_TargetAttributeName;
        private readonly Type m_Type;
        private readonly bool m_ForceReadOnlyAlways;
        /// <summary>
        /// Listener list managed through EventHelper in the PropertyChanged accessors and read by
        /// OnObjectChanged and by subclasses through PropertyChangedEventHandler.
        /// </summary>
        private EventHandler<PropertyAdapterUpdateEventArgs> m_PropertyChanged;
        /// <summary>
        /// Loaded from the working context on first use of CommandProcessor, then reused.
        /// </summary>
        private ICommandProcessor m_CommandProcessor;

        protected PropertyAdapterBase(IPropertyContainer container, IDomainObject payload,
             string propertyNameId, string targetAttributeName, Type type):
            this(container, payload, propertyNameId, targetAttributeName, type, false)
        {
        }

        protected PropertyAdapterBase(IPropertyContainer container, IDomainObject payload,
             string propertyNameId, string targetAttributeName, Type type, bool forceReadOnly)
        {
            m_Container = container;
            m_DomainObject = payload;
            // The working context is taken from the payload once, so the payload must not be null.
            m_WorkingContext = payload.GetWorkingContext();
            m_PropertyNameId = propertyNameId;
            m_TargetAttributeName = targetAttributeName;
            m_Type = type;
            m_ForceReadOnlyAlways = forceReadOnly;
        }

        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged
        {
            add
            {
                // The domain object's change event is subscribed only when AddListener returns
                // true, and it is removed again only when RemoveListener returns true.
                if (EventHelper.AddListener(ref m_PropertyChanged, value))
                {
                    EnableEvent();
                }
            }
            remove
            {
                if (EventHelper.RemoveListener(ref m_PropertyChanged, value))
                {
                    DisableEvent();
                }
            }
        }

        protected IWorkingContext WorkingContext
        {
            get { return m_WorkingContext; }
        }

        protected IDomainObject DomainObject
        {
            get { return m_DomainObject; }
        }

        protected string PropertyNameId
        {
            get { return m_PropertyNameId; }
        }

        protected string TargetAttributeName
        {
            get { return m_TargetAttributeName; }
        }

        /////////////////////////////////////////////////////////////////////////////
        /// IPropertyAdapter implementation
        /////////////////////////////////////////////////////////////////////////////
        #region IPropertyAdapter

        public EventHandler<PropertyAdapterUpdateEventArgs> PropertyChangedEventHandler
        {
            get
            {
                return m_PropertyChanged;
            }
        }

        public virtual bool Browsable
        {
            get
            {
                return true;
            }
        }

        public virtual bool Enable
        {
            get
            {
                return !OnlineChangeGatekeeper.IsDeviceOnline(DomainObject, WorkingContext);
            }
        }

        public virtual string PropertyName
        {
            get
            {
                return m_PropertyNameId;
            }
        }

        public virtual object PropertyOwner
        {
            get
            {
                return m_Container;
            }
        }

        public abstract object PropertyValue { get; set; }

        /// <summary>
        /// A forced read-only flag wins. Otherwise the property is read-only when the user may not
        /// request changes or when the device is online.
        /// </summary>
        public virtual bool ReadOnly
        {
            get
            {
                if (m_ForceReadOnlyAlways)
                {
                    return true;
                }

                if (!DccPrivilegeChecker.MayRequestChange(WorkingContext))
                {
                    return true;
                }

                if (OnlineChangeGatekeeper.IsDeviceOnline(DomainObject, WorkingContext))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Turns argument, cast and invalid-operation exceptions thrown by ReadOnly into true, so a
        /// failing check locks the property instead of throwing.
        /// </summary>
        public virtual bool SafeReadOnly
        {
            get
            {
                try
                {
                    return ReadOnly;
                }
                catch (Exception exp) when (exp is ArgumentException
                    || exp is ArgumentNullException
                    || exp is InvalidOperationException
                    || exp is InvalidCastException
                    )
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Throws NotSupportedException, so any subclass that accepts writes must override it.
        /// </summary>
        public virtual void SetValueWithoutCommand(object value)
        {
            //no way as PropertyAdapter normally oriented in the universe of business logic
            throw new NotSupportedException();
        }

        public virtual Type PropertyType
        {
            get
            {
                return m_Type;
            }
        }

        public virtual object TypeEditor
        {
            get
            {
                // The editor and converter are looked up by the declared Type through
                // TypeDescriptor, so they follow whatever is registered for that type.
                return System.ComponentModel.TypeDescriptor.GetEditor(m_Type, typeof(UITypeEditor));
            }
        }

        public virtual TypeConverter TypeConverter
        {
            get
            {
                return System.ComponentModel.TypeDescriptor.GetConverter(m_Type);
            }
        }
        #endregion

        /// <summary>
        /// Answers three service types with this adapter and every other service type with null.
        /// </summary>
        public virtual object GetService(Type serviceType)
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

            return null;
        }

        #region IPropertyValidateValue

        /// <summary>
        /// Null input is rejected and marked with ErrorState.FixedValue. Any other value passes.
        /// </summary>
        public virtual bool ValidateValue(object inputValue, System.ComponentModel.ITypeDescriptorContext typeContext, System.Globalization.CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            if (inputValue == null)
            {
                errorInfo.ErrorState = ErrorState.FixedValue;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Hooked to the domain object's change event by the PropertyChanged add accessor and
        /// released by the remove accessor, so each subscription must be matched by a removal.
        /// </summary>
        protected void EnableEvent()
        {
            m_DomainObject.ObjectChangedEvent += OnObjectChanged;
        }

        protected void DisableEvent()
        {
            m_DomainObject.ObjectChangedEvent -= OnObjectChanged;
        }
        #endregion

        public ICommandProcessor CommandProcessor
        {
            get
            {
                if (m_CommandProcessor == null)
                {
                    m_CommandProcessor = WorkingContext.LoadCommandProcessor();
                }

                return m_CommandProcessor;
            }
        }

        /// <summary>
        /// Creates a "Common.SetProperty" command bound to this adapter and the value, then runs it
        /// synchronously and returns its result.
        /// </summary>
        protected CommandResult ExecuteCommand(object value)
        {
            ICommand command = CommandProcessor.CreateCommand("Common.SetProperty");
            command.WorkingContext = m_WorkingContext;
            
            command.Arguments = new PEPropertySetValueCmdArgsCollection(this, value);
            CommandEventArgs result = CommandProcessor.Execute(command);
            return result.CommandResult;
        }

        /// <summary>
        /// Deleted objects raise no notification. The handler is copied before the call so it
        /// cannot become null between the check and the call.
        /// </summary>
        protected virtual void OnObjectChanged(object sender, DomainObjectChangedEventArgs eventArgs)
        {
            if (m_PropertyChanged != null && !eventArgs.IsDeleted)
            {
                var handler = m_PropertyChanged;
                PropertyAdapterUpdateEventArgs e =
                    new PropertyAdapterUpdateEventArgs
                    {
                        ErrorInfo = null,
                        PropertyChangedReason = PropertyChangedReason.Unspecified,
                        UpdateControlState = true
                    };
                handler(this, e);
            }
        }
    }
}
