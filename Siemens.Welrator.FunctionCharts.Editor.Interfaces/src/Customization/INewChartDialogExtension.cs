/*
 * Two contracts for the new-chart dialog: an extension that, for a target and resource, reports
 * whether it applies and supplies a WinForms inlay control, and the inlay, which edits
 * OrganizationUnitParams and says whether the dialog may close.
 */
using System.Windows.Forms;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Editor.Customization
{
    public interface INewChartDialogExtension
    {
        bool IsEnabled(ICoreObject target, IDomainObject resource);
        UserControl GetInlay(ICoreObject target, IDomainObject resource);
    }

    public interface INewChartDialogInlay
    {
        void AdjustParams(OrganizationUnitParams orgUnitParams);
        bool CanClose();
    }
}
