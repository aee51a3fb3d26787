using Siemens.Automation.Setup.Sia.Engine;
using Siemens.Automation.Setup.Sia.Gui.Controls.Install;

namespace Siemens.Automation.Setup.Sia.Gui
{
    /// <summary>
    /// Notify specified step of the AddOnForms about beginning and finish of each block.
    /// </summary>
    /// <example>
    /// using (new AddOnFormNotifier(step))
    /// { 
    ///     //body of the process 
    ///     //all child results will be set in the compound AddOnFormNotifier.Result
    /// }
    /// </example>
    public class AddOnFormNotifier: System.IDisposable
    {
        /// <summary>
        /// Compound result for this notifier
        /// </summary>
        public InstallerResult Result
        {
            get;
            private set;
        }
        /// <summary>
        /// SIA Step (copy, install, update, predecessor)
        /// </summary>
        public InstallerAction Step
        {
            get;
            private set;
        }
        /// <summary>
        /// Additional notification data
        /// </summary>
        public object Data
        {
            get;
            set;
        }
        
        /// <summary>
        /// Constructor. Immediately notifies AddOns about step starting.
        /// After Dispose() is called, AddOn are notified about finish.
        /// </summary>
        public AddOnFormNotifier(InstallerAction step, InstallerResult parentResult = null, object data = null)
        {
            this.Step = step;
            this.Result = parentResult;
            this.Data = data;
            if (null == Result)
            {
                this.Result = new InstallerResult(step, InstallerError.Success);
            }

            InstallerResult meta = AddOnFormCollector.NotifyAddOns(step, AddOnFormNotificationContext.Start, data);
            Result.ChildResults.Add(meta);
        }

        /// <summary>
        /// Additional per-step notificiaton. Function uses last Step specified in constructor.
        /// </summary>
        /// <param name="data">Additional notification data. May be anything depended on step.</param>
        public InstallerResult SendNotification(object data)
        {
            return AddOnFormCollector.NotifyAddOns(Step, AddOnFormNotificationContext.Progress, data);
        }

        #region IDisposable Members

        /// <summary>
        /// Notifies AddOns about step finish.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Specialized dispose, called from Dispose().
        /// </summary>
        /// <param name="disposing">If true - called from Dispose().</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return; // call only once
            }

            if (disposing) // called from Dispose()
            {
                InstallerResult meta = AddOnFormCollector.NotifyAddOns(Step, AddOnFormNotificationContext.Finish, Data);
                Result.ChildResults.Add(meta);
            }

            disposed = true;
        }
        #endregion
        bool disposed;
    }
}
