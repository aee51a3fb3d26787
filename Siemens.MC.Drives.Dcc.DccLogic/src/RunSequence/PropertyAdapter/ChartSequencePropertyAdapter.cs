/*
 * Exposes one fixed property for a chart sequence entry, with a value that depends only on the
 * name given at construction. "Name" yields the sequence view menu text, "Icon" yields an image
 * resource, and any other name yields null; writes are ignored.
 */
using System;
using Siemens.Automation.Basics.DataBinding;
using Siemens.MC.Drives.Dcc.Common.Utilities;
using Siemens.MC.Drives.Dcc.DccLogic.UI;
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Mapping;

namespace Siemens.MC.Drives.Dcc.DccLogic.RunSequence.PropertyAdapter
{
	internal class ChartSequencePropertyAdapter : IPropertyAdapter, IServiceProvider
	{
		internal const string s_Name = "Name";
		internal const string s_Icon = "Icon";

		private readonly IServiceProvider m_Owner;
		private readonly string m_Name;

		public ChartSequencePropertyAdapter(string name, IServiceProvider owner)
		{
			m_Name = name;
			m_Owner = owner;
		}

		public bool Browsable => true;

		public bool Enable => true;

		/// <summary>
		/// Handlers are passed to DummyFunctionForSQ helpers and not stored, so this class never
		/// raises PropertyChanged.
		/// </summary>
		public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged
		{
			add { DummyFunctionForSQ.EmptyAddEvent(value); }
			remove { DummyFunctionForSQ.EmptyRemoveEvent(value); }
		}

		public string PropertyName
		{
			get { return m_Name; }
		}

		public object PropertyOwner
		{
			get { return m_Owner; }
		}

		public Type PropertyType
		{
			get { return typeof(string); }
		}

		public object PropertyValue
		{
			get
			{
				switch (m_Name)
				{
					case s_Name:
						return Resources.Menu_OpenSequenceView;
					case s_Icon:
                        return new ImageResource(Resources.Icon_RuntimeSequenceView);
					default:
						return null;
				}
			}
			// Assignments are discarded; the value is fixed by m_Name.
			set { }
		}

		public bool ReadOnly => false;

		public void SetValueWithoutCommand(object value)
		{
		}

		public TypeConverter TypeConverter
		{
			get { return TypeDescriptor.GetConverter(PropertyType); }
		}

		public object TypeEditor
		{
			get { return TypeDescriptor.GetEditor(typeof(string), typeof(System.Drawing.Design.UITypeEditor)); }
		}

		/// <summary>
		/// Answers only for IPropertyAdapter, with this instance; every other service type gets
		/// null, and m_Owner is not consulted.
		/// </summary>
		public object GetService(Type serviceType)
		{
			if (serviceType == typeof(IPropertyAdapter))
			{
				return this;
			}
			return null;
		}
	}
}
