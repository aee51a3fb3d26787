/// <summary>
/// This source code contains the private 'MSAABase' class of the TIA-Adapter-Package.
/// This class is the base class for MSAA accesor classes
/// </summary>

#region using directives

using System.Windows.Forms;
using System.Drawing;

using Siemens.Welrator.FunctionCharts.EditorKernel;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using Siemens.Automation.CommonServices.DiagnosticsService;
using Siemens.Automation.UI.Controls.WindowlessFramework;

#endregion

namespace Siemens.Welrator.FunctionCharts.Editor
{
    /// <summary>
    /// Base for the accessible objects of the editor and its favorites palette. Each subclass
    /// supplies its parent through GetParent. The constructor used decides whether m_Editor is set,
    /// and a null editor switches GetChildCount, GetChild and Navigate to plain-control behavior.
    /// </summary>
    internal abstract class MSAABase : Control.ControlAccessibleObject
    {
        /// <summary>
        /// Set only by the EsEditorView constructor. Null marks an object built over a plain
        /// control; subclasses that keep the editor use it as Editor, for example to convert
        /// coordinates to screen space.
        /// </summary>
        private EsEditorView m_Editor;

        /// <summary>
        /// Parent forwards here on every read, so each subclass picks its own parent object instead
        /// of relying on the wrapped control's parent.
        /// </summary>
        protected abstract AccessibleObject GetParent();

        protected EsEditorView Editor
        {
            get { return this.m_Editor; }
        }

        public override AccessibleObject Parent
        {
            get { return GetParent(); }
        }

        /// <summary>
        /// Wraps an arbitrary control with no editor, so Editor stays null and the editor-only
        /// paths below are disabled.
        /// </summary>
        public MSAABase(Control ctrl)
            : base(ctrl)
        {
            m_Editor = null;
        }

        /// <summary>
        /// The accessible owner becomes the view's ParentEditor control, not the view itself, while
        /// the view is kept for Editor.
        /// </summary>
        public MSAABase(EsEditorView editor)
            : base(editor.ParentEditor)
        {
            m_Editor = editor;
        }

        /// <summary>
        /// Depth-first hit test that asks children in index order and stops at the first non-null
        /// result. A child earlier in the list therefore shadows later ones at the same point, and
        /// this object's own Bounds are checked only when no child claims the point.
        /// </summary>
        public override AccessibleObject HitTest(int x, int y)
        {
            Rectangle rect;
            AccessibleObject hit = null;
            AccessibleObject child;
            int childCount;

            // Calls are virtual, so the subclass's GetChildCount and GetChild decide which
            // children are searched. When the editor is null in the base, the count is 0 and the
            // loop is skipped.
            childCount = GetChildCount();

            for (int i = 0; i < childCount; i++)
            {
                child = GetChild(i);
                if (child != null)
                {
                    hit = child.HitTest(x, y);
                    if (hit != null)
                    {
                        break;
                    }
                }
            }
            if (hit == null)
            {
                rect = this.Bounds;
                // The edge test is inclusive: with Bounds spanning Left 10 to Right 20, a point at
                // x 20 still hits this object, while x 21 or x 9 misses.
                if ((rect.Left > x) || (rect.Right < x) || (rect.Top > y) || (rect.Bottom < y))
                {
                    hit = null;
                }
                else
                {
                    hit = this;
                }
            }
            return hit;
        }

        /// <summary>
        /// Finds the view through the owning control when it is an EsEditor, independently of
        /// m_Editor. Any other owner type gives null.
        /// </summary>
        public virtual EsEditorView GetEditor()
        {
            EsEditorView editor = null;
            EsEditor myeditor = this.Owner as EsEditor;
            if (myeditor != null)
            {
                editor = myeditor.View;
            }
            return editor;
        }

        /// <summary>
        /// Objects over a plain control use the standard control navigation. Editor-bound objects
        /// return null here, so subclasses that keep the editor must supply their own navigation,
        /// as MSAAObject does through its proxy.
        /// </summary>
        public override AccessibleObject Navigate(AccessibleNavigation navdir)
        {
            if (m_Editor == null)
            {
                return base.Navigate(navdir);
            }
            return null;
        }

