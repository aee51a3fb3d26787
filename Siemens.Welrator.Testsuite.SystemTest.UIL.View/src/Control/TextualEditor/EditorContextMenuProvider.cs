/*
 * Builds and shows the editor's context menu at a point in the view. It gathers the current
 * selection and picks a menu definition by the overlay under the point. The menu service, loaded
 * once through the working context's DLC manager, creates the menu, which is then shown at the
 * matching screen position.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Automation.CommonServices.TextEditor.View;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.UI.Controls;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.EditorRelated;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Control.TextualEditor
{
    internal class EditorContextMenuProvider : IPLIContextMenuProvider
    {
        private readonly ViewControl m_ViewControl;
        private IMenuService m_MenuService;

        public EditorContextMenuProvider(ViewControl viewControl)
        {
            m_ViewControl = viewControl;
        }

        /// <summary>
        /// Gets the menu service.
        /// </summary>
        /// <value>The menu service.</value>
        public IMenuService MenuService
        {
            get
            {
                // The service is cached after the first successful load; if Load returns null, the
                // next access tries again.
                if (m_MenuService != null)
                    return m_MenuService;

                IDlcManager dlcM = m_ViewControl.WorkingContext.DlcManager;
                m_MenuService = (IMenuService)(dlcM.Load("Siemens.Automation.FrameApplication.Menu.MenuService", new DlcVersion()));

                return m_MenuService;
            }
        }

        public void Show(Point location)
        {
            ContextMenuHelper.InitializeContextMenu();

            ICollection selenedComponents = m_ViewControl.LocalSelectionProvider.GetSelectedComponents();

            var contextMenuParameters = new List<object>();
            if (selenedComponents != null)
            {
                // With no selection, the parameter list stays empty rather than null.
                contextMenuParameters = selenedComponents.Cast<object>().ToList();
            }

            string menuDefinition = "Siemens.Welrator.Testsuite.SystemTest.Editor.EditOverlay";
            OverlayBase overlayUnderCursor = m_ViewControl.OverlayManager.GetOverlayByLocation(location);
            // Matches by the overlay's short type name only. A class named FoldingOverlay in any
            // namespace selects the folding menu, and every other overlay, or none, keeps the edit
            // menu.
            if (overlayUnderCursor != null && overlayUnderCursor.GetType().Name == "FoldingOverlay")
            {
                menuDefinition = "Siemens.Welrator.Testsuite.SystemTest.Editor.FoldingOverlay";
            }

            if (MenuService == null)
            {
                return;
            }
            var selectionElement = contextMenuParameters.Count > 0 ? contextMenuParameters[0] as SelectionElement : null;

            var parameterData = new NameObjectCollection();
            if (selectionElement != null)
            {
                // Only the first selected component is examined. Its node must be a PLINode, or
                // the cast throws InvalidCastException, and its UId is passed to the menu under
                // the key UID.
                var plnNode = (PLINode)selectionElement.Node;

                parameterData.Add("UID", plnNode.UId);
            }

            IContextMenu menu = MenuService.CreateContextMenu(menuDefinition, contextMenuParameters, parameterData);
            if (menu == null)
            {
                return;
            }

            // The location is in view coordinates, while the menu is shown in screen coordinates.
            Point screenLocation = m_ViewControl.PointToScreen(location);
            ContextMenuHelper.ShowContextMenu(new ContextMenuEventArgs() { Location = screenLocation, PEControl = m_ViewControl.HostSite, ContextMenu = menu });
        }
    }
}
