/*
 * Domain-grid factory for the sequence table. It supplies the grid's root rows from a table core
 * object and claims the row types it handles. It also runs grid callbacks against the table's
 * SequenceRows. Visibility updates refresh each row's overlap tracker and show or hide its monitor
 * adapters. Auto-fill is bracketed by OnAutoFillBegin and OnAutoFillEnd, which must be called as a
 * pair so object-added events are switched back on and the rows are refreshed once at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainServices;
using Siemens.Automation.DomainServices.Interfaces;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.BusinessLogic.SequenceEngine;
using Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine.Tracking;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Welrator.PlcSim.Sequence.Adapters;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.Extensions;
using Siemens.Welrator.PlcSim.Sequence.DomainGrid;
using Siemens.Welrator.PlcSim.SimTable.Adapters;

namespace Siemens.Welrator.PlcSim.Application.SequenceTable.DomainGrid
{
    [UsedImplicitly]
    public class SequenceGridBlFactory : SimpleBlFactory<SequenceRows>, IServiceProvider, IDomainGridObjectFactory
    {
        public const string DlcId = "PlcSim.Sequence.DomainGrid.SequenceGrid";

        /// <summary>
        /// Does nothing for a null row, a null tracker, or a container that is not a grid object;
        /// otherwise the row updates the overlap tracker itself.
        /// </summary>
        private static void UpdateTracker(IPropertyContainer row, ITracker overlapTracker)
        {
            if (row == null)
                return;
            if (overlapTracker == null)
                return;
            var domainGridObject = row as IDomainGridObject;
            if (!(row is IDomainGridObject))
                return;
            domainGridObject.UpdateTracker(overlapTracker);
        }

        /// <summary>
        /// Reads the value of every property of the container and keeps only the NameAdapter
        /// instances among them.
        /// </summary>
        private static IEnumerable<NameAdapter> GetNameAdapter(IPropertyContainer pc)
        {
            return pc.Properties.Select(n => pc[n]).OfType<NameAdapter>();
        }

        /// <summary>
        /// Same scan as GetNameAdapter, but keeps MonitorAdapter values; UpdateRowVisibility uses
        /// these to show or hide monitoring per row.
        /// </summary>
        private static IEnumerable<MonitorAdapter> GetMonitorAdapters(IPropertyContainer pc)
        {
            return pc.Properties.Select(n => pc[n]).OfType<MonitorAdapter>();
        }

        /// <summary>
        /// Exact, case-sensitive match: only "Name" and "Address" give true.
        /// </summary>
        private static bool IsCorrectColumn(string column)
        {
            return column == "Name" || column == "Address";
        }

        /// <summary>
        /// Sends the "Sequence.EnsureEmptyRowExists" command through the row core object's command
        /// processor, with input validation turned off. It returns silently when the row has no
        /// core object or no processor is found.
        /// </summary>
        private static void EnsureEmptyRowExists(IDomainGridObject row)
        {
            var sequenceRowCoreObject = row.GetSequenceRowCoreObject();
            if (sequenceRowCoreObject == null)
                return;
            var dlc = sequenceRowCoreObject.GetDlc<ICommandProcessor>(null);
            if (dlc == null)
                return;
            var command = dlc.CreateCommand("Sequence.EnsureEmptyRowExists");
            command.Arguments.Add("SequenceRow", sequenceRowCoreObject);
            command.Arguments.Add("RequiresInputValidation", "false");
            dlc.Execute(command);
        }

        /// <summary>
        /// Acts as its own only service: it returns this for any type the factory implements, for
        /// example IDomainGridObjectFactory, and null for all other types. serviceType must not be
        /// null.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (!serviceType.IsInstanceOfType(this))
                return null;
            return this;
        }

        public void Initialize(string policy)
        {
        }

        /// <summary>
        /// The sort condition is the requested sort-order array itself, passed back unchanged.
        /// </summary>
        public object CreateSortCondition(SortOrder[] sortOrders, object context, string policy)
        {
            return sortOrders;
        }

        /// <summary>
        /// The context must be the sequence table's ICoreObject, because the cast throws for any
        /// other type. A null context gives no root items.
        /// </summary>
        public IDomainGridObjectCollection GetRootItems(object context, string policy,
            IDomainGridObjectCollectionContext domainGridContext)
        {
            if (context == null)
                return null;
            var coreObject = (ICoreObject) context;
            return SequenceRows.GetBl(coreObject);
        }

        /// <summary>
        /// Real rows and their proxies are both handled by this factory.
        /// </summary>
        public bool IsResponsibleForItem(IDomainGridObject item)
        {
            return item is SequenceGridRow || item is SequenceGridRowProxy;
        }

        public IDomainGridObject Lookup(object context, object id)
        {
            throw new NotImplementedException();
        }

        [UsedImplicitly]
        public void UpdateRowVisibility(IEnumerable<IDomainGridObject> visibleRows, ICoreObject table)
        {
            var rows = SequenceRows.GetBl(table);
            var visibleRowsAsList = visibleRows.OfType<IPropertyContainer>().ToList();
            var overlapTracker = table.GetBl<OverlapTracker>("PlcSim.Sequence.Overlap");
            foreach (var propertyContainer in rows.OfType<IPropertyContainer>())
            {
                UpdateTracker(propertyContainer, overlapTracker);
                var monitorAdapters = GetMonitorAdapters(propertyContainer);
                var visible = visibleRowsAsList.Contains(propertyContainer);
                foreach (var monitorAdapter in monitorAdapters)
                {
                    if (visible)
                        monitorAdapter.Show();
                    else
                        monitorAdapter.Hide();
                }
            }
        }

        [UsedImplicitly]
        public void OnAutoFillBegin(ICoreObject table)
        {
            var sequenceRows = SequenceRows.GetBl(table);
            sequenceRows.SuppressObjectAddedEvent = true;
        }

        [UsedImplicitly]
        public void OnAutoFillEnd(ICoreObject table)
        {
            var sequenceRows = SequenceRows.GetBl(table);
            sequenceRows.SuppressObjectAddedEvent = false;
            sequenceRows.ResetRepetitionCredentials();
            sequenceRows.Refresh();
        }

        [UsedImplicitly]
        public void BeginEditCell(string column, IDomainGridObject row)
        {
        }

        [UsedImplicitly]
        public void EndEditCell(string column, IDomainGridObject row)
        {
        }
    }
}
