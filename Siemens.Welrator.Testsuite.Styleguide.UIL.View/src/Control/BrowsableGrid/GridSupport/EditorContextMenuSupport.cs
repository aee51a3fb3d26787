/*
 * Supplies the grid's context menus. A right-click on the body and a right-click on the row header
 * both end in CreateEditorContextMenu, so the two give the same menu. That menu is built by the
 * menu service for the view frame of the view passed in the constructor and for that view's
 * current selection.
 */
namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.BrowsableGrid.GridSupport {
    using System;
    using System.Collections;
    using Siemens.Automation.CommonServices;
    using Siemens.Automation.FrameApplication;
    using Siemens.Automation.FrameApplication.BrowsableGridSupport;
    using Siemens.Automation.UI.Controls;
    using Siemens.Automation.UI.Controls.Grid;

    internal class EditorContextMenuSupport : StandardContextMenuSupport {
        private readonly IView m_View;
        
        internal EditorContextMenuSupport(IView view)
            : base() {
            if (view == null) {
                throw new System.ArgumentNullException("view");
            }
            m_View = view;
        }
        

        /// <summary>
        /// Only the body and the row header are reported as parts that react to a context-menu
        /// request.
        /// </summary>
        protected override GridParts OnSensitiveGridParts {
            get {
                return GridParts.Body | GridParts.RowHeader;
            }
        }

        protected override IContextMenu OnCreateBodyContextMenu(
            Automation.UI.Controls.Grid.IGrid body, ContextMenuEventArgs e, Automation.FrameApplication.IMenuService menuService) {

            if (menuService == null) {
                throw new System.ArgumentNullException("menuService");
            }
            return CreateEditorContextMenu(menuService);
        }

        protected override IContextMenu OnCreateRowHeaderContextMenu(
            IGridRowHeader rowHeader, ContextMenuEventArgs e, Automation.FrameApplication.IMenuService menuService) {

            if (menuService == null) {
                throw new System.ArgumentNullException("menuService");
            }
            return this.CreateEditorContextMenu(menuService);
        }

        #region Private
        /// <summary>
        /// The selection is read from the view's ILocalSelectionProvider service. If the view
        /// offers none, or if the selected components are not an IList (the as cast then yields
        /// null), contextObjects stays null and the menu is created without context objects.
        /// </summary>
        private IContextMenu CreateEditorContextMenu(Automation.FrameApplication.IMenuService menuService) {
            IList contextObjects = null;
            ILocalSelectionProvider selProvider = (ILocalSelectionProvider)m_View.GetService(
                typeof(ILocalSelectionProvider));
            if (selProvider != null) {
                contextObjects = selProvider.GetSelectedComponents() as IList;
                selProvider = null;
            }
            // The third argument to CreateContextMenu is always passed as null here.
            return menuService.CreateContextMenu(
                   m_View.ViewFrame, contextObjects, null);
        }
        #endregion
    }
}
