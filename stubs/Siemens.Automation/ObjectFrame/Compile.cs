// Stand-in for the engineering platform's compile (outside host): the platform's command "OnlineService.Compile" compiles
// each object it is given (the compile base, e.g. a device) through every registered compile service (an ICompile DLC),
// in the order Init, Compile, Dispose. A service gets the base's hardware objects (the base and every object below it)
// as its command's objects and keeps those it compiles. Messages go to the feedback service's default context, at its
// top level (the stand-in has no message paths).
using System.Collections;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;

namespace Siemens.Automation.ObjectFrame
{
    public partial interface ICompile
    {
        void Init(int id, ICommand command, IMessagePathFactory messagePathFactory, IDomainServiceProcessState domainServiceProcessState, ICompileData compileData, ICompileCommonData compileCommonData);

        CompileReturnValue Compile(int id);

        void Dispose(int id);
    }

    /// <summary>The platform's compile command (DLC "Siemens.Automation.ObjectFrame.CompileFrame").</summary>
    public class CompileFrame : ServiceDlc, ICommandTarget, IMessagePathFactory
    {
        public const string s_CompileCommand = "OnlineService.Compile";

        private sealed class CompileData : ICompileData
        {
            public ICoreObject CompileBase { get; set; }
        }

        public bool IsResponsible(ICommand command) => command?.CommandID == s_CompileCommand;

        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi) => IsResponsible(command);

        public TargetUndoBehavior GetUndoBehavior(ICommand command) => TargetUndoBehavior.NotUndoable;

        public string CreateMacro(ICommand command) => null;

        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            simpleDescription = detailedDescription = tooltipText = new MultiLanguageString("Compile");
        }

        public CommandResult Execute(ICommand command)
        {
            var dlcManager = (DlcManager)WorkingContext.DlcManager;
            bool successful = true;
            foreach (ICoreObject compileBase in command.CommandObjects.Cast<object>().Select(o => o as ICoreObject ?? (o as System.IServiceProvider)?.GetService(typeof(ICoreObject)) as ICoreObject))
            {
                var hardware = new ArrayList(new[] { compileBase }.Concat(((CoreObject)compileBase).Descendants()).ToList());
                var compileCommand = new CommandEventArgs(command.CommandID, hardware, command.Arguments, this) { WorkingContext = WorkingContext };
                int id = 0;
                foreach (string dlcId in dlcManager.RegisteredIds(typeof(ICompile)))
                {
                    var service = (ICompile)dlcManager.Load(dlcId);
                    service.Init(++id, compileCommand, this, null, new CompileData { CompileBase = compileBase }, null);
                    successful &= service.Compile(id) == CompileReturnValue.Successful;
                    service.Dispose(id);
                }
            }
            return command.CommandResult = new CommandResult(successful ? CommandReturnCodes.Success : CommandReturnCodes.Failed, null);
        }

        public IFeedbackContext FeedbackContext => (WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService") as IFeedbackService)?.DefaultContext;

        public DisplayStrategy DisplayStrategy => DisplayStrategy.BrowserCategory;

        public IMessageCell GetMessageCell(IBrowsable messageObject) => null;

        public IMessageCell GetMessageCell(IBrowsable messageObject, string group) => null;
    }
}
