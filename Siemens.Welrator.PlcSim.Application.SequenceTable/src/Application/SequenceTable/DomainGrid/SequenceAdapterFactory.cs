/*
 * Builds the set of property adapters behind one sequence table row and picks that set by the
 * row's action type. CreateAdapters gets an ISequenceAdapters implementation from
 * GetSequenceAdapters and then calls its CreateAdapters, so the object it returns is already
 * filled. Value and frequency rows get content adapters built from the attribute id and value, and
 * start and trigger rows get StartRowAdapters. Stop, continuous and repeat rows get
 * EndRowAdapters, which hold only an action adapter and a time adapter keyed by property name.
 */
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Sequence.DomainGrid;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.PlcSim.Sequence.Adapters;

namespace Siemens.Welrator.PlcSim.Application.SequenceTable.DomainGrid
{
    internal class SequenceAdapterFactory
    {
        private readonly string AttributeId;

        private readonly string AttributeValue;

        private readonly ActionType RowType;

        private readonly ICoreObject Row;

        internal SequenceAdapterFactory(ICoreObject row, ActionType rowType, 
            string attributeId = null, string attributeValue = null)
        {
            // With a null row the constructor leaves every field at its default, so RowType is the
            // enum's default value and the attribute strings stay null.
            if (row is null) return;
            Row = row;
            AttributeId = attributeId;
            AttributeValue = attributeValue;
            RowType = rowType;
        }

        internal ISequenceAdapters CreateAdapters()
        {
            ISequenceAdapters sequenceAdapters = GetSequenceAdapters();
            sequenceAdapters.CreateAdapters();
            return sequenceAdapters;
        }

        private ISequenceAdapters GetSequenceAdapters()
        {
            switch (RowType)
            {
                case ActionType.Set_to_Value:
                case ActionType.Set_to_Frequency:
                    return new SequenceContentRowAdapterFactory(Row, AttributeId, AttributeValue);
                case ActionType.Stop_Sequence:
                case ActionType.Continuous_Sequence:
                case ActionType.Repeat_Sequence:
                    return new EndRowAdapters(Row);
                case ActionType.Start_Sequence:
                case ActionType.Trigger_Condition:
                    return new StartRowAdapters(Row);
                default:
                    return null;
            }
        }
    }

    internal class EndRowAdapters : ISequenceAdapters
    {
        private readonly ICoreObject SequenceRowCoreObject;

        internal EndRowAdapters(ICoreObject sequenceRowCoreObject)
        {
            this.SequenceRowCoreObject = sequenceRowCoreObject;
            this.PropertyAdaptersDictionary = new Dictionary<string, IPropertyAdapter>();
        }

        /// <summary>
        /// Dictionary with all IPropertyAdapters
        /// key: PropertyName
        /// </summary>
        public Dictionary<string, IPropertyAdapter> PropertyAdaptersDictionary { get; private set; } 

        public IPropertyAdapter GetAdapterByName(string name)
        {
            // An unknown name returns null instead of throwing. Before CreateAdapters runs the
            // dictionary is empty, so every lookup returns null.
            if (!this.PropertyAdaptersDictionary.ContainsKey(name)) return default(IPropertyAdapter);
            return this.PropertyAdaptersDictionary[name];
        }

        public List<IPropertyAdapter> ListAllPropertyAdapters()
        {
            return this.PropertyAdaptersDictionary.Values.ToList();
        }

        public List<string> ListAllPropertyAdapterNames()
        {
            return this.PropertyAdaptersDictionary.Keys.ToList();
        }

        public void CreateAdapters()
        {
            var actionAdapter = ActionAdapter.GetBl(this.SequenceRowCoreObject);
            var timeAdapter = TimeAdapter.GetBl(this.SequenceRowCoreObject);

            // This replaces the empty dictionary from the constructor with a new one keyed by
            // PropertyName, and ToDictionary throws if both adapters report the same name.
            this.PropertyAdaptersDictionary = 
                new List<IPropertyAdapter> {actionAdapter, timeAdapter}
                    .ToDictionary(adapter => adapter.PropertyName);

        }
    }
}
