/*
 * Serves four property names of a domain object by forwarding each one to the property container
 * of an object linked to it, so reading a name on this container yields the linked object's own
 * adapter. Names missing from the table fall back to the base class's target adapter.
 */
using System.Collections.Generic;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class PropertyContainerHardReference : PropertyContainerDomain<IDomainObject>
    {
        public PropertyContainerHardReference(IDomainObject hardRef)
            : base(hardRef)
        {
        }

        /// <summary>
        /// All four entries share one factory, so every lookup goes through the linked object
        /// rather than building a new adapter here.
        /// </summary>
        private static readonly AdapterDictionary<PropertyContainerHardReference> s_Adapters =
            new AdapterDictionary<PropertyContainerHardReference>
            {
                { "FunctionCharts.Name", GetAdapterFromTargetExpression },
                { "FunctionCharts.LogicalPath", GetAdapterFromTargetExpression },
                { "FunctionCharts.Comment", GetAdapterFromTargetExpression },
                { "Icon", GetAdapterFromTargetExpression }
            };

        /// <summary>
        /// Only the table keys are listed; names served only by CreateTargetAdapter are not
        /// enumerated.
        /// </summary>
        protected override IEnumerable<string> GetNames()
        {
            return s_Adapters.Keys;
        }

        protected override IPropertyAdapter CreateAdapter(string name)
        {
            // The table is tried first; a null result falls through to CreateTargetAdapter.
            return CreateAdapter(s_Adapters, name, this) ?? CreateTargetAdapter(name);
        }

        private static IPropertyAdapter GetAdapterFromTargetExpression(string name, PropertyContainerHardReference container)
        {
            IDomainObject targetExpression = container.Owner.GetLinkedObject(47501);
            IPropertyContainer targetPropertyContainer = targetExpression.GetService<IPropertyContainer>();
            // A linked object without a property container yields null instead of an adapter.
            if (targetPropertyContainer == null)
            {
                return null;
            }

            return targetPropertyContainer[name];
        }
    }
}
