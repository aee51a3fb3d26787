/*
 * Hands the connect-to-operand action to OpenBicoControlExecutor and reuses that executor's undo
 * description. The menu entry is always shown disabled, while the update still reports as handled.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.CommandExecutors
{
    class ConnectToOperandExecutor : CommandExecutorBase
    {
        private MultiLanguageString m_UndoText;

        public override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI)
        {
            updateUI.Enabled=false;
            return true;
        }

        public override CommandResult Execute(ICommand command)
        {
            var openBicoControlExecutor = new OpenBicoControlExecutor();
            var result = openBicoControlExecutor.Execute(command);
            // Read after Execute, so the text captured is what the delegate holds once it has run;
            // TryGetDescription returns it, and it is null before the first Execute.
            openBicoControlExecutor.TryGetDescription(command, out m_UndoText, out _, out _);
            return result;
        }

        public override bool TryGetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            simpleDescription = m_UndoText;
            detailedDescription = null;
            tooltipText = null;
            return true;
        }
    }
}
