/*
 * Handles drag and drop for the run-sequence grid, limited to the body and the row header, which
 * both feed the same three handlers. Starting a drag collects the row identifiers of every
 * selected range and writes a view-id marker into a source clipboard utility. It then offers only
 * the effects that all dragged objects allow. Drag-over and drop resolve the cell under the mouse
 * to a drop target and its parent. They then hand the decision to the sequence clipboard target
 * loaded through the DlcManager, with TextOnly paste behaviour for drag-over and Original for the
 * drop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.FrameApplication.BrowsableGridSupport;
using Siemens.Automation.FrameApplication.BrowsableGridSupport.ViewData;
using Siemens.Automation.ObjectFrame.MetaLibrary;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.RunSequence.Browsing;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.RunSequence.Logic
{
    internal class SequenceDragDropSupport : StandardDragDropSupport
    {
        public SequenceDragDropSupport(IWorkingContext workingContext, string viewId, IBrowsableProvider browsableProvider, IBrowsable defaultDropTarget) : base(workingContext, viewId, browsableProvider, defaultDropTarget)
        {
        }

        /// <summary>
        /// Body and row-header events go to the same handlers, so dragging by a cell or by a row
        /// header behaves the same.
        /// </summary>
        protected override void OnBodyBeginDrag(IGrid body, BeginDragEventArgs args)
        {
            OnBeginDrag(body, args);
        }

        protected override void OnBodyDragOver(IGrid body, DragEventArgs args)
        {
            OnDragOver(body, args);
        }

        protected override void OnBodyDragDrop(IGrid body, DragEventArgs args)
        {
            OnDragDrop(body, args);
        }

        protected override void OnRowHeaderBeginDrag(IGridRowHeader rowHeader, BeginDragEventArgs args)
        {
            OnBeginDrag(rowHeader, args);
        }

        protected override void OnRowHeaderDragOver(IGridRowHeader rowHeader, DragEventArgs args)
        {
            OnDragOver(rowHeader, args);
        }

        protected override void OnRowHeaderDragDrop(IGridRowHeader rowHeader, DragEventArgs args)
        {
            OnDragDrop(rowHeader, args);
        }

        /// <summary>
        /// Overridden with an empty body, so entering the row header triggers no handling here
        /// beyond drag-over.
        /// </summary>
        protected override void OnRowHeaderDragEnter(IGridRowHeader rowHeader, DragEventArgs args)
        {
        }

        /// <summary>
        /// Overridden with an empty body, so leaving a column header triggers no handling here.
        /// </summary>
        protected override void OnColumnHeaderDragLeave(IGridColumnHeader columnHedader, EventArgs args)
        {
        }

        /// <summary>
        /// Only the body and the row header take part; column headers are not drag-sensitive.
        /// </summary>
        protected override GridParts OnSensitiveGridParts
        {
            get { return GridParts.Body | GridParts.RowHeader; }
        }

        private void OnBeginDrag(IGrid body, BeginDragEventArgs args)
        {
            // A selection can hold several ranges, each with several row identifiers, and all of
            // them are gathered into one flat list.
            Selection selection = body.SelectionManager.Selection;
            List<object> rowIdentifiersObjectsList = new List<object>();
            if (selection != null)
            {
                for (int i = 0; i < selection.Count; i++)
                {
                    object[] rowIdentifierObjects = selection[i].RowIdentifiers;
                    rowIdentifiersObjectsList.AddRange(rowIdentifierObjects);
                }
            }

            // With no row identifiers, the method returns without setting Effects or DataObject.
            if (rowIdentifiersObjectsList.Count == 0)
            {
                return;
            }

            using (IClipboardUtility utility = ClipboardUtility.CreateSourceSiteUtility(WorkingContext))
            {
                IFormatterCache formatterCache = utility.FormatterCache;
                // The marker records this view's id under SourceView, with the DataTransport role.
                IClipboardFormattable formattable = new GenericClipboardFormattable("SourceView", ViewId);
                ((IIndependentFormatter)formatterCache.GetWritableFormatter(typeof(IIndependentFormatter))).Add(formattable, ClipboardObjectRoles.DataTransport);

                // Each source's DoBeginDrag receives this formatter cache before Detach hands its
                // contents out as the drag data object.
                DragDropEffects allowedEffect = GetAllowedEffectsForAllObjects(formatterCache, rowIdentifiersObjectsList);
                IDataObject dataObject = formatterCache.Detach();

                args.Effects = allowedEffect;
                args.DataObject = dataObject;
            }
        }

        private void OnDragOver(IGrid body, DragEventArgs args)
        {
            // None is set first, so any early return refuses the drop.
            args.Effect = DragDropEffects.None;
            IBrowsable browsableUnderMouse = GetBrowsableAt(body, new Point(args.X, args.Y));
            IBrowsable dropTarget, alternateDropTarget;
            ArrangeForDrop(browsableUnderMouse, out dropTarget, out alternateDropTarget);
            IDomainObject domainObject = dropTarget.GetService<IDomainObject>();
            if (dropTarget == null || domainObject == null)
            {
                return;
            }
            IWorkingContext targetContext;
            Utilities.TryGetViewWorkingContextFromBLObject(dropTarget, WorkingContext, out targetContext);
            // Only targets that resolve to this view's own working context are considered; another
            // context, or none, refuses the drop.
            if (targetContext == null || targetContext != WorkingContext)
            {
                args.Effect = DragDropEffects.None;
                return;
            }

            // The destination utility reads the dragged data and is disposed once the target has
            // set Effect.
            using (IClipboardUtility utility = ClipboardUtility.CreateDestinationSiteUtility(targetContext, args.Data))
            {
                args.Effect = DragDropEffects.None;
                IClipboardTarget target = WorkingContext.DlcManager.Load(DlcServiceIds.s_SequenceClipboardTarget) as IClipboardTarget;

                if (target != null)
                {
                    // The clipboard target sets the final Effect; TextOnly is passed here, while
                    // the drop passes Original.
                    target.DoDragOver(dropTarget, alternateDropTarget, args, utility.FormatterCache, PasteBehaviour.TextOnly, MouseButton.Left, new ViewDescription(ViewId));
                }
            }
        }

        private void OnDragDrop(IGrid body, DragEventArgs args)
        {
            IBrowsable browsableUnderMouse = GetBrowsableAt(body, new Point(args.X, args.Y));
            IBrowsable dropTarget, alternateDropTarget;
            ArrangeForDrop(browsableUnderMouse, out dropTarget, out alternateDropTarget);
            // The drop does not compare working contexts; DoDragDrop applies its own checks on the
            // view id and the domain object.
            if (dropTarget == null)
            {
                args.Effect = DragDropEffects.None;
                return;
            }

            IWorkingContext targetContext = null;
            Utilities.TryGetViewWorkingContextFromBLObject(dropTarget, WorkingContext, out targetContext);
            using (IClipboardUtility utility = ClipboardUtility.CreateDestinationSiteUtility(targetContext, args.Data))
            {
                IClipboardTarget target = WorkingContext.DlcManager.Load(DlcServiceIds.s_SequenceClipboardTarget) as IClipboardTarget;
                if (target != null)
                {
                    target.DoDragDrop(dropTarget, alternateDropTarget, args, utility.FormatterCache, PasteBehaviour.Original, MouseButton.Left, new ViewDescription(ViewId));
                }
            }
        }

        private IBrowsable GetBrowsableAt(IGrid grid, Point point)
        {
            if (grid == null)
            {
                throw new ArgumentNullException("grid", "Grid must not be null!");
            }
            // The drag point is in screen coordinates, so it is converted to the grid control's
            // client coordinates before hit testing.
            Cell cell = grid.HitTest(grid.BaseControl.PointToClient(point));
            return GetBrowsableAt(cell);
        }

        private IBrowsable GetBrowsableAt(Cell cell)
        {
            IBrowsable browsableUnderMouse = null;
            if (cell != null)
            {
                // A hit cell yields the object its content refers to, or null if that object is
                // not an IBrowsable.
                browsableUnderMouse = cell.CellData.Content.ReferringObject as IBrowsable;
            }
            return browsableUnderMouse;
        }

        private DragDropEffects GetAllowedEffectsForAllObjects(IFormatterCache formatterCache, IList objectsToDrag)
        {
            // The result starts from all four effects and is intersected with each source's
            // result, so Copy|Move from one object and Move from another leave Move. Any object
            // without an IClipboardSource makes the result None. An empty list would keep all
            // four, but OnBeginDrag returns before that case.
            DragDropEffects allowedEffect = DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll;

            foreach (object rowIdentifier in objectsToDrag)
            {
                object browsableOrDomainObject = rowIdentifier;
                // Rows shown as a DomainObjectBrowsable are swapped for their domain object before
                // the clipboard source is looked up.
                if (rowIdentifier as DomainObjectBrowsable != null)
                {
                    browsableOrDomainObject = rowIdentifier.GetService<IDomainObject>();
                }

                IClipboardSource source = ServiceProviderHelper.AccessService<IClipboardSource>(browsableOrDomainObject);
                if (source != null)
                {
                    allowedEffect &= source.DoBeginDrag(formatterCache);
                }
                else
                {
                    allowedEffect = DragDropEffects.None;
                    break;
                }
            }
            return allowedEffect;
        }

        private void ArrangeForDrop(IBrowsable browsableUnderMouse, out IBrowsable dropTarget, out IBrowsable alternateDropTarget)
        {
            // With nothing under the mouse, the view's default drop target is used with no
            // alternate; otherwise the item under the mouse is the target and its parent the
            // alternate.
            if (browsableUnderMouse == null)
            {
                dropTarget = DefaultDropTarget;
                alternateDropTarget = null;
            }
            else
            {
                dropTarget = browsableUnderMouse;
                alternateDropTarget = GetParent(dropTarget);
            }
        }

        private IBrowsable GetParent(IBrowsable dropTarget)
        {
            IBrowsable parent = null;
            // Without a browsable provider there is no alternate target.
            if (BrowsableProvider != null)
            {
                parent = BrowsableProvider.GetParent(dropTarget);
            }
            return parent;
        }
    }
}
