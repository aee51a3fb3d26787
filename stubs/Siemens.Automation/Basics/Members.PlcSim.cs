// Stand-in for the engineering platform's Siemens.Automation.Basics.Constants (outside host): the command argument
// that switches the input validation of a property change off.
namespace Siemens.Automation.Basics.Constants
{
    public static partial class InputValidationConstants
    {
        public const string RequiresInputValidationCommandArgsKey = "RequiresInputValidation";
    }
}

// Stand-in for Siemens.Automation.Basics.DataBinding (outside host): a change notice that asks the display to show the
// value again.
namespace Siemens.Automation.Basics.DataBinding
{
    public partial class PropertyAdapterUpdateEventArgs
    {
        public PropertyAdapterUpdateEventArgs(bool updateDisplay) : this(null, PropertyChangedReason.Unspecified, updateDisplay, false) { }
    }
}

// Stand-in for the platform's frame services (Siemens.Automation.FrameApplication, outside host): the window manager
// (DLC "Siemens.Automation.FrameApplication.WindowManager") with a main window that is never shown and an idle-delay
// service that runs the work at once; the bulk service (DLC "Siemens.Automation.Basics.BulkService"), no bulk
// operation ever running; a multi-language text compared by its text (Siemens.Automation.Basics.MultiLanguageString).
namespace Siemens.Automation.Basics
{
    using System;
    using System.Windows.Forms;
    using Siemens.Automation.Basics.IdleDelayService;

    public class StandardWindowManager : IWindowManager, IDlc, IServiceProvider, IIdleDelayService
    {
        private Form m_Frame;

        public IServiceProvider ApplicationFrame => this;
        public Form ApplicationFrameWindow => m_Frame ?? (m_Frame = new Form { Text = "Frame" });
        public int ShowProjectCount { get; private set; }
        public void ShowProject() => ShowProjectCount++;
        public object GetService(Type serviceType) => serviceType.IsInstanceOfType(this) ? this : null;
        public void Invoke(Action action) => action();
        public void Invoke(Action action, int delay) => action();

        public IWorkingContext WorkingContext { get; private set; }
        public string ClassName => GetType().FullName;
        public PreDetachResults CanUnload => PreDetachResults.CanUnload;
        public bool Attach(IWorkingContext workingContext) { WorkingContext = workingContext; return true; }
        public void PostAttach() { }
        public void PreDetach() { }
        public void Detach() { }
        public IDlc Clone(IWorkingContext workingContext) => null;
    }

    public class StandardBulkService : IBulkService, IDlc
    {
        public bool BulkOperationStarted => false;

        public IWorkingContext WorkingContext { get; private set; }
        public string ClassName => GetType().FullName;
        public PreDetachResults CanUnload => PreDetachResults.CanUnload;
        public bool Attach(IWorkingContext workingContext) { WorkingContext = workingContext; return true; }
        public void PostAttach() { }
        public void PreDetach() { }
        public void Detach() { }
        public IDlc Clone(IWorkingContext workingContext) => null;
    }

    /// <summary>A text equals another with the same text (in the current UI culture), as the callers' dictionary look-ups expect.</summary>
    public partial class MultiLanguageString
    {
        public override bool Equals(object obj) => obj is MultiLanguageString other && string.Equals(ToString(), other.ToString(), StringComparison.Ordinal);
        public override int GetHashCode() => ToString().GetHashCode();
    }
}
