/*
 * Catalog palette that shows library block types in a domain grid and lets the user insert a
 * selected type into the open chart. CreateViewControl configures the grid and hands it a grid
 * context holding this palette, the editor and the catalog's collection. It docks the grid in a
 * user control and attaches an Enter key handler and a type-ahead search engine to the grid body.
 * Enter on a selected type copies it into a formatter cache and drops it as a copy onto the
 * chart's domain object. Dispose releases the search engine before the grid.
 */
#region Using-Directives

using System;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.DomainServices;
using Siemens.Automation.DomainServices.DomainGrid;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using UserControl = Siemens.Automation.UI.Controls.UserControl;

#endregion

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.UI
{
    class DcbCatalogGridPalette : PaletteBase
    {
        #region Construction

        public DcbCatalogGridPalette()
        {
        }

        #endregion

        #region Preconditions

        /// <summary>
        /// KeyData includes modifier flags, so only Return pressed without modifiers matches; the
        /// key is marked handled and suppressed so the grid does not process it as well.
        /// </summary>
        public void EnterKeyDown(object sender, KeyEventArgs args)
        {
            if (args != null && args.KeyData == Keys.Return)
            {
                args.Handled = true;
                args.SuppressKeyPress = true;

                ILocalSelectionProvider selection = m_Grid.GetService(typeof(ILocalSelectionProvider)) as ILocalSelectionProvider;
                var item = selection.PrimarySelection as DcbLibType;

                // An empty selection, or a selected row that is not a block type (a family row,
                // for example), ends the handler without inserting anything.
                if (item == null)
                {
                    return;
                }

                IClipboardService clipboardSrv = (IClipboardService)base.WorkingContext.DlcManager.Load(DlcServiceIds.s_ClipboardService);
                IFormatterCache cache = clipboardSrv.CreateFormatterCache(Operation.Copy);

                item.ProvideCopyData(cache, false);

                // The editor's selection is cleared before the drop, and the drop target is the
                // domain object taken from the current editor's chart logic.
                base.Editor.ClearSelection();
                IDomainObject dcbLibEs = (IDomainObject)base.Editor.ChartLogic.GetService(typeof(IDomainObject));
                base.GetClipboardTarget().DoDragDrop(dcbLibEs, dcbLibEs,
                                                     new DragEventArgs(cache.SharedDataObject,
                                                                       0, -1, -1,
                                                                       DragDropEffects.Copy,
                                                                       DragDropEffects.Copy),
                                                     cache,
                                                     PasteBehaviour.Copy,
                                                     MouseButton.Property,
                                                     null);
            }
        }

        #endregion

        #region UI

        protected override UserControl CreateViewControl(bool isVisible)
        {
            UserControl userControl = new UserControl();

            userControl.SuspendLayout();

            m_Grid = new DomainGrid();
            m_Grid.ConfigureGrid("MC-Drives-Dcc-DomainGrid-DcbCatalog.xml");
            m_Grid.SetWorkingContext(this.WorkingContext);

            LibBlockGridFactory.GridContext gridContext = new LibBlockGridFactory.GridContext();
            gridContext.PaletteBase = this;

            var uChartContainer = UChartContainer.GetUChartContainer((IDomainObject)this.Editor.ChartLogic.GetService(typeof(IDomainObject)));
            gridContext.Collection = uChartContainer.DcbTypeCatalog.LibBlockGridCollection;

            // The context and filter are reset to empty strings each time the view is built; a
            // null collection is passed to the grid as it is.
            if (gridContext.Collection != null)
            {
                gridContext.Collection.Context = string.Empty;
                gridContext.Collection.Filter = string.Empty;
            }

            gridContext.Editor = this.Editor;
            m_Grid.SetContextObject(gridContext);
            m_Grid.SetViewFrame(this.ViewFrame);
            m_Grid.CreateGrid(null);

            Control control = m_Grid.GetBaseControl();
            control.Dock = DockStyle.Fill;
            control.SizeChanged += gridControl_SizeChanged;

            m_Grid.DoOperation();

            // The Enter handler and the search engine are attached only when the grid exposes an
            // IGrid service; otherwise m_GotoSearchEngine stays null.
            if (m_Grid is IServiceProvider iServiceProvider)
            {
                if (iServiceProvider.GetService(typeof(IGrid)) is IGrid iGrid)
                {
                    iGrid.Body.BaseControl.KeyDown                     += EnterKeyDown;
                    this.m_GotoSearchEngine = new GotoSearchEngine(base.WorkingContext, m_Grid, iGrid, gridContext.Collection);
                }
            }

            userControl.Controls.Add(control);

            userControl.ResumeLayout();

            return userControl;
        }

        /// <summary>
        /// Keeps the palette's width equal to the grid control's width and leaves its height
        /// unchanged; for example, a grid resized to 300 by 500 sets the palette to width 300 with
        /// its old height.
        /// </summary>
        private void gridControl_SizeChanged(object sender, EventArgs e)
        {
            Control control = sender as Control;

            if (control != null)
            {
                base.UserControl.Size = new Size(control.Width, base.UserControl.Height);
            }
        }

        #endregion

        #region AbstractPaletteBase

        /// <summary>
        /// Initialization fails without an editor, because both the grid context and inserting a
        /// block type read it.
        /// </summary>
        protected override bool Init()
        {
            if (base.Editor == null)
            {
                return false;
            }

            return true;
        }

        #endregion

        #region IDisposable Member

        protected override void Dispose(bool disposing)
        {
            // Repeated calls return at once; the managed parts are released only when disposing
            // and a grid exists, and the search engine goes first because it holds a handler on
            // the grid body.
            if (m_Disposed)
            {
                return;
            }

            if (disposing && m_Grid != null)
            {
                this.m_GotoSearchEngine?.Dispose();
                this.m_GotoSearchEngine = null;

                m_Grid.Dispose();
                m_Grid = null;
            }

            m_Disposed = true;
            base.Dispose(disposing);
        }

        #endregion

        #region IServiceProvider Member

        /// <summary>
        /// Selection requests are answered by the grid, so callers see the grid's current rows;
        /// every other service comes from the base palette.
        /// </summary>
        protected override Object GetService(Type serviceType)
        {
            if (serviceType == typeof(ILocalSelectionProvider))
            {
                return m_Grid.GetService(serviceType);
            }

            return base.GetService(serviceType);
        }

        #endregion

        #region Members

        private bool m_Disposed;

        private DomainGrid m_Grid;
        
        private GotoSearchEngine m_GotoSearchEngine;

        #endregion
    }
}
