using System;
using System.ComponentModel;

namespace Siemens.Welrator.PlcSim.Common.Util
{
    /// <summary>
    /// Runs view updates on the UI thread: at once when called there, else queued to it without waiting.
    /// </summary>
    public class UiUpdateScheduler
    {
        private readonly ISynchronizeInvoke UiThread;

        public UiUpdateScheduler(ISynchronizeInvoke uiThread)
        {
            UnitySingletonExtension.RegisterSingleton(this);
            UiThread = uiThread;
        }

        public void Schedule(Action update)
        {
            if (UiThread.InvokeRequired)
            {
                UiThread.BeginInvoke(update, null);
            }
            else
            {
                update();
            }
        }
    }
}
