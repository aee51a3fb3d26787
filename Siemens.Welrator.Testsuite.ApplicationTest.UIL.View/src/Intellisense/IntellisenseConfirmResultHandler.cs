using System;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources;
using Resources = Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense
{
    /// <summary>
    /// Represents a handler to call the callback of <code>IntellisenseConfirmToFinish</code> function in command context.
    /// </summary>
    ///
    internal class IntellisenseConfirmResultHandler : IInterfaceConfirmInterfaceResultCommandHandler
    {
        #region Constructor
        /// <summary>
        /// Create an <code>IntellisenseConfirmResultHandler</code> object.
        /// </summary>
        /// <param name="logic">The PLLogic object which send the confirmation command.</param>
        /// <param name="callback">The callback to be called.</param>
        /// <param name="solution">The solution to be passed as parameter when calling.</param>
        ///
        public IntellisenseConfirmResultHandler(IPLLogic logic, ConfirmToFinishCallback callback, IAutoCompleteSolution solution)
        {
            // Stored for use at confirmation; the descriptions stay null until a command sent
            // during the callback supplies them.
            m_Logic = logic;
            m_Callback = callback;
            m_Solution = solution;
        }
        #endregion

        #region EventHandlerCatchingDescriptions

        /// <summary>
        /// Catch the confirm-command-sent event for the private CalculateDescription methods.
        /// </summary>
        /// <param name="sender">Ignored</param>
        /// <param name="e">Provides the command sent</param>
        ///
        private void ChangeActionCommandSent(object sender, PLICommandSentEventArgs e)
        {
            // Both the event args and their command may be null; then the descriptions stay unset
            // and GetDescription falls back to text built from the solution.
            var command = e?.Command;
            command?.CommandTarget?.GetDescription(command, out m_SimpleDescription, out m_DetailedDescription, out m_TooltipText);
        }

        #endregion

        #region IInterfaceConfirmInterfaceResultCommandHandler Members

        /// <summary>
        /// Call the callback to act as confirm-result.
        /// </summary>
        ///
        void IInterfaceConfirmInterfaceResultCommandHandler.ConfirmResult()
        {
            // Subscribed only while the callback runs, so only commands sent during this
            // confirmation fill the descriptions, and later commands cannot overwrite them.
            m_Logic.PLIChangeActionCommandSent += ChangeActionCommandSent;
            m_Callback(m_Solution);
            m_Logic.PLIChangeActionCommandSent -= ChangeActionCommandSent;
        }

        /// <summary>
        /// Get the description of this command.
        /// </summary>
        void IInterfaceConfirmInterfaceResultCommandHandler.GetDescription(out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            // These must have been set while executing the command. Now don't change them any more.
            simpleDescription = m_SimpleDescription;
            detailedDescription = m_DetailedDescription;
            tooltipText = m_TooltipText;

            // If for some reason not set, do it with fall-back values
            if (simpleDescription == null || detailedDescription == null || tooltipText == null)
            {
                // Fallback text is built from the solution itself; surrounding quotes are dropped,
                // so a solution shown as "Tank1" in quotes yields Tank1.
                var solutionText = m_Solution.ToString();
                if (solutionText.StartsWith("\"") && solutionText.EndsWith("\""))
                {
                    solutionText = solutionText.Substring(1, solutionText.Length - 2);
                }

                // All three descriptions get the same formatted resource text, with the unquoted
                // solution as the format argument.
                simpleDescription = detailedDescription = tooltipText = string.Format(Resources.Editor.UndoRedo_SelectFromIntellisense, solutionText);
            }
        }

        #endregion

        #region Private Members
        private readonly IPLLogic m_Logic;
        private readonly ConfirmToFinishCallback m_Callback;
        private readonly IAutoCompleteSolution m_Solution;
        private MultiLanguageString m_SimpleDescription;
        private MultiLanguageString m_DetailedDescription;
        private MultiLanguageString m_TooltipText;
        #endregion
    }
}
