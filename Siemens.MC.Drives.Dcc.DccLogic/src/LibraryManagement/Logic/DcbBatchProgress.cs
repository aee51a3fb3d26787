using System;
using Siemens.Automation.CommonServices.Library;
using Siemens.Automation.CommonServices.ProgressService;
using Siemens.MC.Drives.Dcc.Common.Utilities;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic
{
    /// <summary>
    /// A progress sink that discards every update and never requests cancellation, so operations
    /// using it run to completion.
    /// </summary>
    sealed class DcbBatchProgress : IBatchProgress
    {
        /// <summary>
        /// Implementation of dispose pattern
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// bool Dispose Implementation of dispose pattern
        /// </summary>
        /// <param name="isDisposing">Implementation of dispose pattern</param>
        void Dispose(bool isDisposing)
        {
            // The class holds no resources, so there is nothing to release.
            if (isDisposing)
            {
                DummyFunctionForSQ.DoNothing();
            }
        }

        public bool IsCancelRequested
        {
            get { return false; }
        }

        public void Update(UpdateParameters parameters)
        {
            // nothing to do
        }
    }
}
