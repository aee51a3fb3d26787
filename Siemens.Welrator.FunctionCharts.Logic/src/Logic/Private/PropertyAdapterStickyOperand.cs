/*
 * Keeps an operand adapter pointed at its assignment object even when that object is replaced.
 * Setting a value records the old-to-new replacement with a shared tracker, and the tracker's
 * callback moves the adapter to whatever replacement the tracker holds for the current assignment.
 * The current assignment's change events are watched only while events are enabled.
 */
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private.Replace;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	/// <summary>
	/// Property adapter for an operand of an expression that is resistant against replacements.
	/// </summary>
	internal sealed class PropertyAdapterStickyOperand : PropertyAdapterOperand, IReplacementSubscriber
	{
		readonly IReplacementSubscription m_ReplacementSubscription;

		public PropertyAdapterStickyOperand(
			string name, Interfaces.IExpression expression, bool expressionIsSource,
			IDomainObject contextObject, IDomainObject assignment, string defaultOperandType, string undoTextId)
			: base(name, expression, expressionIsSource, contextObject, assignment, defaultOperandType, undoTextId)
		{
			var tracker = WorkingContext.DlcResolver.Get<IReplacementTracker>();
			// Registration happens once here rather than in EnableEvent, so it does not depend on
			// listeners.
			m_ReplacementSubscription = tracker.RegisterSubscriber(this);
		}

		protected override void EnableEvent()
		{
			CurrentAssignment.ObjectChangedEvent += Assignment_ObjectChangedEvent;
			base.EnableEvent();
		}

		protected override void DisableEvent()
		{
			base.DisableEvent();
			CurrentAssignment.ObjectChangedEvent -= Assignment_ObjectChangedEvent;
		}

		protected override void OnValueSet(IDomainObject newAssignment)
		{
			// Record replacement
			m_ReplacementSubscription.Tracker.RecordReplacement(CurrentAssignment, newAssignment);
			SetAssignment(newAssignment);
		}

		public void OnObjectReplaced()
		{
			// Update the adapter target
			if (m_ReplacementSubscription.Tracker.GetReplacement(CurrentAssignment) is IDomainObject newAssignment)
				SetAssignment(newAssignment);
		}

		private void SetAssignment(IDomainObject newAssignment)
		{
			// Subscriptions are moved from the old assignment to the new one only when listeners
			// exist.
			if (m_PropertyChanged.HasListeners)
				DisableEvent();
			CurrentAssignment = newAssignment;
			if (m_PropertyChanged.HasListeners)
				EnableEvent();
			OnPropertyChanged(false);
		}

		private void Assignment_ObjectChangedEvent(object sender, System.EventArgs e)
		{
			if (m_PropertyChanged.HasListeners)
			{
				DisableEvent();
				EnableEvent();
			}
			OnPropertyChanged(true);
		}
	}
}
