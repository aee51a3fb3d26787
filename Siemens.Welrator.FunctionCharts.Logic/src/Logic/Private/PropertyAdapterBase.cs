/*
 * Supplies the behaviour that the function chart property adapters share: name and type, default
 * flags, converter and editor lookup, validation hooks and change notification. Setting
 * PropertyValue does not write the value directly; it builds a FunctionCharts.SetProperty command
 * that carries the adapter, the value and an optional undo text, runs it through the working
 * context's command processor and aborts if it failed. Subclasses here override
 * SetValueWithoutCommand to write values, and the base version rejects every write as read-only.
 * Change events are switched on and off by listener registration, and notifications are delivered
 * through the operation monitor's event scheduling.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Drawing.Design;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.ES;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal abstract class PropertyAdapterBase : IPropertyAdapter, IServiceProvider, IPropertyValidateValue,
                                                  Editor.Interfaces.IPropertyUndoTextProvider
    {
        protected readonly string m_Name;
        protected readonly Type m_Type;
        /// <summary>
        /// Holds the registered PropertyChanged listeners; the results of its add and remove calls
        /// decide when subclasses hook or unhook their own change sources.
        /// </summary>
        protected TrackedEvent<PropertyAdapterUpdateEventArgs> m_PropertyChanged;


        public abstract object PropertyOwner { get; }
        protected abstract void EnableEvent();
        protected abstract void DisableEvent();
        /// <summary>
        /// Resolved on each access from the owner, so an owner that is not a service provider is
        /// passed to the tool as null.
        /// </summary>
        protected virtual IWorkingContext WorkingContext
				{
            get { return Tools.GetWorkingContext(this.PropertyOwner as IServiceProvider); }
				}


        public PropertyAdapterBase(string name, Type type)
        {
            m_Name = name;
            m_Type = type;
        }


        public override string ToString()
        {
            return String.Format("{0}({1}, {2})", GetType().Name, m_Name, PropertyOwner);
        }


        public string PropertyName
        {
            get { return m_Name; }
        }


        public Type PropertyType
        {
            get { return m_Type; }
        }


        public virtual object PropertyValue
        {
            get { return Tools.GetDefaultValue(PropertyType); }
            set
            {
                ICommandProcessor processor = Tools.LoadCommandProcessor(this.WorkingContext);
                ICommand setPropertyCommand = processor.CreateCommand("FunctionCharts.SetProperty");
                setPropertyCommand.WorkingContext = this.WorkingContext;
                // The undo text is passed as an extra UndoText argument only when a subclass
                // supplies one; otherwise no additional arguments are passed.
                MultiLanguageString undoText = this.GetUndoText(value);
                NameObjectCollection additionalArguments = null;
                if (undoText != null)
                {
                    additionalArguments = new NameObjectCollection(1);
                    additionalArguments.Add("UndoText", undoText);
                }
                setPropertyCommand.Arguments = new PEPropertySetValueCmdArgsCollection(this, value, additionalArguments);
                // The processor returns the executed command, which is then checked so that a
                // failed write aborts rather than going unnoticed.
                setPropertyCommand = processor.Execute(setPropertyCommand);
                Tools.AbortIfCommandFailed(processor, setPropertyCommand);
            }
        }


        public virtual void SetValueWithoutCommand(object value)
        {
            // The base adapter is read-only, which matches ReadOnly returning true, so any write
            // that reaches it throws an ElementIsReadOnly exception.
            throw EsResultHelper.NewSetPropertyException(this.PropertyName, value, WorkingContext,
                                                         EsResult.ElementIsReadOnly);
        }


        public virtual bool Browsable
        {
            get { return true; }
        }


        public virtual bool Enable
        {
            get { return true; }
        }


        public virtual bool ReadOnly
        {
            get { return true; }
        }


        public virtual Object TypeEditor
        {
            get { return TypeDescriptor.GetEditor(m_Type, typeof(UITypeEditor)); }
        }


        public virtual TypeConverter TypeConverter
        {
            get
            {
                // Double properties get the tolerant converter; every other type uses the
                // converter registered for that type.
                return (m_Type == typeof(Double))
                           ? (TypeConverter) new TolerantDoubleConverter()
                           : TypeDescriptor.GetConverter(m_Type);
            }
        }


        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged
        {
            add
            {
                // EnableEvent and DisableEvent run only when the tracked event returns true for
                // the add or the remove, so subclasses subscribe to their sources according to
                // that result rather than once per listener.
                if (m_PropertyChanged.AddListener(value))
                {
                    EnableEvent();
                }
            }
            remove
            {
                if (m_PropertyChanged.RemoveListener(value))
                {
                    DisableEvent();
                }
            }
        }


        public virtual bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext,
                                          CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            // A null input is rejected as a value but reported with no error text, so the changed
            // cell is marked invalid without an error message.
            if (inputValue == null)
            {
                // return false value to mark the changed cell value invalid 
                errorInfo.ErrorState = ErrorState.NoError;
                errorInfo.ErrorDescription = null;
                return false;
            }
            return true;
        }


        Siemens.Automation.Basics.MultiLanguageString Editor.Interfaces.IPropertyUndoTextProvider.GetUndoText(object value)
        {
            return GetUndoText(value);
        }


        public virtual Object GetService(Type serviceType)
        {
            // The adapter returns itself for the three interfaces checked here and returns null
            // for any other type, IServiceProvider included.
            if (serviceType == typeof(IPropertyAdapter))
            {
                return this;
            }
            if (serviceType == typeof(IPropertyValidateValue))
            {
                return this;
            }
            if (serviceType == typeof(Editor.Interfaces.IPropertyUndoTextProvider))
            {
                return this;
            }
            return null;
        }


        protected void OnPropertyChanged(bool updateControlState)
        {
            this.OnPropertyChanged(updateControlState, PropertyChangedReason.All);
        }


        protected void OnPropertyChanged(bool updateControlState, PropertyChangedReason reason)
        {
            EventHandler<PropertyAdapterUpdateEventArgs> listeners = m_PropertyChanged.GetListeners();
            if (listeners != null)
            {
                OperationMonitor om = OperationMonitor.Load(this.WorkingContext);
                Action<Object> action = this.InvokePropertyChangedEvent;
                PropertyAdapterUpdateEventArgs e;
                // Changes raised within one operation are merged into a single scheduled event. If
                // an event is already pending, its control-state flag and its reasons are OR-ed
                // in, so a call with false and reason A followed by a call with true and reason B
                // delivers one event with true and A|B.
                om.GetScheduledEvent(action, out e);
                // The scheduled action does not exist, yet.
                if (null == e)
                {
                    e = new PropertyAdapterUpdateEventArgs(reason, updateControlState, false);
                }
                else
                {
                    e.UpdateControlState |= updateControlState;
                    e.PropertyChangedReason |= reason;
                }
                om.ScheduleEvent(action, e);
            }
        }


        protected void ForwardPropertyChanged(PropertyAdapterUpdateEventArgs e)
        {
            // Unlike OnPropertyChanged, this passes an event from elsewhere straight to the
            // listeners at once, without scheduling or merging.
            EventHandler<PropertyAdapterUpdateEventArgs> listeners = m_PropertyChanged.GetListeners();
            if (listeners != null)
            {
                listeners(this, e);
            }
        }


        protected virtual MultiLanguageString GetUndoText(object value)
        {
            return null;
        }


        protected virtual object TryConvertValue(object inputValue)
        {
            if (inputValue != null)
            {
                Type inputType = inputValue.GetType();
                // Conversion is tried only when the input type differs from PropertyType and the
                // converter accepts that type; a null input or a value that already matches is
                // returned unchanged.
                if ((inputType != PropertyType) && TypeConverter.CanConvertFrom(inputType))
                {
                    try
                    {
                        // Strings bound for the Int32, Byte and Double converters are parsed with
                        // TryParse, so "12" becomes 12 for an Int32 property while "abc" becomes
                        // null; other converters are asked IsValid before ConvertFrom.
                        if (TypeConverter.GetType() == typeof(Int32Converter) && inputType == typeof(string))
                        {
                            int intValue;
                            if (Int32.TryParse(inputValue as string, out intValue))
                            {
                                return intValue;
                            }
                        }
                        else if (TypeConverter.GetType() == typeof(ByteConverter) && inputType == typeof(string))
                        {
                            byte byteValue;
                            if (Byte.TryParse(inputValue as string, out byteValue))
                            {
                                return byteValue;
                            }
                        }
                        else if ((TypeConverter.GetType() == typeof(TolerantDoubleConverter) || TypeConverter.GetType() == typeof(DoubleConverter))
                            && (inputType == typeof(string)))
                        {
                            double doubleValue;
                            if (Double.TryParse(inputValue as string, out doubleValue))
                            {
                                return doubleValue;
                            }
                        }
                        else
                        {
                            if (TypeConverter.IsValid(inputValue))
                            {
                                return TypeConverter.ConvertFrom(inputValue);
                            }
                        }

                        // If we get here, the conversion has failed.
                        return null;
                    }
                    catch (ArgumentException)
                    {
                    }
                    catch (FormatException)
                    {
                    }
                    catch (NotSupportedException)
                    {
                    }
                    catch (InvalidCastException)
                    {
                    }
                    catch (ArithmeticException)
                    {
                    }
                }
            }
            // If a converter throws one of the caught exceptions, control falls through to here
            // and the original input is returned unconverted rather than as null.
            return inputValue;
        }


        /// <summary>
        /// Applies the esResult to the errorInfo parameter given in the IPropertyAdaper.ValidateValue method.
        /// </summary>
        /// <param name="result">IEsResult.
        /// The errorInfo parameter is set with proper values derived from the esResult.</param>
        /// <param name="errorInfo">IErrorInfo parameter.
        /// This is optional and can be null.</param>
        /// <returns>True - if OK bit in esResult flag is set.
        ///          False - if OK bit is not set.</returns>
        protected bool ApplyValidationResult(IEsResult result, IErrorInfo errorInfo)
        {
            // A missing result, or one still flagged ValidationStarted, counts as not valid but
            // clears the error info, so no message is shown.
            if ((result == null) || ((result.Flags & ResultFlags.ValidationStarted) != 0))
            {
                if (errorInfo != null)
                {
                    errorInfo.ErrorState = ErrorState.NoError;
                    errorInfo.ErrorDescription = null;
                }
                return false;
            }
            // Otherwise the error info is filled from the result, and the result's OK state
            // becomes the answer.
            EsResultHelper.FillErrorInfo(this.WorkingContext, result, errorInfo);
            return result.IsOK;
        }


        private void InvokePropertyChangedEvent(object data)
        {
            // Listeners are read again when the scheduled event fires, so a listener removed after
            // scheduling is not called; data of any other type is ignored.
            EventHandler<PropertyAdapterUpdateEventArgs> listeners = m_PropertyChanged.GetListeners();
            PropertyAdapterUpdateEventArgs eventArgs = data as PropertyAdapterUpdateEventArgs;
            if ((listeners != null) && (eventArgs != null))
            {
                listeners(this, eventArgs);
            }
        }
    }
}
