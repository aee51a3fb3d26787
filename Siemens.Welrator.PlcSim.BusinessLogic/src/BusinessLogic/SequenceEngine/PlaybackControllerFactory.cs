/*
 * Creates one PlaybackController per core object. Each is wired with the Sequence and TagService
 * that the constructor resolves once from the container, and with the GlobalPlaybackController
 * loaded through the object's working context. Every controller created is recorded so that Detach
 * can dispose it, which unsubscribes it from the shared Sequence.
 */
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Welrator.PlcSim.BL.BusinessLogic.SequenceEngine;
using Siemens.Welrator.PlcSim.BL.ObjectModel;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Welrator.PlcSim.VariableService.Tags;

namespace Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine
{
    [Siemens.Welrator.PlcSim.Common.Annotations.UsedImplicitly]
    public class PlaybackControllerFactory : IBusinessLogicObjectFactory, IDlc
    {
        private readonly Siemens.Welrator.PlcSim.BusinessLogic.Sequence Sequence;
        private readonly TagService Tags;
        /// <summary>
        /// Only grows: Detach disposes the controllers but does not remove them.
        /// </summary>
        private readonly List<PlaybackController> Controllers = new List<PlaybackController>();

        public PlaybackControllerFactory()
        {
            Sequence = Ioc.Resolve<Siemens.Welrator.PlcSim.BusinessLogic.Sequence>();
            Tags = Ioc.Resolve<TagService>();
        }

        public IBusinessLogicObject CreateBusinessLogicObject(ICoreObject coreObject, int serviceCookie)
        {
            var controller = BuildPlaybackController(coreObject);
            // The controller is registered as the object's business logic before it is recorded
            // and returned.
            coreObject.SetBusinessLogic(serviceCookie, controller);
            Controllers.Add(controller);
            return controller;
        }

        public bool Attach(IWorkingContext workingContext)
        {
            WorkingContext = workingContext;
            return true;
        }

        public void PostAttach()
        {
        }

        public void PreDetach()
        {
        }

        public void Detach()
        {
            foreach (var controller in Controllers)
            {
                controller.Dispose();
            }
        }

        public IDlc Clone(IWorkingContext workingContext)
        {
            // Returns null instead of a copy for the other working context.
            return null;
        }

        public PreDetachResults CanUnload
        {
            get { return PreDetachResults.CanUnload; }
        }

        public string ClassName
        {
            get { return ToString(); }
        }

        public IWorkingContext WorkingContext { get; private set; }

        private PlaybackController BuildPlaybackController(ICoreObject coreObject)
        {
            // The global controller is loaded from the DLC manager of the core object's own
            // working context each time a controller is built.
            var masterController = (GlobalPlaybackController) coreObject.WorkingContext.DlcManager.Load("PlcSim.Sequence.GlobalPlaybackController");

            return new PlaybackController(Ioc.Resolve<PlaybackValidator>(), masterController, Sequence, Tags)
            {
                CoreObject = coreObject
            };
        }
    }
}
