/*
 * Exposes a combo box from an element's layout as a leaf node of the test tree. Its rectangle is
 * fixed when the object is created. There is no validity check; every property reads the control
 * and its container directly. The parent is a TestWEElement when the container is a WEControl, a
 * TestMarginEntry when it is a MarginEntry, and otherwise null. Sideways navigation finds this
 * combo box among that parent's children by comparing Name.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Siemens.Welrator.FunctionCharts.EditorKernel;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Test
{
    /// <summary>
    /// Summary description for TestWEInternalComboBox.
    /// </summary>
    internal class TestWEInternalComboBox : TestBase
    {
        #region Member Variables
        private LayoutComboBox m_Control = null;
        /// <summary>
        /// Screen rectangle given to the constructor. Bounds and State use it as it is, and it is
        /// never recomputed.
        /// </summary>
        private Rectangle m_Rectangle;
        #endregion Member Variables
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="editor"></param>
        /// <param name="control"></param>
        /// <param name="rect"></param>
        public TestWEInternalComboBox(WiringEditor editor, LayoutComboBox control, Rectangle rect) : base(editor)
        {
            m_Control = control;
            m_Rectangle = rect;
        }

        #endregion Constructors
        #region Properties
        public override Rectangle Bounds
        {
            get
            {
                return m_Rectangle;
            }
        }

        public override String Name
        {
            get
            {              
                // Name also identifies this node when Navigate searches among its siblings.
                return this.m_Control.Name;
            }
        }

        public override String TifId
        {
            get
            {
                // The first logical object's TestId, then " \ ", then the control's Attribute;
                // TestId "E5" with attribute "Mode" gives "E5 \ Mode". The container must have at
                // least one logical object.
                return this.m_Control.Container.BLObjects[0].TestId + " \\ " + this.m_Control.Attribute;
            }
        }

        public override String Description
        {
            get
            {
                // "FCP" followed by the control's name.
                return "FCP" + this.m_Control.Name;
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.Graphic;
            }
        }

        public override AccessibleStates State
        {
            get
            {
                AccessibleStates states = AccessibleStates.None;

                // A rectangle whose width or height is zero or less is reported as Invisible, and
                // the Offscreen check is skipped.
                if (m_Rectangle.Width > 0 && m_Rectangle.Height > 0)
                {
                    // Offscreen is checked only inside a WEControl. The check pairs this combo
                    // box's location with the size of the containing control.
                    if (m_Control.Container is WEControl)
                    {
                        WEControl weControl = m_Control.Container as WEControl;
                        if (!IsVisible(m_Rectangle.Location, weControl.Size))
                        {
                            states |= AccessibleStates.Offscreen;
                        }
                    }
                }
                else
                {
                    states |= AccessibleStates.Invisible;

                    //This can happen ... 
                }

                return states;

            }
        }

        public override String Value
        {
            get
            {
                return "";
            }

            
        }
        #endregion Properties
        #region Methods

        #region TestObject
        /// <summary>
        /// Get the parent by a accessible object
        /// </summary>
        /// <returns>Parent if not null</returns>
        public override ITestObject GetParent()
        {
            // The type of the container decides the parent wrapper. Any container other than
            // WEControl or MarginEntry gives no parent.
            if (m_Control.Container is WEControl)
                return new TestWEElement(m_Control.Container.ParentEditor, m_Control.Container as WEElement);
            else if (m_Control.Container is MarginEntry)
                return new TestMarginEntry(m_Control.Container.ParentEditor, m_Control.Container as MarginEntry);
            else
                return null;
        }

        /// <summary>
        /// A combo box is a leaf node.
        /// </summary>
        public override int GetChildCount()
        {
            return 0;
        }

        public override ITestObject GetChild(int index)
        {
            return null;
        }

        /// <summary>
        /// Determine whit which accessibeobject the object must to be navigated by a navigation direction on the object.
        /// </summary>
        /// <param name="navdir">The enum-value of the navigation direction</param>
        /// <returns>TestObject or null</returns>
        public override ITestObject Navigate(AccessibleNavigation navdir)
        {
            ITestObject ta = null;

            ITestObject parent;
            // Builds the parent the same way GetParent does, and the sideways cases search it.
            if (m_Control.Container is WEControl)
                parent = new TestWEElement(m_Control.Container.ParentEditor, m_Control.Container as WEElement);
            else if (m_Control.Container is MarginEntry)
                parent = new TestMarginEntry(m_Control.Container.ParentEditor, m_Control.Container as MarginEntry);
            else
                parent = null;

            // Ermitteln mit welchen Accessibelobject 
            switch (navdir)
            {
                case AccessibleNavigation.Up:
                    // Up calls GetParent, which builds its own parent object separately from the
                    // one above.
                    ta = this.GetParent();
                    break;

                case AccessibleNavigation.Left:
                case AccessibleNavigation.Previous:
                {
                    // Without a parent there are no siblings, so Previous returns null.
                    if (parent == null)
                    {
                        ta = null;
                    }
                    else
                    {
                        int childCount = parent.GetChildCount();
                        for (int i = 0; i < childCount; i++)
                        {
                            // Siblings are matched by Name. If several share this name, the last
                            // match decides the result; the first sibling or no match gives null.
                            if (parent.GetChild(i).Name == this.Name)
                            {
                                if (i > 0)
                                {
                                    ta = parent.GetChild(i - 1);
                                }
                            }
                        }
                    }
                }
                    break;

                case AccessibleNavigation.Right:
                case AccessibleNavigation.Next:
                {
                    if (parent == null)
                    {
                        ta = null;
                    }
                    else
                    {
                        // The scan stops before the last sibling because it has no successor.
                        // Without a match, Next returns null.
                        int childCount = parent.GetChildCount() - 1;
                        for (int i = 0; i < childCount; i++)
                        {
                            if (parent.GetChild(i).Name == this.Name)
                            {
                                ta = parent.GetChild(i + 1);
                            }
                        }
                    }
                }
                    break;
                default:
                    // Down, FirstChild, LastChild and other directions are handled by TestBase.
                    ta = base.Navigate(navdir);
                    break;
            }
            return ta;
        }

        #endregion TestObject
        #endregion Methods
    }
}
