/*
 * Exposes one straight segment of a Line-type wire, chosen by its index, as a leaf node of the
 * test tree. Its bounds come from the wire's raster rectangle for that segment, converted to
 * screen coordinates. Its states follow the selection of the whole wire. Navigation goes up to the
 * wire's accessible object and sideways to the segments at index minus 1 and plus 1 through that
 * object. Like the wire wrapper, it becomes inert once the wire's LogObject is gone.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Siemens.Welrator.FunctionCharts.EditorKernel;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
	
namespace Siemens.Welrator.FunctionCharts.EditorKernel.Test
{
	// ****************************************************************************************************
	// *                                            TestConnectionLine
	// ****************************************************************************************************
	//

	/// <summary>
	/// Description of the <t>Connectorline</t>
	/// </summary>
	internal class TestConnectionLine : TestBase
	{
		#region Member Variables
		/// <summary>
		/// Owning wire. CheckObject clears it once the logical object disappears.
		/// </summary>
		private Connection m_Connection = null ;
		/// <summary>
		/// Position of the segment, set by the constructor. It is also part of Name and TifId.
		/// </summary>
		private int m_Index = -1 ;
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="editor">WiringEditor</param>
		/// <param name="connection">Connection</param>
		/// <param name="index">Index</param>
		public TestConnectionLine( WiringEditor editor, Connection connection, int index) : base(editor)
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

				return GetBoundingRectangle ();
			}
		}
		public override String Name
		{
			get
			{
				if ( !CheckObject() )
					return "" ;

				// The wire's TestName with the index appended and no separator; "W3" at index 2
				// gives "W32".
				return this.m_Connection.LogObject.TestName + this.m_Index.ToString();
			}
		}
		public override String TifId
		{
			get
			{
				if ( !CheckObject() )
					return "" ;

				// The wire's TestId, then " \ ", then the index; for example "ID \ 2".
				return this.m_Connection.LogObject.TestId + " \\ " + this.m_Index.ToString() ;
			}
		}
		public override String Value
		{
			get
			{
				if ( !CheckObject() )
					return "" ;

				return "" ;
			}
		}
		public override String DefaultAction
		{
			get
			{
				if ( !CheckObject() )
					return "" ;

				return "" ;
			}
		}

		public override string Description
		{
			get
			{
				if ( !CheckObject() )
					return "" ;

				// Every segment gives the same description; Name and TifId tell segments apart.
				return "FCPWireLine" ;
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

                return AccessibleRole.Graphic;
			}
		}

		public override AccessibleStates State
		{
			get
			{
				if ( !CheckObject() )
					return AccessibleStates.None ;

				// Selektierbar, Selektiert und Bewegbar
				AccessibleStates states = AccessibleStates.Moveable | 
										  AccessibleStates.Selectable | 
										  AccessibleStates.MultiSelectable ;

				// The selection belongs to the whole wire, so all of its segments report Selected
				// together.
				if ( this.m_Connection.Selected )
				{
					states |= AccessibleStates.Selected;
				}

                // ob im Sichtbaren Bereich oder nicht oder vom Bildschirm verschwunden
                Rectangle editorBounds = GetBoundingRectangle();
                if (!IsVisible(editorBounds.Location, editorBounds.Size))
				{
					states |= AccessibleStates.Offscreen;
				}
				return states;
			}
		}
		#endregion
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
		public override ITestObject Navigate(AccessibleNavigation navdir)
		{
            ITestObject ta = null;

			if ( !this.CheckObject() )
				return null ;

			switch (navdir)
			{
				case AccessibleNavigation.Up:
                    // Up returns the wire's accessible object, the same object GetParent returns.
                    ta = this.m_Connection.GetAccessibleObject();
					break;

				case AccessibleNavigation.Left:
				case AccessibleNavigation.Previous:
				{
					ITestObject to = this.m_Connection.GetAccessibleObject();
					// Segment 0 has no predecessor, so Previous returns null there.
					if (this.m_Index > 0)
					{
						ta = to.GetChild(this.m_Index - 1);
					}
				}
					break;

				case AccessibleNavigation.Right:
				case AccessibleNavigation.Next:
				{
                    ITestObject to = this.m_Connection.GetAccessibleObject();
					// Next exists only if the parent has more children than index plus 1; with 3
					// segments, index 2 gets null.
					if ( to.GetChildCount () > this.m_Index + 1)
					{
						ta = to.GetChild(this.m_Index + 1);
					}
				}
					break;

				// A segment has no children, so Down, FirstChild and LastChild return null.
				case AccessibleNavigation.Down:
				case AccessibleNavigation.FirstChild:
					break;

				case AccessibleNavigation.LastChild:
					break;
                default:
                    ta = base.Navigate(navdir);
                    break;
			}
			return ta;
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
            Rectangle screenRectangle;
		    // GetLineRect works in raster units, and RasterToScreen converts the result to pixels.
		    screenRectangle = this.m_Connection.GetLineRect(this.m_Index);
		    return Raster.RasterToScreen( screenRectangle);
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