        public override int GetChildCount()
        {
            if (m_Editor == null)
            {
                // When doing introspection of a control tree the children are checked against
                // their parent; where a control is used as MSAA base class this check fails.
                // To avoid this we returns 0 for childs when 'this' is not an editor.
                return 0;
            }
            return base.GetChildCount();
        }

        public override AccessibleObject GetChild(int index)
        {
            if (m_Editor == null)
            {
                // When doing introspection of a control tree the children are checked against
                // their parent; where a control is used as MSAA base class this check fails.
                // To avoid this we returns null for childs when 'this' is not an editor.
                return null;
            }
            return base.GetChild(index);
        }
    }


    /// <summary>
    /// Accessible object for the favorites image list control. Its children are created from the
    /// control's Items, one MSAAFavoritesItem per entry.
    /// </summary>
    internal class MSAAFavoritesImageList : MSAABase
    {
        public MSAAFavoritesImageList(PaletteFavorites.ImageListControl control)
            : base(control)
        {
        }

        protected override AccessibleObject GetParent()
        {
            // Reports the palette's user control as parent rather than the list's own container,
            // so upward walks skip intermediate controls.
            return Owner.ParentPalette.UserControl.AccessibilityObject;
        }

        public override string Name
        {
            get { return "FCPTCFavorites_ImageList"; }
        }

        public PaletteFavorites.ImageListControl Owner
        {
            get { return base.Owner as PaletteFavorites.ImageListControl; }
        }

        public override string Description
        {
            get { return "#AD.ESP:FCPImageList"; }
        }

        public override AccessibleRole Role
        {
            get { return AccessibleRole.Graphic; }
        }

        public override AccessibleStates State
        {
            get { return base.State; }
        }

        /// <summary>
        /// Overrides the base rule that returns 0 children when no editor is set, so the list
        /// exposes its items even though Editor is null here.
        /// </summary>
        public override int GetChildCount()
        {
            return Owner.Items.Count;
        }

        public override AccessibleObject GetChild(int index)
        {
            // A new wrapper is created on every call, so the same index returns distinct objects
            // each time. This is why sibling lookups in MSAAFavoritesItem compare by Name rather
            // than by reference.
            return new MSAAFavoritesItem(Owner, Owner.Items[index]);
        }
    }

    /// <summary>
    /// One item of the favorites image list. It is built over the list control, so Owner is the
    /// list, and Bounds, State and Navigate are derived from the list's item layout.
    /// </summary>
    internal class MSAAFavoritesItem : MSAABase
    {
        /// <summary>
        /// The list entry this object describes; its Entry.Id becomes the accessible Name.
        /// </summary>
        private PaletteFavorites.ImageListItem m_Item;

        public MSAAFavoritesItem(PaletteFavorites.ImageListControl parent, PaletteFavorites.ImageListItem item)
            : base(parent)
        {
            m_Item = item;
        }

        protected override AccessibleObject GetParent()
        {
            return Owner.ParentPalette.UserControl.AccessibilityObject;
        }

        public PaletteFavorites.ImageListControl Owner
        {
            get
            {
                return base.Owner as PaletteFavorites.ImageListControl;
            }
        }

        public override Rectangle Bounds
        {
            get
            {
                // GetItemRectangle gives the item rectangle in the list control's coordinates, and
                // RectangleToScreen converts it to the screen rectangle that Bounds must report.
                return Owner.RectangleToScreen(Owner.GetItemRectangle(m_Item));
            }
        }

        public override string Name
        {
            // Name also serves as the identity key in Navigate, so items with equal Ids are not
            // told apart there.
            get { return m_Item.Entry.Id; }
        }

        public override string Description
        {
            get { return "#AD.ESP:FCPFavoritesItem"; }
        }

        public override AccessibleRole Role
        {
            get { return AccessibleRole.Graphic; }
        }

