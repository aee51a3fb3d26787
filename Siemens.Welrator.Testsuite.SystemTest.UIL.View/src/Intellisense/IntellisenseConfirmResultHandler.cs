/*
 * Labels the undo step for a confirmed autocomplete choice. ConfirmResult runs the supplied
 * callback and, only while it runs, listens for change-action commands sent by the editor logic.
 * It keeps the descriptions of the last such command whose target supplied them. GetDescription
 * hands those descriptions back, or builds one shared text from the solution when any of them is
 * missing.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Welrator.Testsuite.SystemTest.Common;
using StringResources = Siemens.Welrator.Testsuite.SystemTest.Common.StringResources;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense
{
    internal class IntellisenseConfirmResultHandler : IInterfaceConfirmInterfaceResultCommandHandler
    {
        readonly IPLLogic m_Logic;
        readonly ConfirmToFinishCallback m_Callback;
        readonly IAutoCompleteSolution m_Solution;
        MultiLanguageString m_SimpleDescription;
        MultiLanguageString m_DetailedDescription;
        MultiLanguageString m_TooltipText;

        public IntellisenseConfirmResultHandler(IPLLogic logic, ConfirmToFinishCallback callback, IAutoCompleteSolution solution)
        {
            m_Logic = logic;
            m_Callback = callback;
            m_Solution = solution;
        }

        void IInterfaceConfirmInterfaceResultCommandHandler.ConfirmResult()
        {
            // The handler is attached only for the length of the callback. Each command sent in
            // that time overwrites the descriptions captured by the one before.
            m_Logic.PLIChangeActionCommandSent += ChangeActionCommandSent;
            m_Callback(m_Solution);
            m_Logic.PLIChangeActionCommandSent -= ChangeActionCommandSent;
        }

        private void ChangeActionCommandSent(object sender, PLICommandSentEventArgs e)
        {
            var command = e?.Command;
            // If the event args, command or target is null, the fields keep their earlier values,
            // which are null until some command supplies them.
            command?.CommandTarget?.GetDescription(command, out m_SimpleDescription, out m_DetailedDescription, out m_TooltipText);
        }

        void IInterfaceConfirmInterfaceResultCommandHandler.GetDescription(
            out MultiLanguageString simpleDescription,
            out MultiLanguageString detailedDescription,
            out MultiLanguageString tooltipText)
        {
            simpleDescription = m_SimpleDescription;
            detailedDescription = m_DetailedDescription;
            tooltipText = m_TooltipText;
            // If even one description is missing, all three are replaced by the same formatted
            // text.
            if (simpleDescription == null || detailedDescription == null || tooltipText == null)
            {
                var text = m_Solution.ToString();
                // Only one pair of surrounding quotes is removed, so a solution printed as "Motor"
                // is shown as Motor.
                if (text.StartsWith("\"") && text.EndsWith("\""))
                {
                    text = text.Substring(1, text.Length - 2);
                }
                simpleDescription = detailedDescription = tooltipText = (MultiLanguageString)string.Format(StringResources.Editor.UndoRedo_SelectFromIntellisense, text);
            }
        }
    }
}
