/*
 * Exposes a pin from an element's layout as a leaf node of the test tree, mirroring the combo-box
 * wrapper. The screen rectangle is fixed when the object is created, and properties read the pin
 * and its container without any validity check. A WEControl container makes a TestWEElement
 * parent, a MarginEntry makes a TestMarginEntry parent, and anything else means no parent.
 * Sideways moves search that parent's children for the one whose Name equals this pin's and step
 * one place before or after it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Siemens.Welrator.FunctionCharts.EditorKernel;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Test
{
    /// <summary>
    /// Summary description for TestWEInternalPin.
    /// </summary>
    internal class TestWEInternalPin : TestBase
    {
        #region Member Variables
        private LayoutPin m_Control = null;
        /// <summary>
        /// Rectangle handed over by the creator. It is returned unchanged and does not follow later
        /// layout changes.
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
        public TestWEInternalPin(WiringEditor editor, LayoutPin control, Rectangle rect) : base(editor)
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
                // The pin's name, also used by Navigate to find this node among its siblings.
                return this.m_Control.Name;
            }
        }

        public override String TifId
        {
            get
            {
                // The container's first logical object's TestId, " \ ", and the pin's Attribute,
                // so pins in one element differ by attribute; "E5" with attribute "IN1" gives "E5
                // \ IN1". An empty BLObjects list is not handled here.
                return this.m_Control.Container.BLObjects[0].TestId + " \\ " + this.m_Control.Attribute;
            }
        }

        public override String Description
        {
            get
            {
                // "FCP" followed by the pin's name.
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
                // Pins report no selection or moveable states; only Offscreen or Invisible can be
                // set.
                AccessibleStates states = AccessibleStates.None;

                // A zero or negative width or height means Invisible, and the Offscreen test is
                // skipped.
                if (m_Rectangle.Width > 0 && m_Rectangle.Height > 0)
                {
                    // The Offscreen test runs only inside a WEControl, using the pin's location
                    // and that control's size.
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
            // The container decides the parent node; a container of any other type yields null.
            if (m_Control.Container is WEControl)
                return new TestWEElement(m_Control.Container.ParentEditor, m_Control.Container as WEElement);
            else if (m_Control.Container is MarginEntry)
                return new TestMarginEntry(m_Control.Container.ParentEditor, m_Control.Container as MarginEntry);
            else
                return null;
        }

        /// <summary>
        /// A pin is a leaf node, so it has no children.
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
            // Parent built up front for the sideways cases, in the same way as GetParent.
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
                    ta = this.GetParent();
                    break;

                case AccessibleNavigation.Left:
                case AccessibleNavigation.Previous:
                {
                    // No parent means no siblings, so Previous returns null.
                    if (parent == null)
                    {
                        ta = null;
                    }
                    else
                    {
                        int childCount = parent.GetChildCount();
                        for (int i = 0; i < childCount; i++)
                        {
                            // Compares each sibling's Name with this pin's. The first sibling or a
                            // missing match yields null, and with duplicate names the last match
                            // decides.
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
                        // The last sibling is left out because it has no successor to return.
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
                    // All other directions go to TestBase.
                    ta = base.Navigate(navdir);
                    break;
            }
            return ta;
        }
        #endregion TestObject
        #endregion Methods
    }
}