        /// <summary>
        /// Items are always Moveable and Selectable. Offscreen is added when the item rectangle
        /// lies outside the palette's visible area, or when the list has no palette.
        /// </summary>
        public override AccessibleStates State
        {
            get
            {
                AccessibleStates state = AccessibleStates.Moveable | AccessibleStates.Selectable;
                Rectangle rect;
                Rectangle clip;
                PaletteFavorites parent = Owner.ParentPalette;
                if (parent != null)
                {
                    rect = Owner.GetItemRectangle(m_Item);
                    // AutoScrollPosition is negative when scrolled, so negating it gives the
                    // visible region's origin. For example, a position of (0, -120) with size
                    // 200x300 gives a clip of (0, 120, 200, 300), and an item at y 50 with height
                    // 20 misses it and becomes Offscreen.
                    clip = new Rectangle(-parent.UserControl.AutoScrollPosition.X, -parent.UserControl.AutoScrollPosition.Y, parent.UserControl.Size.Width, parent.UserControl.Size.Height);
                    if (!clip.IntersectsWith(rect))
                    {
                        state |= AccessibleStates.Offscreen;
                    }
                }
                else
                {
                    state |= AccessibleStates.Offscreen;
                }
                return state;
            }

        }

        /// <summary>
        /// Up goes to the list control. Left/Previous and Right/Next scan the list's children for
        /// the one whose Name equals this Name and take its neighbor. Every other direction uses
        /// the base behavior.
        /// </summary>
        public override AccessibleObject Navigate(AccessibleNavigation navdir)
        {
            AccessibleObject foundObject = null;
            AccessibleObject control = Owner.AccessibilityObject;
            int num;
            switch (navdir)
            {
                case AccessibleNavigation.Up:
                    foundObject = control;
                    break;
                case AccessibleNavigation.Left:
                case AccessibleNavigation.Previous:
                    // The scan runs to the end without stopping, so with duplicate names the last
                    // match decides. The i > 0 test leaves the first item with no previous
                    // sibling, and the result is null.
                    num = control.GetChildCount();
                    for (int i = 0; i < num; ++i)
                    {
                        if (control.GetChild(i).Name == this.Name && i > 0)
                            foundObject = control.GetChild(i - 1);
                    }
                    break;
                case AccessibleNavigation.Right:
                case AccessibleNavigation.Next:
                    // Stopping one before the last index keeps i + 1 in range, so the last item
                    // has no next sibling and returns null.
                    num = control.GetChildCount() - 1;
                    for (int i = 0; i < num; ++i)
                    {
                        if (control.GetChild(i).Name == this.Name)
                            foundObject = control.GetChild(i + 1);
                    }
                    break;
                default:
                     foundObject = base.Navigate(navdir);
                     break;
            }
            return foundObject;
        }
    }

    /// <summary>
    /// MSAAObject implements a 'Microsoft Active Accessibility' object wrapper.
    /// The object wrapper could be used by TIA MSAA accessor object or 
    /// by the introspection test tool. When it is used by TIA an implicite 'conversation'
    /// info is used to get the 'right' object info from the kernel.
    /// </summary>
    internal class MSAAObject : MSAABase
    {
        #region Constructor / Destructor

        /// <summary>
        /// Create a MSAAObject instance using an ObjectProxy object and an EditorView
        /// </summary>
        /// <param name="proxy"></param>
        /// <param name="view"></param>
        /// <returns></returns>
        public static AccessibleObject CreateInstance(ITestObject proxy, EsEditorView view)
        {

            // A null proxy yields null. GetChild and Navigate treat this as a cue to fall back to
            // the base, while GetParent passes it on as no parent.
            if (proxy == null)
            {
                return null;
            }
            // WiringEditor is a control, but normally not used to get its accessible object
            if (proxy.TopLevelControlName == "WiringEditor")
            {
                // The view is cast to CfcEditor, which gives null when the view is another kind.
                // MSAAWiringEditor then reports an empty Name and null navigation through its
                // CheckObject.
                return new MSAAWiringEditor(proxy, view as CfcEditor);
            }
            return new MSAAObject(proxy, view);
        }

        /// <summary>
        /// Protected, so instances come through CreateInstance, which chooses the wiring-editor
        /// wrapper when needed. The view supplies both the owner control, through ParentEditor, and
        /// Editor.
        /// </summary>
        protected MSAAObject(ITestObject proxy, EsEditorView view)
            : base(view)
        {
            m_Object = proxy;
        }

        #endregion Constructor / Destructor

        #region Properties

        public override Rectangle Bounds
        {
            get
            {
                // The proxy's bounds are in editor coordinates, and Editor.ToScreen maps them to
                // the screen space that accessibility clients expect.
                return this.Editor.ToScreen(m_Object.Bounds);
            }
        }

