// Stand-in for the engineering platform's Siemens.Automation.Basics (outside host): members the DCC parts (048) use.
using System.Linq;
using System.Threading;
using Siemens.Automation.OnlineHelp;

namespace Siemens.Automation.Basics
{
    /// <summary>Which thread owns the project's persistence.</summary>
    public static partial class ThreadManager
    {
        // The platform creates the persistence on its main thread; the stand-in takes the thread that
        // first asks (PlatformHost's main thread, or a test's thread), unless one is named.
        private static int s_PersistenceCreatingThreadId = Thread.CurrentThread.ManagedThreadId;

        /// <summary>True on the thread that created the project's persistence.</summary>
        public static bool CurrentThreadIsPersistenceCreatingThread => Thread.CurrentThread.ManagedThreadId == s_PersistenceCreatingThreadId;

        /// <summary>Names the calling thread as the one that created the persistence.</summary>
        public static void SetPersistenceCreatingThread() { s_PersistenceCreatingThreadId = Thread.CurrentThread.ManagedThreadId; }
    }
}

namespace Siemens.Automation.Basics.FormattedText.Model
{
    /// <summary>Turns formatted texts into the tip infos the tooltips and banners show.</summary>
    public static partial class TipInfoFactory
    {
        /// <summary>A tip that shows the text's parts, one a line; an empty tip for no text.</summary>
        public static TipInfo CreateTipInfo(CascadingToolTip toolTip)
        {
            return new TipInfo { Text = toolTip == null ? string.Empty : string.Join("\n", toolTip.Parts.Where(p => !string.IsNullOrEmpty(p))) };
        }
    }
}

namespace Siemens.Automation.OnlineHelp
{
    public partial class TipInfo
    {
        /// <summary>The tip's plain text.</summary>
        public string Text { get; set; }
    }
}

namespace Siemens.Automation.Basics.Licensing
{
    /// <summary>
    /// The platform's licence service (ALM) as a DLC. There is no licence store here: every grant is refused
    /// (result 1, no licence found; all restrictions set) and the feedback the callers ask for is logged as
    /// an error message.
    /// </summary>
    public partial class StandardLicenseManager : Siemens.Automation.CommonServices.ServiceDlc, ILicenseManager
    {
        /// <summary>The result of a refused grant: no licence of the module was found.</summary>
        public const int c_NoLicenseFound = 1;

        public int GrantLicense(System.Globalization.CultureInfo culture, string moduleId, string version, string p1, string p2, string p3, string p4, LicenseGrantModes mode, ref byte restrictions)
        {
            restrictions = byte.MaxValue;
            return c_NoLicenseFound;
        }

        public void FreeLicense(System.Globalization.CultureInfo culture, string moduleId, string version, ref byte restrictions)
        {
            restrictions = byte.MaxValue;
        }

        public void ShowLicenseFeedback(string productName, int result)
        {
            Log("No valid licence for " + productName + " (licence result " + result + ").");
        }

        public void ShowMissingLicenseFeedback(string productName)
        {
            Log("The licence for " + productName + " is missing or restricted.");
        }

        private void Log(string text)
        {
            var feedback = WorkingContext?.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService") as Siemens.Automation.CommonServices.IFeedbackService;
            feedback?.DefaultContext.LogDirect(Siemens.Automation.CommonServices.MessageClass.Error, 0, 0, new MultiLanguageString(text), null, false);
        }
    }
}
