/*
 * Exposes the sequence's time format text as a string property adapter backed by the
 * SequenceTimeFormatBl of the bound core object. Reads return that service's text. A PropertyValue
 * write is sent to the command processor as a Common.SetProperty command, with this adapter among
 * its parameters. SetValueWithoutCommand stores the format, writes it to the service and raises
 * PropertyChanged. CoreObject must be set before use, since its setter creates the validator and
 * caches the service.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.Basics.Notification;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Welrator.PlcSim.Common;
using static Siemens.Welrator.PlcSim.Common.BusinessLogic.ModelChange;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.TimeFormat;

namespace Siemens.Welrator.PlcSim.Sequence.Adapters
{
   public class TimeFormatAdapter: IPropertyAdapter, IServiceProvider, IBusinessLogicObject
   {
      /// <summary>
      /// Last format passed to SetValueWithoutCommand; reads come from the service, not from this
      /// field.
      /// </summary>
      string Value;
      TimeFormatValidator Validator;
      SequenceTimeFormatBl TimeFormatService;
      ICoreObject _CoreObject;

      public ICoreObject CoreObject
      {
         get
         {
            return _CoreObject;
         }
         set
         {
            _CoreObject = value;
            Validator = new TimeFormatValidator();
            // Cached here for reads; WriteValue resolves the service again from CoreObject instead
            // of using this field.
            TimeFormatService = SequenceTimeFormatBl.GetBl(CoreObject);
         }
      }

      private string ReadValue()
      {
         return TimeFormatService.GetText();
      }

      private void WriteValue(string format)
      {
         SequenceTimeFormatBl.GetBl(CoreObject).SetTimeFormat(format);
      }

      #region Implementation of IPropertyAdapter

      public object PropertyValue
      {
         get { return ReadValue(); }
         set
         {
            // The command gets an empty object list; the property name, the new value and this
            // adapter travel in the parameter collection.
            var commandProcessor = CoreObject.GetDlc<ICommandProcessor>();

            var parameter = new NameObjectCollection
                            {
                               {"Name", PropertyName},
                               {"Value", value},
                               {"PropertyAdapter", this},
                            };
            List<IPropertyContainer> objects = new List<IPropertyContainer>();
            var command = commandProcessor.CreateCommand("Common.SetProperty", objects, parameter);
            commandProcessor.Execute(command);
         }
      }

      #endregion

      #region Implementation of IUndoableUpdate

      /// <summary>
      /// Signals listeners that the value changed, without any error info.
      /// </summary>
      public void Update()
      {
         PropertyChanged(this, new PropertyAdapterUpdateEventArgs(true, false));
      }

      #endregion

      #region Implementation of IServiceProvider

      /// <summary>
      /// Returns this adapter for any type it implements, the time-format validator for
      /// IPropertyValidateValue, and null for everything else.
      /// </summary>
      public object GetService(Type serviceType)
      {
         if (serviceType.IsInstanceOfType(this))
         {
            return this;
         }

         if (serviceType == typeof(IPropertyValidateValue))
         {
            return Validator;
         }

         return null;
      }

      #endregion

      #region Implementation of IPropertyAdapterCartContained

      /// <summary>
      /// A non-string value makes the cast throw. The format is written to the service before
      /// listeners are notified, so handlers read the new text.
      /// </summary>
      public void SetValueWithoutCommand(object format)
      {
         Value = (string)format;
         WriteValue(Value);
         Update();
      }

      #endregion

      #region Implementation of IPropertyAdapterBasicInfo

      public TypeConverter TypeConverter { get; private set;}

      public object TypeEditor
      {
         get { return null; }
      }

      public bool ReadOnly
      {
         get { return true; }
      }

      public bool Browsable
      {
         get { return true;}
      }

      public bool Enable
      {
         get { return true; }
      }

      #endregion

      #region Implementation of IPropertyAdapterHeader

      public string PropertyName
      {
         get {return "TimeFormatAdapter";}
      }

      public object PropertyOwner
      {
         get { return null; }
      }

      public Type PropertyType
      {
         get { return typeof(string); }
      }
      #endregion

      public static TimeFormatAdapter GetBl(ICoreObject coreObject)
      {
         return coreObject.GetBl<TimeFormatAdapter>("PlcSim.Sequence.TimeFormatAdapter");
      }

      /// <summary>
      /// Starts with an empty handler, so Update can invoke the event even when nothing has
      /// subscribed.
      /// </summary>
      public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged = (sender, args) => { };
   }
}
