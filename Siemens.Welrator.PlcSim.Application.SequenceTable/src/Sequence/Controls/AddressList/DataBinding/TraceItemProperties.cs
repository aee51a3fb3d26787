/*
 * Holds the property adapters for one trace row and lets observers follow its checkbox. The
 * constructor appends three adapters after any adapters passed in: the editable checkbox, then the
 * read-only address and name. The grid looks these up by header name through the indexer.
 * Observers receive the checkbox adapter once when they subscribe and again each time its value
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;

using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Sequence.Controls.AddressList.BusinessLogic;


namespace Siemens.Welrator.PlcSim.Sequence.Controls.AddressList.DataBinding
{
    class TraceItemProperties : IObservable<IPropertyAdapter>, IPropertyContainer
    {
        private readonly List<IObserver<IPropertyAdapter>> Observers = new List<IObserver<IPropertyAdapter>>();
        private readonly TraceItemProperty<bool> CheckedProperty;
        private readonly IList<IPropertyAdapter> Props;


        /**************************************
         **        Public Methods
         **************************************/

        public TraceItemProperties(IEnumerable<IPropertyAdapter> props, bool isChecked, string tagAddress, string tagName)
        {
            // A null sequence is rejected; an empty one is allowed, and that is what TraceItem
            // passes.
            if (props == null) throw new ArgumentNullException(nameof(props));
            Props = props.ToList();
            
            // The ObjectChanged handler is attached only to the adapters passed in, before the
            // three built-in ones are appended. Changes to the checkbox, address or name therefore
            // do not raise ObjectChanged.
            Props.ForEach(new Action<IPropertyAdapter>[]
            {
                _ => _.PropertyChanged += OnAnyPropertyChanged
            });

            CheckedProperty = new TraceItemProperty<bool>(ColumnIdent.CheckBoxColumn, isChecked){ReadOnly = false};
            CheckedProperty.PropertyChanged += OnCheckboxChanged;

            var address = new TraceItemProperty<string>(ColumnIdent.AddressColumn, tagAddress){ReadOnly = true};
            var name = new TraceItemProperty<string>(ColumnIdent.TagNameColumn, tagName){ReadOnly = true};

            Props.Add(CheckedProperty);
            Props.Add(address);
            Props.Add(name);
        }
        

        public IDisposable Subscribe(IObserver<IPropertyAdapter> observer)
        {
            Observers.Add(observer);

            // The new observer immediately gets the current checkbox adapter, before any change
            // has happened.
            observer.OnNext(this[ColumnIdent.CheckBoxColumn]);

            return new DisposeWrapper(() =>
            {
                Observers.Remove(observer);
            });
        }


        #region IPropertyContainer


        public IList<string> Properties => Props.Select(prop => prop.PropertyName).ToList();

        /// <summary>
        /// Returns the first adapter whose name matches exactly, or null when none does; TraceItem
        /// relies on that null for its default values.
        /// </summary>
        public IPropertyAdapter this[string name] => Props.FirstOrDefault(prop => prop.PropertyName == name);

        public event EventHandler ObjectChanged;

        #endregion IPropertyContainer



        /**************************************
         **        IServiceProvider
         **************************************/

        public object GetService(Type serviceType)
        {
            // Returns this instance for any type it is assignable to, such as IPropertyContainer,
            // and null otherwise.
            if (serviceType.IsInstanceOfType(this)) return this;
            return null;
        }


        private void OnCheckboxChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            foreach (var observer in Observers)
            {
                observer.OnNext(CheckedProperty);
            }
        }

        private void OnAnyPropertyChanged(object sender, PropertyAdapterUpdateEventArgs propertyAdapterUpdateEventArgs)
        {
            ObjectChanged?.Invoke(this, new EventArgs());
        }
    }
}
