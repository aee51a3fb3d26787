using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.Basics;

namespace Siemens.MC.Drives.Dcc.Common.Base
{
    /// <summary>
    /// Abstract base class for DLC implementations.
    /// </summary>
    public abstract class AbstractDlcBase : IDlc
    {
        #region IDlc implementation

        /// <summary>
        /// Attach
        /// </summary>
        public bool Attach(IWorkingContext workingContext)
        {
            // The context is stored as given, without a null check, and Attach always reports
            // success.
            this.m_WorkingContext = workingContext;
            return true;
        }

        /// <summary>
        /// Is it safe to unload the DLC from memory?
        /// </summary>
        public PreDetachResults CanUnload
        {
            get { return PreDetachResults.CanBeSafelyUnloaded; }
        }

        /// <summary>
        /// Returns a class name for the DLC.
        /// </summary>
        public string ClassName
        {
            get { return this.GetType().FullName; }
        }
        
        /// <summary>
        /// Clone the DLC.
        /// </summary>
        public IDlc Clone(IWorkingContext workingContext)
        {
            // The base CloneDlc returns null, so Clone yields null unless a derived class
            // overrides CloneDlc.
            IDlc dlc = this.CloneDlc();
            // The clone is attached to the context passed in, not to this instance's context. If
            // the attach fails, the clone is dropped.
            if (dlc != null && dlc.Attach(workingContext))
            {
                return dlc;
            }

            return null;
        }

        /// <summary>
        /// Detach
        /// </summary>
        public void Detach()
        {
            // Derived cleanup runs before the context is cleared, so it can still read
            // WorkingContext.
            this.DlcDetach();
            this.m_WorkingContext = null;
        }

        /// <summary>
        /// Call PostAttach.
        /// </summary>
        public void PostAttach()
        {
            this.DlcPostAttach();
        }

        /// <summary>
        /// Call PreDetach.
        /// </summary>
        public void PreDetach()
        {
            this.DlcPreDetach();
        }

        /// <summary>
        /// Working Context.
        /// </summary>
        public IWorkingContext WorkingContext
        {
            // Null before Attach and after Detach.
            get { return this.m_WorkingContext; }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// In case of inheritors is derived from AbstractDlcBase.
        /// </summary>
        protected virtual IDlc CloneDlc()
        {
            return null;
        }
        
        /// <summary>
        /// Implements PostAttach
        /// </summary>
        protected virtual void DlcPostAttach()
        {
        }

        /// <summary>
        /// Implements PreDetach
        /// </summary>
        protected virtual void DlcPreDetach()
        {
        }

        /// <summary>
        /// Implements Detach
        /// </summary>
        protected virtual void DlcDetach()
        {
        }

        #endregion

        #region Private member

        private IWorkingContext m_WorkingContext;

        #endregion
    }
}
