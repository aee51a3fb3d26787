/*
 * Maps property names of a symbolic reference to adapters built on that reference, mostly new
 * adapter objects per lookup. Any name absent from the table is answered by the base class's
 * target adapter.
 */
using System.Collections.Generic;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class PropertyContainerSymbolicReference : PropertyContainerDomain<ISymbolicReference>
    {
        public PropertyContainerSymbolicReference(ISymbolicReference symRef) : base(symRef)
        { }

        /// <summary>
        /// "FunctionCharts.LogicalPath" has no adapter of its own: it indexes this container with
        /// "FunctionCharts.Name", so both names read through the same path adapter.
        /// </summary>
        static readonly AdapterDictionary<PropertyContainerSymbolicReference> s_Adapters =
            new AdapterDictionary<PropertyContainerSymbolicReference>
            {
                { "FunctionCharts.Name",
                  (name, ctr) =>
                  new PropertyAdapterSymbolicReferencePath(
                      name, ctr.Owner, 46001, typeof(string)) },
                { "FunctionCharts.LogicalPath",
                  (name, ctr) => ctr["FunctionCharts.Name"] },
                { "FunctionCharts.Sinks",
                  (name, ctr) => new PropertyAdapterSymbolicReferenceSinks(name, ctr.Owner) },
                { "FunctionCharts.Status",
                  (name, ctr) => new PropertyAdapterSymbolicReferenceStatus(name, ctr.Owner) },
                { "Icon",
                  (name, ctr) => new PropertyAdapterIcon(name, ctr.Owner) }
            };

        /// <summary>
        /// Lists only the table keys, so names reachable only through CreateTargetAdapter stay
        /// unlisted.
        /// </summary>
        protected override IEnumerable<string> GetNames()
        { return s_Adapters.Keys; }

        protected override IPropertyAdapter CreateAdapter(string name)
        {
            // A null from the table lookup means the base target adapter is asked instead.
            return CreateAdapter(s_Adapters, name, this) ??
                   CreateTargetAdapter(name);
        }
    }
}
