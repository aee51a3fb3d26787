using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Represents the context used for resolving operands.
    /// </summary>
    internal sealed class OperandResolutionContext : IOperandResolutionContext, IHookOnlineAccess
    {
        /// <summary>
        /// Operand, ResolvedExpression and IsProcessed read and write this shared item, so changes
        /// are visible to every holder of the item.
        /// </summary>
        private readonly ResolutionItem m_Item;


        /// <summary>
        /// Initializes a new instance of the <see cref="OperandResolutionContext"/> class.
        /// </summary>
        public OperandResolutionContext(HookCallContext callContext, ResolutionItem item, IDomainObject destination, IDomainObject assignmentContext, string operandType)
        {
            CallContext = callContext;
            m_Item = item;
            Destination = destination;
            AssignmentContext = assignmentContext;
            // Unlike the item-backed properties, OperandType stays local to this context when set.
            OperandType = operandType;
        }


        /// <summary>
        /// Gets the call context.
        /// </summary>
        public HookCallContext CallContext { get; }

        /// <summary>
        /// Gets or sets the identifier of the operand which is to be resolved. 
        /// </summary>
        public object Operand
        {
            get { return m_Item.Identifier; }
            set { m_Item.Identifier = value; }
        }

        /// <summary>
        /// Gets the destination object. 
        /// </summary>
        public IDomainObject Destination { get; }

        /// <summary>
        /// Gets the object which may hold the assignment (the operand is a member of this object).
        /// </summary>
        public IDomainObject AssignmentContext { get; }

        /// <summary>
        /// Gets or sets the type of the operand which is to be resolved 
        /// (<c>INPUT</c>, <c>OUTPUT</c>, <c>IN_OUT</c> or <c>BIND_OUT</c>).
        /// </summary>
        public string OperandType { get; set; }


        /// <summary>
        /// Gets or sets the domain object which results from resolving the operand. 
        /// </summary>
        public IDomainObject ResolvedExpression
        {
            get { return m_Item.ResolvedObject; }
            set { m_Item.ResolvedObject = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether resolution of the operand has succeeded or failed and an error has been reported.
        /// </summary>
        public bool IsProcessed
        {
            get { return m_Item.IsProcessed; }
            set { m_Item.IsProcessed = value; }
        }


        public IEnumerable<ResolutionItem> GetPendingItems()
        {
            if (m_Item.IsProcessed == false)
            {
                // Unlike TaskResolutionContext, this is a snapshot taken at call time: one item,
                // or none once it is processed.
                return new[] { m_Item };
            }

            return Enumerable.Empty<ResolutionItem>();
        }

        public OnlineTarget GetOnlineTarget()
        {
            return GetOnlineTarget(Destination);
        }

        public OnlineTarget GetOnlineTarget(object contextObject)
        {
            // Returns null when Destination is not a DomainObject or the broker has no proxy for
            // the object.
            return (Destination as DomainObject)?.Factory.TargetBroker.GetOnlineTargetProxy(contextObject)?.OnlineTarget;
        }
    }
}
