/*
 * Stands in for a property adapter that may not exist yet. While the factory has no real adapter,
 * reads fall back to the factory's default value and converter and to fixed answers. A write first
 * makes the factory create the backing object and adapter, inside an undoable transaction.
 * Subscribers are kept on a private delegate, and once a real adapter exists its PropertyChanged
 * is forwarded to them. The factory's ParentChanged event also raises PropertyChanged.
 */
namespace Siemens.Welrator.PlcSim.SimTable.Adapters
{
    using System;
    using System.ComponentModel;

    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Welrator.PlcSim.Common;
    using Siemens.Welrator.PlcSim.SimTable.Adapters.UndoHelper;

    internal class LazyAdapter : IPropertyAdapter
    {
        private readonly LazyAdapterFactory LazyAdapterFactory;

        /// <summary>
        /// Starts with a no-op handler, so it is never null and an invocation list length of 1
        /// means no outside listener; after two subscriptions the length is 3.
        /// </summary>
        private EventHandler<PropertyAdapterUpdateEventArgs> OnActualValueChanged =
            (sender, args) => { };

        private readonly MinMaxUndoHelper UndoHelper;

        public LazyAdapter(LazyAdapterFactory lazyAdapterFactory, MinMaxUndoHelper undoHelper)
        {
            LazyAdapterFactory = lazyAdapterFactory;
            LazyAdapterFactory.ParentChanged += () =>
                OnActualValueChanged(this, new PropertyAdapterUpdateEventArgs());
            UndoHelper = undoHelper;
        }

        /// <summary>
        /// Nothing is cached: each access asks the factory again and re-hooks forwarding on
        /// whatever adapter it returns.
        /// </summary>
        private IPropertyAdapter RealAdapter => AttachForwarding(LazyAdapterFactory.TryGetAdapter());

        private IPropertyAdapter AttachForwarding(IPropertyAdapter adapter)
        {
            // An adapter created elsewhere must forward to listeners that are already waiting.
            if (adapter != null && OnActualValueChanged.GetInvocationList().Length > 1) {
                // Removing before adding keeps a single ForwardSignal subscription on the same
                // adapter, however often RealAdapter is read.
                adapter.PropertyChanged -= ForwardSignal;
                adapter.PropertyChanged += ForwardSignal;
            }

            return adapter;
        }

        public void Dispose()
        {
            LazyAdapterFactory.Dispose();
        }

        public object GetService(Type serviceType)
        {
            return (RealAdapter as IServiceProvider)?.GetService(serviceType);
        }

        public void SetValueWithoutCommand(object value)
        {
            GetOrCreateAdapter()?.SetValueWithoutCommand(value);
        }

        public object PropertyValue
        {
            // Falls back to the factory default both when no real adapter exists and when the real
            // adapter returns null.
            get { return RealAdapter?.PropertyValue ?? LazyAdapterFactory.GetDefaultValue(); }
            set {
                // The assignment runs through the transaction's CanUndo, and its undo text comes
                // from UndoHelper with the value converted to a string. If the factory yields no
                // adapter, nothing is written.
                Ioc.Resolve<ObjectFrameTransaction>()
                    .CanUndo(
                        () => {
                            var adapter = GetOrCreateAdapter();
                            if (adapter == null) {
                                return;
                            }

                            adapter.PropertyValue = value;
                        },
                        c => UndoHelper.GetUndoHelp(TypeConverter.ConvertToString(value)),
                        " ",
                        null,
                        new NameObjectCollection {
                            { "RequiresInputValidation", "false" }
                        }
                    );
            }
        }

        public TypeConverter TypeConverter =>
            RealAdapter?.TypeConverter ?? LazyAdapterFactory.TypeConverter;

        public object TypeEditor => RealAdapter?.TypeEditor;

        /// <summary>
        /// Without a real adapter, the property reports itself as writable, browsable and enabled.
        /// </summary>
        public bool ReadOnly => RealAdapter?.ReadOnly ?? false;

        public bool Browsable => RealAdapter?.Browsable ?? true;

        public bool Enable => RealAdapter?.Enable ?? true;

        public string PropertyName => LazyAdapterFactory.PropertyName;

        public object PropertyOwner => RealAdapter?.PropertyOwner;

        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged {
            add {
                OnActualValueChanged += value;
                if (RealAdapter != null) {
                    RealAdapter.PropertyChanged -= ForwardSignal;
                    RealAdapter.PropertyChanged += ForwardSignal;
                }
            }
            remove {
                OnActualValueChanged -= value;
                // Forwarding is detached only when the last outside listener leaves and the list
                // is back to the no-op handler alone.
                if (RealAdapter != null && OnActualValueChanged.GetInvocationList().Length == 1) {
                    RealAdapter.PropertyChanged -= ForwardSignal;
                }
            }
        }

        public Type PropertyType => RealAdapter?.PropertyType ?? typeof(byte[]);

        private IPropertyAdapter GetOrCreateAdapter()
        {
            // Reading RealAdapter here already hooks forwarding onto an existing adapter, so only
            // a newly created adapter is hooked below.
            var wasNull = RealAdapter == null;
            var realAdapter = LazyAdapterFactory.CreateObjectAndAdapter();
            if (wasNull && realAdapter != null && OnActualValueChanged.GetInvocationList().Length > 1) {
                realAdapter.PropertyChanged += ForwardSignal;
            }

            return realAdapter;
        }

        private void ForwardSignal(object sender, PropertyAdapterUpdateEventArgs args)
        {
            OnActualValueChanged(sender, args);
        }
    }
}
