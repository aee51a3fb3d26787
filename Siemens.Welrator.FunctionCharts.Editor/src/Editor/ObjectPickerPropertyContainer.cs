/*
 * Wraps a property adapter in a one-property container that exposes an ObjectPickerPropertyAdapter
 * under the same name, seeded with the current value. Change events keep the last non-string value
 * the picker set. Save turns that value into an auto-complete solution string when possible and
 * writes it back to the wrapped adapter. Validate checks the picker's value with the wrapped
 * adapter's validator, and Dispose unsubscribes from the picker adapter.
 */
namespace Siemens.Welrator.FunctionCharts.Editor
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using Siemens.Automation.Basics;
	using Siemens.Automation.Basics.Browsing.TypeConverting;
	using Siemens.Automation.Basics.DataBinding;
	using Siemens.Automation.FrameApplication.ObjectPicker;
	using Siemens.Automation.UI.Controls;
	using Siemens.Welrator.FunctionCharts.Logic.Common;

	internal class ObjectPickerPropertyContainer : IPropertyContainer, IDisposable
	{
		/// <summary>
		/// Holds a single entry keyed by the adapter's property name, or stays empty when the
		/// adapter has no picker context.
		/// </summary>
		private NameObjectCollection m_Properties;
		private IPropertyAdapter m_BLAdapter;
		private ObjectPickerPropertyAdapter m_PickerAdapter;
		/// <summary>
		/// Last non-string value seen from the picker adapter. It stays null until a change event
		/// or Save, and Save may replace it with a string.
		/// </summary>
		private object m_Value;
		private IWorkingContext m_WorkingContext;

		#region Constructor
		public ObjectPickerPropertyContainer(IPropertyAdapter adapter, IWorkingContext workingContext)
		{
			IObjectPickerContext pickerContext = null;

			m_BLAdapter = adapter;
			m_WorkingContext = workingContext;
			m_PickerAdapter = null;
			m_Value = null;

			m_Properties = new NameObjectCollection();

			pickerContext = (IObjectPickerContext)Tools.GetService
				<IObjectPickerContext>(adapter);

			// Without a picker context, PickerAdapter stays null, Properties is empty and Save
			// writes nothing.
			if (pickerContext != null)
			{
				m_PickerAdapter = new ObjectPickerPropertyAdapter(adapter.PropertyName, pickerContext, null);
				if (m_PickerAdapter != null)
				{
					// The seed value is assigned before the handler is attached, so it does not
					// pass through PickerAdapter_PropertyChanged.
					m_PickerAdapter.PropertyValue = adapter.PropertyValue;
					m_PickerAdapter.PropertyChanged += new EventHandler<PropertyAdapterUpdateEventArgs>(PickerAdapter_PropertyChanged);
					m_Properties.Add(adapter.PropertyName, m_PickerAdapter);
					m_PickerAdapter.IntellisenseSolutionProvider = (IAutoCompletionSolutionProvider)Tools.GetService<IAutoCompletionSolutionProvider>(adapter);
				}
			}
		}
		#endregion

		#region Properties

		public ObjectPickerPropertyAdapter PickerAdapter
		{
			get { return m_PickerAdapter; }
		}

		public IWorkingContext WorkingContext
		{
			get { return m_WorkingContext; }
		}

		#endregion

		#region Methods

		public void Dispose()
		{
			if (m_PickerAdapter != null)
			{
				// A new delegate instance still removes the handler, since delegates compare equal
				// by target and method.
				m_PickerAdapter.PropertyChanged -= new EventHandler<PropertyAdapterUpdateEventArgs>(PickerAdapter_PropertyChanged);
			}
		}

		public void Save()
		{
			IAutoCompleteSolution solution = null;

			// When no change event has stored a value, the picker adapter's current value is used.
			if (m_Value == null && m_PickerAdapter != null)
			{
				m_Value = m_PickerAdapter.PropertyValue;
			}

			// The value is used as an IAutoCompleteSolution directly, or one is fetched from it as
			// an IServiceProvider. A solution found either way is replaced by its ToString result.
			solution = m_Value as IAutoCompleteSolution;
			if (solution == null)
			{
				IServiceProvider sp = m_Value as IServiceProvider;
				if (sp != null)
				{
					solution = sp.GetService(typeof(IAutoCompleteSolution)) as IAutoCompleteSolution;
				}
			}
			if (solution != null)
			{
				m_Value = solution.ToString();
			}

			// The write happens only when both the wrapped adapter and the picker adapter exist.
			if (m_BLAdapter != null && m_PickerAdapter != null)
			{
				m_BLAdapter.PropertyValue = m_Value;
			}
		}

		private void PickerAdapter_PropertyChanged(object sender, Siemens.Automation.Basics.DataBinding.PropertyAdapterUpdateEventArgs e)
		{
			// String values, such as typed text, leave m_Value at the last object the picker set.
			if (!(m_PickerAdapter.PropertyValue is string))
			{
				m_Value = m_PickerAdapter.PropertyValue;
			}
		}

		/// <summary>
		/// Returns false when the wrapped adapter has no IPropertyValidateValue service. errorInfo
		/// is a new ErrorInfo in every case.
		/// </summary>
		internal bool Validate(out IErrorInfo errorInfo)
		{
			IPropertyValidateValue validateValue;
			IServiceProvider sp;
			bool isValid = false;

			errorInfo = new ErrorInfo();
			sp = m_BLAdapter;
			if (sp != null)
			{
				validateValue = sp.GetService(typeof(IPropertyValidateValue)) as IPropertyValidateValue;
				if (validateValue != null)
				{
					isValid = validateValue.ValidateValue(m_PickerAdapter.PropertyValue, null, null, errorInfo);
				}
			}

			return isValid;
		}
		#endregion
		#region IPropertyContainer Members

		/// <summary>
		/// Handlers are neither stored nor raised, so subscribers never hear of changes.
		/// </summary>
		public event EventHandler ObjectChanged
		{
			add { }
			remove { }
		}

		public IList<string> Properties
		{
			get { return m_Properties.AllKeys; }
		}

		public IPropertyAdapter this[string name]
		{
			// The as cast returns null for an entry that isn't an IPropertyAdapter.
			get { return m_Properties[name] as IPropertyAdapter; }
		}
		#endregion
	}
}
