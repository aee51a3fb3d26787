/*
 * Supplies the bindable properties of a resource domain object from a static table that maps each
 * property name to a factory. CreateAdapter looks the requested name up in that table and, when
 * this yields null, falls back to CreateTargetAdapter. GetNames reports only the table's keys, so
 * names served only by the fallback are not advertised. The table is shared by every instance,
 * while each factory receives the container and builds its adapter from that container's Owner.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.ES_ATTRIBUTES;
using ICoreAttributes = Siemens.Automation.ObjectFrame.ES_ATTRIBUTES.ICoreAttributes;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using System.Collections.Generic;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class PropertyContainerResource : PropertyContainerDomain<IDomainObject>
    {
        public PropertyContainerResource(IDomainObject resource)
            : base(resource) { }

        protected override IEnumerable<string> GetNames()
        {
            return s_Adapters.Keys;
        }

        protected override IPropertyAdapter CreateAdapter(string name)
        {
            // Because of the null-coalescing fallback, a name missing from the table, or whose
            // factory returns null, still gets a target adapter rather than null.
            return CreateAdapter(s_Adapters, name, this) ?? CreateTargetAdapter(name);
        }

        /// <summary>
        /// The table is static and read-only, so factories must take all per-instance data from the
        /// ctr argument; four entries reuse GetAdapterFromObjectFrame as a method group.
        /// </summary>
        private static readonly AdapterDictionary<PropertyContainerResource> s_Adapters =
            new AdapterDictionary<PropertyContainerResource>()
            {
                {
                    ICoreAttributes.Name,
                    delegate(string name, PropertyContainerResource ctr)
                    {
                        // A name adapter supplied by the target container wins; a multi-string
                        // adapter over the localized "FunctionChartsSequenceExtra" text is built
                        // only when that lookup returns null.
                        return ctr.GetAdapterFromTargetContainer(name) ??
                            new PropertyAdapterMultiString(name, ctr.Owner, SharedResources.GetString("FunctionChartsSequenceExtra"));
                    }
                },
                {
                    Globals.NAME_PROPERTY,
                    delegate(string name, PropertyContainerResource ctr)
                    {
                        return new PropertyAdapterMultiString(name, ctr.Owner, SharedResources.GetString("FunctionChartsFolder"));
                    }
                },
                {
                    "Icon",
                    delegate(string name, PropertyContainerResource ctr)
                    {
                        return new PropertyAdapterConstant("Icon", ctr.Owner, typeof(ImageResource), SharedResources.GetImage("IconChartSequence"));
                    }
                },
                {
                    "DisplayReadOnly",
                    PropertyContainerResource.GetAdapterFromObjectFrame
                },
                {
                    ObjectFrameModelDiffer.PropertyIsMarked,
                    GetAdapterFromObjectFrame
                },
                {
                    Globals.PROP_STATUS,
                    GetAdapterFromObjectFrame
                },
                {
                    Globals.PROP_MESSAGE,
                    GetAdapterFromObjectFrame
                }
            };
    }
}
