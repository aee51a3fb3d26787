// Stand-in for the engineering platform's common services (outside host): the DLC plumbing of the services, so that a
// working context's DLC manager can load them by their DLC ids.
using System;
using Siemens.Automation.Basics;

namespace Siemens.Automation.CommonServices
{
    /// <summary>A service loaded as a DLC: it keeps the working context it is attached to.</summary>
    public abstract partial class ServiceDlc : IDlc
    {
        public IWorkingContext WorkingContext { get; private set; }
        public virtual string ClassName { get { return GetType().FullName; } }
        public virtual PreDetachResults CanUnload { get { return PreDetachResults.Allow; } }

        public virtual bool Attach(IWorkingContext workingContext)
        {
            WorkingContext = workingContext;
            return true;
        }

        public virtual void PostAttach() { }

        public virtual void PreDetach() { }

        public virtual void Detach() { WorkingContext = null; }

        public virtual IDlc Clone(IWorkingContext workingContext)
        {
            var clone = (ServiceDlc)Activator.CreateInstance(GetType(), true);
            clone.Attach(workingContext);
            return clone;
        }
    }

    public partial class CommandProcessor : ServiceDlc { }
    public partial class CommandRouter : ServiceDlc { }
    public partial class StandardFeedbackService : ServiceDlc { }
    public partial class StandardGenericBrowser : ServiceDlc { }
    public partial class LocalSelectionProvider : ServiceDlc { }
}

namespace Siemens.Automation.CommonServices.ClipboardService
{
    public partial class StandardClipboardService : ServiceDlc { }
}

namespace Siemens.Automation.CommonServices.SettingsService
{
    public partial class StandardSettingsService : ServiceDlc { }
}

namespace Siemens.Automation.CommonServices.ProgressService
{
    public partial class StandardProgressService : ServiceDlc { }
}

namespace Siemens.Automation.CommonServices.Undo
{
    public partial class UndoManager : ServiceDlc { }
}

namespace Siemens.Automation.CommonServices.CommonObjectIdService
{
    public partial class StandardCommonObjectIdService : ServiceDlc { }
}

namespace Siemens.Automation.CommonServices.TextEditor.PLLogic
{
    public partial class PLLogicBase : ServiceDlc { }
}
