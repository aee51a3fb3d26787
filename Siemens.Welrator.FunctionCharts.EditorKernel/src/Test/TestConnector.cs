/*
 * Exposes one end pin of a direct-drawn wire, index 0 or 1, as a leaf node of the test tree. Its
 * bounds are a strip 3 raster units wide and 1 high beside the end's connector location, converted
 * to screen pixels. When the left end is on a margin, index 0 stands for the right pin. Navigate
 * builds a fresh TestConnection to move up and to learn how many ends exist, and sideways moves
 * create new TestConnector objects at index minus 1 or plus 1.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Siemens.Welrator.FunctionCharts.EditorKernel;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
	
namespace Siemens.Welrator.FunctionCharts.EditorKernel.Test
{
	// ****************************************************************************************************
	// *                                            TestConnector
	// ****************************************************************************************************
	//

	/// <summary>
	/// Testobjekt fuer Connector
	/// </summary>
	internal class TestConnector : TestBase
	{
		#region Member Variables
		/// <summary>
		/// Owning wire. CheckObject clears it once the logical object disappears.
		/// </summary>
		Connection m_Connection = null ;
		/// <summary>
		/// Which end this is, 0 or 1, as handed out by TestConnection.GetChild.
		/// </summary>
		int m_Index = -1 ;
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="editor">WiringEditor</param>
		/// <param name="connection">Connection</param>
		/// <param name="index">Index</param>
		public TestConnector (WiringEditor editor, Connection connection, int index) : base(editor)
		{
			m_Connection = connection;
			m_Index = index;
		}
		#endregion

		#region Properties
		public override Rectangle Bounds
		{
			get
			{
				if (!this.CheckObject ())
					return new Rectangle ();

				return this.GetBoundingRectangle();
			}
		}

		public override String Name
		{
			get
			{
				if ( !CheckObject() )
					return "" ;

				// The wire's TestName with the index appended; "W3" at index 1 gives "W31".
				return this.m_Connection.LogObject.TestName + this.m_Index.ToString();

			}
		}

		public override String TifId
		{
			get
			{
                if ( !CheckObject() )
                    return "" ;

                // Both ends report the wire's own TestId, with no index added.
                return this.m_Connection.LogObject.TestId;
			}
		}

        public override string Value
        {
            get
            {
                // Returns an empty string without checking validity first.
                return "";
            }
        }
		public override String DefaultAction
		{
			get
			{
				if ( !CheckObject() )
					return "" ;

				// A valid end uses the default action of TestBase.
				return base.DefaultAction;
			}
		}

		public override string Description
		{
			get
			{
				if ( !CheckObject() )
					return "" ;

				return "FCPConnector" ;
			}
		}

		public override string Help
		{
			get
			{
				return "" ;
			}
		}

		public override string KeyboardShortcut
		{
			get
			{
				return "" ;
			}
		}

		public override AccessibleRole Role
		{
			get
			{
				if ( !CheckObject() )
					return AccessibleRole.None ;

				return AccessibleRole.Graphic ;
			}
		}

		public override AccessibleStates State
		{
			get
			{
				if ( !CheckObject() )
					return AccessibleStates.None ;

                // An end can be moved and selected, and it reports Selected whenever the whole
                // wire is selected.
                AccessibleStates states = AccessibleStates.Moveable |
                                              AccessibleStates.Selectable |
                                              AccessibleStates.MultiSelectable;

                // wenn die Connection markiert ist, dann die Zustaende der Connector anpassen
                if ( this.m_Connection.Selected )
					states |= AccessibleStates.Selected;

                // ob im Sichtbaren Bereich oder nicht oder vom Bildschirm verschwunden
                Rectangle editorBounds = GetBoundingRectangle();
                if ( !IsVisible ( editorBounds.Location, editorBounds.Size ) )
					states |= AccessibleStates.Offscreen;

				return states;
			}
		}
        #endregion Properties

        #region Methods
        public override int GetChildCount()
		{
			return 0 ;
		}

		/// <summary>
		/// Determine whit which accessibeobject the object must to be navigated by a navigation direction on the object.
		/// </summary>
		/// <param name="navdir">The enum-value of the navigation direction</param>
		/// <returns>TestObject or null</returns>
		public override ITestObject Navigate( AccessibleNavigation navdir)
		{
            ITestObject ta = null;

            if ( !this.CheckObject() )
                return null ;

            // This wire wrapper is created on every call. It serves as the Up target and supplies
            // the number of ends for Next.
            TestConnection testConn = new TestConnection(this.m_Connection.Editor, this.m_Connection); 

			// Ermitteln mit welchen Accessibelobject 
			switch (navdir)
			{
				case AccessibleNavigation.Up:
					ta = testConn ;
					break;

				case AccessibleNavigation.Left:
				case AccessibleNavigation.Previous:
				{
					// Index 0 has no previous end, so the result stays null.
					if (this.m_Index > 0)
					{
						ta = new TestConnector ( this.m_Connection.Editor, m_Connection, this.m_Index - 1);
					} 
				}
					break;

				case AccessibleNavigation.Right:
				case AccessibleNavigation.Next:
				{
					// With two ends, index 0 moves to 1. With a margin there is only one end, so
					// Next returns null.
					if ( this.m_Index < testConn.GetChildCount() - 1)
					{
						ta = new TestConnector ( this.m_Connection.Editor, m_Connection, this.m_Index + 1);
					}
				}
					// There is no default branch, so Down, FirstChild, LastChild and any other
					// direction return null and never reach TestBase.
					break;
			}
			return ta;
		}

		public override ITestObject GetChild(int index)
		{
			return null ;
		}

		/// <summary>
		/// Get the parent by a accesible object
		/// </summary>
		/// <returns>Parent if not null</returns>
		public override ITestObject GetParent()
		{
			if ( !this.CheckObject() )
				return null ;

			return this.m_Connection.GetAccessibleObject();
		}

		#endregion

		#region Helpers
        /// <summary>
        /// Getting the bounding rectangle from the object.
        /// </summary>
        /// <returns>Rectangle in pixel</returns>
        private Rectangle GetBoundingRectangle()
		{

			Point pt;
			Size  sz;

            // With a margin on the left, the single end at index 0 is the right pin, so the index
            // is changed to 1. For example, a left margin with index 0 uses RightPara.
            int index = this.m_Index;

			if (this.m_Index == 0 && this.m_Connection.LeftType == Connection.ConnectorType.Margin)	// margin counts as right pin
                index = 1;

			switch (index)
			{
				case 0 :
				{
					// The left pin's strip starts at its connector location and extends 3 units to
					// the right.
					pt = this.m_Connection.LeftPara.GetConnectorEditorLocation();	
					
					sz = new Size(3, 1);
					
				}
					break;

				case 1 :
				{
					pt = this.m_Connection.RightPara.GetConnectorEditorLocation();
					// The right pin's strip is moved 3 units left so that it ends at the pin.
					pt.X -= 3;
					sz = new Size(3, 1);
				}
					break;

				default :
				{
					// Any other index gives an empty rectangle at the origin.
					pt = new Point(0,0);
					sz = new Size(0, 0);
				}
					break;
			}
			// The raster rectangle is converted to screen pixels, as in TestConnectionLine.
			return Raster.RasterToScreen ( new Rectangle( pt, sz ));
		}

		// Helper to check if connector object is still valid.
		private bool CheckObject()
		{
			// Same check as on the wire wrapper: a missing LogObject clears the reference for
			// good.
			if ( this.m_Connection == null )
				return false ;

			if ( this.m_Connection.LogObject != null )
				return true ;

			this.m_Connection = null ;
			return false ;
		}
		#endregion
	}
}
