/*
 * Exposes a sequence's default time interval, in milliseconds, as a bindable property whose
 * backing DefaultInterval object may not exist yet. Initialize must run first: it stores the
 * sequence, builds a TimeIncrementTypeConverter over the sequence's time format, and subscribes to
 * link added and removed notifications. Reads and writes go through a cached inner adapter for the
 * linked object's Milliseconds attribute. When no object is linked, reads return
 * AutomaticTimeIncrement.DefaultMs and a write creates the object first. Inner-adapter,
 * time-format and link changes are all re-raised as this adapter's PropertyChanged.
 */
namespace Siemens.Welrator.PlcSim.Sequence.Adapters
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Constants;
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Automation.ObjectFrame;
    using Siemens.Automation.ObjectFrame.Notification;
    using Siemens.Welrator.PlcSim.Common;
    using static Siemens.Welrator.PlcSim.Common.BusinessLogic.ModelChange;
    using Siemens.Welrator.PlcSim.Common.Resources;
    using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.Sequence;
    using Siemens.Welrator.PlcSim.Sequence.Model;

    public partial class AutomaticTimeIncrementAdapter : IPropertyAdapter, IServiceProvider
    {
        /// <summary>
        /// The same undo text is used for every change, whatever the value.
        /// </summary>
        private static readonly MultiLanguageString UndoText = MultiLanguage.Load(() => Resource.ID_change_default_interval);
        private readonly ObjectFrameTransaction InTransaction;
        private readonly PermissiveValidator Validator = new PermissiveValidator();
        /// <summary>
        /// Cached inner adapter: null until a DefaultInterval is linked, and cleared when that link
        /// is removed so the next access looks it up again.
        /// </summary>
        private IPropertyAdapter CorePropertyAdapter_;
        /// <summary>
        /// Subscription ids used to pick this subscription's changed objects out of a notification.
        /// </summary>
        private NotificationId LinkAddedNotificationId;
        private NotificationId LinkRemovedNotificationId;
        private ICoreObject SequenceCoreObject;

        public AutomaticTimeIncrementAdapter(ObjectFrameTransaction inTransaction)
        {
            this.InTransaction = inTransaction;
        }

        /// <summary>
        /// Converter and validator are answered here; the converter is null before Initialize and
        /// then falls through. Any other service comes from the inner adapter when it exists and is
        /// an IServiceProvider, otherwise null.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(TypeConverter) && this.TypeConverter != null)
            {
                return this.TypeConverter;
            }

            if (serviceType == typeof(IPropertyValidateValue))
            {
                return this.Validator;
            }

            return (this.TryLoadCorePropertyAdapter() as IServiceProvider)?.GetService(serviceType);
        }

        /// <summary>
        /// With no linked DefaultInterval, one is created holding DefaultMs and the adapter is
        /// loaded again before the value is written. PropertyChanged is raised afterwards even if
        /// no adapter could be loaded.
        /// </summary>
        public void SetValueWithoutCommand(object value)
        {
            var adapter = this.TryLoadCorePropertyAdapter();
            if (adapter == null)
            {
                this.CreateDefaultIntervalObject();
                adapter = this.TryLoadCorePropertyAdapter();
            }

            adapter?.SetValueWithoutCommand(value);
            this.PropertyChanged?.Invoke(this, new PropertyAdapterUpdateEventArgs(true, false));
        }

        public object PropertyValue
        {
            // Falls back to DefaultMs when nothing is linked or the inner value is null.
            get => this.TryLoadCorePropertyAdapter()?.PropertyValue ?? AutomaticTimeIncrement.DefaultMs;
            set
            {
                // Anything other than an int is dropped without an undo entry; ConvertFrom always
                // yields an int, so converted text passes.
                if (value is not int ms)
                {
                    return;
                }

                var commandArgs = new NameObjectCollection();
                commandArgs.Add(InputValidationConstants.RequiresInputValidationCommandArgsKey, false);
                this.InTransaction.CanUndo(
                    () => this.SetValueWithoutCommand(ms),
                    _ => UndoText,
                    " ",
                    null,
                    commandArgs);
            }
        }

        public TypeConverter TypeConverter { get; private set; }

        public object TypeEditor => null;

        public bool ReadOnly => false;

        public bool Browsable => true;

        public bool Enable => true;

        public string PropertyName => "DefaultInterval";

        /// <summary>
        /// No owner object is reported.
        /// </summary>
        public object PropertyOwner => null;

        public Type PropertyType => typeof(int);

        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged;

        /// <summary>
        /// The early load makes an already linked DefaultInterval forward its change events from
        /// the start. Both subscriptions watch write notifications on the sequence object only.
        /// </summary>
        public void Initialize(ICoreObject sequence)
        {
            this.SequenceCoreObject = sequence;

            var timeFormat = Siemens.Welrator.PlcSim.Sequence.BusinessLogic.TimeFormat.SequenceTimeFormatBl.GetBl(sequence);
            this.TypeConverter = new TimeIncrementTypeConverter(timeFormat);
            timeFormat.PropertyChanged += this.OnTimeFormatChanged;
            _ = this.TryLoadCorePropertyAdapter();

            var notificationService = ((IServiceProvider)this.SequenceCoreObject.Persistence).GetService<INotificationService>();
            this.LinkAddedNotificationId = notificationService.SubscribeNotification(
                Automation.ObjectFrame.Notification.NotificationType.Write,
                Automation.ObjectFrame.Notification.ModelChangeTypes.LinkAdded,
                this.SequenceCoreObject,
                this.OnLinkAdded);
            this.LinkRemovedNotificationId = notificationService.SubscribeNotification(
                Automation.ObjectFrame.Notification.NotificationType.Write,
                Automation.ObjectFrame.Notification.ModelChangeTypes.LinkRemoved,
                this.SequenceCoreObject,
                this.OnLinkRemoved);
        }

        /// <summary>
        /// Each added link to a DefaultInterval loads the inner adapter and raises one change
        /// event; several matching links raise several events.
        /// </summary>
        private void OnLinkAdded(
            Automation.ObjectFrame.Notification.NotificationType notificationtype,
            Automation.ObjectFrame.Notification.ModelChangeTypes modelchangetypes,
            Automation.ObjectFrame.Notification.IModelChanges modelchanges)
        {
            var objectChanges = modelchanges.GetChangedObjects(this.LinkAddedNotificationId)
                .Select(modelchanges.GetObjectChanges);

            foreach (var objectChange in objectChanges)
            {
                foreach (var linkChange in objectChange.GetChangedLinks())
                {
                    if (linkChange.LinkDestination.IsTypeOf(typeof(DefaultInterval)))
                    {
                        _ = this.TryLoadCorePropertyAdapter();
                        this.PropertyChanged?.Invoke(this, new PropertyAdapterUpdateEventArgs(true, false));
                    }
                }
            }
        }

        /// <summary>
        /// Clearing the cache makes reads fall back to DefaultMs until another DefaultInterval is
        /// linked, and makes the next write create one.
        /// </summary>
        private void OnLinkRemoved(
            Automation.ObjectFrame.Notification.NotificationType notificationtype,
            Automation.ObjectFrame.Notification.ModelChangeTypes modelchangetypes,
            Automation.ObjectFrame.Notification.IModelChanges modelchanges)
        {
            var objectChanges = modelchanges.GetChangedObjects(this.LinkRemovedNotificationId)
                .Select(modelchanges.GetObjectChanges);

            foreach (var objectChange in objectChanges)
            {
                foreach (var linkChange in objectChange.GetChangedLinks())
                {
                    if (linkChange.LinkDestination.IsTypeOf(typeof(DefaultInterval)))
                    {
                        this.CorePropertyAdapter_ = null;
                        this.PropertyChanged?.Invoke(this, new PropertyAdapterUpdateEventArgs(true, false));
                    }
                }
            }
        }

        /// <summary>
        /// Runs in a transaction on the sequence; the new object starts at DefaultMs, and
        /// SetValueWithoutCommand then writes the requested value over it.
        /// </summary>
        private void CreateDefaultIntervalObject()
        {
            this.SequenceCoreObject.InTransaction(() =>
            {
                DefaultInterval.CreateInstance(this.SequenceCoreObject.Context, this.SequenceCoreObject)
                    .GetAttributes<IDefaultInterval>()
                    .Milliseconds = AutomaticTimeIncrement.DefaultMs;
            });
        }

        /// <summary>
        /// A new time format changes only the displayed text, so a change event is raised to
        /// refresh it.
        /// </summary>
        private void OnTimeFormatChanged(object sender, PropertyChangedEventArgs e)
        {
            this.PropertyChanged?.Invoke(this, new PropertyAdapterUpdateEventArgs(true, false));
        }

        /// <summary>
        /// Looks up the object linked as "DefaultInterval", takes the adapter for its Milliseconds
        /// attribute from that object's property container, and forwards that adapter's change
        /// events. Returns null while nothing is linked.
        /// </summary>
        private IPropertyAdapter TryLoadCorePropertyAdapter()
        {
            if (this.CorePropertyAdapter_ != null)
            {
                return this.CorePropertyAdapter_;
            }

            var defaultInterval = this.SequenceCoreObject.GetLinkedObject("DefaultInterval");
            if (defaultInterval == null)
            {
                return null;
            }

            var container = (IPropertyContainer)defaultInterval.GetCoreService(typeof(IPropertyContainer));
            this.CorePropertyAdapter_ = container["Siemens.Welrator.PlcSim.Sequence.Model.IDefaultInterval.Milliseconds"];
            this.CorePropertyAdapter_.PropertyChanged += (sender, e) =>
            {
                this.PropertyChanged?.Invoke(this, e);
            };

            return this.CorePropertyAdapter_;
        }
    }
}