        public override string Name
        {
            get
            {
                return m_Object.Name;
            }
            set
            {
                m_Object.Name = value;
            }
        }

        public override string Value
        {
            get
            {
                return m_Object.Value;
            }
            set
            {
                m_Object.Value = value;
            }
        }

        public override string DefaultAction
        {
            get
            {
                return m_Object.DefaultAction;
            }
        }

        public override string Description
        {
            get
            {
                // The fixed prefix is put before the proxy's own description, the same way
                // MSAAWiringEditor does.
                return "#AD.ESP:" + m_Object.Description;
            }
        }

        public override string Help
        {
            get
            {
                return m_Object.Help;
            }
        }

        public override string KeyboardShortcut
        {
            get
            {
                return m_Object.KeyboardShortcut;
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                return m_Object.Role;
            }
        }

        public override AccessibleStates State
        {
            get
            {
                return m_Object.State;
            }
        }

        #endregion Properties

        #region MSAABase overides

        protected override AccessibleObject GetParent()
        {

            // The parent is rebuilt from the proxy on every call, so each read of Parent returns a
            // new wrapper.
            return CreateInstance(m_Object.GetParent(), Editor);
        }

        public override AccessibleObject GetChild(int index)
        {
            // A child index the proxy cannot resolve falls through to the base GetChild, which
            // still holds m_Editor and so asks the wrapped control.
            AccessibleObject child = CreateInstance(m_Object.GetChild(index), Editor);
            if (child == null)
            {
                return base.GetChild(index);
            }
            return child;
        }

        public override int GetChildCount()
        {
            // The count comes from the proxy alone, bypassing the base's editor-gated count.
            return m_Object.GetChildCount();
        }

        public override AccessibleObject Navigate(AccessibleNavigation navdir)
        {
            // Navigation is left to the proxy. Only when it yields no target does the base run,
            // and for this editor-bound object the base returns null.
            AccessibleObject access = CreateInstance(m_Object.Navigate(navdir), Editor);
            if (access == null)
            {
                return base.Navigate(navdir);
            }
            return access;
        }

        #endregion MSAABase overides

        #region Private data member

        private ITestObject m_Object;

        #endregion Private data member


    }

    /// <summary>
    /// Implementation of the MSAA acceesor for standard controls (Scrollbar and Side navigation)
    /// </summary>
    internal class MSAAStdControl : UIElementAccessibleObject, ITestObject
    {
        #region Construnctor/Destructor

        /// <summary>
        /// The element is kept separately so the ITestObject members can reach its bounds, parent
        /// and disposal state.
        /// </summary>
        public MSAAStdControl(UIElement element)
            : base(element)
        {
            m_Owner = element;
        }

        #endregion

        #region Public Properties

        public override Rectangle Bounds
        {
            get { return m_Owner.Bounds; }
        }

        /// <summary>
        /// Uses the element's own AccessibleDescription when it is non-empty, otherwise the base
        /// description.
        /// </summary>
        public override string Description
        {
            get
            {
                if (m_Owner.AccessibleDescription.Length > 0)
                {
                    return m_Owner.AccessibleDescription;
                }

                return base.Description;
            }
        }

        /// <summary>
        /// An empty name, so MSAAObject.CreateInstance never takes the wiring-editor branch for
        /// these objects.
        /// </summary>
        public string TopLevelControlName
        {
            get { return ""; }
        }

        public string TifId
        {
            get { return null; }
        }

        #endregion

        #region Implemtentation of ITestObject

        /// <summary>
        /// Hit test, parent and child lookups all return null at the ITestObject level. When such
        /// an object is wrapped by MSAAObject, its GetChild and Navigate fall back to their base
        /// implementations.
        /// </summary>
        public ITestObject HitTest(int x, int y)
        {
            return null;
        }

        public ITestObject GetParent()
        {
            return null;
        }

        public ITestObject GetChild(int index)
        {
            return null;
        }

