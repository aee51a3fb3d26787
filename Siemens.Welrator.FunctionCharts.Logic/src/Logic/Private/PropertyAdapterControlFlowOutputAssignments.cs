/*
 * Exposes, as a string property, how many objects are linked to a variable through link 15501,
 * counted afresh on every read. Enable and disable do nothing, so this adapter raises no change
 * events of its own when the count changes.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.DomainServices.Read;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class PropertyAdapterControlFlowOutputAssignments : PropertyAdapterBase
    {
        private readonly IDomainObject m_Variable;

        public PropertyAdapterControlFlowOutputAssignments(string name, IDomainObject variable)
            : base(name, typeof(string))
        {
            this.m_Variable = variable;
        }

        public override object PropertyOwner
        {
            get
            {
                return this.m_Variable;
            }
        }

        public override object PropertyValue
        {
            get
            {
                // The count is returned as text because the adapter is declared with type string;
                // for example, three links read as "3".
                return this.GetAssignmentCount().ToString();
            }
        }

        protected override void EnableEvent()
        {
        }

        protected override void DisableEvent()
        {
        }

        private int GetAssignmentCount()
        {
            return this.m_Variable.GetLinkedObjectCount(15501, (Condition)null);
        }
    }
}
