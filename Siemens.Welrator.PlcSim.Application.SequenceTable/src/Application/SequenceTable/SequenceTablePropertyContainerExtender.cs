/*
 * Supplies extra bindable properties for a sequence table object. The property names and adapters
 * it exposes come from a dictionary filled when CoreObject is set, which adds one PnvIconAdapter
 * bound to that object and the given synchronizer.
 */
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Welrator.PlcSim.Sequence.Adapters;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.PlcSim.Application.SequenceTable
{
    internal class SequenceTablePropertyContainerExtender : IPropertyContainerExtender, Siemens.Automation.ObjectFrame.BusinessLogic.IBusinessLogicObject
    {
        public event EventHandler ObjectChanged = delegate { };

        private readonly Dictionary<string, IPropertyAdapter> Adapters = new Dictionary<string, IPropertyAdapter>();

        private Automation.ObjectFrame.ICoreObject Sequence;

        private readonly ISynchronizeInvoke Synchronizer;

        public SequenceTablePropertyContainerExtender(ISynchronizeInvoke synchronizer)
        {
            Synchronizer = synchronizer;
        }

        /// <summary>
        /// A name not in the dictionary throws KeyNotFoundException, and before CoreObject is set
        /// every name does.
        /// </summary>
        public IPropertyAdapter this[string name] => Adapters[name];

        public IList<string> Properties => Adapters.Keys.ToList();

        public Automation.ObjectFrame.ICoreObject CoreObject
        {
            get => Sequence;
            set
            {
                Sequence = value;
                var pnvIconAdapter = new PnvIconAdapter(Sequence, Synchronizer);
                // Setting CoreObject again replaces the earlier adapter stored under the same
                // property name.
                Adapters[pnvIconAdapter.PropertyName] = pnvIconAdapter;
            }
        }

    }
}
