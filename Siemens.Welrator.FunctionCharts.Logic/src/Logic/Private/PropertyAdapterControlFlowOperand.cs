/*
 * Bridges a control-flow operand property to whichever adapter currently supplies its value. If
 * the expression is not a source and has a linked object, an operand adapter for that connector is
 * used. Otherwise the expression's own first-member offline value adapter is used, with a constant
 * empty string as the fallback. While listeners are registered, changes to the expression's name
 * or assignment attributes rebuild the source.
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
    internal sealed class PropertyAdapterControlFlowOperand : PropertyAdapterBridge
    {
        private const int LinkAttribute = 15502;
        private const int NameAttribute = 12;
        private const int AssignmentAttribute = 504;

        private readonly IExpression m_Expression;
        private readonly IDomainObject m_ContextObject;


        public PropertyAdapterControlFlowOperand(string name, IExpression expression, IDomainObject contextObject)
            : base(name)
        {
            m_Expression = expression;
            m_ContextObject = contextObject;
        }


        public override object PropertyOwner
        {
            get { return m_Expression; }
        }


        protected override void EnableEvent()
        {
            // The expression is watched before the base hooks up and is unhooked after the base in
            // DisableEvent, so the two steps stay in mirrored order.
            m_Expression.ObjectChangedEvent += this.Variable_ObjectChangedEvent;
            base.EnableEvent();
        }


        protected override void DisableEvent()
        {
            base.DisableEvent();
            m_Expression.ObjectChangedEvent -= this.Variable_ObjectChangedEvent;
        }


        protected override IPropertyAdapter DetermineSource()
        {
            // Source expressions skip the linked-object lookup, so they never get a connector
            // adapter.
            IDomainObject connector = (ConnectorHelper.IsSource(m_Expression)) ? null : DomainObjectTools.GetFirstLinkedObject(m_Expression, LinkAttribute);
            if (connector != null)
            {
                return new PropertyAdapterOperand(this.PropertyName, this.m_Expression, false, this.m_ContextObject, connector, null, "UndoConnectorName");
            }
            IPropertyContainer propertyContainer = Tools.GetPropertyContainer(m_Expression);
            IPropertyAdapter adapterFirstMember = null;
            if (propertyContainer != null)
            {
                adapterFirstMember = propertyContainer["FunctionCharts.OfflineValueFirstMember"];
            }
            if (adapterFirstMember == null)
            {
                // The empty-string constant keeps the bridge supplied with an adapter when the
                // container has no first-member property.
                adapterFirstMember = new PropertyAdapterConstant(PropertyName, m_Expression, typeof(String), String.Empty);
            }
            return adapterFirstMember;
        }


        private void Variable_ObjectChangedEvent(object sender, DomainObjectChangedEventArgs e)
        {
            if (e.Contains(NameAttribute)
                || e.Contains(AssignmentAttribute))
            {
                // Only name and assignment changes trigger a rebuild; other attribute changes
                // leave the current source in place.
                this.Source = this.DetermineSource();
            }
        }
    }
}
