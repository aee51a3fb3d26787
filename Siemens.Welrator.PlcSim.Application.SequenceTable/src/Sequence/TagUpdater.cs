using Siemens.Automation.Basics;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;

namespace Siemens.Welrator.PlcSim.Sequence
{
    /// <summary>
    /// Activates the <see cref="SequenceTableRowUpdater"/> in order to automatically
    /// update sequence tables with new tag names as tags change.
    /// </summary>
    [UsedImplicitly]
    //ReSharper disable once ClassNeverInstantiated.Global
    public class TagUpdater : IDlc
    {
        #region Implementation of IDlc

        /// <summary>
        /// See <see cref="IDlc.Attach"/>.
        /// </summary>
        public bool Attach(IWorkingContext workingContext)
        {
            // Runs before WorkingContext is set. Because Activate removes the handler before
            // adding it, attaching again does not subscribe twice.
            Ioc.Resolve<SequenceTableRowUpdater>().Activate();
            WorkingContext = workingContext;
            return true;
        }

        /// <summary>
        /// See <see cref="IDlc.PostAttach"/>.
        /// </summary>
        public void PostAttach()
        {
        }

        /// <summary>
        /// See <see cref="IDlc.PreDetach"/>.
        /// </summary>
        public void PreDetach()
        {
        }

        /// <summary>
        /// See <see cref="IDlc.Detach"/>.
        /// </summary>
        public void Detach()
        {

        }

        /// <summary>
        /// Not used and always returns null.
        /// </summary>
        public IDlc Clone(IWorkingContext workingContext) { return null; }

        /// <summary>
        /// Always returns ok.
        /// </summary>
        public PreDetachResults CanUnload => PreDetachResults.Ok;

        /// <summary>
        /// Returns the class name.
        /// </summary>
        public string ClassName => GetType().ToString();

        /// <summary>
        /// Returns the current working context.
        /// </summary>
        public IWorkingContext WorkingContext { get; private set; }

        #endregion
    }
}
