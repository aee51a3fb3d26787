using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorKernel.Test;



namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    internal partial class WiringEditor : BaseEditor, IWiringEditorKernel
    {
        #region Fields
        private bool m_DrawPageBorders;
        private bool m_DrawGrid;
        private UpdateMutex m_UpdateMutex;
        private MarginArray m_Margins;
        private Router m_Router;
        private float m_UserZoom = 1.0f;
        private bool m_DrawObstacles;
        /// <summary>
        /// Screen-pixel slack used by CheckPages before it drops the last page column or row. A
        /// dragged object's far edge must end more than 50 px before that page starts.
        /// </summary>
        private static Size RemovePageMargin = new Size(50, 50);
        private ConnectionArray m_Connections;
        private IList<WEElement> m_Connectors;
        private DragConnections m_DragConnections;
        // display mode for new controls
        private WEElement.DisplayModes m_DisplayMode = WEElement.DisplayModes.Normal;
        private WEElementFactory m_ControlFactory;
        private bool m_InsertText;
        private bool m_InsertChart;
        /// <summary>
        /// While set, AddControl marks new controls as InsertedViaClipboard, and autoplacement then
        /// starts them at the scroll position.
        /// </summary>
        private bool m_PlaceNextVisible = false;
        /// <summary>
        /// While true, CanDraw returns false and nothing is painted.
        /// </summary>
        private bool m_Suspend;
        private bool m_HighlightDataFlow;
        protected Autoplace m_Autoplacer;
        /// <summary>
        /// GetActPage returns m_LastPage only while the scroll position still equals this value.
        /// Only ScrollToPage stores the pair, and (-1, -1) means nothing is cached yet.
        /// </summary>
        private Point m_LastPageScroll = new Point(-1, -1);
        private int m_LastPage = -1;
        /// <summary>
        /// used for autoplacement of controls after adding or deleting controls
        /// </summary>
        private Timer m_AutoplaceTimer;
        #endregion Fields

        #region Constructors

        /// <summary>
        /// Only EsException is caught. When it can continue, the editor is kept even though the
        /// fields after the failing step stay unset.
        /// </summary>
        public WiringEditor(IWiringEditorAdapter app, IELDiagram logObject, bool hidden)
            : base(app, hidden)
        {
            try
            {
                m_Suspend = false;
                m_HighlightDataFlow = false;
                m_PlaceNextVisible = false;
                m_InsertText = false;
                m_InsertChart = false;
                m_Margins = new MarginArray(this);
                m_Connectors = new List<WEElement>();
                m_DisplayMode = WEElement.DisplayModes.Normal;
                m_DragConnections = null;
                m_DrawPageBorders = false;
                m_DrawGrid = false;
                m_DrawObstacles = false;
                m_Autoplacer = new Autoplace();
                m_LastPageScroll = new Point(-1, -1);
                m_LastPage = -1;

                if (logObject != null)
                {
                    m_LogObject = logObject;
                    // Removed again in Dispose. Deleted leaves it attached.
                    m_LogObject.ObjectChanged += new EventHandler<ELModificationsEventArgs>(LogObject_ObjectChanged);
                }

                m_UpdateMutex = new UpdateMutex();

                m_AutoplaceTimer = new Timer();
                // Each AutoplaceControls call only enables the timer, so a burst of calls within
                // 50 ms leads to a single DoAutoplace. The Windows Forms timer ticks on the UI
                // thread.
                m_AutoplaceTimer.Interval = 50;
                m_AutoplaceTimer.Tick += new EventHandler(AutoplaceTimer_Tick);

                // Both handlers are removed in Dispose with equal delegates. Delegate equality
                // compares target and method, so the new instances match.
                app.ConnectMode.ActiveConnectorChanging += new EventHandler<EventArgs>(ConnectMode_ActiveConnectorChanging);
                app.ConnectMode.ActiveConnectorChanged += new EventHandler<EventArgs>(ConnectMode_ActiveConnectorChanged);
            }
            catch (EsException ex)
            {
                this.LogException(ex);
                if (!ex.CanContinue())
                {
                    throw;
                }
            }
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Returns the foreground controls. Exported for the use by the ELGraphicView (IPC Editor)
        /// </summary>
        public WEControlCollection ForegroundControls
        {
            get { return m_ForegroundControls as WEControlCollection; }
        }

        /// <summary>
        /// Returns the background controls. Exported for the use by the ELGraphicView (IPC Editor)
        /// </summary>
        public WEControlCollection BackgroundControls
        {
            get { return m_BackgroundControls as WEControlCollection; }
        }

        /// <summary>
        /// Returns the array of connections. Exported for the use by the ELGraphicView (IPC Editor)
        /// </summary>
        public ConnectionArray Connections
        {
            get { return m_Connections; }
        }

        /// <summary>
        /// Returns the array of margins. Exported for the use by the ELGraphicView (IPC Editor)
        /// </summary>
        public MarginArray Margins
        {
            get { return m_Margins; }
        }

        /// <summary>
        /// Used by the testautomation for the GridID's. This is a mediatator or a facade-pattern.
        /// Usually the parent object takes care of providing the observer with the necessary information
        /// and could request the configured controls (or all controls if not configured on BLebene) and the target object
        /// (e.g. on the editing manager or in one of the chart managers)
        /// But since we do not have a hierarchical structure in ES 7 we need a way of providing the information
        /// to the testobject. Because we do not, but still need a way of directly accessing the testobjects
        /// we need this method to let them access our data.
        /// </summary>
        public Router Router
        {
            get { return m_Router; }
        }

        /// <summary>
        /// Returns the display mode. This applies only to new controls that are created on this
        /// editor. Exported for the use by the ELGraphicView (IPC Editor)
        /// </summary>
        public WEElement.DisplayModes DisplayMode
        {
            get { return m_DisplayMode; }
        }

        internal WEElementFactory ControlFactory
        {
            get { return m_ControlFactory; }
        }

        /// <summary>
        /// Returns the associated logic object that contains the chart data.
        /// Exported for the use by the ELGraphicView (IPC Editor)
        /// </summary>
        public IELDiagram LogObject
        {
            get { return m_LogObject as IELDiagram; }
        }

        /// <summary>
        /// Returns the editor adapter
        /// </summary>
        public IWiringEditorAdapter App
        {
            get { return m_BaseApp as IWiringEditorAdapter; }
        }

        /// <summary>
        /// Returns a list of all connectors on the foreground
        /// </summary>
        public IList<WEElement> Connectors
        {
            get { return m_Connectors; }
        }

        /// <summary>
        /// Integer half of the page width in raster units. A PageWidth of 41 gives 20.
        /// </summary>
        public int MaxChildWidthForAdditionalHeaders
        {
            get { return LogObject.PageWidth / 2; }
        }

        /// <summary>
        /// Integer half of the page height in raster units. A PageHeight of 61 gives 30.
        /// </summary>
        public int MaxChildHightForAdditionalHeaders
        {
            get { return LogObject.PageHeight / 2; }
        }

        /// <summary>
        /// Gets whether connect mode is enabled
        /// </summary>
        public bool ConnectModeEnabled
        {
            get { return App.ConnectMode.Enabled; }
        }
        #endregion Properties
    }
}
