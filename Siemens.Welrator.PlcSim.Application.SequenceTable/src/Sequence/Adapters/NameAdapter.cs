/*
 * Adapts a sequence row's Name attribute for property editing. It keeps the address-adapter
 * behaviour of its base and adds a tag type converter, tag validation and tag auto-complete.
 * Assigning CoreObject also points the shared SequenceTagValidator at that row, so tag checks run
 * against the row currently bound. GetService answers from the auto-complete container first and
 * falls back to the base only when that container returns null.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BaseObjects;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.PropertyAdapters;
using Siemens.Welrator.PlcSim.Sequence.Adapters.Common;
using Siemens.Welrator.PlcSim.Sequence.Validators;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.VariableService.Tags;

namespace Siemens.Welrator.PlcSim.Sequence.Adapters
{
   class NameAdapter : SequenceAddressAdapterBase
   {
      /// <summary>
      /// Same validator instance that is handed to the base constructor; it is kept here so the
      /// CoreObject setter can rebind it to each newly assigned row.
      /// </summary>
      readonly SequenceTagValidator TagValidator;
      readonly ReflectionServiceContainer Services;

      public NameAdapter(UndoDescription undoDescription
                       , SequenceRowIdentity rowIdentity
                       , SequenceTagValidator validator
                       , SimTable.Adapters.NamePropertyName localizedPropertyName
                       , VariableService.TagTypeConverter typeTypeConverter
                       , TagService tagService)
      : base(undoDescription
            , rowIdentity
            , validator
            , localizedPropertyName)
      {
         TypeConverter  = typeTypeConverter;
         PropertyName   = nameof(ISequenceRow.Name);
         TagValidator   = validator;
         // Service container seeded with the tag service's auto-complete provider and this
         // adapter; GetService consults it before the base.
         Services = new ReflectionServiceContainer(tagService.AutoComplete, this);
      }

      public override ICoreObject CoreObject
      {
         get
         {
            return base.CoreObject;
         }
         set
         {
            // The base is assigned first so that CoreObject, read on the next line, already
            // returns the new row when the validator is rebound.
            base.CoreObject = value;
            TagValidator.SetRow(CoreObject);
         }
      }
      public override TypeConverter TypeConverter { get; }
      public override string PropertyName { get; }

      public override Object GetService (Type serviceType)
      {
         return Services.GetService(serviceType)
            ?? base.GetService(serviceType);
      }

      /// <summary>
      /// Hides the base GetBl and resolves the name adapter registered for the given core object.
      /// </summary>
      public static new NameAdapter GetBl(ICoreObject co)
      {
         return co.GetBl<NameAdapter>("PlcSim.Sequence.Adapter.Name");
      }
   }
}
