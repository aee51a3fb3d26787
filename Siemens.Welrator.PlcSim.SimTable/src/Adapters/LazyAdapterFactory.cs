/*
 * Puts off building a property adapter for a child object of a parent core object until someone
 * asks for it. Subclasses find the child (creating it only when asked) and build the adapter,
 * while the base keeps the first adapter built and returns that same one on every later call.
 * Change notifications for the parent are forwarded from a SliderRelevantRowChanges instance, and
 * that instance is disposed with the factory.
 */
using System;
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.SimTable.Adapters
{
    internal abstract class LazyAdapterFactory : IDisposable
    {
        protected readonly ICoreObject Parent;
        private readonly SliderRelevantRowChanges ParentChanges;

        private IPropertyAdapter Adapter;

        private readonly byte[] DefaultValue;
        /// <summary>
        /// With create false an implementation should return null when no child exists; a null
        /// child makes the adapter methods return null.
        /// </summary>
        protected abstract ICoreObject GetChildObject(bool create = false);
        protected abstract IPropertyAdapter CreatePropertyAdapter(ICoreObject childObject);

        protected LazyAdapterFactory(ICoreObject parent, string propertyName, TypeConverter typeConverter,
            SliderRelevantRowChanges parentChanges, byte[] defaultValue)
        {
            Parent = parent;
            ParentChanges = parentChanges;
            DefaultValue = defaultValue;
            PropertyName = propertyName;
            TypeConverter = typeConverter;
        }

        public string PropertyName { get; }

        public TypeConverter TypeConverter { get; }

        /// <summary>
        /// Only the change tracker is disposed here; the cached adapter is left as it is.
        /// </summary>
        public void Dispose()
        {
            ParentChanges.Dispose();
        }

        /// <summary>
        /// Handlers attach straight to the tracker's Changed event, so they stop firing once
        /// Dispose has run on the tracker.
        /// </summary>
        public event Action ParentChanged
        {
            add { ParentChanges.Changed += value; }
            // ReSharper disable once DelegateSubtraction
            remove { ParentChanges.Changed -= value; }
        }

        /// <summary>
        /// Never creates the child; a null result is not cached, so a later call looks for the
        /// child again.
        /// </summary>
        public IPropertyAdapter? TryGetAdapter()
        {
            if(Adapter == null)
            {
                ICoreObject childObject = GetChildObject();
                if(childObject == null)
                {
                    return null;
                }

                Adapter = CreatePropertyAdapter(childObject);
                return Adapter;
            }
            
            return Adapter;
        }

        /// <summary>
        /// Same caching as TryGetAdapter, but lets the subclass create the child; null is still
        /// returned if that fails.
        /// </summary>
        public IPropertyAdapter? CreateObjectAndAdapter()
        {
            if (Adapter == null)
            {
                ICoreObject? childObject = GetChildObject(true);
                if (childObject == null)
                {
                    return null;
                }

                Adapter = CreatePropertyAdapter(childObject);
                return Adapter;
            }
            
            return Adapter;
        }

        /// <summary>
        /// Returns the stored array itself, so a caller that changes it changes the default for
        /// every later caller.
        /// </summary>
        public byte[] GetDefaultValue()
        {
            return DefaultValue;
        }
    }
}
