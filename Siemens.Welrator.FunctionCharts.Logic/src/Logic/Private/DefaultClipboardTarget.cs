/*
 * Clipboard target that refuses every paste and drop: CanExecute reports no allowed effect and
 * Execute returns OperationNotSupported as a command result, whatever the arguments.
 */
using System.Windows.Forms;
using Siemens.Automation.ClipboardService.ClipboardUtility;
using Siemens.Automation.ClipboardService.Drop;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class DefaultClipboardTarget : ClipboardTargetBase
    {
        private DefaultClipboardTarget()
        {
        }

        #region ClipboardTargetBase

        protected override DragDropEffects CanExecute(IClipboardUtility utility, ICommand command, object targetObject, PasteBehaviour behaviour, string viewId, bool isDrop, DragDropEffects operation)
        {
            return DragDropEffects.None;
        }

        protected override CommandResult Execute(IClipboardUtility utility, ICommand command, object targetObject, PasteBehaviour behaviour, string viewId, bool isDrop, DragDropEffects operation)
        {
            return EsResultHelper.ToCommandResult(EsResult.OperationNotSupported);
        }

        #endregion
    }
}
