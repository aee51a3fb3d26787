/*
 * Represents a chart-sequence entry beneath a parent browsable, publishing five fixed property
 * names whose adapters are built on demand in CreateAdapter. Much of its state comes from the
 * parent: read-only, multiuser-marked and icon values are forwarded from the parent's property
 * container. Multiuser commands are redirected to the parent's mapped core object.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class ChartSequenceBrowsable : StarterButtonBrowsable, IReplaceCommandObject
    {
        public ChartSequenceBrowsable(IBrowsable parent)
            : base(parent, "Siemens.Welrator.FunctionCharts.Starter.ChartSequence")
        {
        }

        /// <summary>
        /// Answers IReplaceCommandObject with itself so commands can be routed through
        /// ReplaceCommandObject; every other service request goes to the base class.
        /// </summary>
        public override object GetService(Type serviceType)
        {
            if (serviceType == typeof(IReplaceCommandObject))
            {
                return this;
            }
            return base.GetService(serviceType);
        }

        protected override IEnumerable<string> GetNames()
        {
            return new[] {
                "FunctionCharts.Name",
                "DisplayReadOnly",
                "Multiuser.IsMarked",
                "Icon",
                "FinalIcon" };
        }

        /// <summary>
        /// Returns null for unknown names, and also for the three forwarded names when the parent
        /// exposes no property container.
        /// </summary>
        protected override IPropertyAdapter CreateAdapter(string name)
        {
            switch (name)
            {
                case "FunctionCharts.Name":
                    return new PropertyAdapterMultiString(name, this, SharedResources.GetString("FunctionChartsSequenceExtra"));
                case "DisplayReadOnly":
                case "Multiuser.IsMarked":
                case "Icon": {
                        IPropertyContainer container = m_Parent.GetPropertyContainer();
                        if (container != null)
                        {
                            return container[name];
                        }
                    }
                    break;
                case "FinalIcon": {
                        // The icon adapter comes from a provider loaded through the working
                        // context rather than being built here.
                        IGenericPropertyAdapterProvider provider = WorkingContext.LoadDlc<IGenericPropertyAdapterProvider>("Siemens.Automation.CommonServices.IconPropertyAdapterProvider");
                        return provider.GetPropertyAdapter(name, this);
                    }
            }
            return null;
        }

        object IReplaceCommandObject.ReplaceCommandObject(object originalCommandObject, string commandId, NameObjectCollection arguments)
        {
            // Only these four multiuser commands are retargeted; any other command keeps its
            // original object.
            if (commandId == "Common.MU.MarkForCheckIn" ||
                commandId == "Common.MU.UnmarkForCheckIn" ||
                commandId == "Common.MU.GetUsages" ||
                commandId == "Application.MU.ShowUsages")
            {
                // If the parent cannot be mapped to a core object, the original command object is
                // kept.
                return Tools.MapToCoreObject(m_Parent) ?? originalCommandObject;
            }
            return originalCommandObject;
        }
    }
}
