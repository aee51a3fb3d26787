/*
 * Binds the sampling interval of a run-sequence task to the grid. Reading returns the task's
 * assigned time slice ID, or a placeholder while device know-how protection is active.
 * TypeConverter supplies a ParameterTypeConverter over the time-slice parameter description, so
 * the cell offers "[id] text" choices. Writing through PropertyValue runs a "Common.SetProperty"
 * command inside a multi-command that carries an undo text. SetValueWithoutCommand converts the
 * value to a 16-bit ID and calls ChangeTimeSlice, reporting any returned error through
 * PropertyChanged. Read-only state comes from the online context at construction and is combined
 * with a privilege check.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.UI.Controls;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.Umac;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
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
using OnlineContextState = Siemens.MC.Drives.Dcc.DccLogic.Common.OnlineContextState;

namespace Siemens.MC.Drives.Dcc.DccLogic.RunSequence.PropertyAdapter
{
    /// <summary>
    /// Property adapter for the RunSequence.
    /// </summary>
    internal class SamplingTimePropertyAdapter : IPropertyAdapter, IPropertyValidateValue
    {
        #region private attributes

        /// <summary>
        /// Shown instead of the time slice ID while know-how protection is active. TypeConverter
        /// switches to the plain string converter in the same case, so the placeholder is displayed
        /// as text.
        /// </summary>
        private const string s_WriteProtectionPlaceholderValue = "####";
        private readonly IWorkingContext m_WorkingContext;
        private readonly string m_PropertyName;
        private readonly IBrowsable m_RunSequenceBrowsable;
        private readonly IDomainObject m_DomainObject;
        /// <summary>
        /// The same object as m_RunSequenceBrowsable, kept with its concrete type for access to
        /// Environment, NotifyValueChanged and the parameter-updated event.
        /// </summary>
        private readonly DomainObjectBrowsable m_RunSequenceDomainObjectBrowsable;
        private EventHandler<PropertyAdapterUpdateEventArgs> m_PropertyChangedHandler;
        /// <summary>
        /// Set by the constructor through the ReadOnly setter. Enable is derived from it alone.
        /// </summary>
        private bool m_ReadOnly;

        #endregion

        public object PropertyValue
        {
            get
            {
                if (m_PropertyName == "Target.SequenceView.SamplingInterval")
                {
                    // When deleted we return 'null' to avoid valid data to be sent to the backend (CIR-40907).
                    if (m_RunSequenceBrowsable.IsDeleted)
                    {
                        return null;
                    }

                    // Only task objects have a time slice, and the cast further down assumes that
                    // every task-typed owner is a RuntimeGroupBrowsable.
                    if (m_DomainObject.IsTypeOf(DomainObjectIds.Task.Type))
                    {
                        // The online context state is tested as a flag set, so protection being
                        // active is enough even when other flags are also set.
                        if (m_RunSequenceDomainObjectBrowsable.Environment.OnlineContextState.HasFlag(
                            OnlineContextState.OnlineContextStates.DeviceKnowHowProtectionIsActive))
                        {
                            return s_WriteProtectionPlaceholderValue;
                        }

                        // Reached only for a non-deleted, unprotected task; all other property
                        // names and object types fall through to null.
                        return ((RuntimeGroupBrowsable)m_RunSequenceBrowsable).GetAssignedTimeSliceId();
                    }
                }

                return null;
            }

            set
            {
                // The multi-command brackets the single set-property command so it forms one undo
                // step, labelled with the resource text.
                ICommandProcessor commandProcessor = Utilities.LoadCommandProcessor(m_WorkingContext);
                ICommand multiCommand = commandProcessor.CreateCommand("Siemens.MC.Drives.Dcc.DccLogic.SequenceViewMultiCommand");
                commandProcessor.StartMultiCommand(multiCommand, new MultiLanguageString(Resources.UndoText_TaskTimeChange));

                ICommand internalCommand = commandProcessor.CreateCommand("Common.SetProperty");
                internalCommand.WorkingContext = m_WorkingContext;
                // The arguments carry this adapter and the new value, identifying both the
                // property to write and what to write.
                internalCommand.Arguments = new PEPropertySetValueCmdArgsCollection(this, value);

                // add internal command to undo recorder
                commandProcessor.Execute(internalCommand);

                commandProcessor.EndMultiCommand(multiCommand);
            }
        }
        public System.ComponentModel.TypeConverter TypeConverter
        {
            get
            {
                // For example, an unprotected task with a description gets a
                // ParameterTypeConverter. A protected task, a missing description or any other
                // property name gets the string converter.
                if (PropertyName == "Target.SequenceView.SamplingInterval")
                {
                    if (m_DomainObject.IsTypeOf(DomainObjectIds.Task.Type))
                    {
                        if (m_RunSequenceDomainObjectBrowsable.Environment.OnlineContextState.HasFlag(
                            OnlineContextState.OnlineContextStates.DeviceKnowHowProtectionIsActive))
                        {
                            return TypeDescriptor.GetConverter(typeof(string));
                        }

                        // Get enum values provided by the backend.
                        IDccParameterDescription timeSliceParameterDescription =
                            ((RuntimeGroupBrowsable)m_RunSequenceBrowsable).GetAssignedTimeSliceConfigParameterDescription();

                        // A null description from the backend leaves the cell as plain text with
                        // no enum list.
                        if (timeSliceParameterDescription != null)
                        {
                            return new ParameterTypeConverter(timeSliceParameterDescription);
                        }
                    }
                }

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
                // Read-only if either condition holds. For example, an offline editor for a user
                // allowed to request changes is editable, while any non-offline state is read-only
                // regardless of privilege.
                return m_ReadOnly ||
                    !DccPrivilegeChecker.MayRequestChange(m_WorkingContext);
            }

            set
            {
                // Only an actual change notifies the browsable, so assigning the same value again
                // does not trigger a refresh.
                if (m_ReadOnly != value)
                {
                    m_ReadOnly = value;
                    m_RunSequenceDomainObjectBrowsable.NotifyValueChanged();
                }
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
            // Depends only on m_ReadOnly, not on the privilege check that ReadOnly also applies.
            get { return !m_ReadOnly; }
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

        #region public methods

        /// <summary>
        /// Creates a Type Adapter for the Browsable Group.
        /// </summary>
        public SamplingTimePropertyAdapter(
            IWorkingContext workingContext, DomainObjectBrowsable runSequenceBrowsable, string propertyName)
        {
            m_WorkingContext = workingContext;
            m_RunSequenceDomainObjectBrowsable = runSequenceBrowsable;
            m_RunSequenceBrowsable = runSequenceBrowsable;
            m_PropertyName = propertyName;
            m_DomainObject = runSequenceBrowsable.GetService<IDomainObject>();

            if (m_RunSequenceDomainObjectBrowsable != null)
            {
                // Allow to receive the groups parameter updates.
                // Needed for example for changing "Name".
                m_RunSequenceDomainObjectBrowsable.ParameterUpdatedEventHandler += OnPropertyChanged;
            }

            // Must run after the fields are assigned, because the ReadOnly setter calls
            // NotifyValueChanged on m_RunSequenceDomainObjectBrowsable.
            SetReadOnlyAccordingToChartSequenceOnlineContextState();
        }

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

        /// <summary>
        /// Only the sampling interval of a non-deleted task is written, and every other property
        /// name is ignored.
        /// </summary>
        public void SetValueWithoutCommand(object value)
        {
            switch (m_PropertyName)
            {
                case "Target.SequenceView.SamplingInterval":

                    // When deleted we ignore the value change (CIR-40907).
                    if (m_RunSequenceBrowsable.IsDeleted)
                    {
                        return;
                    }

                    if (m_DomainObject.IsTypeOf(DomainObjectIds.Task.Type))
                    {
                        RuntimeGroupBrowsable runSequenceRuntimeTask = (RuntimeGroupBrowsable)m_RunSequenceBrowsable;
                        // An int key from ParameterTypeConverter, such as 3, becomes 3. Values
                        // outside -32768 to 32767 make Convert.ToInt16 throw OverflowException.
                        Int16 taskTimeId = Convert.ToInt16(value);

                        // A non-null error is pushed to listeners with RefreshErrorInfo so the
                        // cell can show it, while a null result raises nothing.
                        IErrorInfo errorInfo = runSequenceRuntimeTask.ChangeTimeSlice(taskTimeId);
                        if (errorInfo != null)
                        {
                            OnPropertyChanged(
                              this,
                              new PropertyAdapterUpdateEventArgs(
                                  errorInfo, PropertyChangedReason.RefreshErrorInfo, true, true));
                        }
                    }

                    break;
            }
        }

        public bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            if (inputValue == null)
            {
                errorInfo.ErrorState = ErrorState.NoError;
                return false;
            }

            return true;
        }
        #endregion

        #region private methods

        private void OnPropertyChanged(object sender, PropertyAdapterUpdateEventArgs eventArgs)
        {
            m_PropertyChangedHandler?.Invoke(this, eventArgs);
        }

        /// <summary> Sets the read-only status of the used view according to the current chart sequence state. </summary>
        /// <remarks> Usually this should be handled by the backend, but due to time restrictions we do this in the frontend. </remarks>
        private void SetReadOnlyAccordingToChartSequenceOnlineContextState()
        {
            // Compared by equality, so only the exact Offline state leaves the property editable;
            // any other state, including combined flags, makes it read-only.
            ReadOnly = (m_RunSequenceDomainObjectBrowsable.Environment.OnlineContextState != OnlineContextState.OnlineContextStates.Offline);
        }
        #endregion
    }
}
