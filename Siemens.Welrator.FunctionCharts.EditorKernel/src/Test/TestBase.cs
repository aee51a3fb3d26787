using System;
using System.Windows.Forms;
using System.Windows.Forms.Automation;
using System.Drawing;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Test
{
    /// <summary>
    /// base class for all Tests that basically implements the interface
    /// </summary>
    abstract internal class TestBase : ITestObject
    {

        #region members

        #endregion

        #region constructor
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="editor">editor to test</param>
        public TestBase(BaseEditor editor)
        {
            // IsVisible uses the editor for the scroll position, parent size and zoom.
            m_Editor = editor;
        }
        #endregion

        #region methods

        /// <summary>
        /// Method to determine a child from this object (implementation depends on inherited class)
        /// This methods gives back the child at the "index"s position
        /// </summary>
        /// <param name="index">Position of requested child</param>
        /// <returns>The child object or null if no child exists at this position</returns>
        public virtual ITestObject GetChild(int index)
        {
            // There are no children by default. Subclasses that report children override this
            // together with GetChildCount.
            return null;
        }

        /// <summary>
        /// This method gives back the dimensions of the drawn object
        /// </summary>
        /// <returns>Rectangle given the dimensions</returns>
        public abstract Rectangle Bounds
        {
            get;
        }

        /// <summary>
        /// The tifId of the object, it is used to reference this object with the help of this tifId
        /// not all object has valid tifIds, in this case an empty string is given back
        /// </summary>
        /// <returns>tifId of this object given as string</returns>
        public abstract string TifId
        {
            get;
        }

        /// <summary>
        /// The role of this object, the role describes what the function of the
        /// underlying drawn object is (see. SetWinEventHook, EVENT_OBJECT_... http://msdn.microsoft.com)
        /// </summary>
        /// <returns>the role of this object</returns>
        public abstract AccessibleRole Role
        {
            get;
        }

        /// <summary>
        /// Tells Tif, whether a name should be added automatically to the element ot not.
        /// Note: If ShouldUseItsOwnName is false, values of Name and Role are not read by Tif.
        /// </summary>
        /// <returns>flag ShouldUseItsOwnName.</returns>
        public virtual bool ShouldUseItsOwnName
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The state of this object, for example a button can be in the state "activated"
        /// </summary>
        /// <returns>the state of this object as an AccessibleState (see. SetWinEventHook, EVENT_OBJECT_... http://msdn.microsoft.com)</returns>
        public abstract AccessibleStates State
        {
            get;
        }

        /// <summary>
        /// Object name (can differ from role)
        /// </summary>
        /// <returns>Name of this object as string</returns>
        public virtual string Name
        {
            get
            {
                return "";
            }
            set
            {
            }
        }

        /// <summary>
        /// Value of the object (value depends on tif TestObject type)
        /// </summary>
        /// <returns>Value of this object as string</returns>
        public virtual string Value
        {
            get
            {
                return "";
            }
            set
            {
            }
        }

        /// <summary>
        /// Default action for this object (Double-Click for example one clicks on an editable textbox with mouse)
        /// This action can be invoked with DoDefaultAction.
        /// </summary>
        /// <returns>Default action of object as string</returns>
        public virtual string DefaultAction
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Object description (e.g. Method, STL finishedness display, Source code finishedness display)
        /// </summary>
        /// <returns>Object description as string</returns>
        public virtual string Description
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Help associated with this object
        /// </summary>
        /// <returns>Help of this object as string</returns>
        public virtual string Help
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Keyboard shortcut associated with this object
        /// </summary>
        /// <returns>Keyboard shortcut as string</returns>
        public virtual string KeyboardShortcut
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Gets the top level control (as TestContainer) to which this object belongs.
        /// </summary>
        /// <returns>Top level control name</returns>
        public virtual string TopLevelControlName
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Method to determine a child from this object (implementation depends on inherited class)
        /// </summary>
        /// <returns>Child count</returns>
        public abstract int GetChildCount();

        /// <summary>
        /// Gives back the parent of this TestObject special case it is possible that this TestObject is only an editor canvas which
        /// is the parent from which all other object are derived from -> the editor is returned then
        /// </summary>
        /// <returns>the parent of this TestObject</returns>
        public abstract ITestObject GetParent();

        /// <summary>
        /// Test, if current object or one of its children lies in the given point (screen coordinates).
        /// Children are tested in the order of z-Order.
        /// Does a preorder-tree-walk Depth-First.
        /// </summary>
        /// <param name="x">Screen position x of rectangle</param>
        /// <param name="y">Screen position y of rectangle</param>
        /// <returns>The found child element, null if not found.</returns>
        public virtual ITestObject HitTest(int x, int y)
        {
            ITestObject hitObj = null;

            // Children are tested before the object itself, so a child's hit wins over a parent
            // whose bounds contain it.
            int childCount = GetChildCount();
            // traverse children of TestObject
            for (int i = 0; i < childCount; i++)
            {
                ITestObject currentObj = GetChild(i);
                // Null children are skipped, so gaps do not end the walk.
                if (currentObj == null)
                    continue;

                // determine hit object by recursive calls...
                hitObj = currentObj.HitTest(x, y);
                // The first child hit in index order is returned. Later children overlapping the
                // same point are not tested.
                if (hitObj != null)
                {
                    // we have found a hit object already: can return so...
                    return hitObj;
                }
            }

            // All four edges count as inside, so the hit area is one pixel wider and taller than
            // with Rectangle.Contains. Bounds (10, 10, 20, 20) are hit at x = 30 but not at x =
            // 31.
            Rectangle boundingRect = Bounds;

            // no hit object found, test current...
            if (boundingRect.Left > x ||
                boundingRect.Right < x ||
                boundingRect.Top > y ||
                boundingRect.Bottom < y)
            {
                // NO hit: return null...
                hitObj = null;
            }
            else
            {
                // hit object is current test obj.
                hitObj = this;
            }

            // Null when neither a child nor this object covers the point.
            return hitObj;
        }

        /// <summary>
        /// Navigate to an object
        /// </summary>
        /// <param name="navdir">Navigation direction</param>
        /// <returns>Navigated object</returns>
        public virtual ITestObject Navigate(AccessibleNavigation navdir)
        {
            // There is no navigation by default.
            return null;
        }


        /// <summary>
        /// calculates if a point and a size is visible on screen as seen by tif
        /// used e.g. for empty branches to decide if they can be selected or not
        /// </summary>
        /// <param name="point">starting point (left, top)</param>
        /// <param name="size">size (width, height) of object to check is visible</param>
        /// <returns>true, if the object is (partly) visible on screen</returns>
        protected bool IsVisible(Point point, Size size)
        {
            // calculate visible left-top of display: take into consider scrolling
            Point startPos = m_Editor.BaseApp.GetScrollPosition();
            Size displaySize = m_Editor.BaseApp.GetParentSize();

            // the object position is NOT dependent from zooming, only
            // size - therefore we can calculate accurate offsets
            Point actPos = point;
            // The scroll position is added in unzoomed units. Zoom is applied afterwards, to
            // position and size alike.
            actPos.Offset(startPos);

            // test if rectangle is outside the visible editor part...
            float left = (actPos.X * m_Editor.GetZoom());
            // Point (100, 50), scroll (-40, 0), size 60 x 20 and zoom 1.5 give left 90, right 180,
            // top 75 and bottom 105.
            float right = (actPos.X + size.Width) * m_Editor.GetZoom();
            float top = (actPos.Y) * m_Editor.GetZoom();
            float bottom = (actPos.Y + size.Height) * m_Editor.GetZoom();

            // The comparisons are strict, so an object that only touches an edge of the display
            // counts as hidden. Any real overlap counts as visible.
            return ((left < displaySize.Width) &&
                    (right > 0) &&
                    (top < displaySize.Height) &&
                    (bottom > 0));
        }

        #endregion

        #region Attributes

        /// <summary>
        /// reference to hosting editor object
        /// </summary>
        protected BaseEditor m_Editor;

        #endregion
    }
}
