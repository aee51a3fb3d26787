/*
 * Turns another adapter's validation result into a string property. Each read validates the
 * source's current value and returns the error description, or an empty string when there is no
 * error or the source offers no validator. While events are enabled, changes to the source are
 * forwarded as property changes.
 */
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	/// <summary>
	/// This property adapter maps the status of its source to a property
	/// </summary>
	internal sealed class PropertyAdapterStatus : PropertyAdapterBase
	{
		readonly object m_Owner;
		readonly IPropertyAdapter m_SourceAdapter;

		public PropertyAdapterStatus(string name, object owner, IPropertyAdapter sourceAdapter)
			: base(name, typeof(string))
		{
			m_Owner = owner;
			m_SourceAdapter = sourceAdapter;
		}

		public override object PropertyOwner => m_Owner;

		public override object PropertyValue
		{
			get
			{
				var errorInfo = new ErrorInfo();
				var vv = Tools.GetService<IPropertyValidateValue>(m_SourceAdapter);
				if (vv != null)
					vv.ValidateValue(m_SourceAdapter.PropertyValue, new TypeDescriptorContext(m_Owner), System.Globalization.CultureInfo.CurrentCulture, errorInfo);

				// An empty string means the value passed validation or was not checked.
				return errorInfo.ErrorDescription ?? string.Empty;
			}
		}

		protected override void EnableEvent()
		{
			m_SourceAdapter.PropertyChanged += SourceAdapter_PropertyChanged;
		}

		protected override void DisableEvent()
		{
			m_SourceAdapter.PropertyChanged -= SourceAdapter_PropertyChanged;
		}

		private void SourceAdapter_PropertyChanged(object sender, PropertyAdapterUpdateEventArgs e)
		{
			OnPropertyChanged(false);
		}
	}
}
