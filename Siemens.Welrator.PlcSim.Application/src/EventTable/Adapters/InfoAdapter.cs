/*
 * Supplies a read-only info cell for one event that shows an error icon when the trigger result
 * TriggerResults reports for that event is anything but Success. PropertyValue and ErrorMessage
 * both ask TriggerResults for the current code of EventCoreObject on every read, so nothing is
 * cached. The constructor subscribes to TriggerResultChanged so that a new result raises
 * PropertyChanged and the cell re-reads. Dispose removes that subscription. Every write path ends
 * in NotSupportedException.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.Application.EventTable.BusinessLogic;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Adapters
{
    internal class InfoAdapter : IPropertyAdapter, IServiceProvider, IDisposable
    {
        /// <summary>
        /// Each adapter creates its own ImageResource for the error icon, which PropertyValue
        /// returns on failure.
        /// </summary>
        private readonly ImageResource ErrorImage = new ImageResource(Resources.ICO_PE_InfoErrorCriticalDark);
        private readonly ICoreObject EventCoreObject;
        private readonly TriggerResults TriggerResults;

        /// <summary>
        /// Maps each result code to its localized message. Success maps to null, so ErrorMessage
        /// yields no text when the trigger worked. A code not listed here would make the indexer in
        /// ErrorMessage throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<TriggerResultCode, MultiLanguageString> ResultMessages = new Dictionary<TriggerResultCode, MultiLanguageString>
        {
            {
                TriggerResultCode.Success,
                null
            },
            {
                TriggerResultCode.AlreadyInTargetState,
                MultiLanguage.Load(() => Resources.AlreadyInTargetStateErrorMessage)
            },
            {
                TriggerResultCode.UnknownLaddr,
                MultiLanguage.Load(() => Resources.UnknownLaddrErrorMessage)
            },
            {
                TriggerResultCode.UnsupportedEvent,
                MultiLanguage.Load(() => Resources.UnsupportedEventErrorMessage)
            },
            {
                TriggerResultCode.NotDistributedDevice,
                MultiLanguage.Load(() => Resources.NotDistributedDeviceErrorMessage)
            },
            {
                TriggerResultCode.InvalidModuleStatus,
                MultiLanguage.Load(() => Resources.InvalidModuleStatusErrorMessage)
            },
            {
                TriggerResultCode.InvalidChannelNumber,
                MultiLanguage.Load(() => Resources.InvalidChannelNumberErrorMessage)
            },
            {
                TriggerResultCode.GeneralError,
                MultiLanguage.Load(() => Resources.GeneralErrorMessage)
            }
        };

        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged;

        private void FirePropertyChanged()
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot leave a null delegate being invoked.
            EventHandler<PropertyAdapterUpdateEventArgs> propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyAdapterUpdateEventArgs());
            }
        }

        public object GetService(Type serviceType)
        {
            // Only a request for this exact runtime type returns the adapter. For example, asking
            // for IPropertyAdapter or IServiceProvider returns null.
            if (!(serviceType == GetType()))
            {
                return null;
            }

            return this;
        }

        public void SetValueWithoutCommand(object value)
        {
            throw new NotSupportedException(GetType().Name + " is read-only");
        }

        public object PropertyValue
        {
            get
            {
                // Success gives null, so the cell stays empty. Any other code gives the error
                // image.
                if (TriggerResults.GetTriggerResult(EventCoreObject) == TriggerResultCode.Success)
                {
                    return null;
                }

                return ErrorImage;
            }

            set
            {
                // Writes end in the same NotSupportedException as SetValueWithoutCommand.
                SetValueWithoutCommand(value);
            }
        }

        public MultiLanguageString ErrorMessage
        {
            get
            {
                TriggerResultCode triggerResult = TriggerResults.GetTriggerResult(EventCoreObject);
                return ResultMessages[triggerResult];
            }
        }

        /// <summary>
        /// This and the other get-only auto-properties without an initializer are never assigned.
        /// TypeConverter, TypeEditor and PropertyOwner therefore stay null, and Browsable and
        /// Enable stay false.
        /// </summary>
        public TypeConverter TypeConverter
        {
            get;
        }

        public object TypeEditor
        {
            get;
        }

        public bool ReadOnly
        {
            get
            {
                return true;
            }
        }

        public bool Browsable
        {
            get;
        }

        public bool Enable
        {
            get;
        }

        public string PropertyName
        {
            get
            {
                return "EventTable.InfoColumn";
            }
        }

        public object PropertyOwner
        {
            get;
        }

        public Type PropertyType
        {
            get
            {
                return typeof(ImageResource);
            }
        }

        public InfoAdapter(ICoreObject eventCoreObject, TriggerResults triggerResults)
        {
            EventCoreObject = eventCoreObject;
            TriggerResults = triggerResults;
            TriggerResults.TriggerResultChanged += new System.Action(FirePropertyChanged);
        }

        public void Dispose()
        {
            TriggerResults.TriggerResultChanged -= new System.Action(FirePropertyChanged);
        }
    }
}