        /// <summary>
        /// Only sideways navigation is answered, and only while the element is not disposed and
        /// sits directly in a CfcEditor. Siblings are found among the editor's MSAA object children
        /// by matching Name, and every other direction returns null.
        /// </summary>
        public ITestObject Navigate(AccessibleNavigation navdir)
        {
            ITestObject foundObject = null;

            if (m_Owner.IsDisposed)
            {
                return null;
            }

            CfcEditor editor = m_Owner.Parent as CfcEditor;
            if (editor == null)
            {
                return null;
            }

            switch (navdir)
            {
                case AccessibleNavigation.Left:
                case AccessibleNavigation.Previous:
                    ITestObject parent = editor.GetMSAAObject();
                    int num = parent.GetChildCount();
                    for (int i = 0; i < num; ++i)
                    {
                        // The scan does not stop at a match, so the last equal name decides. Index
                        // 0 has no previous sibling.
                        if (parent.GetChild(i).Name == this.Name && i > 0)
                            foundObject = parent.GetChild(i - 1);
                    }
                    break;
                case AccessibleNavigation.Right:
                case AccessibleNavigation.Next:
                    parent = editor.GetMSAAObject();
                    // The upper bound is one below the count so that i + 1 stays valid, which
                    // leaves the last child without a next sibling.
                    num = parent.GetChildCount() - 1;
                    for (int i = 0; i < num; ++i)
                    {
                        if (parent.GetChild(i).Name == this.Name)
                            foundObject = parent.GetChild(i + 1);
                    }
                    break;
            }
            return foundObject;
        }

        #endregion

        #region Private data member

        private UIElement m_Owner;

        #endregion Private data member

    }

    /// <summary>
    /// Accessible object for the wiring editor itself, created by MSAAObject.CreateInstance. Role,
    /// state, description and children come from the proxy, while Name is read from the editor's
    /// property container.
    /// </summary>
    internal class MSAAWiringEditor : UIElementAccessibleObject
    {
        /// <summary>
        /// Cleared by CheckObject once the editor's LogObject is gone. From then on Name returns ""
        /// and Navigate returns null for the rest of this object's life.
        /// </summary>
        private CfcEditor m_Editor;
        private ITestObject m_Object;

        public MSAAWiringEditor(ITestObject obj, CfcEditor editor)
            : base(editor)
        {
            m_Editor = editor;
            m_Object = obj;
        }

        public override string Name
        {
            get
            {
                if (!CheckObject())
                {
                    return "";
                }
                // The name comes from the "FunctionCharts.Name" property. The result is null when
                // the container has no such adapter or when the value is not a string.
                Automation.Basics.DataBinding.IPropertyAdapter adapter = m_Editor.PropertyContainer["FunctionCharts.Name"];
                if (adapter != null)
                {
                    return adapter.PropertyValue as string;
                }
                return null;
            }
            set
            {
                base.Name = value;
            }
        }

        public override string Description
        {
            get
            {
                return "#AD.ESP:" + m_Object.Description;
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                return m_Object.Role;
            }
        }

        public override AccessibleStates State
        {
            get
            {
                return m_Object.State;
            }
        }

        public override int GetChildCount()
        {
            return m_Object.GetChildCount();
        }

        public override AccessibleObject GetChild(int index)
        {
            // Children go through MSAAObject.CreateInstance, so a child whose TopLevelControlName
            // is "WiringEditor" becomes another MSAAWiringEditor. The m_Editor passed here may
            // already be null after CheckObject cleared it.
            return MSAAObject.CreateInstance(m_Object.GetChild(index), m_Editor);
        }

        public override AccessibleObject Navigate(AccessibleNavigation navdir)
        {
            AccessibleObject foundObject = null;

            if (!CheckObject())
            {
                return null;
            }

            switch (navdir)
            {
                case AccessibleNavigation.Up:
                    foundObject = this.Parent;
                    break;
                case AccessibleNavigation.Down:
                case AccessibleNavigation.FirstChild:
                    foundObject = GetChild(0);
                    break;
                case AccessibleNavigation.LastChild:
                    // Passes the count minus one to the proxy: with 3 children this asks for index
                    // 2.
                    foundObject = GetChild(GetChildCount() - 1);
                    break;
                default:
                    foundObject = base.Navigate(navdir);
                    break;
            }
            return foundObject;
        }

        /// <summary>
        /// True only while an editor is held and its LogObject exists. The first false result drops
        /// the editor reference for good, so the check cannot succeed again.
        /// </summary>
        private bool CheckObject()
        {
            if (m_Editor == null)
            {
                return false;
            }
            if (m_Editor.LogObject != null)
            {
                return true;
            }
            m_Editor = null;
            return false;
        }
    }
}
