/*
 * Once Enable runs, every project opened afterwards gets save hooks. While saving, the wait cursor
 * shows for half a second. Five seconds after a save, a one-shot timer posts an empty feedback
 * message to the UI thread.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using JetBrains.Annotations;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ProjectManager;
using Siemens.Automation.UserProjectManagement.BL.PrimaryProject;
using Timer = System.Threading.Timer;

namespace Siemens.Welrator.PlcSim.Common
{
    [UsedImplicitly]
    public class SaveNotifier
    {
        private readonly Timer ClearMessage;
        private readonly  IFeedbackService Feedback;
        private readonly IPrimaryProjectManager ProjectManager;
        private readonly ISynchronizeInvoke UiThread;

        public SaveNotifier(
            IPrimaryProjectManager projectManager, 
            IFeedbackService feedback,
            ISynchronizeInvoke uiThread
            )
        {
            UnitySingletonExtension.RegisterSingleton(this);
            ProjectManager = projectManager;
            Feedback = feedback;
            UiThread = uiThread;
            // The timer is created disabled with an infinite due time, and a period of 0 means
            // each Change call fires the callback once.
            ClearMessage = new Timer(ClearSaveNotification, null, Timeout.Infinite, 0);
        }

        private void DisplayVisualCues(object sender, EventArgs e)
        {
            var oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            Thread.Sleep(500);
            Cursor.Current = oldCursor;
        }

        [UsedImplicitly]
        public void Enable()
        {
            // Removing before adding keeps repeated Enable calls from subscribing the handler more
            // than once.
            ProjectManager.ProjectOpened -= SubcribeToSave;
            ProjectManager.ProjectOpened += SubcribeToSave;
        }

        private void SubcribeToSave(object sender, TiaProjectEventArgs e)
        {
            e.TiaProject.Saving += DisplayVisualCues;
            e.TiaProject.Saved += EraseProjectSaveMessageAfterShortDelay;
        }

        private void EraseProjectSaveMessageAfterShortDelay(object sender, EventArgs e)
        {
            // Each save restarts the 5000 ms countdown, so saves in quick succession clear the
            // message once, five seconds after the last one.
            ClearMessage.Change(5000, 0);
        }

        private void ClearSaveNotification(object state)
        {
            Action erase = () => Feedback.DefaultContext
                .Log("Siemens.Welrator.PlcSim.Application.Feedback.Main", "EmptyMessage");
            try
            {
                // The timer fires on a pool thread, so the log call is marshalled to the UI
                // thread. Any exception from BeginInvoke is dropped, so the callback never throws.
                UiThread.BeginInvoke(erase, null);
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
