/*
 * Shows the simulation-not-active message through the default feedback context as a message box
 * only. Message-box display is switched on and the title blanked around a single Log call.
 * Afterwards display is switched off and the saved title is restored.
 */
using Siemens.Automation.CommonServices;

namespace Siemens.Welrator.PlcSim.Common.UI
{
    public class SimulationNotConfiguredError
    {
        private readonly ApplicationWorkingContext WorkingContext;

        public SimulationNotConfiguredError(ApplicationWorkingContext workingContext)
        {
            WorkingContext = workingContext;
        }
        public void Show()
        {
            IFeedbackContext fbContext = WorkingContext.Context.GetDlc<IFeedbackService>().DefaultContext;

            fbContext.SetShallDisplayMessageBox(MessageClass.Error, true);
            fbContext.SetShallDisplayMessageBox(true);
            var originalTitle = fbContext.TitleMultiLanguageString;
            fbContext.TitleMultiLanguageString = "";
            
            fbContext.Log("Siemens.Welrator.PlcSim.Application.Feedback.Main", "IDS_SIMULATION_NOT_ACTIVE",
                DisplayStrategy.MessageBoxOnly, null);

            fbContext.SetShallDisplayMessageBox(false);
            fbContext.TitleMultiLanguageString = originalTitle;
        }
    }
}
