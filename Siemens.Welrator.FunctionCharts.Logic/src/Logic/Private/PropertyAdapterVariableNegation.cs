/*
 * Bridges the negation property of a variable to the adapter that currently supplies it. When the
 * variable has a linked assignment object, the assignment's own property of the same name is used.
 * Otherwise a Boolean constant adapter with a null value is used. While listeners are registered,
 * a change to the assignment attribute rebuilds the source.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.ExtensionMethods;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class PropertyAdapterVariableNegation : PropertyAdapterBridge
    {
        private const int LinkAttribute = 15502;
        private const int AssignmentAttribute = 504;

        private readonly IDomainObject m_Variable;


        public PropertyAdapterVariableNegation(string name, IDomainObject variable)
            : base(name)
        {
            m_Variable = variable;
        }


        public override object PropertyOwner
        {
            get { return m_Variable; }
        }


        protected override IPropertyAdapter DetermineSource()
        {
            IDomainObject assignment = this.GetAssignment();
            // If the assignment has no property container, the null-conditional lookup yields null
            // rather than the constant.
            return (assignment != null)
                       ? Tools.GetPropertyContainer(assignment)?[PropertyName]
                       : new PropertyAdapterConstant(PropertyName, m_Variable, typeof(Boolean), null);
        }


        protected override void EnableEvent()
        {
            // Subscribing before the base and unsubscribing after it keeps the hook order
            // mirrored.
            m_Variable.ObjectChangedEvent += this.Variable_ObjectChangedEvent;
            base.EnableEvent();
        }


        protected override void DisableEvent()
        {
            base.DisableEvent();
            m_Variable.ObjectChangedEvent -= this.Variable_ObjectChangedEvent;
        }


        private IDomainObject GetAssignment()
        {
            return DomainObjectTools.GetFirstLinkedObject(m_Variable, LinkAttribute);
        }


        private void Variable_ObjectChangedEvent(object sender, DomainObjectChangedEventArgs e)
        {
            // Only assignment changes matter here; the variable's other attribute changes keep the
            // current source.
            if (e.Contains(AssignmentAttribute))
            {
                this.Source = this.DetermineSource();
            }
        }
    }
}
