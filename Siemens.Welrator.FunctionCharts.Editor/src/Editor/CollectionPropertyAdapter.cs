using System;
using System.Collections.Generic;
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Editor
{
    /// <summary>
    /// Presents one property across several logical objects. Reads and metadata come from the first
    /// object's adapter; writes reach every object.
    /// </summary>
    public class CollectionPropertyAdapter : IPropertyAdapter
    {
        #region Fields

        /// <summary>
        /// List of logical objects
        /// </summary>
        private IReadOnlyList<IEL> m_LogObjects;

        /// <summary>
        /// Name of the adapter property
        /// </summary>
        private string m_PropertyName;

        /// <summary>
        /// Property adapter of the first object, assumption is that all objects have the same properties
        /// </summary>
        private IPropertyAdapter m_FirstPropertyAdapter;

        #endregion

        #region IPropertyAdapter implementation

        /// <summary>
        /// Value of the adapter property
        /// </summary>
        public object PropertyValue
        {
            get
            {
                // Reports only the first object's value, even when the other objects hold
                // different values.
                return m_FirstPropertyAdapter.PropertyValue;
            }
            set
            {

				// Writes go through the command processor so the change becomes one command; the
				// command arguments carry this adapter, and with it every object.
				NameObjectCollection editorArgs = new NameObjectCollection();

				// Undo text comes from the first adapter only; it is null when no
				// IPropertyUndoTextProvider is offered.
				IPropertyUndoTextProvider undoProvider = m_FirstPropertyAdapter.GetService<IPropertyUndoTextProvider>();
				editorArgs["UndoText"] = undoProvider != null ? undoProvider.GetUndoText(value) : null;

				// The working context and command processor are taken from the first object alone.
				ICommandProcessor cp = Tools.LoadCommandProcessor(Tools.GetWorkingContext((System.IServiceProvider)m_LogObjects[0]));
				ICommand command = cp.CreateCommand("FunctionCharts.SetProperty", null, new PEPropertySetValueCmdArgsCollection(this, value, editorArgs));
				cp.Execute(command);
			}
        }

        /// <summary>
        /// The type converter of the property
        /// </summary>
        public TypeConverter TypeConverter
        {
            get { return m_FirstPropertyAdapter.TypeConverter; }
        }

        /// <summary>
        /// The optional type editor for the property.
        /// </summary>
        public object TypeEditor
        {
            get { return m_FirstPropertyAdapter.TypeEditor; }
        }

        /// <summary>
        /// True if the property is read only
        /// </summary>
        public bool ReadOnly
        {
            get { return m_FirstPropertyAdapter.ReadOnly; }
        }

        /// <summary>
        /// True if the property is visible
        /// </summary>
        public bool Browsable
        {
            get { return m_FirstPropertyAdapter.Browsable; }
        }

        /// <summary>
        /// True if the property is enabled
        /// </summary>
        public bool Enable
        {
            get { return m_FirstPropertyAdapter.Enable; }
        }

        /// <summary>
        /// Name of the wrapped property
        /// </summary>
        public string PropertyName
        {
            get { return m_PropertyName; }
        }

        /// <summary>
        /// The property owner of the wrapped adapter
        /// </summary>
        public object PropertyOwner
        {
            get { return m_FirstPropertyAdapter.PropertyOwner; }
        }

        public Type PropertyType
        {
            get { return m_FirstPropertyAdapter.PropertyType; }
        }

        /// <summary>
        /// Change notification of the wrapped property adapter
        /// </summary>
        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged
        {
            // Subscribers are notified only of changes to the first object's property.
            add { m_FirstPropertyAdapter.PropertyChanged += value; }
            remove { m_FirstPropertyAdapter.PropertyChanged -= value; }
        }

        #endregion

        #region Constructor

        public CollectionPropertyAdapter(System.Collections.Generic.IReadOnlyList<IEL> logObjects, string propertyName)
        {
            m_LogObjects = logObjects;
            m_PropertyName = propertyName;

            // The list must be non-empty, because index 0 is read. The first adapter stays null
            // when the first object has no container or no property of this name, and then every
            // member that delegates to it throws.
            IPropertyContainer container = m_LogObjects[0].GetService<IPropertyContainer>();
            m_FirstPropertyAdapter = container?[m_PropertyName];
        }

        #endregion

        #region IServiceProvider Implementation

        public object GetService(Type serviceType)
        {
            return m_FirstPropertyAdapter.GetService(serviceType);
        }

        public void SetValueWithoutCommand(object value)
        {
            // Writes straight to each object without a command. Objects lacking a container or the
            // named property are skipped silently.
            foreach (IEL obj in m_LogObjects)
            {
                IPropertyContainer container = obj.GetService<IPropertyContainer>();
                IPropertyAdapter pa = container?[m_PropertyName];
                if (pa != null)
                {
                    pa.SetValueWithoutCommand(value);
                }
            }
        }

        #endregion
    }
}
