#region Using directives
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.Runtime.InteropServices;

using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

using static Siemens.Welrator.FunctionCharts.EditorKernel.Connection;
#endregion

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    /// <summary>
    /// The router class encapsulate the functionality of the router .dll.
    /// All communication between the router and the rest of the program goes through
    /// this class.
    /// </summary>
    internal class Router : IDisposable
    {
        /// <summary>
        /// Methods of the C++ wrapper DLL
        /// </summary>
        class WEAutoRouter
        {
            /// <summary>
            /// Every entry point takes the id returned by CreateInstance; the callers here treat a
            /// return of 0 as success.
            /// </summary>
            [DllImport("FCPRouterX.dll", CallingConvention = CallingConvention.Cdecl)]
            public static extern int CreateInstance();

            [DllImport("FCPRouterX.dll", CallingConvention = CallingConvention.Cdecl)]
            public static extern int DeleteInstance(int instanceID);

            /// <summary>
            /// The three byte flags carry booleans as 0 or 1.
            /// </summary>
            [DllImport("FCPRouterX.dll", CallingConvention = CallingConvention.Cdecl)]
            public static extern int Init(int instanceID, short width, short height, short columns, short rows,
                                            short marginWidth, short connectionWidth,
                                            byte variableMargin, byte twoLineMargin, byte cartesian);

            /// <summary>
            /// deleteArea is always passed as 0 from this class.
            /// </summary>
            [DllImport("FCPRouterX.dll", CallingConvention = CallingConvention.Cdecl)]
            public static extern int AreasSet(int instanceID,
                                            int count, byte[] data, byte deleteArea);

            [DllImport("FCPRouterX.dll", CallingConvention = CallingConvention.Cdecl)]
            public static extern int ConnectionsSet(int instanceID, int count, byte[] data);

            /// <summary>
            /// count goes in as the number of entries data can hold and comes back as set by the
            /// library.
            /// </summary>
            [DllImport("FCPRouterX.dll", CallingConvention = CallingConvention.Cdecl)]
            public static extern int FieldRead(int instanceID, short page, short row,
                            ref short count, sbyte[] data);

            [DllImport("FCPRouterX.dll", CallingConvention = CallingConvention.Cdecl)]
            public static extern int GetRoutTypeAt(int instanceID, short x, short y,
                ref short xObj, ref short yObj, ref short xBlock, ref short yBlock);
        }

        #region Enumeration
        /// <summary>
        /// All equals Elements | Connections; Route does work whenever any bit is set.
        /// </summary>
        [Flags]
        private enum Modifications
        {
            None = 0x0,
            Elements = 0x1,
            Connections = 0x2,
            All = 0x3
        }

        private enum RoutType : int
        {
            Free = 0,
            BlockBody = 1,
            Input = 2,
            InputTop = 3,
            InputBottom = 4,
            Output = 5,
            OutputTop = 6,
            OutputBottom = 7,
            Para = 8,
            Para_Out = 9,
            LeftMarginAreaFree = 10,
            LeftMarginAreaUsed = 11,
            RightMarginAreaFree = 12,
            RightMarginAreaUsed = 13,
            OtherArea = 14,
            Connect = 15,
            ConnectCross = 16,
            TypeError = 17,
            NotInitialized = 18
        }
        #endregion

        #region Constants
        /// <summary>
        /// Passed to the native Init as the connection width.
        /// </summary>
        public const short ROUTER_CONNECTOR_WIDTH = 3;
        #endregion

        #region Fields
        /// <summary>
        /// Static, so every Router instance shares them. A Mutex belongs to the thread that
        /// acquired it, so each WaitOne must be released on the same thread.
        /// </summary>
        private static Mutex m_RouterMutex = new Mutex();
        private static Mutex m_TimerMutex = new Mutex();

        /// <summary>
        /// A log file is opened only while s_LogPath is non-empty; each opened file takes the next
        /// index, router_1.log, router_2.log and so on.
        /// </summary>
        private static StreamWriter s_LogWriter = null;
        private static int s_LogIndex = 1;
        private static string s_LogPath = "";

        /// <summary>
        /// Stays -1 until CreateInstance returns; Dispose deletes the native instance only for a
        /// handle of 0 or more.
        /// </summary>
        private int m_Handle;
        private WiringEditor m_Editor;
        private RouterAreas m_Areas; // routing objects
        private RouterConnections m_Connections; // routing names
        private Modifications m_Modifications;
        /// <summary>
        /// Added to every x coordinate sent to the library and subtracted from every x read back.
        /// Init sets it to 1 without margins and 0 otherwise.
        /// </summary>
        private int m_Offset;
        /// <summary>
        /// Selection to restore after routing; Route clears it once applied.
        /// </summary>
        private List<IEL> m_SelObjs;
        private bool m_PreventReentraceCalled;
        #endregion

        #region Properties
        public RouterAreas Areas
        {
            get { return m_Areas; }
        }

        public RouterConnections Connections
        {
            get { return m_Connections; }
        }

        public bool IsTimerActive
        {
            get { return m_PreventReentraceCalled; }
        }

        internal static StreamWriter LogWriter
        {
            get { return s_LogWriter; }
        }
        #endregion

        #region Construction and Destruction
        public Router(WiringEditor editor, bool isPrinting)
        {
            m_Handle = -1;
            m_Areas = new RouterAreas();
            m_Connections = new RouterConnections();
            m_Offset = 0;
            m_SelObjs = null;
            m_PreventReentraceCalled = false;

            try
            {
                m_Editor = editor;
                m_Handle = WEAutoRouter.CreateInstance();
                m_Modifications = Modifications.None;
            }
            catch (DllNotFoundException e)
            {
                throw new EsGeneralException(false, EditorErrorIds.Editor.Cfc, "Router", "Init", "1", e);
            }
        }

        public void Dispose()
        {
            // Disposing the lists first unsubscribes the connection events before the native
            // instance goes away.
            m_Areas.Dispose();
            m_Connections.Dispose();

            if (m_Handle >= 0) 
            {
                WEAutoRouter.DeleteInstance(m_Handle);
            }
        }

        internal void SetSelection(List<IEL> selObjs)
        {
            // A list whose first element is null is ignored and the pending selection is kept. A
            // null or empty list is stored as it is.
            if (selObjs != null && selObjs.Count > 0 && selObjs[0] == null)
            {
                return;
            }
            m_SelObjs = selObjs;
        }

        #endregion

        #region Methods
        /// <summary>
        /// This function will be called from the worker thread befor the routing starts.
        /// After the callback is done the routing start goes on in the worker thread.
        /// </summary>
        private void RoutingReentranceCallback(object obj)
        {
            // Wait cursor for the whole synchronous routing pass.
            m_Editor.SetCursor(EsCursors.Wait);
            Route();
            m_Editor.ResetCursor();
            m_PreventReentraceCalled = false;
        }
        /// <summary>
        /// Route the objects within the router.
        /// This consists of following functions:
        /// - Order in array and set fields 
        /// - Init the matrix
        /// - Get Areas
        /// </summary>
        public void Route()
        {
            bool needToClose = false;

            // If another pass holds the timer mutex for more than 500 ms, this pass is skipped.
            // m_Modifications stays set, so the next Invalidate or Route still reroutes.
            if( m_TimerMutex.WaitOne(500,false) == false)
            {
                m_Editor.SetRefresh(true);
                return;
            }
            // Check whether logging is active and if the stream must be opened
            if(s_LogPath.Length > 0 && s_LogWriter == null )
            {
                s_LogWriter = new StreamWriter( s_LogPath + "router_" + s_LogIndex.ToString() + ".log");
                needToClose = true;
                s_LogIndex++;
            }

            // Nothing pending: painting is switched back on and the editor repaints with the
            // previous routing.
            if (m_Modifications == Modifications.None)
            {
                m_TimerMutex.ReleaseMutex();
                m_Editor.SetRefresh(true);
                m_Editor.Invalidate();
                return;
            }

            // SetAreas must run first. Its Init call resets the native matrix and sets m_Offset,
            // which InsertConnections then uses for every x coordinate.
            m_Editor.RouterStarting();
            // Generate objects to initialize the matrix
            SetAreas();
            // Generate Connections
            InsertConnections();

            if( needToClose )
            {
                s_LogWriter.Close();
                s_LogWriter.Dispose();
                s_LogWriter = null;
            }
              
            m_Editor.RouterTerminated();
            // Restored only after RouterTerminated, so the selection refers to the rerouted
            // objects.
            if (m_SelObjs != null && m_SelObjs.Count != 0)
            {
                m_Editor.SelectionHandler.SetSelection(m_SelObjs);
                m_SelObjs = null;
            }
            // Cleared only after both passes, so a skipped SetAreas still leaves the pending bits
            // in place until here.
            m_Modifications = Modifications.None;
            m_TimerMutex.ReleaseMutex();
        }
        /// <summary>
        /// Indicate that a modification of one or more objects has occured and
        /// that rerouting is necessary.
        /// </summary>
        public void Invalidate()
        {
            // While the editor is hidden, nothing is recorded, and no reroute happens until it is
            // invalidated again while visible.
            if( this.m_Editor.IsHidden )
            {
                return;
            }
            this.m_Modifications |= Modifications.All;
            // Cached margin entries and the connection array are dropped, so they are rebuilt from
            // this routing.
            this.m_Editor.Margins.RemoveAllEntries();
            this.m_Connections.Invalidate();
            this.PreventReentrance();
        }

        /// <summary>
        /// Indicate that a modification of one or more objects has occured.
        /// </summary>
        public void InvalidateElements()
        {
            if (this.m_Editor.IsHidden)
            {
                return;
            }
            this.m_Modifications |= Modifications.Elements;
            this.m_Editor.Margins.RemoveAllEntries();
            this.m_Connections.Invalidate();
            PreventReentrance();
        }

        /// <summary>
        /// The connections of this element have been changed. The original 
        /// connections must be restored after the routing. 
        /// </summary>
        public void InvalidateConnections(ISelectableObject selObj)
        {
            if (m_Editor.IsHidden)
            {
                return;
            }
            // A non-null selObj replaces any pending selection with its BLObject; null keeps the
            // pending one.
            if (selObj != null)
            {
                m_SelObjs = new List<IEL>();
                m_SelObjs.Add(selObj.BLObject);
            }
            m_Modifications |= Modifications.Connections;
            m_Editor.Margins.RemoveAllEntries();
            m_Connections.Invalidate();
            PreventReentrance();
        }

        /// <summary>
        /// Defer the routing through the reentrance handling of the application,
        /// so that it does not run at the moment this function is called.
        /// </summary>
        private void PreventReentrance()
        {
            // If the timer mutex stays busy for 500 ms, the deferral is dropped, but the
            // modification bits set by the caller remain.
            if( m_TimerMutex.WaitOne(500,false) == false)
            {
                return;
            }
            // Painting stays suspended until the deferred Route runs; Route's early exits switch
            // it back on.
            m_Editor.SetRefresh(false);
            m_Editor.App.PreventReentrance(ReentranceFlag.Route, 
                                            new ReentranceCallback(RoutingReentranceCallback), null);
            m_TimerMutex.ReleaseMutex();
        }
        /// <summary>
        /// Route the objects for printing. The Modifications flag must not set because
        /// their is no need to prepare the connection objects.
        /// </summary>
        public void RouteForPrinting()
        {
            // Runs synchronously without the timer mutex. All forces every area and connection to
            // be sent, and None afterwards keeps the next Route from repeating the work.
            m_Modifications = Modifications.All;
            SetAreas();
            InsertConnections();
            m_Modifications = Modifications.None;
        }

        /// <summary>
        /// Initialize the matrix of the router dll
        /// </summary>
        protected long Init()
        {
            short width, height, marginWidth, connectionWidth, columns, rows, offset;
            bool variableMargin = false;

            // Page values are narrowed to short because the native interface takes shorts.
            width = (short) m_Editor.LogObject.PageWidth;
            height = (short) m_Editor.LogObject.PageHeight;
            columns = (short) m_Editor.LogObject.Columns;
            rows = (short) m_Editor.LogObject.Rows;
            offset = (short) m_Editor.LogObject.MarginSizeLeft;
            short twoLineMargin =( m_Editor.LogObject.TwoLineMargin ? (short)2 : (short)1 ) ;
            
            switch (m_Editor.LogObject.MarginMode)
            {
                // The whole chart becomes one page. Example: page width 40 with 3 columns gives
                // 120 + 2 = 122, and page height 30 with 2 rows gives 60. The two extra columns
                // are one on each side, which is why every x is shifted by m_Offset = 1.
                case CfcGlobals.MarginMode.WithoutMargins:
                    width *= columns;
                    height *= rows;
                    // set the size of the page to one
                    columns = 1;
                    rows = 1;
                    variableMargin = true;
                    // Ensure that margin will remain small
                    offset = 5;
                    // insert two columns for the margins or the blockiconsymbols
                    width +=  2;
                    // offset that must be add to all objects because of the margins or the blockiconsymbols
                    m_Offset = 1;
                    break;
                case CfcGlobals.MarginMode.WithMargins:
                    variableMargin = false;
                    m_Offset = 0;
                    break;
                case CfcGlobals.MarginMode.FloatingMargins:
                    variableMargin = true;
                    m_Offset = 0;
                    break;
            }

            // A mode not listed in the switch sends variableMargin = 0 and leaves m_Offset at its
            // previous value.
            byte vMargin = variableMargin ? (byte)1 : (byte)0;
            byte twoLine = twoLineMargin == 2? (byte)1 : (byte)0;
            byte cartesian = 0;

            return WEAutoRouter.Init(m_Handle, width, height, columns, rows,offset, ROUTER_CONNECTOR_WIDTH, vMargin,twoLine,cartesian);     
        }
        /// <summary>
        /// Add a control, usually a block, magnifier, text element or a cut off object,
        /// to the list of objects to be routed.
        /// </summary>
        /// <param name="control"></param>
        internal void AddControl(WEElement control)
        {
            // The control fills its own area. The list order is the order in which areas are sent
            // to the library and read back.
            ObjectArea area = new ObjectArea(control, this.Areas);
            control.CreateObjectArea(area);
            this.m_Areas.Add(area);
        }

        internal void RemoveControl(WEElement control)
        {
           for( int i = 0; i < this.m_Areas.Count; i++)
            {
                // Compared as object so that only the same instance matches. Only the first match
                // is removed and disposed; an unknown control is a no-op.
                if ((object)this.m_Areas[i].Control == (object)control)
                {
                    ObjectArea area = this.m_Areas[i];
                    this.m_Areas.RemoveAt(i);
                    area.Dispose();
                    break;
                }
            }
        }
        /// <summary>
        /// Assemble the set areas message for the FC plus router
        /// </summary>
        protected void SetAreas()
        {
            MemoryStream memStream = null;
            byte[] byteArray;
            int count = 0;
            
            // If the router mutex is busy for 500 ms, the areas are not sent in this pass.
            if (m_RouterMutex.WaitOne(500, false) == false)
            {
                return;
            }

            try
            {
                // Reinitialises the native matrix on every pass, so all areas must be sent again
                // afterwards.
                this.Init();
                // create memory stream
                byteArray = m_Areas.ToByte(ref memStream, ref count, this.m_Offset);
                AreasSet(count, byteArray);
                m_Areas.FromByte(memStream, this.m_Offset);
            }
            finally
            {
                m_RouterMutex.ReleaseMutex();
            }
            
        }

        private bool AreasSet(int count, byte[] data)
        {
            byte deleteArea = 0;

            return (WEAutoRouter.AreasSet(m_Handle, count, data, deleteArea) == 0) ? true : false;
        }

        /// <summary>
        /// Insert the connections into the FC plus router
        /// </summary>
        protected void InsertConnections()
        {
            MemoryStream memStream = null;
            byte[] byteArray;
            int count = 0;
         
            // Same in-place exchange as SetAreas; the library's results in byteArray are read back
            // through memStream.
            byteArray = m_Connections.ToByte(ref memStream, ref count, this.m_Offset);
            ConnectionsSet(count,byteArray);
            m_Connections.FromByte( memStream, this.m_Offset);
        }

        private bool ConnectionsSet(int count, byte[] data)
        {
            return (WEAutoRouter.ConnectionsSet(m_Handle, count, data) == 0) ? true : false;
        }

        public sbyte[] FieldRead(short page, short line, ref short count)
        {
            sbyte[] data = new sbyte[count];
            short row;

            row = (short) (line + (page - 1) % m_Editor.LogObject.Rows * m_Editor.LogObject.PageHeight);
            // Returns null when the library reports a non-zero status.
            if (WEAutoRouter.FieldRead(m_Handle, page, row, ref count, data) == 0)
            {
                return data;
            }
            else
            {
                return null;
            }
        }
        #endregion
    }

}
