/*
 * Base class for a component that answers the "Application.EditObject" command by opening an
 * editor frame for the command's first object. Attach must run first, because it fills the view
 * manager, command aggregator, frame tracker and online-state updater that the other members use.
 * ShowFrame reuses a frame the tracker already holds for the object; otherwise it creates one with
 * the subclass's view id. It then keeps the frame's caption equal to the object's name until the
 * frame closes.
 */
using System;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Events;
using Siemens.Automation.ObjectFrame.Extensions;

namespace Siemens.Welrator.PlcSim.Common.Util
{
    public class EditorDisplayer:ICommandTarget,IDlc
    {
        private readonly string ViewId;
        private CommandTargetAggregator Handler;
        private IViewManager ViewManager;
        private ViewFrameTracker ViewTracker;
        private FrameOnlineStateUpdater FrameOnlineState;

        /// <summary>
        /// Subclasses pass the view id that ShowFrame opens for each object.
        /// </summary>
        protected EditorDisplayer(string viewId)
        {
            PlcSimSignatureCheck.Check();
            ViewId = viewId;
        }

        public virtual bool Attach(IWorkingContext workingContext)
        {
            WorkingContext = workingContext;
            ViewManager = workingContext.GetDlc<IViewManager>();
            // The aggregator holds one target, so only the edit command is claimed, and every
            // ICommandTarget member below delegates to it.
            Handler = new CommandTargetAggregator
            {
                new CommandTarget("Application.EditObject", EditObject)
            };
            
            ViewTracker = Ioc.Resolve<ViewFrameTracker>();
            FrameOnlineState= Ioc.Resolve<FrameOnlineStateUpdater>();
            return true;
        }

        public void PostAttach()
        {}

        public void PreDetach()
        {}

        public void Detach()
        {}

        public IDlc Clone(IWorkingContext workingContext)
        {
            return null;
        }

        public PreDetachResults CanUnload => PreDetachResults.Yes;

        /// <summary>
        /// Uses the runtime type, so each subclass reports its own full name.
        /// </summary>
        public string ClassName => GetType().FullName;

        public IWorkingContext WorkingContext { get; private set; }

        private CommandResult EditObject(ICommand command)
        {
            // The Ok result is returned and stored on the command even when ShowFrame opens
            // nothing because the object is null.
            ShowFrame(command);
            var ret = new CommandResult(CommandReturnCodes.Ok);
            command.CommandResult = ret;
            return ret;
        }

        protected RegisterUndoSupportParams CreateUndoParameters(ICommand cmd)
        {
            // The cast throws when the first object is not an ICoreObject. A null object passes
            // the cast and leaves guid and name null.
            var obj = (ICoreObject) cmd.CommandObjects[0];
            string guid = obj?.Id.ToString();
            string name = obj?.GetName();
            var id = cmd.Arguments["GenericBrowser.ID"];
            // Each argument value is turned into its ToString text under the same key, and a null
            // value throws here.
            var args = cmd.Arguments.AllKeys.ToDictionary(k=>k, k => cmd.Arguments[k].ToString());

            return new RegisterUndoSupportParams(guid,name, cmd.CommandID, cmd.CommandObjects)
            {
                CommandArguments = args
            };
        }

        protected virtual void ShowFrame(ICommand command)
        {
            // Undo parameters are built before the null check, so a null first object still
            // reaches CreateUndoParameters.
            RegisterUndoSupportParams undoParams = CreateUndoParameters(command);
            var table = (ICoreObject) command.CommandObjects[0];

            if (table == null) return;

            ShowFrame(table, undoParams);
        }

        protected void ShowFrame(ICoreObject table, RegisterUndoSupportParams undoParams)
        {
            // At most one frame exists per object: an open one is activated and nothing else runs.
            var alreadyExisting = ViewTracker.Get(table);
            if (alreadyExisting != null)
            {
                alreadyExisting.Activate(true);
                return;
            }
            IEditorFrameGroup frameGroup = ViewManager.CreateEditorFrameGroup();
            // If no frame group can be created, nothing is shown or tracked.
            if (frameGroup == null) return;

            frameGroup.BeginInit();
            var editworkFrame = frameGroup.Show(ViewId, table);
            FrameOnlineState.Update(editworkFrame);
            // Tracking comes before the change subscription, because CoreObjectChanged finds the
            // frame through the tracker.
            ViewTracker.Add(table,editworkFrame);

            RegisterForObjectEvents(table);
            // The closed handler captures this object, so an override of FrameClosed that skips
            // the base call leaves the change subscription in place.
            editworkFrame.Closed += (sender, args) => FrameClosed(table);
            UpdateCaption(table, editworkFrame);

            frameGroup.RegisterUndoSupport(undoParams);
            frameGroup.EndInit();
        }

        protected virtual void FrameClosed(ICoreObject table)
        {
            UnregisterForObjectEvents(table);
        }

        private void RegisterForObjectEvents(ICoreObject table)
        {
            table.ObjectChangedEvent += CoreObjectChanged;
        }

        private void UnregisterForObjectEvents(ICoreObject table)
        {
            table.ObjectChangedEvent -= CoreObjectChanged;
        }

        private void CoreObjectChanged(object sender, ObjectChangedEventArgs objectChangedEventArgs)
        {
            ICoreObject coreObject = objectChangedEventArgs.Object;
            // Only renames matter. Other attribute changes, or a renamed object with no tracked
            // frame, are ignored.
            if (objectChangedEventArgs.Attribute == @"Name")
            {
                var editworkFrame = ViewTracker.Get(coreObject);
                if (editworkFrame != null)
                    UpdateCaption(coreObject, editworkFrame);
            }
        }

        private void UpdateCaption(ICoreObject coreObject, IServiceProvider frame)
        {
            string name = coreObject.GetAttributes<ICoreAttributes>().Name;
            var editworkFrame = frame.GetService<IEditorFrame>();

            var text = new MultiLanguageString(name);
            editworkFrame.Caption = text;
            editworkFrame.ShortCaption = text;
        }

        public bool IsResponsible(ICommand command) => Handler.IsResponsible(command);
        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi) => Handler.UpdateCommandUI(command, updateUi);
        public  CommandResult Execute(ICommand command) => Handler.Execute(command);
        public TargetUndoBehavior GetUndoBehavior(ICommand command) => Handler.GetUndoBehavior(command);
        public string CreateMacro(ICommand command) => Handler.CreateMacro(command);
        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            Handler.GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
        }
    }
}
