/*
 * Keeps the working context it is given on attach and otherwise does nothing. It always accepts
 * unloading, returns no clone, and leaves every lifecycle hook empty.
 */
using Siemens.Automation.Basics;
using Siemens.Welrator.PlcSim.Common.Annotations;

namespace Siemens.Welrator.PlcSim.SequenceRecorder.Implementation.Dlcs
{
    /// <summary>
    /// Listens for the recording state of the Sequence Recorder
    /// </summary>
    [UsedImplicitly]
    public class RecordStateListenerDlc : IDlc
    {
        public bool Attach(IWorkingContext workingContext)
        {
            // Stored so that WorkingContext can be read after attach, and returning true accepts
            // the attach.
            WorkingContext = workingContext;
            return true;
        }
        public PreDetachResults CanUnload => PreDetachResults.Ok;
        /// <summary>
        /// GetType gives the runtime type, so a subclass reports its own name.
        /// </summary>
        public string ClassName => GetType().ToString();
        public IDlc Clone(IWorkingContext workingContext) => null;
        public void Detach()
        {
        }
        public IWorkingContext WorkingContext { get; private set; }
        public void PostAttach()
        {
        }
        public void PreDetach()
        {
        }
    }
}
