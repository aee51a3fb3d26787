/*
 * Supplies the bindable properties of a task domain object through a static table that maps names
 * to factories, with a fallback to CreateTargetAdapter for names the table cannot resolve.
 * GetNames lists only the table keys. The core name, the NAME_PROPERTY entry and the read-only
 * program entry all end in GetNameAdapter, either directly or through the container indexer, so
 * the name is shown and edited through one adapter choice. Each factory gets the container and
 * binds its adapter to that container's Owner.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Diagnostics.Client.Interfaces;
using Siemens.Automation.ES;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.AP_ATTRIBUTES;
using Siemens.Automation.ObjectFrame.ES_ATTRIBUTES;
using ICoreAttributes = Siemens.Automation.ObjectFrame.ES_ATTRIBUTES.ICoreAttributes;
using Siemens.Automation.ObjectFrame.Meta.PROPERTYIDS;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class PropertyContainerTask : PropertyContainerDomain<IDomainObject>
    {
        public PropertyContainerTask(IDomainObject task)
            : base(task) { }

        protected override System.Collections.Generic.IEnumerable<string> GetNames()
        {
            return s_Adapters.Keys;
        }

        protected override IPropertyAdapter CreateAdapter(string name)
        {
            // A null result from the table lookup falls through to the target adapter, so names
            // outside the table still resolve.
            return CreateAdapter(s_Adapters, name, this) ?? CreateTargetAdapter(name);
        }

        /// <summary>
        /// Chooses the name source in priority order: first an adapter from the target container,
        /// then the program name read through the target system's object info, and last the domain
        /// core name attribute.
        /// </summary>
        private IPropertyAdapter GetNameAdapter(string name)
        {
            IPropertyAdapter adapterTarget = GetAdapterFromTargetContainer(name);
            if (adapterTarget != null)
            {
                return adapterTarget;
            }
            TargetSystem targetSystem = Tools.GetService<TargetSystem>(Owner);
            if (targetSystem != null)
            {
                IObjectInfo obj = targetSystem.GetObjectInfo(Owner);
                // The program-name adapter is used only when the TargetSystem service exists,
                // object info is found and the program name value is non-null; a missing service
                // or null info falls through to the core name.
                if (obj != null && obj.GetPropertyValue(Automation.ObjectFrame.Meta.IProgramUnit.ProgramNameProperty.Id) != null)
                {
                    return new PropertyAdapterObjectInfo(name, Owner, Automation.ObjectFrame.Meta.IProgramUnit.ProgramNameProperty.Id, typeof(string), null);
                }
            }
            // The (string)null cast makes the null argument bind to the constructor overload that
            // takes a string in that position.
            return new PropertyAdapterDomain(name, Owner, ICoreAttributes.NameId, typeof(string), (string)null);
        }

        private static readonly AdapterDictionary<PropertyContainerTask> s_Adapters =
            new AdapterDictionary<PropertyContainerTask>()
            {
                {
                    ICoreAttributes.Name,
                    delegate(string name, PropertyContainerTask ctr)
                    {
                        // Resolved through the indexer, so the core name and NAME_PROPERTY share
                        // whatever GetNameAdapter returns; removing the NAME_PROPERTY entry would
                        // leave this entry without a source.
                        return ctr[Globals.NAME_PROPERTY];
                    }
                },
                {
                    Globals.NAME_PROPERTY,
                    delegate(string name, PropertyContainerTask ctr)
                    {
                        return ctr.GetNameAdapter(name);
                    }
                },
                {
                    Globals.COMMENT_PROPERTY,
                    delegate(string name, PropertyContainerTask ctr)
                    {
                        return new PropertyAdapterComment(name, ctr.Owner, null, null);
                    }
                },
                {
                    "ControlFlow.ProgramReadOnly",
                    delegate(string name, PropertyContainerTask ctr)
                    {
                        // Wraps that same name adapter in ReadOnlyPropertyAdapterWrapper, so the
                        // name is exposed under this key without edits through it.
                        return new ReadOnlyPropertyAdapterWrapper(ctr[Globals.NAME_PROPERTY]);
                    }
                },
                {
                    Globals.PROP_INTERVAL,
                    delegate(string name, PropertyContainerTask ctr)
                    {
                        return new PropertyAdapterDomain(name, ctr.Owner, Globals.PROP_INTERVAL_ID, typeof(bool), (string)null);
                    }
                },
                {
                    Globals.PROP_TYPE,
                    delegate(string name, PropertyContainerTask ctr)
                    {
                        // The type is a fixed constant, so every task reports TASK_CONTAINER
                        // whatever its data.
                        return new PropertyAdapterConstant(name, ctr.Owner, typeof (string), Globals.TASK_CONTAINER);
                    }
                },
                {
                    "Icon",
                    delegate(string name, PropertyContainerTask ctr)
                    {
                        return ctr.GetAdapterFromTargetContainer(name) ?? new PropertyAdapterIcon(name, ctr.Owner);
                    }
                }
            };
    }
}
