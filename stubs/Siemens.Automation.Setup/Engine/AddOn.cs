// Stand-in for the setup engine's add-on notification (Sia.Engine.AddOn) and compatibility check (Sia.Engine.Prereq).
using System;
using Siemens.Automation.Setup.Core;
using Siemens.Automation.Setup.Sia.Engine.Param;

namespace Siemens.Automation.Setup.Sia.Engine.AddOn
{
    /// <summary>Tells the engine's add-ons about a setup step; the stand-in has no engine add-ons and records the notification.</summary>
    public class AddOnNotifier : IDisposable
    {
        private readonly InstallerAction m_Step;

        public AddOnNotifier(InstallerAction step, InstallerResult parentResult, object data)
        {
            m_Step = step;
            Result = parentResult ?? new InstallerResult(step, InstallerError.Success);
        }

        public InstallerResult Result { get; private set; }

        public InstallerResult SendNotification(object data)
        {
            MessageSender.RaiseLogMessage("AddOnNotifier", LogMessageSeverity.Debug, m_Step + ": " + data, string.Empty, "SendNotification()");
            return new InstallerResult(InstallerAction.AddOnNotification, InstallerError.Success);
        }

        public void Dispose()
        {
        }
    }
}

namespace Siemens.Automation.Setup.Sia.Engine.Prereq
{
    public class CustomWorker
    {
        public class CompatibilityResult
        {
            public string Title { get; set; }
            public bool IsError { get; set; }
            public bool IsWarning { get; set; }
            public string ErrorText { get; set; }
            public string WarningText { get; set; }
        }

        /// <summary>Compatibility of the chosen products with the machine, as [Compatibility] Error= / Warning= of the setup description state.</summary>
        public static CompatibilityResult CheckCompatibility(SiaIni ini)
        {
            CompatibilityResult result = new CompatibilityResult();
            result.Title = ini.ReadValue("Compatibility", "Title");
            result.ErrorText = ini.ReadValue("Compatibility", "Error");
            result.WarningText = ini.ReadValue("Compatibility", "Warning");
            result.IsError = !string.IsNullOrEmpty(result.ErrorText);
            result.IsWarning = !string.IsNullOrEmpty(result.WarningText);
            return result;
        }
    }
}
