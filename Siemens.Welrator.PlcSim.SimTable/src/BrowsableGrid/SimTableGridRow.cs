/*
 * Presents one core object as a simulation-table grid row. The fixed cells are bound to property
 * adapters over that object, and the monitor-bit columns are passed to a MonitorBitCellProvider.
 * The objects linked under "Rows" are exposed as BitRow children. Events from the provider,
 * ForceStatus and ModuleAddresses ask the IGridRefresher to redraw this row. So does a
 * created/deleted notification on the core object, which also rebuilds the children. Dispose
 * detaches all of these, so a discarded row must be disposed or the shared services keep calling
 * it.
 */
namespace Siemens.Welrator.PlcSim.SimTable.BrowsableGrid
{
    using System;
    using System.Linq;
    using Common.Presentation.BrowsableGrid;
    using Siemens.Automation.ObjectFrame;
    using Siemens.Automation.ObjectFrame.Notification;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.Basics.Extensions;
    using Siemens.Automation.UI.Controls.Grid;
    using SimTable.Adapters;
    using Siemens.Automation.CommonServices.ClipboardService;
    using Common;
    using Common.PropertyAdapters;
    using Siemens.Welrator.PlcSim.BusinessLogic;
    using BL.VariableService.Implementation;

    internal class SimTableGridRow : BrowsableGridRow, IDisposable
    {
        private readonly IGridRefresher Refresher;
        private readonly IGridCell[] Cells;
        private readonly MonitorBitCellProvider MonitorBitCells;
        private readonly NotificationId LinkChangedId;
        private StandardBrowsableCollection ChildRows = new StandardBrowsableCollection();
        private readonly ForceStatus ForceStatus;

        /// <summary>
        /// The row id is the core object's Id as a string. PopulateBitRows runs last because it
        /// relies on ChildRows being initialised and on this row being fully set up, since each
        /// BitRow receives this row as its parent.
        /// </summary>
        public SimTableGridRow(ICoreObject coreObject, IGridRefresher refresher) : base(coreObject.Id.ToString(), null)
        {
            CoreObject = coreObject;
            Refresher = refresher;
            this.MonitorBitCells = new MonitorBitCellProvider(this.RowId, coreObject);
            this.MonitorBitCells.CellsChanged += this.Refresh;
            this.ForceStatus = Ioc.Resolve<ForceStatus>();
            this.ForceStatus.Changed += this.Refresh;
            Ioc.Resolve<ModuleAddresses>().Updated += this.Refresh;
            AddService((IClipboardSource)coreObject.GetCoreService(typeof(IClipboardSource)));
            Cells = CreateCells();
            var notificationService = this.CoreObject.Persistence.GetService<INotificationService>();
            this.LinkChangedId = notificationService.SubscribeNotification(
                NotificationType.Changed,
                ModelChangeTypes.ObjectCreated | ModelChangeTypes.ObjectDeleted,
                this.CoreObject,
                this.LinkChangedHandler);
            PopulateBitRows();
        }

        public ICoreObject CoreObject { get; }

        /// <summary>
        /// True only if the last PopulateBitRows call found at least one linked "Rows" object.
        /// </summary>
        public bool HasChildren => ChildRows != null && ChildRows.Count > 0;
        public Automation.Basics.MultiLanguageString StatusMessage => StatusAdapter.GetBl(CoreObject).TooltipText;

        public Automation.Basics.MultiLanguageString ModifyWarningMessage => ModifyWarningAdapter.GetBl(CoreObject).TooltipText;

        public override IGridCell GetCell(string columnId)
        {
            // This is a prefix match, so an id such as "SimTable.MonitorBitColumn3" goes to the
            // provider. Every other id must equal a ColumnId from CreateCells exactly, and an
            // unknown id yields null.
            if (columnId.StartsWith("SimTable.MonitorBitColumn"))
            {
                return this.MonitorBitCells.GetCell(columnId);
            }
            else
            {
                return Cells.FirstOrDefault(c => c.ColumnId == columnId);
            }
        }

