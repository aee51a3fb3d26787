/*
 * Adapts a sequence row's action parameter, the value or frequency that the row sets, for property
 * editing. The row's action type drives the choice of the localized name used in undo text, of the
 * type converter and of the validator. End rows get neither a converter nor a validator and show a
 * blank. Writes run through an undoable transaction into SetValueWithoutCommand, which copies the
 * value and the invalid-input text into the row's IImmediateModify attributes. When the address
 * changes, the value is passed through the current converter so it is stored in the form that
 * converter produces.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Notification;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Notification;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using static Siemens.Welrator.PlcSim.Common.BusinessLogic.ModelChange;
using Siemens.Welrator.PlcSim.Sequence.Adapters.Common;
using Siemens.Welrator.PlcSim.Sequence.TypeConverters;
using Siemens.Welrator.PlcSim.Sequence.Validators;
using Siemens.Welrator.PlcSim.SimTable.Validators;
using Siemens.Welrator.PlcSim.Common.PropertyAdapters;
using Siemens.Welrator.PlcSim.Application.SequenceTable.DomainGrid;

namespace Siemens.Welrator.PlcSim.Sequence.Adapters
{
   public class ValueAdapter : ModifyValueAdapterBase
   {
      readonly ObjectFrameTransaction                  InTransaction;
      /// <summary>
      /// Localized names keyed by action; only set-to-frequency and set-to-value rows have an
      /// entry.
      /// </summary>
      readonly Dictionary<ActionType, IPropertyLocalization> PropertyNames;
      readonly SequenceRowIdentity                           RowIdentity;
      readonly UndoDescription                               UndoDescription;

      public override Boolean              Browsable => true;
      public override Boolean              Enable    => true;
      ICoreObject                          _CoreObject;
      IPropertyValidateValue               FreqValidator;

      public ValueAdapter(
            ObjectFrameTransaction inTransaction
            , UndoDescription undoDescription
            , SequenceRowIdentity rowIdentity
            , FrequencyPropertyName frequencyName
            , ValuePropertyName valueName)
      {
         InTransaction   = inTransaction;
         UndoDescription = undoDescription;
         RowIdentity     = rowIdentity;
         PropertyNames   = new Dictionary<ActionType, IPropertyLocalization> {{ActionType.Set_to_Frequency, frequencyName}, {ActionType.Set_to_Value, valueName}};
      }

      public override ICoreObject CoreObject
      {
         get => _CoreObject;
         set
         {
            _CoreObject   = value;
            // A new frequency validator is built for each row that is bound.
            FreqValidator = new FrequencyValidator(_CoreObject);
         }
      }

      public override Object PropertyValue
      {
         get => GetValue();
         set
         {
            // Property name and row name are taken before the transaction, so the undo text is
            // built from the row as it was at the time of the write.
            var propName = GetPropertyName();

            var rowName = RowIdentity.Get(CoreObject);

            // Undoable write, marked as not requiring input validation.
            InTransaction.CanUndo(() => SetValueWithoutCommand(value)
                                , c => UndoDescription.Get(rowName.String, propName, value, TypeConverter)
                                , " "
                                , null
                                , new NameObjectCollection { { "RequiresInputValidation", "false" } });
         }
      }

      public override Object          TypeEditor    { get; }

      public override Boolean         ReadOnly      { get; }
      public override TypeConverter   TypeConverter => GetTypeConverter();
      public override String          PropertyName  => "ActionParameter";
      public override Type            PropertyType  => typeof(IImmediateModify);

      MultiLanguageString GetPropertyName ()
      {
         var          actionType = CoreObject.GetAttributes<ISequenceRow>().Action;
         // Remains empty for actions that have no localized name.
         MultiLanguageString propName   = "";

         if (PropertyNames.ContainsKey(actionType))
         {
            propName = PropertyNames[actionType].GetAttributeName (new PETypeDescriptorContext (null, this));
         }

         return propName;
      }

      /// <summary>
      /// Validator requests are answered here, even when the answer is null, and never reach the
      /// base.
      /// </summary>
      public override Object GetService(Type serviceType)
      {
         if (serviceType == typeof (IPropertyValidateValue))
         {
            return GetValidator();
         }
         else
         {
            return base.GetService (serviceType);
         }
      }

      ActionType GetCurrentActionType ()
      {
         return CoreObject.GetAttributes<ISequenceRow>().Action;
      }

      /// <summary>
      /// Returns null when the row has no grid row or is the end row. Frequency rows get the
      /// per-row frequency validator, and every other action gets the shared modify-value
      /// validator.
      /// </summary>
      IPropertyValidateValue GetValidator()
      {
         var sequenceGridRow = SequenceGridRow.GetBl(CoreObject);

         if (sequenceGridRow == null)
         {
            return null;
         }

         if (sequenceGridRow.IsEndRow)
         {
            return null;
         }

         switch (GetCurrentActionType())
         {
            case ActionType.Set_to_Frequency: return FreqValidator;

            default: return ModifyValueValidator.Instance;
         }
      }

      public override void SetValueWithoutCommand(Object value)
      {
         // Values that are not IImmediateModify leave the row unchanged.
         var action = value as IImmediateModify;
         if (action == null)
         {
            return;
         }
         var attributes = CoreObject.GetAttributes<IImmediateModify>();
         attributes.InvalidInput = action.InvalidInput;
         attributes.Value = action.Value;
      }

      protected override bool IsAttributeChangeRelevant(IAttributeChange a)
      {
         // Selects which attribute changes count as relevant: those in the IImmediateModify and
         // IAddress attribute sets.
         return   a.AttributeSetInfo.Name == "IImmediateModify" || a.AttributeSetInfo.Name == "IAddress";
      }

      /// <summary>
      /// Re-parses the current value with the converter for the current action by turning it into
      /// text and back, then writes it directly, bypassing the undoable transaction. With no
      /// converter (no grid row, an end row, or another action) nothing changes.
      /// </summary>
      protected override void AddressChanged()
      {
         var typeConverter = GetTypeConverter();
         if (typeConverter == null)
         {
            return;
         }
         var value         = typeConverter.ConvertToString(PropertyValue);
         var convertedValue = typeConverter.ConvertFromString(value);
         SetValueWithoutCommand(convertedValue);
      }

      protected override void ActionChanged()
      {
      }

      /// <summary>
      /// Uses the same missing-grid-row and end-row rules as GetValidator. Set-to-value rows get
      /// the row's value converter, frequency rows get a converter resolved from the container, and
      /// all other actions get none.
      /// </summary>
      TypeConverter GetTypeConverter()
      {
         var sequenceGridRow = SequenceGridRow.GetBl(CoreObject);

         if (sequenceGridRow == null)
         {
            return null;
         }

         if (sequenceGridRow.IsEndRow)
         {
            return null;
         }

         switch (GetCurrentActionType())
         {
            case    ActionType.Set_to_Value: return SequenceValueConverter.GetBl(CoreObject);
            case    ActionType.Set_to_Frequency: return Ioc.Resolve<FrequencyConverter>();
            default: return null;
         }
      }


      /// <summary>
      /// End rows show a single space instead of the attribute set.
      /// </summary>
      Object GetValue()
      {
         var row = SequenceGridRow.GetBl(CoreObject);
         if (row.IsEndRow)
         {
            return " ";
         }
         return CoreObject.GetAttributes<IImmediateModify>();
      }
   }
}
