/*
 * Factory through which the domain grid reaches a simulation table: GetRootItems returns the
 * SimTableGrid business object of the context core object, and IsResponsibleForItem claims both
 * real rows and proxy rows. The remaining public methods take a table or a row and act on it:
 * autofill start and end switch the grid's batch mode and refresh it, visibility updates show or
 * hide each row's monitor adapters, and editing the Monitor cell pauses and resumes that row's
 * monitor updates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Welrator.PlcSim.SimTable.Adapters;

namespace Siemens.Welrator.PlcSim.SimTable.DomainGrid
{
     [UsedImplicitly]
      public class SimTableGridBlFactory : SimpleBlFactory<SimTableGrid>, IDomainGridObjectFactory
    {
        public void Initialize(string policy) {}

        public IDomainGridObjectCollection GetRootItems(
            object context, string policy, IDomainGridObjectCollectionContext domainGridContext)
        {
            return SimTableGrid.GetBl((ICoreObject)context);
        }

        public IDomainGridObject Lookup(object context, object id)
        {
            throw new NotSupportedException();
        }

        public bool IsResponsibleForItem(IDomainGridObject item)
        {
            return item is SimTableGridRow || item is SimTableGridRowProxy;
        }

        /// <summary>
        /// The sort orders are passed back unchanged as the sort condition.
        /// </summary>
        public object CreateSortCondition(SortOrder[] sortOrders, object context, string policy)
        {
            return sortOrders;
        }

        /// <summary>
        /// Returns this factory for any type it is an instance of, such as
        /// IDomainGridObjectFactory, and null otherwise.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (serviceType.IsInstanceOfType(this))
                return this;

            return null;
        }

        [UsedImplicitly]
        public void UpdateRowVisibility(IEnumerable<IDomainGridObject> visibleRows, ICoreObject table)
        {
            var simTableGrid = SimTableGrid.GetBl(table);

            // Rows are matched with List.Contains; every table row that is a property container is
            // checked, so each of its monitor adapters ends shown or hidden, and other rows are
            // skipped.
            List<IPropertyContainer> visibleRowsList = visibleRows.OfType<IPropertyContainer>().ToList();

            foreach (var pc in simTableGrid.OfType<IPropertyContainer>())
            {
                IEnumerable<MonitorAdapter> monitorAdapters = GetMonitorAdapters(pc);
                bool visible = visibleRowsList.Contains(pc);

                foreach (var monitorAdapter in monitorAdapters)
                {
                    if (visible)
                        monitorAdapter.Show();
                    else monitorAdapter.Hide();
                }
            }
        }

        static IEnumerable<MonitorAdapter> GetMonitorAdapters(IPropertyContainer pc)
        {
            #pragma warning disable CS0618
            return pc.Properties.Select(n => pc[n]).OfType<MonitorAdapter>();
            #pragma warning restore CS0618
        }

        [UsedImplicitly]
        public void OnAutoFillBegin(ICoreObject table)
        {
            SimTableGrid simTableGrid = SimTableGrid.GetBl(table);

            simTableGrid.BeginBatchRowCreation();
        }

        /// <summary>
        /// The batch ends first so the placeholder row is restored, then Refresh raises the add
        /// event with index -1.
        /// </summary>
        [UsedImplicitly]
        public void OnAutoFillEnd(ICoreObject table)
        {
            SimTableGrid simTableGrid = SimTableGrid.GetBl(table);
            simTableGrid.EndBatchRowCreation();

            simTableGrid.Refresh();
        }

        [UsedImplicitly]
        public void PauseMonitorUpdates(string column, IDomainGridObject row)
        {
            // Only the Monitor column is handled; the row must be an IPropertyContainer or the
            // cast throws.
            if (column != "Monitor") return;

            var pc = (IPropertyContainer)row;

            #pragma warning disable CS0618
            var ma = pc["Monitor"] as MonitorAdapter;
            #pragma warning restore CS0618
            if (ma != null)
                ma.PauseForEdit();
        }

        [UsedImplicitly]
        public void ResumeMonitorUpdates(string column, IDomainGridObject row)
        {
            // Counterpart of PauseMonitorUpdates for the same column and row.
            if (column != "Monitor") return;

            var pc = (IPropertyContainer)row;

            #pragma warning disable CS0618
            var ma = pc["Monitor"] as MonitorAdapter;
            #pragma warning restore CS0618
            if (ma != null)
                ma.ResumeFromEdit();
        }

    }
}
