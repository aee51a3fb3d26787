/*
 * Exposes a jump's properties to data binding. A static table maps three property names to adapter
 * factories, GetNames returns the table's keys, and CreateAdapter builds adapters from that table.
 * Name and Comment are both served by a bridge that forwards to the property of the same name on
 * the transition linked to the jump, and it re-resolves that source whenever the jump's transition
 * link changes. TargetStep is edited through its own adapter, which looks up steps of the
 * enclosing sequence.
 */
using System;
using System.Collections.Generic;

using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Provides access to the properties of a jump.
    /// </summary>
    sealed class PropertyContainerJump : PropertyContainerDomain<IJump>
    {
        #region static definition

        /// <summary>
        /// Maps property name to factory creating the respective container.
        /// </summary>
        private static readonly AdapterDictionary<PropertyContainerJump> s_Adapters = new AdapterDictionary<PropertyContainerJump>
        {
            { "FunctionCharts.Name", (name, ctr) => new TransitionAdapterBridge(name, ctr.Owner) },
            { "FunctionCharts.Comment", (name, ctr) => new TransitionAdapterBridge(name, ctr.Owner) },
            { "FunctionCharts.TargetStep", (name, ctr) => new PropertyAdapterTargetStep(name, ctr.Owner) },
        };

        #endregion

        #region ctor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="jump">The object, whose properties are refered to by this container</param>
        public PropertyContainerJump(IJump jump) : base(jump)
        {
        }

        #endregion

        #region PropertyContainerBase implementation

        /// <summary>
        /// Gets the names of properties exposed by this container
        /// </summary>
        protected override IEnumerable<string> GetNames()
        {
            return s_Adapters.Keys;
        }

        protected override IPropertyAdapter CreateAdapter(string name)
        {
            // When the table lookup yields null for a name, the ?? falls back to
            // CreateTargetAdapter for that name.
            return this.CreateAdapter(s_Adapters, name, this) ?? CreateTargetAdapter(name);
        }

        #endregion

        #region private types

        /// <summary>
        /// accesses comment and name of the referenced linked transition.
        /// </summary>
        sealed class TransitionAdapterBridge : PropertyAdapterBridge
        {
            #region ctor

            public TransitionAdapterBridge(string name, IDomainObject jump)
                : base(name)
            {
                m_Jump = jump;
            }

            #endregion

            #region PropertyAdapterBridge overrides

            protected override IPropertyAdapter DetermineSource()
            {
                // The source is resolved once here; later changes to the transition link replace
                // it through Jump_ObjectChangedEvent.
                return GetTransitionAdapter();
            }

            protected override void EnableEvent()
            {
                base.EnableEvent();
                // DisableEvent detaches this handler before the base call, in the reverse of this
                // order.
                m_Jump.ObjectChangedEvent += Jump_ObjectChangedEvent;
            }

            protected override void DisableEvent()
            {
                m_Jump.ObjectChangedEvent -= Jump_ObjectChangedEvent;
                base.DisableEvent();
            }

            #endregion

            void Jump_ObjectChangedEvent(object sender, DomainObjectChangedEventArgs e)
            {
                // Only a change of the transition relation replaces the source; other changes to
                // the jump are ignored here.
                if(e.Contains(DomainObjectIds.Jump.Relations.Transition))
                {
                    Source = GetTransitionAdapter();
                }
            }

            IPropertyAdapter GetTransitionAdapter()
            {
                IDomainObject trans = m_Jump.GetLinkedObject(DomainObjectIds.Jump.Relations.Transition);
                IPropertyContainer propCtr = Tools.GetService<IPropertyContainer>(trans);
                // If no container or no property of this name is found, a constant string adapter
                // owned by the jump stands in, so Source is never set to null.
                return propCtr?[PropertyName] ?? new PropertyAdapterConstant(PropertyName, m_Jump, typeof(string), null);
            }

            /// <summary>
            /// The jump whose linked transition supplies the source; it is set once in the
            /// constructor.
            /// </summary>
            readonly IDomainObject m_Jump;
        }

        #endregion

    }
}
