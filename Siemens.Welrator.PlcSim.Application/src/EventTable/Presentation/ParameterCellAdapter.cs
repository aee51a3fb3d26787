/*
 * Wraps the adapter of a parameter cell so the cell shows the wrapped value only while its row is
 * collapsed and shows nothing while the row is expanded. It listens to row expand and collapse
 * events, keeps only those for the row set through SetRowIdentifier, and forwards the wrapped
 * adapter's change notifications as its own. The cell is always read-only, and writes to it are
 * ignored.
 */
namespace Siemens.Welrator.PlcSim.Application.EventTable.Presentation
{
    using System;
    using System.ComponentModel;
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Automation.FrameApplication.BrowsableGridSupport.ViewData;
    using Siemens.Automation.UI.Controls.Grid;

    public class ParameterCellAdapter : IPropertyAdapter
    {
        private readonly IRowHierarchyStateChangeEvents RowExpansionEvents;
        private readonly IViewData ViewData;
        private IPropertyAdapter WrappedAdapter;

        public ParameterCellAdapter(IRowHierarchyStateChangeEvents rowExpansionEvents, IViewData viewData)
        {
            RowExpansionEvents = rowExpansionEvents;
            ViewData = viewData;

            // These subscriptions last until Dispose is called. Until then, the event source keeps
            // this adapter referenced.
            RowExpansionEvents.Expanded += OnExpanded;
            RowExpansionEvents.Collapsed += OnCollapsed;
        }

        public void Dispose()
        {
            if (WrappedAdapter != null)
            {
                WrappedAdapter.PropertyChanged -= ForwardChangeNotification;
            }

            RowExpansionEvents.Expanded -= OnExpanded;
            RowExpansionEvents.Collapsed -= OnCollapsed;
        }

        public object GetService(Type serviceType) => null;

        public void SetValueWithoutCommand(object value)
        {/*Deliberately left blank*/
        }

        #region Visibility.
        private bool Visible;

        #endregion

        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged;
        public object PropertyValue
        {
            // Returns null while hidden, so the cell renders empty even though the wrapped adapter
            // still holds a value.
            get => Visible ? WrappedAdapter?.PropertyValue : null;
            set
            { /*Deliberately left blank.*/
            }
        }
        public TypeConverter TypeConverter => WrappedAdapter?.TypeConverter;
        public object TypeEditor => null;
        public bool ReadOnly => true;
        public bool Browsable => false;
        public bool Enable => true;
        /// <summary>
        /// Unlike TypeConverter, these read WrappedAdapter without a null check, so Wrap must have
        /// been given an adapter before they are used.
        /// </summary>
        public string PropertyName => WrappedAdapter.PropertyName;
        public object PropertyOwner { get; set; }
        public Type PropertyType => WrappedAdapter.PropertyType;

        public void SetRowIdentifier(object id)
        {
            PropertyOwner = id;
            UpdateVisibility();
        }

        /// <summary>
        /// Moves the change subscription from the old adapter to the new one, so only the current
        /// adapter's notifications are forwarded. Passing null detaches the old adapter and
        /// attaches nothing.
        /// </summary>
        public void Wrap(IPropertyAdapter adapter)
        {
            if (WrappedAdapter != null)
            {
                WrappedAdapter.PropertyChanged -= ForwardChangeNotification;
            }

            WrappedAdapter = adapter;

            if (WrappedAdapter != null)
            {
                WrappedAdapter.PropertyChanged += ForwardChangeNotification;
            }

            UpdateVisibility();
        }

        private void UpdateVisibility(bool? visibile = null)
        {
            // Without an argument the state is read from ViewData, while the expand and collapse
            // handlers pass it directly. Either way a notification with updateDisplay set to true
            // is raised, so the cell repaints.
            Visible = visibile ?? ViewData.IsRowCollapsed(PropertyOwner);
            PropertyChanged?.Invoke(this, new PropertyAdapterUpdateEventArgs(updateDisplay: true));
        }

        private void OnExpanded(object sender, RowHierarchyStateChangeEventArgs e)
        {

            // Compares by reference, so only the row whose identifier was set through
            // SetRowIdentifier affects this adapter.
            if (!ReferenceEquals(e.RowIdentifier, PropertyOwner))
                return; // Not responsible

            UpdateVisibility(false);
        }

        private void OnCollapsed(object sender, RowHierarchyStateChangeEventArgs e)
        {
            if (!ReferenceEquals(e.RowIdentifier, PropertyOwner))
                return; // Not responsible

            UpdateVisibility(true);
        }

        private void ForwardChangeNotification(object sender, PropertyAdapterUpdateEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }
    }
}
