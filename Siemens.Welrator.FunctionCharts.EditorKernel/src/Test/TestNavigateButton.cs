/*
 * Exposes a margin navigate button as a push button node in the test tree. Its bounds are the
 * button's editor location and size. Hit testing first takes the rectangle result from TestBase
 * and then keeps it only if the point also lies inside the button's arrow polygon. Sideways
 * navigation finds this button among the parent control's accessible children by comparing Name.
 * The button counts as valid while its reference is not null; nothing ever clears that reference.
 */
using System.Drawing;
using System.Windows.Forms;

using Siemens.Welrator.FunctionCharts.EditorKernel;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Test
{
	/// <summary>
	/// Summary description for TestNavigateButton.
	/// </summary>
	internal class TestNavigateButton: TestBase
	{
		#region Member Variables
		/// <summary>
		/// Control that owns the button; it supplies the parent node for GetParent and Navigate.
		/// </summary>
		private BaseControl        m_Parent = null;
		private EsNavigateButton   m_Button = null;
		#endregion Member Variables

		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="button">Refence to the navigate button (EsNavigateButton)</param>
		/// <param name="parent">Refence to the parent control (BaseControl)</param>
		public TestNavigateButton(EsNavigateButton button, BaseControl parent) : base(parent.ParentEditor)
		{
			this.m_Parent = parent;
			this.m_Button = button;
		}
		#endregion Constructors
		#region Properties
		public override Rectangle Bounds
		{
			get
			{
				if ( !CheckObject() )
					return new Rectangle() ;

				return new Rectangle ( m_Button.EditorLocation, m_Button.Size );
			}
		}
		public override string Description
		{
			get
			{
				if ( !CheckObject() )
					return "" ;

				// Includes the navigate direction, so buttons with different directions have
				// different descriptions.
				return "FCPNavigateButton-" + m_Button.NavigateDirection.ToString() ;
			}
		}
		public override string Name
		{
			get
			{
				if ( !CheckObject() )
					return "" ;

				return "NavigateButton" + m_Button.NavigateDirection.ToString();
			}
		}
		public override string TifId
		{
            get
            {
                // The direction alone does not set one button apart from the others, so the
                // margin's page and side are appended; direction "Up" on page 2 in the left margin
                // gives "Up-2-L". This getter assumes the button's parent is a Margin and does not
                // call CheckObject.
                Margin margin = m_Button.Parent as Margin;

                // unsere navigationsbuttons haben innerhalb des typs keine indizes
                // mit ids sind im moment min bzw max dimension 0

                string guid = m_Button.NavigateDirection.ToString();

                guid = guid + "-" + margin.Page.ToString() + "-";
                if (margin.Position == Interfaces.CfcGlobals.MarginPosition.Left)
                    guid = guid + "L";
                else
                    guid = guid + "R";
                return guid;
            }
		}
		public override AccessibleRole Role
		{
			get
			{
				if ( !CheckObject() )
					return AccessibleRole.None ;

				return AccessibleRole.PushButton ;
			}
		}

		public override AccessibleStates State
		{
			get
			{
				if ( !CheckObject() )
					return AccessibleStates.None ;

				// A button never reports moveable or selectable states; Offscreen is its only
				// possible state.
				AccessibleStates states = AccessibleStates.None; 

				// ob im Sichtbaren Bereich oder nicht oder vom Bildschirm verschwunden
				if ( !IsVisible ( m_Button.EditorLocation, m_Button.Size ) )
				{
					states |= AccessibleStates.Offscreen;
				}
				return states;
			}
		}
		#endregion Properties
		#region Methods

		public override ITestObject GetParent()
		{
			if ( !CheckObject() )
				return null ;

			return this.m_Parent.GetAccessibleObject() ;
		}

		public override ITestObject HitTest(int x, int y)
		{
			if ( !CheckObject() )
				return null ;

			// TestBase performs the rectangle test. The arrow check below runs only when TestBase
			// found this button.
			ITestObject obj = base.HitTest(x, y);

			if(obj == this)
			{
				// finden, ob innerhalb des Polygonzugs, oder ausserhalb
				// http://www.faqs.org/faqs/graphics/algorithms-faq/

				Rectangle rect = this.Bounds ;
				Point pat = new Point(x, y) ;
				Point[] arrow ;

				// GetArrow fills the arrow's corner points for the given rectangle, and they form
				// the polygon for the test.
				m_Button.GetArrow(rect, out arrow);			// Punkte ermitteln

				// Points inside the rectangle but outside the arrow, such as its corners, do not
				// count as hits.
				if (!HelperFunctions.PointInPolygon(pat, arrow))
				{
					obj = null;
				}
			}
			return obj;
		}

		public override ITestObject Navigate(AccessibleNavigation navdir)
		{
			ITestObject ta = null;

			if ( !CheckObject() )
				return null ;

			ITestObject parent = this.m_Parent.GetAccessibleObject();

			// Ermitteln mit welchen Accessibelobject 
			switch (navdir)
			{
				case AccessibleNavigation.Up:
					ta = parent; 
					break;

				case AccessibleNavigation.Left:
				case AccessibleNavigation.Previous:
				{
					// Finds the sibling with the same Name and returns the one before it. The
					// first sibling or a missing match gives null, and the last match wins.
					int childCount = parent.GetChildCount();
					for (int i = 0; i < childCount; i++)
					{
						if (parent.GetChild(i).Name == this.Name)
						{
							if (i > 0)
							{
								ta = parent.GetChild(i - 1);
							}
						}
					}
				}
					break;

				case AccessibleNavigation.Right:
				case AccessibleNavigation.Next:
				{
					// The last sibling is left out of the scan because nothing follows it.
					int childCount = parent.GetChildCount()-1;
					for (int i = 0; i < childCount; i++)
					{
						if (parent.GetChild(i).Name == this.Name)
						{
							ta = parent.GetChild(i + 1);
						}
					}
				}
					break;
				default:
					ta = base.Navigate(navdir);
					break;
			}		
			return ta;
		}

		public override int GetChildCount()
		{
			return 0 ;
		}
		public override ITestObject GetChild(int index)
		{
			return null;
		}
		#endregion Methods
		#region Helpers
		// Helper to check if connector object is still valid.
		private bool CheckObject()
		{
			// Only the button reference is checked; no logical object is consulted here.
			return ( this.m_Button != null ) ;
		}
		#endregion Helpers
	}
}
