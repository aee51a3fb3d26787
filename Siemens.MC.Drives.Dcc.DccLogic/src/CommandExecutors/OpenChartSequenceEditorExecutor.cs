/*
 * Opens the run sequence view for a chart-edit command: Execute checks that the command has
 * exactly one command object, then lets the RunSequenceViewFactory singleton build the view and
 * supply the command's result.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.FrameApplication.UiService;
using Siemens.Automation.FrameApplication.Views;
using Siemens.MC.Drives.Dcc.DccLogic.RunSequence.Logic;

namespace Siemens.MC.Drives.Dcc.DccLogic.CommandExecutors
{
    internal class OpenChartSequenceEditorExecutor : CommandExecutorBase
    {
        public override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI)
        {
            // The command is enabled without any check.
            updateUI.Enabled = true;
            return true;
        }

        public override CommandResult Execute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentException("Command cannot be null!");
            }
            if (command.CommandObjects == null)
            {
                throw new ArgumentException("CommandObject cannot be null!");
            }
            if (command.CommandObjects.Count != 1)
            {
                throw new ArgumentException("CommandObject must contain exactly one CommandObject!");
            }

            // The factory receives the whole command, not just its object, and its result is
            // returned unchanged.
            return RunSequenceViewFactory.Instance.CreateRunSequenceView(command);
        }
    }
}
