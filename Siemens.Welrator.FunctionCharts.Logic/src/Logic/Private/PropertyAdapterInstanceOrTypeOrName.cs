using System;
using System.ComponentModel;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	/// <summary>
	/// Resolves either the Type or Name of a Block
	/// </summary>
	/// <remarks>
	/// The name of a block can be assigned by editing the
	/// name of an assigned block instance.
	/// The type of a block can be viewed when no block instance is assigned
	/// (in this case, the name is empty)
	/// </remarks>
	internal class PropertyAdapterInstanceOrTypeOrName : IPropertyAdapter
	{
		readonly string m_Name;
		readonly IPropertyAdapter m_paInstance;
		readonly IPropertyAdapter m_paType;
		readonly IPropertyAdapter m_paName;

		public PropertyAdapterInstanceOrTypeOrName(
			string name,
			IPropertyAdapter paInstance, IPropertyAdapter paType, IPropertyAdapter paName)
		{
			m_Name = name;
			m_paInstance = paInstance;
			m_paType = paType;
			m_paName = paName;
		}

		public object GetService(Type serviceType)
		{
			// The selected adapter is asked first; the instance adapter answers only when the
			// selected one returns null.
			object service = GetPropertyAdapterInstanceOrTypeOrName().GetService(serviceType);
			if (service == null)
				service = m_paInstance.GetService(serviceType);
			return service;
		}

		public bool Browsable => true;

		public bool Enable => true;

		public bool ReadOnly => true;

		public string PropertyName => m_Name;

		public object PropertyOwner => m_paInstance.PropertyOwner;

		public Type PropertyType => m_paInstance.PropertyType;

		public virtual object PropertyValue
		{
			get { return GetPropertyAdapterInstanceOrTypeOrName()?.PropertyValue; }
			set { throw new NotSupportedException("This property adapter is read only."); }
		}

		/// <summary>
		/// The converter and editor always follow the instance adapter's type, even while the type
		/// or name value is shown.
		/// </summary>
		public virtual TypeConverter TypeConverter => TypeDescriptor.GetConverter(m_paInstance.PropertyType);

		public object TypeEditor => TypeDescriptor.GetEditor(m_paInstance.PropertyType, typeof(System.Drawing.Design.UITypeEditor));

		/// <summary>
		/// Subscribes to all three sources because a change in any of them can change which value
		/// is shown. m_paType may be null; the other two are used without a check.
		/// </summary>
		public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged
		{
			add
			{
				m_paInstance.PropertyChanged += value;
				if (m_paType != null) m_paType.PropertyChanged += value;
				m_paName.PropertyChanged += value;
			}
			remove
			{
				m_paInstance.PropertyChanged -= value;
				if (m_paType != null) m_paType.PropertyChanged -= value;
				m_paName.PropertyChanged -= value;
			}
		}

		public void SetValueWithoutCommand(object value)
		{
			throw new NotSupportedException("This property adapter is read only.");
		}

		/// <summary>
		/// Uses the instance adapter when its value is a non-empty string. Otherwise it uses the
		/// type adapter if one exists and its value is a non-empty string, and falls back to the
		/// name adapter. A value that is not a string counts as empty.
		/// </summary>
		protected IPropertyAdapter GetPropertyAdapterInstanceOrTypeOrName()
		{
			return string.IsNullOrEmpty(m_paInstance.PropertyValue as string) ?
				(string.IsNullOrEmpty(m_paType?.PropertyValue as string) ? m_paName : m_paType)
				: m_paInstance;
		}
	}
}
