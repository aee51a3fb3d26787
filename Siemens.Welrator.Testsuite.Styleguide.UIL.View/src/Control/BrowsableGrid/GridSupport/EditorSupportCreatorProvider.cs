/*
 * Wires the ruleset grid editor. The base class asks for each support object through an OnCreate
 * override, and each override returns either an editor-specific or a standard implementation. The
 * constructor stores the generic browser, the ruleset browsable, the working context and the view,
 * and these fields feed the supports. The browser goes to browsing, column and drag-drop support;
 * the ruleset to browsing, column and empty-row support. The view goes to drag-drop and
 * context-menu support, and the working context to drag-drop and auto-fill support.
 */
namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.BrowsableGrid.GridSupport {
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.CommonServices;
    using Siemens.Automation.FrameApplication.BrowsableGridSupport;
    using Siemens.Automation.FrameApplication.BrowsableGridSupport.EditableEmptyRowSupport;
    using Siemens.Automation.FrameApplication.BrowsableGridSupport.ViewData;

    using ViewFrameApplication = Siemens.Automation.FrameApplication;

    internal class EditorSupportCreatorProvider : StandardSupportCreatorProvider {

        private IWorkingContext m_WorkingContext;
        private ViewFrameApplication.IView m_View;
        private IGenericBrowser m_GenericBrowser;
        private IBrowsable m_RulesetBrowsable;
        /// <summary>
        /// The view is not null-checked here, but OnCreateDragDropSupport reads m_View.ViewFrame
        /// and EditorContextMenuSupport throws ArgumentNullException on a null view.
        /// </summary>
        internal EditorSupportCreatorProvider(
            IGenericBrowser genericBrowser, IBrowsable rulesetBrowsable, IWorkingContext workingContext,
            Siemens.Automation.FrameApplication.IView view)
            : base(genericBrowser, rulesetBrowsable, ViewDataStructure.Tree) {
            m_GenericBrowser = genericBrowser;
            m_WorkingContext = workingContext;
            m_View = view;
            m_RulesetBrowsable = rulesetBrowsable;
        }

        protected override IInitializationSupport OnCreateInitializationSupport() {
            return new EditorInitializationSupport();
        }

        protected override IBrowsingSupport OnCreateBrowsingSupport() {
            // The provider keeps its default child collection behavior All. The browsing support
            // is rooted at the ruleset and, like the base constructor, uses the Tree structure.
            EditorBrowsableProvider browsableProvider = new EditorBrowsableProvider(m_GenericBrowser);
            return new StandardBrowsingSupport(m_RulesetBrowsable, browsableProvider, ViewDataStructure.Tree);
        }

        protected override ICustomViewDataSupport OnCreateCustomViewDataSupport() {
            return new EditorCustomViewDataSupport();
        }

        protected override IColumnSupport OnCreateColumnSupport() {
            return new EditorColumnSupport(m_RulesetBrowsable, m_GenericBrowser);
        }

        protected override IDragDropSupport OnCreateDragDropSupport() {
            // Drag and drop uses a StandardBrowsableProvider over the same generic browser instead
            // of EditorBrowsableProvider, together with the view frame's id and the base
            // RootObjectsParent.
            return new StandardDragDropSupport(
                m_WorkingContext, m_View.ViewFrame.ViewId, new StandardBrowsableProvider(m_GenericBrowser), RootObjectsParent);
        }

        protected override IContextMenuSupport OnCreateContextMenuSupport() {
            return new EditorContextMenuSupport(m_View);
        }

        protected override IEditableEmptyRowSupport OnCreateEditableEmptyRowSupport() {
            return new EditorEmptyRowSupport(m_RulesetBrowsable);
        }

        protected override ISortingSupport OnCreateSortingSupport() {
            return new StandardSortingSupport();
        }

        protected override IAutoFillSupport OnCreateAutoFillSupport() {
            return new EditorAutoFillSupport(m_WorkingContext);
        }
    }
}
