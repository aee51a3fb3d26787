// Stand-in for the engineering platform's Siemens.Automation.CommonServices (outside host): members the DCC parts (048) use.
using System;

namespace Siemens.Automation.CommonServices
{
    /// <summary>
    /// A modal progress window bound to the feedback service. The stand-in shows no window: it keeps
    /// the texts and the running state, so callers and tests see what would be shown.
    /// </summary>
    public partial class ProgressWindow : IDisposable
    {
        public ProgressWindow(IFeedbackService feedbackService)
        {
            FeedbackService = feedbackService;
        }

        public IFeedbackService FeedbackService { get; private set; }
        public string Caption { get; set; }
        public string ProgressCoreText { get; set; }
        public string ProgressText { get; set; }
        /// <summary>Whether the user may cancel.</summary>
        public bool Interruptible { get; set; }
        /// <summary>Whether the window shows a bounded progress range.</summary>
        public bool IsFinite { get; set; }
        /// <summary>Whether a success message follows the end.</summary>
        public bool SuccessMessageDisplayed { get; set; }
        public bool IsRunning { get; private set; }

        public void StartProgress()
        {
            if (IsRunning)
            {
                throw new InvalidOperationException("The progress window is already running.");
            }
            IsRunning = true;
        }

        public void EndProgress()
        {
            IsRunning = false;
        }

        public void Dispose()
        {
            EndProgress();
        }
    }
}

namespace Siemens.Automation.CommonServices
{
    /// <summary>The selection can be listed, and so filled by a collection initializer.</summary>
    public partial class LocalSelectionProvider : System.Collections.IEnumerable
    {
        public System.Collections.IEnumerator GetEnumerator() { return m_Selection.GetEnumerator(); }
    }
}

namespace Siemens.Automation.CommonServices.Library.Model
{
    /// <summary>The visibility state of a library object (the "State" attribute of ICoreLibObjectAttributes).</summary>
    public enum CoreLibObjectState
    {
        Visible = 0,
        Hidden = 1
    }
}
