using Siemens.Automation.Basics;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Testsuite.ApplicationTest.Runtime.Download
{
    /// <summary>
    /// This class encapsulates the load base functionality and provides the functionality to 
    /// perform an download process in an UILess mode.
    /// </summary>
    internal class UILessDownload : LoadBase
    {
        /// <summary>
        /// The only constructor, that has to be used.
        /// </summary>
        /// <param name="workingContext"></param>
        public UILessDownload(IWorkingContext workingContext) : base(workingContext) { }
        
        /// <summary>
        /// Start the download process by providing a downloadcommand parameter object, and the plc object 
        /// that should be downloaded over to the PG.
        /// </summary>
        /// <param name="downloadcommandArgs">The downloadcommand parameters.</param>
        /// <param name="plcObject">The plc object that should be downloaded.</param>
        /// <returns>Provides information about the performed load process.</returns>
        public IDownloadReturnValue Download(NameObjectCollection downloadcommandArgs, ICoreObject plcObject)
        {
            // Reading Load here triggers its lazy lookup. A missing service returns null before
            // any arguments are changed.
            if ((downloadcommandArgs == null) || 
                (plcObject == null) || 
                (Load == null))
            {
                return null;
            }

            // Must run before the base download so the callback is in the arguments given to
            // PrepareDownload.
            HandleUsageOfLoadExternalLegitimationCallback(downloadcommandArgs);

            return base.Download(plcObject, downloadcommandArgs);
        }

    }
}
