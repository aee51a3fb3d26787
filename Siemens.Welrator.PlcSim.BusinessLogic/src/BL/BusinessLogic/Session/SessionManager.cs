using Unity;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.UserProjectManagement.BL.PrimaryProject;
using Siemens.Welrator.PlcSim.BL.BusinessLogic.ServiceManagers;
using Siemens.Welrator.PlcSim.BusinessLogic;
using Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Welrator.PlcSim.VariableService.Tags;

namespace Siemens.Welrator.PlcSim.BL.BusinessLogic.Session
{
    /// <summary>
    /// Specialization of session manager for the PLC Simulator.<br />
    /// This session manager initializes the global services.
    /// </summary>
    [UsedImplicitly]
    public class SessionManager : IDlc
    {
        private FeedbackManager FeedbackManager { get; set; }

        public PreDetachResults CanUnload { get; }

        /// <summary>
        /// Returns the class name of the current object.
        /// </summary>
        public string ClassName => GetType().FullName;

        public IWorkingContext WorkingContext { get; private set; }

        /// <summary>
        /// Performs the session attach procedure of the session
        /// </summary>
        /// <param name="workingContext">Working context of the object.</param>
        public bool Attach(IWorkingContext workingContext)
        {
            // The stored WorkingContext is the sibling business-logic context. Everything below
            // uses the context that was passed in.
            WorkingContext = workingContext.SiblingInBusinessLogicContext;

            // The feedback service is registered as a singleton before FeedbackManager is created,
            // and FeedbackManager fetches the same service from this context.
            workingContext.DlcManager.Get<IFeedbackService>().RegisterSingleton();
            FeedbackManager = new FeedbackManager(workingContext);
            InitializeGlobalServices(workingContext);
            // Each project close clears the warning and removes the feedback filter. Nothing in
            // this class subscribes the filter again.
            workingContext.DlcResolver.Get<IPrimaryProjectManager>().ProjectClosed += (sender, e) =>
            {
                FeedbackManager.ClearWarningMessage();
                FeedbackManager.Unsubscribe();
            };

            return true;
        }

        public virtual void PostAttach()
        {
        }

        public void PreDetach()
        {
       }

        public void Detach()
        {
         }

        /// <summary>
        /// Clones the specified working context.
        /// </summary>
        /// <param name="workingContext">Working context of the object (cloned one).</param>
        /// <returns>
        /// Cloned instance of the object
        /// </returns>
        public IDlc Clone(IWorkingContext workingContext)
        {
            return null;
        }

        private void InitializeGlobalServices(IWorkingContext workingContext)
        {
            // The playback controller is fetched by name and registered before the other services
            // start.
            workingContext.GetDlc<GlobalPlaybackController>("PlcSim.Sequence.GlobalPlaybackController").RegisterSingleton();

            // The application context gets this working context before any of the services below
            // start.
            var appContext = Ioc.Resolve<ApplicationWorkingContext>();
            appContext.SetContext(workingContext);

            Ioc.Resolve<ProjectNameSynchronizer>().RunService();
            Ioc.Resolve<ModuleAddresses>().Update();
            Ioc.Resolve<SaveNotifier>().Enable();
            Ioc.Resolve<BreakpointListener>().Enable();
            Ioc.Resolve<TagService>().Activate();
        }
    }
}
