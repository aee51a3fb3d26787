/*
 * Exposes an open function chart editor to other components: its chart logic, working context, tip
 * info provider and command processor, a chart-deleted event, and calls to switch the top palette,
 * close, get the command target and clear the selection.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.OnlineHelp;

namespace Siemens.Welrator.FunctionCharts.Editor.Interfaces
{
    public interface IEsEditor
    {
        IChartLogic ChartLogic { get; }
        IWorkingContext WorkingContext { get; }
        ITipInfoProvider TipInfoProvider { get; }
        // Accessing or changing the topPalette is done here. Possible topPaletteIds are:
        // * FunctionCharts.Editor.OverviewPalette.TopPaletteId
        // * DomainGrid.Palette.TopPaletteId
        IEsCommandProcessor CommandProcessor { get; }
        
        event EventHandler<EventArgs> ChartDeleted;

        void SetTopPalette(string topPaletteId);
        void Close();
        ICommandTarget GetCommandTarget();
        void ClearSelection();
    }
}
