/*
 * Downloads a PLC's hardware and software to a simulated PLC in three steps. First it applies
 * online settings, using the first PlcSim mode with its first board and connection point. Then it
 * registers a load type through the command processor. Finally it runs a complete UI-less
 * download, and any failed step makes Download return false. The PLC it registered is kept so that
 * DisposeTestsuiteLoadType can later send the matching unregister command, using the working
 * context that Download stored; calling it before any Download does nothing.
 */
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.OnlineAccess.OnlineInterface;

namespace Siemens.Welrator.Testsuite.ApplicationTest.Runtime.Download
{
    internal class DownloadToAdvSim
    {
        private const string s_OnlineAccessPath = "Siemens.Automation.DomainServices.OnlineAccessPath";
        /// <summary>
        /// Set by AddTestsuiteLoadType before the register command runs, even if that command then
        /// fails. DisposeTestsuiteLoadType uses it both as the object to unregister and as the sign
        /// that registration was attempted.
        /// </summary>
        private IBrowsable m_PlcBrowsable;

        /// <summary>
        /// to store the working context.
        /// </summary>
        internal IWorkingContext WorkingContext { get; private set; }

        /// <summary>
        /// function to download the plc to adv sim.
        /// </summary>
        /// <param name="workingContext"></param>
        /// <param name="selectedplcObject"></param>
        /// <returns></returns>
        internal bool Download(IWorkingContext workingContext, IBrowsable selectedplcObject)
        {
            // Stored for DisposeTestsuiteLoadType, which later loads its own command processor
            // from this context.
            WorkingContext = workingContext;

            ICommandProcessor commandProcessor = WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor") as ICommandProcessor;


            // set the online settings.
            if (!SetOnlineSettings(selectedplcObject)) //order of these commands matters, do not change
            {
                return false;
            }

            // add a testsuite load type.
            if (!AddTestsuiteLoadType(commandProcessor, selectedplcObject))
            {
                return false;
            }

            //start the download.
            var downloadcommandArgs = new NameObjectCollection
                {
                    {"LoadGroups", "HW,SW"}, 
                    { "AdditionalLoadInfo", "COMPLETE" }
                };

            var downloadUILess = new UILessDownload(workingContext);
            // The cast requires the browsable to also be an ICoreObject. The UI-less download
            // returns null when an argument or the load service is missing, when a load handicap
            // cannot be resolved, or on a LoadUserException.
            var downloadResult = downloadUILess.Download(downloadcommandArgs, (ICoreObject)selectedplcObject);

            // A null result makes the lifted comparison false, so Download fails. An error count
            // of 2 also gives false, and only 0 gives true.
            return downloadResult?.DownloadErrorCount == 0;

   
        }


        /// <summary>
        /// Setting the online path
        /// </summary>
        /// <returns></returns>
        private bool SetOnlineSettings(IBrowsable selectedPlcBrowsable)
        {
            var onlineAccessPath = WorkingContext.DlcManager.Load(s_OnlineAccessPath) as IOnlineAccessPath;
            if (onlineAccessPath == null)
            {
                return false;
            }

            var coreObject = selectedPlcBrowsable as ICoreObject;
            // Only modes with the PlcSim protocol type qualify, and the first one found decides
            // which board and connection point are requested below.
            IMode mode = onlineAccessPath.GetModes(coreObject, "Default").FirstOrDefault(
                x => x.OamProtocolType == OamProtocolType.PlcSim);

            var board = onlineAccessPath.GetBoards(coreObject, mode, "Default").FirstOrDefault();
            var connectionPoint = onlineAccessPath.GetConnectionPoints(coreObject, board, "Default").FirstOrDefault();

            return onlineAccessPath.ApplyOnlineSettings(coreObject, board, connectionPoint);
        }

        /// <summary>
        /// add a testsuite load type
        /// </summary>
        /// <param name="commandProcessor"></param>
        /// <param name="plcBrowsable"> </param>
        /// <returns></returns>
        private bool AddTestsuiteLoadType(ICommandProcessor commandProcessor, IBrowsable plcBrowsable)
        {
            string addLoadTypeCommmand = "Runtime.RegisterLoadType";
            var addLoadCommand = commandProcessor.CreateCommand(addLoadTypeCommmand, new IBrowsable[] { plcBrowsable }, null, new RegisterLoadType());

            m_PlcBrowsable = plcBrowsable;  // store plc that be downloaded

            var addLoadResult = commandProcessor.Execute(addLoadCommand);
            // Only CommandReturnCodes.Success counts as registered; any other return code makes
            // Download stop before the download starts.
            return (addLoadResult.CommandResult.ReturnCode == CommandReturnCodes.Success);
        }


        /// <summary>
        /// dispose the load type which
        /// is added by test framework 
        /// when test suite ends.
        /// </summary>
        internal void DisposeTestsuiteLoadType()
        {
            // Nothing to undo when no registration was attempted, for example when Download was
            // never called or stopped at the online settings.
            if (m_PlcBrowsable == null)
            {
                return;
            }

            string deleteLoadTypeCommmand = "Runtime.UnRegisterLoadType";
            var commandProcessor = WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor") as ICommandProcessor;
            var deleteLoadCommand = commandProcessor.CreateCommand(deleteLoadTypeCommmand, new IBrowsable[] { m_PlcBrowsable }, null, new UnRegisterLoadType());
            commandProcessor.Execute(deleteLoadCommand);
        }
    }
}
