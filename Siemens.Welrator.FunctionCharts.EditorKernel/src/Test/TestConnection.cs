/*
 * Exposes a wire of the wiring editor as a node in the test and accessibility tree, with its
 * bounds, name, role, states and a description built from both ends. Its children depend on how
 * the wire is drawn: a Line wire gets one TestConnectionLine per segment, and a direct wire gets
 * one or two TestConnector ends. Every member first calls CheckObject. Once the wire's LogObject
 * is gone, CheckObject clears the reference, and from then on the wrapper returns empty values or
 * null. Sideways navigation finds this wire among the editor's accessibility children by comparing
 * Name.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Siemens.Welrator.FunctionCharts.EditorKernel;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Test
{
	// ****************************************************************************************************
	// *                                            TestConnection
	// ****************************************************************************************************
	//

	/// <summary>
	/// Description of the connection
	/// </summary>
	internal class TestConnection : TestBase
	{
		#region Member Variables
		/// <summary>
		/// Wrapped wire. CheckObject sets it to null once its logical object is gone, and it is
		/// never restored afterwards.
		/// </summary>
		private Connection m_Connection = null;
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="editor">WiringEditor</param>
		/// <param name="connection">Connection</param>
		public TestConnection (WiringEditor editor, Connection connection)
			: base (editor)
		{
			m_Connection = connection;
		}
		#endregion

		#region Properties
		public override Rectangle Bounds
		{
			get
			{
				if (!this.CheckObject ())
					return new Rectangle ();

				// The bounds come straight from the wire's own bounding rectangle, with no further
				// conversion here.
				return m_Connection.GetBoundingRectangle ();
			}
		}
		public override String Name
		{
			get
			{
				string strPara = "";

				if ( !CheckObject() )
					return "" ;

				// The prefix marks which end sits on a margin, and the left end is tested first.
				// For example, TestName "W3" with only the right end on a margin gives
				// "Wire_R_W3". Navigate relies on this Name to find the wire among its siblings.
				if ( m_Connection.LeftType == Connection.ConnectorType.Margin )
				{
					strPara = "L_";
				}
				else if ( m_Connection.RightType == Connection.ConnectorType.Margin )
				{
					strPara = "R_";
				}

				return "Wire_" + strPara + this.m_Connection.LogObject.TestName;
			}
		}
		public override String TifId
		{
			get
			{
				if ( !CheckObject() )
					return "" ;
				return this.m_Connection.LogObject.TestId;
			}
		}
		public override String Value
		{
			get
			{
				if ( !CheckObject() )
					return "" ;
				return "";
			}
		}
		public override String DefaultAction
		{
			get
			{
				if ( !CheckObject() )
					return "" ;
                return "";
			}
		}
		public override string Description
		{
			get
			{
				if ( !CheckObject() )
					return "" ;

				// The result has the form "FCPWire;Source=...;Sink=...", followed by ";Inverted"
				// when exactly one end is negated. Ends whose text is empty add nothing.
				string strConnection = "FCPWire" ;
			  
				strConnection += GetConnectorText ( true ) ;		// Source
				strConnection += GetConnectorText ( false ) ;	    // Sink

				// am Ende der description wird ausgegeben, ob die Verbindung invertiert (Negiert, z.B., Input ist invertiert)
				// ist oder nicht

				// zuerst feststellen, ob Ziel inverted ist (Negation von Negation = nicht invertiert)

				if ( ((m_Connection.LogObject as IELConnection).LeftNegation   &&
					 !(m_Connection.LogObject as IELConnection).RightNegation) ||
				    (!(m_Connection.LogObject as IELConnection).LeftNegation   &&
					  (m_Connection.LogObject as IELConnection).RightNegation)    )
				{
					// The test is an exclusive-or: two negations cancel out. Left negated with
					// right plain gives ";Inverted"; both negated gives no suffix.
					strConnection += ";Inverted" ;
				}

				return strConnection ;
			}
		}

		public override string Help
		{
			get
			{
				if ( !CheckObject() )
					return "" ;

				return "" ;
			}
		}

		public override string KeyboardShortcut
		{
			get
			{
				if ( !CheckObject() )
					return "" ;

				return "" ;
			}
		}

		public override AccessibleRole Role
		{
			get
			{
				if ( !CheckObject() )
					return AccessibleRole.None ;

				// Any valid wire reports the Graphic role; only an invalid one reports None.
				return AccessibleRole.Graphic ;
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

				// Selected mirrors the selection flag of the whole wire.
				if ( this.m_Connection.Selected )
				{
					states |= AccessibleStates.Selected;
				}

                // ob im Sichtbaren Bereich oder nicht oder vom Bildschirm verschwunden
                Rectangle editorBounds = this.m_Connection.GetBoundingRectangle();
				// Offscreen is set when the base IsVisible check rejects the wire's bounding
				// rectangle.
				if ( !IsVisible ( editorBounds.Location, editorBounds.Size ) )
				{
					states |= AccessibleStates.Offscreen;
				}
				return states;
			}
		}
		#endregion

		#region Methods
		public override ITestObject GetParent()
		{
			if ( !this.CheckObject() )
				return null ;

			// Creates a new editor wrapper on every call instead of reusing one.
			return new TestWiringEditor ( this.m_Connection.Editor );
		}
		
		public override int GetChildCount()
		{
			int numberOfChildren = 0;

			if ( !this.CheckObject() )
				return 0 ;

			// A Line wire has one child per segment, which is the number of points minus one; 4
			// points give 3 children. A direct wire has 1 child if either end is on a margin,
			// otherwise 2. Any other draw type has 0.
			switch ( this.m_Connection.Type )
			{
				case Connection.DrawType.Line:
				{
					numberOfChildren = this.m_Connection.Line.Length - 1;
				}
					break;

				case Connection.DrawType.DirectOrthogonal:
				case Connection.DrawType.DirectOptimized:
				{
					if ( (m_Connection.LeftType == Connection.ConnectorType.Margin) ||
						(m_Connection.RightType == Connection.ConnectorType.Margin))
						numberOfChildren = 1;
					else
						numberOfChildren = 2;
				}
					break;
			}
			return numberOfChildren;
		}
		
		public override ITestObject GetChild(int index)
		{
			ITestObject child = null;

			if ( !this.CheckObject() )
				return null ;

			switch ( this.m_Connection.Type )
			{
				case Connection.DrawType.Line:
				{
					// The index is passed on unchanged, so GetChildCount sets its valid range.
					child = new TestConnectionLine ( this.m_Connection.Editor, m_Connection, index);

				}
					break;

				case Connection.DrawType.DirectOrthogonal:
				case Connection.DrawType.DirectOptimized:
				{
					if ( (m_Connection.LeftType == Connection.ConnectorType.Margin) ||
						 (m_Connection.RightType == Connection.ConnectorType.Margin))
					{
						// With a margin end only index 0 exists. TestConnector maps that index to
						// the right pin when the margin is on the left.
						if ( index == 0)
							child = new TestConnector ( this.m_Connection.Editor, m_Connection, index);
					}
					else
					{
						if ( index < 2 )
							child = new TestConnector ( this.m_Connection.Editor, m_Connection, index);
					}
				}
					break;
			}
			return child;
		}

		public override ITestObject Navigate(AccessibleNavigation navdir)
		{
			ITestObject ta = null;

			if ( !this.CheckObject() )
				return null ;

			// Up returns the editor, Down and FirstChild return child 0, and LastChild returns
			// child count minus 1. Sideways moves search the editor's children.
			switch (navdir)
			{
				case AccessibleNavigation.Up:
                    ta = new TestWiringEditor(this.m_Connection.Editor);
					break;

				case AccessibleNavigation.Down:
				case AccessibleNavigation.FirstChild:
					ta = this.GetChild (0);
					break;

				case AccessibleNavigation.LastChild:
					ta = this.GetChild (this.GetChildCount () - 1);
					break;

				case AccessibleNavigation.Left:
				case AccessibleNavigation.Previous:
				{
					// Finds the editor child whose Name equals this one and returns the child
					// before it. If this wire is first or is not found, the result is null. The
					// loop does not stop at a match, so the last match decides.
					ITestObject to = this.m_Connection.Editor.GetAccessibilityObject();
					int childCount = to.GetChildCount();
					for (int i = 0; i < childCount; i++)
					{
						if (to.GetChild(i).Name == this.Name)
						{
							if (i > 0)
							{
								ta = to.GetChild(i-1);
							}
						}
					}
				}
					break;

				case AccessibleNavigation.Right:
				case AccessibleNavigation.Next:
				{
					ITestObject to = this.m_Connection.Editor.GetAccessibilityObject();
					// The last child is left out of the scan because nothing follows it. If the
					// wire is last or not found, Next returns null.
					int childCount = to.GetChildCount()-1;
					for (int i = 0; i < childCount; i++)
					{
						if (to.GetChild(i).Name == this.Name)
						{
							ta = to.GetChild(i + 1);
						}
					}
				}
					break;
				default :
					// Any other direction is handled by TestBase.
					ta = base.Navigate(navdir);
					break ;
			}
			return ta;
		}
		#endregion

		#region Helpers
		// Ermittelt den Text fuer ein Ende der Connection (Source oder Sink)
		private string GetConnectorText ( bool left  )
		{
			// Builds the text for one end of the wire. A Para end gives the parent element's
			// TestName, ";" and its "FunctionCharts.Name" attribute; a left end with parent "AND1"
			// and attribute "IN1" yields ";Source=AND1;IN1". A Margin end gives the margin entry's
			// TestName, or "Invisible" when there is no entry. A Connector end gives its own
			// TestName, and any other type gives "Nix".
			string strConnection = "" ;
			string strSrSk = "" ;

			IELConnector connector = null ;
			Connection.ConnectorType connectorType = Connection.ConnectorType.Undef ;

			if (left	== true)
			{
				strSrSk = ";Source=" ;
				connector = m_Connection.LeftConnector ;
				connectorType = m_Connection.LeftType ;
			}
			else
			{
				strSrSk = ";Sink=" ;
				connector = m_Connection.RightConnector ;
				connectorType = m_Connection.RightType ;
			}

			// A null connector leaves the text empty, so this end is left out of Description.
			if ( connector != null )
			{
				switch ( connectorType )
				{
					case Connection.ConnectorType.Para :
							{
								// If the parent is not an IEL, the text stays empty and this end
								// is omitted.
								IEL el = connector.GetParent() as IEL ;
								if ( el != null )
								{
									strConnection = el.TestName + ";" + 
										((IEL)connector).GetAttribute<string>("FunctionCharts.Name",
										                                      true) ;
								}
							}
							break;

					case Connection.ConnectorType.Margin :
							{
								if (m_Connection.MarginEntry == null)
									strConnection = "Invisible" ;
								else
									strConnection = m_Connection.MarginEntry.TestName ;
							}
							break;

					case Connection.ConnectorType.Connector :
							{
								strConnection = connector.TestName ;
							}
							break;

					default:
						strConnection += "Nix" ;
						break;
				}
			}

			// The ";Source=" or ";Sink=" label is added only when there is text, so an empty end
			// adds nothing at all.
			if (strConnection.Length > 0)
				strConnection = strSrSk + strConnection;
			else
				strConnection = "";

			return strConnection ;
		}

		// Helper to check if connector object is still valid.
		private bool CheckObject()
		{
			// The wire counts as valid while its LogObject is set. After the first failed check
			// the reference is cleared, so later calls stop at the null test even if a LogObject
			// appears again.
			if ( this.m_Connection == null )
				return false ;

			if ( this.m_Connection.LogObject != null )
				return true ;

			this.m_Connection = null ;
			return false ;
		}
        #endregion Helpers
    }
}