        public override IBrowsableCollection GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
        {
            // Only the first relation name is checked, case-insensitively, so both "Children" and
            // "children" return the live collection that PopulateBitRows clears and refills.
            if (relationNames.Length > 0 && relationNames.First().ToLowerInvariant() == "children" && ChildRows != null)
                return ChildRows;
            return base.GetRelatedObjects(relationNames, filter, sorter, preloadAttributes, collectionBehavior);
        }

        public void Delete()
        {
            CoreObject.Delete();
        }

        private void LinkChangedHandler(NotificationType notificationType, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges)
        {
            // Both flags lead to the same rebuild. The row is refreshed afterwards in every case,
            // including when neither flag is set.
            if ((modelChangeTypes & ModelChangeTypes.ObjectCreated) == ModelChangeTypes.ObjectCreated)
            {
                PopulateBitRows();
            }
            else if ((modelChangeTypes & ModelChangeTypes.ObjectDeleted) == ModelChangeTypes.ObjectDeleted)
            {
                PopulateBitRows();
            }
            Refresher.Refresh(this);
        }

        private void PopulateBitRows()
        {
            // The collection is cleared and refilled in place rather than replaced, so callers
            // holding it from GetRelatedObjects see the new children.
            ChildRows.Clear();
            // The linked-object collection is disposed after enumeration, and entries that are not
            // ICoreObject are skipped.
            using (var bitRowCos = CoreObject.GetLinkedObjects("Rows", GetLinkedObjectsFlags.None))
            {
                foreach (var bitRowCo in bitRowCos.OfType<ICoreObject>())
                {
                    ChildRows.Add(new BitRow(bitRowCo, this));
                }
            }
        }

        private IGridCell[] CreateCells()
        {
            // These column ids are the keys that GetCell matches exactly. The comment cell uses a
            // standalone string adapter, not one built over CoreObject like the others.
            return new IGridCell[]
            {
                StandardGridCellFactory.ReadOnlyCell(RowId, "SimTable.StatusColumn")
                    .WithPropertyAdapter(StatusAdapter.GetBl(CoreObject))
                    .WithPainterCreator(() => new ImageCellPainter())
                    .Build(),
                StandardGridCellFactory.StringCell(RowId, "SimTable.NameColumn", NameAdapter.GetBl(CoreObject))
                    .Build(),
                StandardGridCellFactory.StringCell(RowId, "SimTable.AddressColumn", AddressAdapter.GetBl(CoreObject))
                    .Build(),
                StandardGridCellFactory.ComboBoxCell(RowId, "SimTable.FormatColumn", FormatAdapter.GetBl(CoreObject))
                    .Build(),
                StandardGridCellFactory.StringCell(RowId, "SimTable.ValueColumn", MonitorAdapter.GetBl(CoreObject))
                    .Build(),
                StandardGridCellFactory.StringCell(RowId, "SimTable.ModifyValueColumn", ModifyAdapter.GetBl(CoreObject))
                    .Build(),
                StandardGridCellFactory.CheckBoxCell(RowId, "SimTable.ModifyEnabledColumn", ModifyEnabledAdapter.GetBl(CoreObject))
                    .Build(),
                StandardGridCellFactory.ReadOnlyCell(RowId, "SimTable.ModifyWarningColumn")
                    .WithPropertyAdapter(ModifyWarningAdapter.GetBl(CoreObject))
                    .WithPainterCreator(() => new ImageCellPainter())
                    .Build(),
                StandardGridCellFactory.StringCell(RowId, "SimTable.CommentColumn",
                    StandardPropertyAdapterFactory.String("SimTable.CommentColumn", null).Build())
                    .Build()
            };
        }

        /// <summary>
        /// This parameterless wrapper gives the three change events a handler that can be detached
        /// again in Dispose.
        /// </summary>
        private void Refresh()
        {
            this.Refresher.Refresh(this);
        }

        public void Dispose()
        {
            // ModuleAddresses is resolved again here, so the Updated handler is removed only if
            // the container returns the same instance as in the constructor.
            this.CoreObject.Persistence.GetService<INotificationService>().UnsubscribeNotification(this.LinkChangedId);
            this.MonitorBitCells.CellsChanged -= this.Refresh;
            this.MonitorBitCells.Dispose();
            this.ForceStatus.Changed -= this.Refresh;
            Ioc.Resolve<ModuleAddresses>().Updated -= this.Refresh;
        }
    }
}
