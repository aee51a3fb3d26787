/*
 * Exposes a read-only boolean that is true when the variable has a linked object under one fixed
 * link id. While the base has events enabled, it listens to the variable's change events and
 * raises a property change only for changes that carry one specific id.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	/// <summary>
	/// Describes a variable which might be connected to a Telegram.
	/// </summary>
	internal class PropertyAdapterIsInputAssignment : PropertyAdapterBase
	{
		readonly IDomainObject m_Variable;

		public PropertyAdapterIsInputAssignment(string name, IDomainObject variable)
			: base(name, typeof(bool))
		{
			m_Variable = variable;
		}

		public override object PropertyOwner => m_Variable;

		public override object PropertyValue => IsAssignment();

		public override bool ReadOnly => true;

		public override bool ValidateValue(object inputValue,
			ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
		{
			return inputValue is bool;
		}

		protected override void EnableEvent()
		{
			// A deleted variable is not subscribed to.
			if(!m_Variable.IsDeleted)
				m_Variable.ObjectChangedEvent += OnObjectChanged;
		}

		protected override void DisableEvent()
		{
			m_Variable.ObjectChangedEvent -= OnObjectChanged;
		}

		private bool IsAssignment()
		{
			if (m_Variable.GetFirstLinkedObject(15502) != null)
				return true;

			return false;
		}

		private void OnObjectChanged(object sender, DomainObjectChangedEventArgs e)
		{
			// Other changes to the variable are ignored, so listeners are not notified for
			// unrelated edits.
			if (e.Contains(504))
				OnPropertyChanged(false);
		}
	}
}
