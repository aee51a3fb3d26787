using Siemens.Automation.CommonServices.ProgressService;


namespace Siemens.MC.Drives.Dcc.DccLogic.CopyPaste.CopyHandlers
{
    /// <summary>
    /// Implements all necessary methods for progress bars during copy and paste actions on chart editor level. 
    /// </summary>
    internal interface IDccCopyProgress
    {
        /// <summary>
        /// Implements a progress for copying and pasting.
        /// </summary>
        IProgress Progress { get; set; }

        /// <summary>
        /// Returns if a progress bar is enabled.
        /// </summary>
        bool ProgressEnabled { get; }

        /// <summary>
        /// Initializes the progress bar's step count.
        /// </summary>
        /// <returns>
        /// The number of steps required for the progress bar.
        /// </returns>
        int InitializeProgressStepCount();


        /// <summary>
        /// Restarts a new progress.
        /// </summary>
        IProgress InitializeProgress();
        
    }
}
