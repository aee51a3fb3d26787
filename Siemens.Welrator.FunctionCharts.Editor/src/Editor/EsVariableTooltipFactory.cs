using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Automation.UI.Theming;
using Siemens.Automation.Win32;
using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Siemens.Welrator.FunctionCharts.Editor
{
	/// <summary>
	/// This class is the factory for variable tooltips.
	/// </summary>
	internal sealed class EsVariableTooltipFactory : IDisposable
	{
		/// <summary>
		/// Delay time in ms between object and variable tooltip display.
		/// </summary>
		private int m_popupDelayTime = 500;

		/// <summary>
		/// Offset in pixels between the mouse pointer position and the mouse
		/// position captured by variable watches.
		/// </summary>
		private int m_mouseCaptureOffset = 15;


		//--------------------------------------------------------------------
		// Private variables
		//--------------------------------------------------------------------

		private Control m_owner;

		private EsVariableTooltip m_variableTooltip;

		private Rectangle m_objectRectangleScreen;

		private Point m_location;

		private IEsVariableTooltipItem m_item;

		private Timer m_TooltipPopupDelayTimer;

		private bool m_resourcesCreated;
		private int m_maxNumberVisibleItems;
		private int m_splitBarWidth;
		private int m_gridLineWidth;
		private int m_frameBorderWidth;
		private int m_scrollBarHeight;
		private bool m_shownTransparent;

		private EsVariableTooltip.Scheme m_scheme;
		private Font m_font;
		private Color m_frameBorderColor;
		private Color m_backgroundColor;
		private Color m_valueBackgroundColor;
		private Color m_errorBackgroundColor;
		private Color m_warningBackgroundColor;
		private Color m_highlightColor;
		private Color m_inactiveHighlightColor;
		private Color m_inactiveVerticalGridColor;
		private Color m_scrollBackgroundColor;
		private Brush m_highlightBrush;
		private Brush m_backgroundBrush;
		private Brush m_valueBackgroundBrush;
		private Brush m_errorBackgroundBrush;
		private Brush m_warningBackgroundBrush;
		private Brush m_inactiveHighlightBrush;
		private Brush s_scrollBackgroundBrush;
		private Icon m_iconCollapsed;
		private Icon m_iconExpanded;
		private Icon m_iconArrowUp;
		private Icon m_iconArrowDown;
		private Icon m_iconArrowUpDisabled;
		private Icon m_iconArrowDownDisabled;

		private List<EsVariableWatch> m_variableWatches;


		//--------------------------------------------------------------------
		// Internal properties
		//--------------------------------------------------------------------

		/// <summary>
		/// First tooltip in tooltip chain (only one tooltip now).
		/// </summary>
		internal EsVariableTooltip FirstTooltip
		{
			get
			{
				return m_variableTooltip;
			}
		}

		/// <summary>
		/// Maximum number of visible tooltip items per tooltip.
		/// </summary>
		internal int MaxNumberVisibleItems
		{
			get
			{
				return m_maxNumberVisibleItems;
			}
		}

		/// <summary>
		/// Width of split bar.
		/// </summary>
		internal int SplitBarWidth
		{
			get
			{
				return m_splitBarWidth;
			}
		}

		/// <summary>
		/// Width of frame border (1).
		/// </summary>
		internal int FrameBorderWidth
		{
			get
			{
				return m_frameBorderWidth;
			}
		}

		/// <summary>
		/// Width of vertical grid line.
		/// </summary>
		internal int GridLineWidth
		{
			get
			{
				return m_gridLineWidth;
			}
		}

		/// <summary>
		/// Height of scroll bar.
		/// </summary>
		internal int ScrollBarHeight
		{
			get
			{
				return m_scrollBarHeight;
			}
		}

		/// <summary>
		/// Offset between mouse pointer and mouse position captured by variable
		/// watches.
		/// </summary>
		internal int MouseCaptureOffset
		{
			get
			{
				return m_mouseCaptureOffset;
			}
		}

		/// <summary>
		/// Gets or sets flag if variable watch is shown transparent.
		/// </summary>
		internal bool ShownTransparent
		{
			get
			{
				return m_shownTransparent;
			}
			set
			{
				m_shownTransparent = value;
			}
		}

		/// <summary>
		/// Color scheme.
		/// </summary>
		internal EsVariableTooltip.Scheme Scheme
		{
			get
			{
				return m_scheme;
			}
		}

		/// <summary>
		/// Font of value (local).
		/// </summary>
		internal Font Font
		{
			get
			{
				return m_font;
			}
		}

		/// <summary>
		/// Color of frame border.
		/// </summary>
		internal Color FrameBorderColor
		{
			get
			{
				return m_frameBorderColor;
			}
		}

		/// <summary>
		/// Color of vertical grid line (inactive).
		/// </summary>
		internal Color InactiveVerticalGridColor
		{
			get
			{
				return m_inactiveVerticalGridColor;
			}
		}

		/// <summary>
		/// Highlight brush.
		/// </summary>
		internal Brush HighlightBrush
		{
			get
			{
				return m_highlightBrush;
			}
		}

		/// <summary>
		/// Background brush.
		/// </summary>
		internal Brush BackgroundBrush
		{
			get
			{
				return m_backgroundBrush;
			}
		}

		/// <summary>
		/// Inactive highlight brush.
		/// </summary>
		internal Brush InactiveHighlightBrush
		{
			get
			{
				return m_inactiveHighlightBrush;
			}
		}

		/// <summary>
		/// Scroll bar background brush.
		/// </summary>
		internal Brush ScrollBackgroundBrush
		{
			get
			{
				return s_scrollBackgroundBrush;
			}
		}

		/// <summary>
		/// Icon: collapsed property.
		/// </summary>
		internal Icon IconCollapsed
		{
			get
			{
				return m_iconCollapsed;
			}
		}

		/// <summary>
		/// Icon: expanded property.
		/// </summary>
		internal Icon IconExpanded
		{
			get
			{
				return m_iconExpanded;
			}
		}

		/// <summary>
		/// Icon: scroll up arrow.
		/// </summary>
		internal Icon IconArrowUp
		{
			get
			{
				return m_iconArrowUp;
			}
		}

		/// <summary>
		/// Icon: scroll down arrow.
		/// </summary>
		internal Icon IconArrowDown
		{
			get
			{
				return m_iconArrowDown;
			}
		}

		/// <summary>
		/// Gets disabled icon: scroll up arrow.
		/// </summary>
		/// <value>The icon arrow up disabled.</value>
		public Icon IconArrowUpDisabled
		{
			get
			{
				return m_iconArrowUpDisabled;
			}
		}

		/// <summary>
		/// Gets disabled icon: scroll down arrow.
		/// </summary>
		/// <value>The icon arrow down disabled.</value>
		public Icon IconArrowDownDisabled
		{
			get
			{
				return m_iconArrowDownDisabled;
			}
		}

        /// <summary>
        /// The theme is read once per factory instance. Theme colours are copied into fields only
        /// when CreateResources runs.
        /// </summary>
        Theme m_Theme = ThemeManager.Instance.GetTheme();
        //--------------------------------------------------------------------
        // Constructor
        //--------------------------------------------------------------------

        /// <summary>
        /// Constructor.
        /// </summary>
        public EsVariableTooltipFactory(Control owner)
        {
			m_owner = owner;

            // A Windows Forms timer, so Tick runs on the UI thread that owns m_owner.
            m_TooltipPopupDelayTimer = new Timer();
            m_TooltipPopupDelayTimer.Interval = m_popupDelayTime;
            m_TooltipPopupDelayTimer.Tick += new EventHandler(s_TooltipPopupDelayTimer_Tick);
		}


		//--------------------------------------------------------------------
		// Finalize/Dispose methods
		//--------------------------------------------------------------------

		/// <summary>
		/// Dispose all objects.
		/// </summary>
		public void Dispose()
		{
			// Stop the timer first so that a pending Tick cannot create a new tooltip while the
			// factory is being torn down.
			if(m_TooltipPopupDelayTimer != null)
			{
				if(m_owner != null)
					m_owner.MouseWheel -= new MouseEventHandler(m_owner_MouseWheel);
				m_TooltipPopupDelayTimer.Dispose();
				m_TooltipPopupDelayTimer = null;
			}
			if(m_variableTooltip != null)
			{
				m_variableTooltip.Dispose();
				m_variableTooltip = null;
			}

			if(m_variableWatches != null)
			{
				foreach(EsVariableWatch watch in m_variableWatches)
				{
					// Unhook before disposing because watch_Disposed removes the watch from
					// m_variableWatches, and changing the list inside this foreach would throw
					// InvalidOperationException.
					watch.Disposed -= new EventHandler(watch_Disposed);
					watch.Dispose();
				}
				m_variableWatches = null;
			}

			FreeResources();
		}


		//--------------------------------------------------------------------
		// Internal methods
		//--------------------------------------------------------------------

		internal void CreateVariableTooltip(Rectangle objectRectangleScreen, Point location, IEsVariableTooltipItem item, bool isOnline, int popupDelayTime)
		{
			// Offline maps to Siemens and online to SiemensOnline; the Default schemes are reached
			// only through the other overload.
			EsVariableTooltip.Scheme scheme = EsVariableTooltip.Scheme.Siemens;
			if(isOnline)
			{
				scheme = EsVariableTooltip.Scheme.SiemensOnline;
			}

			CreateVariableTooltip(objectRectangleScreen, location, item, popupDelayTime, scheme);
		}

		internal void CreateVariableTooltip(Rectangle objectRectangleScreen, Point location, IEsVariableTooltipItem item, int popupDelayTime, EsVariableTooltip.Scheme scheme)
		{
			// Cancel any pending delayed display before taking over the new rectangle, location
			// and item.
			m_TooltipPopupDelayTimer.Enabled = false;

			m_objectRectangleScreen = objectRectangleScreen;
			m_location = location;
			m_item = item;
			m_scheme = scheme;

			// A zero delay shows the tooltip at once and skips the timer and the mouse-wheel hook.
			if(popupDelayTime == 0)
			{
				CreateTooltip();
				return;
			}

			// Set delay time, a negative value selects the default delay.
			m_TooltipPopupDelayTimer.Interval = m_popupDelayTime;
			// Any positive value overrides the default. For example, 0 shows at once, -1 waits 500
			// ms, and 200 waits 200 ms.
			if(popupDelayTime > 0)
			{
				m_TooltipPopupDelayTimer.Interval = popupDelayTime;
			}

			// hook MouseWheel event of parent (the editor control); this will
			// disable the variable tooltip in case the user wants to scroll
			// (the variable tooltip would not be closed since the mouse didn't
			// leave the FC object, we would show an outdated variable tooltip)
			m_owner.MouseWheel -= new MouseEventHandler(m_owner_MouseWheel);
			m_owner.MouseWheel += new MouseEventHandler(m_owner_MouseWheel);

			m_TooltipPopupDelayTimer.Enabled = true;
		}

		/// <summary>
		/// InvalidValue gives the error brush and UncertainValue the warning brush. A null
		/// errorInfo, NoInformation, UInitialized and any other state use the value brush. Valid
		/// only while resources exist; before CreateResources the brushes are null.
		/// </summary>
		internal Brush GetBackgroundBrush(IErrorInfo errorInfo)
		{
			if(errorInfo == null)
			{
				return m_valueBackgroundBrush;
			}

			switch(errorInfo.ErrorState)
			{
				case ErrorState.InvalidValue:
				{
					return m_errorBackgroundBrush;
				}
				case ErrorState.NoInformation:
				{
					return m_valueBackgroundBrush;
				}
				case ErrorState.UInitialized:
				{
					return m_valueBackgroundBrush;
				}
				case ErrorState.UncertainValue:
				{
					return m_warningBackgroundBrush;
				}
			}

			return m_valueBackgroundBrush;
		}

		/// <summary>
		/// Same mapping as GetBackgroundBrush, returning colours instead of brushes.
		/// </summary>
		internal Color GetBackgroundColor(IErrorInfo errorInfo)
		{
			if(errorInfo == null)
			{
				return m_valueBackgroundColor;
			}

			switch(errorInfo.ErrorState)
			{
				case ErrorState.InvalidValue:
				{
					return m_errorBackgroundColor;
				}
				case ErrorState.NoInformation:
				{
					return m_valueBackgroundColor;
				}
				case ErrorState.UInitialized:
				{
					return m_valueBackgroundColor;
				}
				case ErrorState.UncertainValue:
				{
					return m_warningBackgroundColor;
				}
			}

			return m_valueBackgroundColor;
		}


		//--------------------------------------------------------------------
		// Private methods
		//--------------------------------------------------------------------

		private void m_owner_MouseWheel(object sender, MouseEventArgs e)
		{
			// disable variable tooltip
			m_TooltipPopupDelayTimer.Enabled = false;
		}

		/// <summary>
		/// Runs at most once until FreeResources clears the flag. The colours, icons and dimensions
		/// follow the scheme in effect at that first call, so a later scheme is applied only after
		/// the resources have been freed and built again.
		/// </summary>
		private void CreateResources()
		{
			if(m_resourcesCreated)
				return;

			m_resourcesCreated = true;

			ResourceManager resourceManager = new ResourceManager(GetType());

			// fields depending on the color scheme
			switch(m_scheme)
			{
				case EsVariableTooltip.Scheme.Siemens:
				case EsVariableTooltip.Scheme.SiemensOnline:
				{
					// fonts and font sizes
					m_font = new Font("Tahoma", 8.0f);

					// icons
					m_iconCollapsed = (Icon)resourceManager.GetObject("ICO_WIN_Plus");
					m_iconExpanded  = (Icon)resourceManager.GetObject("ICO_WIN_Minus");
					m_iconArrowUp   = (Icon)resourceManager.GetObject("ICO_WIN_Arrow_Up");
					m_iconArrowDown = (Icon)resourceManager.GetObject("ICO_WIN_Arrow_Down");
					m_iconArrowUpDisabled = (Icon)resourceManager.GetObject("ICO_WIN_Arrow_Up_disabled");
					m_iconArrowDownDisabled = (Icon)resourceManager.GetObject("ICO_WIN_Arrow_Down_disabled");

					// colors
					m_frameBorderColor = Color.FromArgb(197, 201, 175);
					m_backgroundColor = Color.FromArgb(247, 245, 233);
					if (m_scheme == EsVariableTooltip.Scheme.Siemens)
					{
						m_valueBackgroundColor = m_backgroundColor;
					}
					else
					{
						// Online values use the theme's online grid cell colour; offline values
						// share the tooltip background.
						m_valueBackgroundColor = m_Theme.Color.GridCellOnline;
					}
					m_errorBackgroundColor = Color.Red;
					m_warningBackgroundColor = Color.Orange;
					m_highlightColor = Color.FromArgb(221, 218, 203);
					m_inactiveHighlightColor = Color.FromArgb(235, 229, 209);
					m_inactiveVerticalGridColor = Color.FromArgb(172, 168, 153);
					m_scrollBackgroundColor = Color.FromArgb(247, 245, 233);

					// some dimensions
					m_gridLineWidth = 0;
					m_maxNumberVisibleItems = 15;
					m_splitBarWidth = 1;
					m_frameBorderWidth = 1;
					m_scrollBarHeight = 11;

					break;
				}
				case EsVariableTooltip.Scheme.Windows:
				case EsVariableTooltip.Scheme.WindowsOnline:
				{
					// fonts and font sizes
					m_font = new Font(EsConstants.DefaultFont, 9.0f, FontStyle.Regular, GraphicsUnit.Point, 238);

					// icons
					m_iconCollapsed = (Icon)resourceManager.GetObject("ICO_PE_Arrow11right");
					m_iconExpanded  = (Icon)resourceManager.GetObject("ICO_PE_Arrow11down");
					m_iconArrowUp   = (Icon)resourceManager.GetObject("ICO_PE_Arrow11up");
					m_iconArrowDown = (Icon)resourceManager.GetObject("ICO_PE_Arrow11down");
					m_iconArrowUpDisabled = (Icon)resourceManager.GetObject("ICO_PE_Arrow11up_disabled");
					m_iconArrowDownDisabled = (Icon)resourceManager.GetObject("ICO_PE_Arrow11down_disabled");

					// colors
					m_frameBorderColor = Color.Blue;
					m_backgroundColor = Color.FromArgb(214, 214, 255);
					if (m_scheme == EsVariableTooltip.Scheme.Siemens)
					{
						m_valueBackgroundColor = m_backgroundColor;
					}
					else
					{
                        m_valueBackgroundColor = m_Theme.Color.GridCellOnline;
					}
					m_errorBackgroundColor = m_Theme.Color.RolloutErrorInput;
					m_warningBackgroundColor = m_Theme.Color.RolloutWarningInput;
					m_highlightColor = m_Theme.Color.GridSelect;
					m_inactiveHighlightColor = m_Theme.Color.GridSelectInact;
					m_inactiveVerticalGridColor = Color.White;
					m_scrollBackgroundColor = m_Theme.Color.ScrollbarBG;

					// some dimensions
					m_gridLineWidth = 1;
					m_maxNumberVisibleItems = 8;
					m_splitBarWidth = 1;
					m_frameBorderWidth = 1;
					m_scrollBarHeight = 12;

					break;
				}
				// An unknown scheme leaves fonts, icons, colours and dimensions as they were, and
				// the brushes below are built from those colours.
				default:
				{
					break;
				}
			}		

			

			// brushes
			m_highlightBrush = new SolidBrush(m_highlightColor);
			m_backgroundBrush = new SolidBrush(m_backgroundColor);
			m_valueBackgroundBrush = new SolidBrush(m_valueBackgroundColor);
			m_errorBackgroundBrush = new SolidBrush(m_errorBackgroundColor);
			m_warningBackgroundBrush = new SolidBrush(m_warningBackgroundColor);
			m_inactiveHighlightBrush = new SolidBrush(m_inactiveHighlightColor);
			s_scrollBackgroundBrush = new SolidBrush(m_scrollBackgroundColor);
		}

		/// <summary>
		/// Shared resources stay alive while a tooltip or any watch still uses them, so this
		/// returns early until the last user is gone. Dispose clears the tooltip and the watch list
		/// first so that this call can release everything.
		/// </summary>
		private void FreeResources()
		{
			if(!m_resourcesCreated)
				return;

			if(m_variableTooltip != null || (m_variableWatches != null && m_variableWatches.Count > 0))
				return;

			// Cleared before disposing so that the next CreateResources builds everything again.
			m_resourcesCreated = false;	

			m_font.Dispose();
			m_font = null;

			m_iconCollapsed.Dispose();
			m_iconCollapsed = null;
			m_iconExpanded.Dispose();
			m_iconExpanded = null;
			m_iconArrowUp.Dispose();
			m_iconArrowUp = null;
			m_iconArrowDown.Dispose();
			m_iconArrowDown = null;
			m_iconArrowUpDisabled.Dispose();
			m_iconArrowUpDisabled = null;
			m_iconArrowDownDisabled.Dispose();
			m_iconArrowDownDisabled = null;

			m_highlightBrush.Dispose();
			m_highlightBrush = null;
			m_backgroundBrush.Dispose();
			m_backgroundBrush = null;
			m_valueBackgroundBrush.Dispose();
			m_valueBackgroundBrush = null;
			m_errorBackgroundBrush.Dispose();
			m_errorBackgroundBrush = null;
			m_warningBackgroundBrush.Dispose();
			m_warningBackgroundBrush = null;
			m_inactiveHighlightBrush.Dispose();
			m_inactiveHighlightBrush = null;
			s_scrollBackgroundBrush.Dispose();
			s_scrollBackgroundBrush = null;
		}

		private void s_TooltipPopupDelayTimer_Tick(object sender, System.EventArgs e)
		{
			// One-shot: each request arms the timer again.
			m_TooltipPopupDelayTimer.Enabled = false;

			// check again if mouse pointer is still in displayed variable
			Point screenPoint = Cursor.Position;

			// The pointer left the object during the delay, so nothing is shown. The timer is
			// already stopped, so no retry happens.
			if(!m_objectRectangleScreen.Contains(screenPoint))
				return;

			// Only X follows the pointer at tick time; Y keeps the value passed by the caller.
			m_location.X = screenPoint.X;

			CreateTooltip();		
		}

		private void CreateTooltip()
		{
			IList<IEsVariableTooltipItem> itemList = new List<IEsVariableTooltipItem>(1);

			// simply add item for now
			itemList.Add(m_item);

			// remove old instance of tool tip
			if(m_variableTooltip != null)
			{
				m_variableTooltip.Dispose();
			}

			CreateResources();

			m_variableTooltip = new EsVariableTooltip(this, m_owner, m_objectRectangleScreen, m_location, itemList);
			m_variableTooltip.Disposed += new EventHandler(m_myTooltip_Disposed);
		}

		/// <summary>
		/// Raised when the tooltip closes or is replaced. Clearing the field lets FreeResources
		/// release resources once no watches remain.
		/// </summary>
		private void m_myTooltip_Disposed(object sender, EventArgs e)
		{
			m_variableTooltip = null;
			m_shownTransparent = false;
			FreeResources();
		}

		internal void CreateVariableWatch(IEsVariableTooltipItem item, Point location)
		{
			// Only whether the user-level variable is set matters, not its value. When it is unset
			// no watch is created.
			string valueVariableEnvSwitch = Environment.GetEnvironmentVariable("CFC_VariableWatch", EnvironmentVariableTarget.User);
			if(valueVariableEnvSwitch == null)
				return;

			EsVariableWatch watch = new EsVariableWatch(this, item, location);

			if(m_variableWatches == null)
				m_variableWatches = new System.Collections.Generic.List<EsVariableWatch>(10);

			// Register the watch before disposing the tooltip. The tooltip's Disposed handler
			// calls FreeResources, which keeps the shared resources only while the watch list is
			// non-empty.
			m_variableWatches.Add(watch);
			watch.Disposed += new EventHandler(watch_Disposed);
			// Requires a live tooltip; with none shown this dereferences null.
			m_variableTooltip.Dispose();

			// capture the mouse even though focus is at another window
			UnsafeNativeMethods.SetCapture(watch.Handle);
			watch.Focus();
		}

		private void watch_Disposed(object sender, EventArgs e)
		{
			m_variableWatches.Remove(sender as EsVariableWatch);
			// The list is dropped when empty, so FreeResources and CreateVariableWatch treat null
			// as no watches.
			if(m_variableWatches.Count == 0)
				m_variableWatches = null;
		}
	}
}
