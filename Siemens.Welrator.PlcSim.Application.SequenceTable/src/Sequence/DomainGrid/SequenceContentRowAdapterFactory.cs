/*
 * Builds the property adapters for one sequence row, and before that writes a value the user typed
 * into the row's address or time. The constructor captures the row, its sequence-row attributes,
 * the target attribute id and the raw text. CreateAdapters then applies that text, gathers the
 * row's adapters and indexes them by property name, and the lookup methods read that index
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Sequence.Adapters;

using Siemens.Welrator.PlcSim.Sequence.TypeConverters;
using Siemens.Welrator.PlcSim.Sequence.DomainGrid;
using Siemens.Welrator.PlcSim.Application.SequenceTable.DomainGrid;

namespace Siemens.Welrator.PlcSim.Sequence.DomainGrid
{
   internal class SequenceContentRowAdapterFactory : ISequenceAdapters

   {
      private readonly string AttributeId;
      private readonly ICoreObject Row;
      private readonly ISequenceRow RowAttributes;
      private readonly string Value;

      internal SequenceContentRowAdapterFactory(ICoreObject row, string attributeId, string value)
      {
         Row = row;
         RowAttributes = row.GetAttributes<ISequenceRow>();

         AttributeId = attributeId;
         Value = value;

         // Starts empty, so GetAdapterByName throws KeyNotFoundException until CreateAdapters has
         // replaced it.
         PropertyAdaptersDictionary = new Dictionary<string, IPropertyAdapter>();
      }

      /// <summary>
      /// Does nothing when the row has no time converter or no attribute id. "Address" passes the
      /// text through the address adapter's own type converter, and "Time" parses it into
      /// sequence-row attributes and copies only their Time. An attribute id that is neither still
      /// reaches the final step.
      /// </summary>
      private void SetUserEnteredRowValue()
      {
         var rowConverter = SequenceTimeConverter.GetBl(Row);
         if (rowConverter == null)
            return;
         if (String.IsNullOrEmpty(AttributeId))
            return;

         if (AttributeId == "Address")
         {
            var addressAdapter = Row.GetBl<IPropertyAdapter>("PlcSim.Sequence.Adapter.Address");
            var adapterConverter = addressAdapter.TypeConverter;
            addressAdapter.PropertyValue = adapterConverter.ConvertFrom(Value);
         }

         if (AttributeId == "Time")
         {
            var rowAttributes =
               (ISequenceRow)rowConverter.ConvertFromString(Value);
            // A time that cannot be parsed leaves the row untouched and also skips the empty-row
            // check below.
            if (rowAttributes == null)
               return;
            RowAttributes.CoreObject.GetAttributes<ISequenceRow>().Time = rowAttributes.Time;
         }

         // Writing a value can turn the grid's trailing empty row into a real one, so this makes
         // sure an empty row is still present.
         SequenceGridRowBase.GetRows(Row).EnsureEmptyRowExists();
      }


      public Dictionary<string, IPropertyAdapter> PropertyAdaptersDictionary { get; private set; }

      public IPropertyAdapter GetAdapterByName(string name)
      {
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


      public void CreateAdapters()
      {
         var actionAdapter = ActionAdapter.GetBl(Row);
         var timeAdapter = TimeAdapter.GetBl(Row);
         var unitAdapter = new FrequencyUnitAdapter { CoreObject = Row };
         var nameAdapter = NameAdapter.GetBl(Row);
         var seqAddressAdapter = SequenceAddressAdapter.GetBl(Row);
         // Runs after the business-logic adapters are fetched but before the value and comment
         // adapters are resolved, so those two attach to the already updated row.
         SetUserEnteredRowValue();
         var valueAdapter = Ioc.Resolve<ValueAdapter>();
         valueAdapter.CoreObject = Row;
         var commentAdapter = Ioc.Resolve<SequenceCommentAdapter>();
         commentAdapter.SetCoreObject(Row);

         // The frequency unit adapter is created new on each call and always starts at
         // UnitType.NA.
         unitAdapter.PropertyValue = UnitType.NA;

         var adapters = new IPropertyAdapter[]
         {
            actionAdapter,
            timeAdapter,
            valueAdapter,
            nameAdapter,
            seqAddressAdapter,
            unitAdapter,
            commentAdapter,
            SequenceFormat.GetBl(Row)
         };

         // ToDictionary throws ArgumentException if two adapters share a PropertyName, and the
         // earlier dictionary then stays in place.
         PropertyAdaptersDictionary = adapters.ToDictionary(adapter => adapter.PropertyName);
      }
   }
}
