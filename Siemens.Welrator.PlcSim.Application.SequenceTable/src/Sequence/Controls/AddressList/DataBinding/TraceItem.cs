/*
 * Represents one selectable trace signal row as a browsable object for the grid. Its checkbox,
 * address and name live in a TraceItemProperties container, which the grid reaches through
 * GetService. Checkbox changes flow from the container, through the subscription made in the
 * constructor, to every observer registered with Subscribe; this is how TraceItemList learns of
 * them. The type also acts as its own browsable type information, with fixed, minimal answers.
 */
using System;
using System.Collections.Generic;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;

using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Sequence.Controls.AddressList.BusinessLogic;


namespace Siemens.Welrator.PlcSim.Sequence.Controls.AddressList.DataBinding
{

    public class TraceItem: IBrowsable, IBrowsableTypeInfo, IObservable<IPropertyAdapter>
    {
        private readonly TraceItemProperties Properties;
        private readonly List<IObserver<IPropertyAdapter>> Observers = new List<IObserver<IPropertyAdapter>>();

        private IDisposable Subscription;

        /**************************************
         **        Public Methods
         **************************************/

        public TraceItem(string address, string name)
        {
            // Addresses starting with %Q, in any letter case, start unchecked and all others start
            // checked; a null address counts as not %Q, so it starts checked. For example, "%q0.1"
            // becomes "%Q0.1" and starts unchecked, while "%I0.0" starts checked.
            var isOutputVariable = address?.ToUpper().StartsWith("%Q") ?? false;
            Properties = new TraceItemProperties(new List<IPropertyAdapter>(), !isOutputVariable, address, name);

            // The container pushes the current checkbox adapter as soon as this subscription is
            // made. Observers is still empty at that moment, so only later checkbox changes reach
            // observers.
            Subscription = Properties.Subscribe(adapter =>
            {
                foreach (var observer in Observers)
                {
                    observer.OnNext(adapter);
                }
            });
        }

        

        /// <summary>
        /// Reads the value of the property named by the checkbox column header, and falls back to
        /// false if no such property exists.
        /// </summary>
        public bool Checked => (bool)(Properties?[ColumnIdent.CheckBoxColumn]?.PropertyValue ?? false);

        public string Address => (string)(Properties?[ColumnIdent.AddressColumn]?.PropertyValue ?? string.Empty);

        public string Name => (string)(Properties?[ColumnIdent.TagNameColumn]?.PropertyValue ?? string.Empty);


        #region IBrowsable Methods

        public IBrowsableTypeInfo GetBrowsableType()
        {
            return this;
        }

        public IBrowsableCollection GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
        {
            return null;
        }

        #endregion IBrowsable Methods

        #region IBrowsableTypeInfo Methods
        
        public bool IsLink => false;

        public bool IsDeleted => false;

        public bool SupportsMultiRelationQuery => false;

        public IBrowsableTypeInfo[] GetBaseTypes()
        {
            return new IBrowsableTypeInfo[] { };
        }

        public string GetNameOfNameAttribute()
        {
            return "TagAddress";
        }

        public MultiLanguageString GetLocalizedTypeName(bool plural)
        {
            return new MultiLanguageString(GetType().FullName);
        }

        public MultiLanguageString GetLocalizedAttributeName(string attributeName)
        {
            return new MultiLanguageString(attributeName);
        }

        public ImageResource GetIcon()
        {
            return null;
        }

        public string TypeName => GetType().FullName;
        #endregion IBrowsableTypeInfo Methods

        
        /**************************************
         **        Public Methods
         **************************************/
        
        public IDisposable Subscribe(IObserver<IPropertyAdapter> observer)
        {
            // Observers are notified in subscription order, and an observer registered twice is
            // notified twice. Disposing the returned wrapper removes one entry.
            Observers.Add(observer);

            return new DisposeWrapper(() =>
            {
                Observers.Remove(observer);
            });
        }

        public object GetService(Type serviceType)
        {
            // The grid gets the property container for either of these two service types; every
            // other request yields null.
            if (serviceType == typeof(IPropertyContainer) || serviceType == typeof(IPropertyContainerMerger))
                return Properties;
            return null;
        }
    }
}
