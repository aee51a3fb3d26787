/*
 * Holds the property adapters of a sequence start row: time, action and trigger. They are keyed by
 * each adapter's PropertyName for lookup by name. Until CreateAdapters runs, the dictionary is
 * empty, so lookups give null and the lists are empty.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Sequence.Adapters;

namespace Siemens.Welrator.PlcSim.Application.SequenceTable.DomainGrid
{
    internal class StartRowAdapters : ISequenceAdapters
    {
        private readonly ICoreObject Row;
        private Dictionary<string, IPropertyAdapter> _PropertyAdaptersDictionary;

        internal StartRowAdapters(ICoreObject sequenceRowCoreObject)
        {
            Row = sequenceRowCoreObject;
        }

        public Dictionary<string, IPropertyAdapter> PropertyAdaptersDictionary
        {
            get
            {
                // Created lazily so that queries before CreateAdapters work on an empty dictionary
                // instead of null.
                return _PropertyAdaptersDictionary ??
                       (_PropertyAdaptersDictionary = new Dictionary<string, IPropertyAdapter>());
            }
        }

        #region SequenceTable BL ISequenceAdapters

        public IPropertyAdapter GetAdapterByName(string name)
        {
            if (!PropertyAdaptersDictionary.ContainsKey(name))
                return null;
            return PropertyAdaptersDictionary[name];
        }

        public List<IPropertyAdapter> ListAllPropertyAdapters()
        {
            return PropertyAdaptersDictionary.Values.ToList();
        }

        public List<string> ListAllPropertyAdapterNames()
        {
            return PropertyAdaptersDictionary.Keys.ToList();
        }

        /// <summary>
        /// Replaces the dictionary with a new one. The trigger adapter is resolved from the
        /// container and bound to this row by hand. ToDictionary throws if two adapters share a
        /// PropertyName.
        /// </summary>
        public void CreateAdapters()
        {
            var timeAdapter = TimeAdapter.GetBl(Row);
            var actionAdapter = ActionAdapter.GetBl(Row);
            var triggerAdapter = Ioc.Resolve<TriggerAdapter>();
            triggerAdapter.CoreObject = Row;

            var adapters = new IPropertyAdapter[] {timeAdapter, actionAdapter, triggerAdapter};
            _PropertyAdaptersDictionary = adapters.ToDictionary(adapter => adapter.PropertyName);
        }

        #endregion
    }
}
