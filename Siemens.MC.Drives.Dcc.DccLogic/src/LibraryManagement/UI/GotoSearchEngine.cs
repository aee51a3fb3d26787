/*
 * Type-ahead navigation for the catalog grid: letters, digits and underscores typed into the grid
 * body are collected, and one second after the last such key the collected text is used to jump to
 * the first matching block type. Each accepted key restarts a one-shot timer. When the timer
 * fires, the lookup and the buffer reset run through the main-thread job helper, and a type that
 * is found is scrolled to, selected and focused through a grid command. Disposing detaches the
 * timer and the key handler.
 */
#region Using-Directives

using System;
using System.Windows.Forms;
using Siemens.Automation.Basics.Exceptions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainServices;
using Siemens.Automation.DomainServices.DomainGrid;
using Siemens.Automation.UI.Controls.Grid;
using Timer = System.Timers.Timer;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.DccJob;
using Siemens.MC.Drives.Acx.UI.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Dcc.Common.Tools;

#endregion

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.UI
{
    sealed class GotoSearchEngine : IDisposable
    {
        #region Fields

        private readonly DomainGrid m_DomainGrid;
        private readonly IGrid m_Grid;
        private Timer m_Timer;
        private bool m_IsDisposed;
        private readonly IWorkingContext m_WorkingContext;
        /// <summary>
        /// Delay in milliseconds between the last accepted key and the search.
        /// </summary>
        private const int s_TimerInterval = 1000;
        /// <summary>
        /// Text typed since the last search; it is emptied after each search.
        /// </summary>
        private string m_KeyPresses;
        private readonly LibBlockGridCollection m_RootObjects;

        #endregion

        #region Construction and Destruction

        public GotoSearchEngine(IWorkingContext workingContext, DomainGrid domainGrid, IGrid grid, LibBlockGridCollection rootObjects)
        {
            this.m_WorkingContext = workingContext;
            this.m_RootObjects = rootObjects;
            this.m_DomainGrid = domainGrid;
            // With AutoReset false the timer fires once per start, so a search runs only after a
            // pause of s_TimerInterval milliseconds.
            this.m_Timer = new Timer { Interval = s_TimerInterval, AutoReset = false };
            this.m_Timer.Elapsed += OnTimed;
            this.m_KeyPresses = string.Empty;

            this.m_Grid = grid;

            this.m_Grid.Body.BaseControl.KeyPress += KeyPressCallback;
        }

        #endregion

        #region Methods

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!this.m_IsDisposed)
            {
                if (disposing)
                {
                    if (null != this.m_Timer)
                    {
                        this.m_Timer.Elapsed -= OnTimed;
                        this.m_Timer.Dispose();
                        this.m_Timer = null;
                    }
                    // The key handler is removed only when the body is a Grid instance.
                    if (this.m_Grid?.Body is Grid grid)
                    {
                        grid.BaseControl.KeyPress -= KeyPressCallback;
                    }
                }

                this.m_IsDisposed = true;
            }
        }

        private void NavigateToDcbBlockType(string dcbBlockToSearch)
        {
            // The collection's lookup returns the first block type whose name starts with the
            // upper-cased text; when nothing matches, the grid is left unchanged.
            var libDomainGridObject = ((IDomainGridObjectCollection)this.m_RootObjects).Lookup(dcbBlockToSearch);

            if (null != libDomainGridObject)
            {
                SelectCellInGrid(libDomainGridObject);
            }
        }

        private void SelectCellInGrid(Automation.DomainServices.IDomainGridObject libDomainGridObject)
        {
            var libType = libDomainGridObject as DcbLibType;

            if (null == libType)
            {
                return;
            }

            ICommandProcessor cmd = Dcc.Common.Tools.Utilities.LoadCommandProcessor(m_WorkingContext);
            ICommand command = cmd.CreateCommand("DomainGrid.ScrollToGridItem");
            command.Arguments["GridItem"] = libType;
            command.Arguments["GridColumn"] = "RowHeader";
            command.Arguments["SetSelection"] = "true";
            command.Arguments["RequiresInputValidation"] = false;
            command.CommandTarget = this.m_DomainGrid;

            cmd.Execute(command);
            this.m_DomainGrid.GetBaseControl().Focus();
        }

        private void KeyPressCallback(object sender, KeyPressEventArgs e)
        {
            // Stop followed by Start restarts the countdown, so typing "P", "I" and "D" with gaps
            // under a second produces a single search for "PID"; other characters, such as spaces,
            // pass through to the grid.
            if (IsBlockTypeNameCharacter(e.KeyChar))
            {
                this.m_Timer.Stop();
                this.m_Timer.Start();
                this.m_KeyPresses += e.KeyChar.ToString();
                e.Handled = true;
            }
        }

        private void OnTimed(object sender, System.EventArgs e)
        {
            this.m_Timer.Stop();

            // System.Timers.Timer raises Elapsed on a thread-pool thread, so the navigation and
            // the buffer reset are handed to the job helper that runs them in main; the buffer is
            // reset only after the search.
            DccAsyncJob.ExecuteAsyncActionInMain(() =>
                                                     {
                                                         this.NavigateToDcbBlockType(this.m_KeyPresses);
                                                         this.m_KeyPresses = string.Empty;
                                                     }, "findDcbJob");
        }

        /// <summary>
        /// Accepts only ASCII letters, digits and the underscore; accented letters return false.
        /// </summary>
        private bool IsBlockTypeNameCharacter(char character)
        {
            if ((('a' <= character) && ('z' >= character)) ||
                (('A' <= character) && ('Z' >= character)) ||
                (('0' <= character) && ('9' >= character)) ||
                ('_' == character))
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
