/*
 * Edits the time of a sequence row as a property adapter, writing through an undoable transaction
 * and lifting too-early times of non-job, non-start rows. Setting CoreObject must come before any
 * other use: it caches the row collection, takes the time converter from the row's parent and
 * registers the row's time validator as a service. A PropertyValue write runs through CanUndo into
 * SetValueWithoutCommand. That method first corrects the time in PreventEarlyEndTimes, then copies
 * the time and validity flags, and pushes a valid job-row time into the rows' final time. OnNext
 * revalidates and raises PropertyChanged when the row's ISequenceRow attributes change.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Notification;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Notification;
using Siemens.Welrator.PlcSim.Application.SequenceTable.DomainGrid;
using Siemens.Welrator.PlcSim.BL.Common;
using Siemens.Welrator.PlcSim.BL.Common.Helpers;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine;
using Siemens.Welrator.PlcSim.Common;
using static Siemens.Welrator.PlcSim.Common.BusinessLogic.ModelChange;
using Siemens.Welrator.PlcSim.Common.Constants;
using Siemens.Welrator.PlcSim.Common.PropertyAdapters;
using Siemens.Welrator.PlcSim.Sequence.DomainGrid;
using Siemens.Welrator.PlcSim.Sequence.TypeConverters;
using Siemens.Welrator.PlcSim.Sequence.Validators;

namespace Siemens.Welrator.PlcSim.Sequence.Adapters
{
   class TimeAdapter : ModelPropertyAdapterBase, IPropertyAdapter, IServiceProvider
   {
      readonly        SequenceRowIdentity     RowIdentity;
      readonly        ObjectFrameTransaction  InTransaction;
      readonly        UndoDescription         UndoDescription;
      readonly        IPropertyLocalization   Localization;
      readonly        ReflectionServiceContainer Services;
      /// <summary>
      /// Row collection of the bound row, cached by the CoreObject setter; job rows with a valid
      /// time update its final time.
      /// </summary>
      SequenceRows                            Rows;

      public TimeAdapter(ObjectFrameTransaction inTransaction, UndoDescription undoDescription
                       , SequenceRowIdentity rowIdentity, TimePropertyName localization)
      {
         InTransaction = inTransaction;
         UndoDescription = undoDescription;
         RowIdentity = rowIdentity;
         Localization = localization;
         // Starts with only the localization as a service; the CoreObject setter adds the time
         // validator later, once per assignment.
         Services = new ReflectionServiceContainer(localization, this);
      }

      public override ICoreObject CoreObject
      {
         get
         {
            return base.CoreObject;
         }
         set
         {
            base.CoreObject = value;
            // Each of these values depends on the newly bound row, so they are refreshed together
            // whenever CoreObject is assigned.
            Rows = SequenceGridRowBase.GetRows(value);
            TypeConverter = SequenceTimeConverter.GetBl(CoreObject.GetParent());
            Services.Add(TimeValidator.GetBl(CoreObject));
         }
      }

      public          object              PropertyValue
      {
         get
         {
            // Returns the whole ISequenceRow attribute set rather than the bare time, because the
            // converter and validator work on the row.
            return CoreObject.GetAttributes<ISequenceRow>();
         }
         set
         {
            // Row name and localized property name are read before the transaction, so the undo
            // description can be built from them.
            var rowName       = RowIdentity.Get(CoreObject);

            var propertyName  = Localization.GetAttributeName(new PETypeDescriptorContext(null, this));

            // Runs the write as one undoable step; the option collection marks it as not requiring
            // input validation.
            InTransaction.CanUndo(() => SetValueWithoutCommand(value)
                                , c => UndoDescription.Get(rowName.String, propertyName, value, TypeConverter)
                                , " "
                                , null
                                , new NameObjectCollection { { "RequiresInputValidation", "false" } });
         }
      }
      public          TypeConverter       TypeConverter { get; private set; }
      public          Object              TypeEditor    => null;
      /// <summary>
      /// The time cannot be edited on a start-sequence row.
      /// </summary>
      public          Boolean             ReadOnly      => CoreObject.GetAttributes<ISequenceRow>().Action == ActionType.Start_Sequence;
      public          Boolean             Browsable     => false;
      public          Boolean             Enable        => true;
      public          String              PropertyName  => nameof(ISequenceRow.Time);
      public          Object              PropertyOwner => CoreObject;
      public          Type                PropertyType  => typeof(ISequenceRow);

      public override Object              GetService (Type serviceType)
      {
         return Services.GetService(serviceType)
            ?? base.GetService(serviceType);
      }

      public void SetValueWithoutCommand (Object value)
      {
         // The value is expected to be an ISequenceRow; it may be replaced by a corrected row when
         // its time is earlier than allowed.
         ISequenceRow inputRow = value as ISequenceRow;
         inputRow = PreventEarlyEndTimes(inputRow);
         var  row = CoreObject.GetAttributes<ISequenceRow>();
         row.Time = inputRow.Time;

         // A negative time is stored but flagged as invalid, with its invariant-culture text kept
         // in InvalidTime; for example, -5 gives InvalidTime "-5" and TimeIsValid false.
         if (row.Time < 0)
         {
            row.InvalidTime = inputRow.Time.ToString(System.Globalization.CultureInfo.InvariantCulture);
            row.TimeIsValid = false;
         }
         else
         {
            row.InvalidTime = inputRow.InvalidTime;
            row.TimeIsValid = inputRow.TimeIsValid;
         }

         // Only a valid job-row time moves the final time of the sequence.
         if (row.Action.IsJobRow() && row.TimeIsValid)
         {
            Rows.UpdateFinalTime(row.Time);
         }
      }

      ISequenceRow PreventEarlyEndTimes(ISequenceRow inputRow)
      {
         if (inputRow.InvalidTime.Exists())
         {
            return inputRow;
         }

         var row = CoreObject.GetAttributes<ISequenceRow>();

         if (row.Action.IsJobRow() || row.Action.IsStartRow())
         {
            return inputRow;
         }

         int previousTime = SequenceUtil.GetLastJobTime(CoreObject.GetParent()) ?? 0;

         if (row.Action == ActionType.Stop_Sequence)
         {
            previousTime += SequenceConstants.MinimumSequenceStepIntervalMs;
         }

         if (inputRow.Time - previousTime < SequenceConstants.MinimumSequenceStepIntervalMs)
         {
            previousTime += SequenceConstants.MinimumSequenceStepIntervalMs;
         }

         if (inputRow.Time < previousTime)
         {
            return new SequenceRowNonCoreObject(previousTime);
         }

         return inputRow;
      }

      public static new TimeAdapter GetBl(ICoreObject co)
      {
         return co.GetBl<TimeAdapter>("PlcSim.Sequence.Adapter.Time");
      }

      /// <summary>
      /// Only attribute-change notices that touch this row's ISequenceRow attribute set raise
      /// PropertyChanged; all other notices are ignored.
      /// </summary>
      public override void OnNext(Notice notice)
      {
         if (notice.NotificationType != NotificationType.Change)
         {
            return;
         }

         if (notice.ChangeType != ModelChangeTypes.AttributeChanged)
         {
            return;
         }

         if (notice.Changes.GetObjectChanges(CoreObject.Id).GetChangedAttributes().Any(a => a.AttributeSetInfo.Name == "ISequenceRow"))
         {
            FirePropertyChanged();
         }
      }

      void FirePropertyChanged ()
      {
         // Revalidates the current value so that the update event carries the row's current error
         // state.
         IErrorInfo errorInfo = new ErrorInfo();
         TimeValidator.GetBl(CoreObject).ValidateValue(PropertyValue, null, null, errorInfo);
         FirePropertyChanged(this
                           , new PropertyAdapterUpdateEventArgs(errorInfo
                                                              , PropertyChangedReason.AttributeChanged
                                                              , true
                                                              , false));
      }
   }
}
