/*
 * Holds the state shared while a paste runs: maps from each destination object back to its source,
 * parameter numbers already copied, destination charts by chart id, and the pair of drive objects.
 * The map properties have no setter, so their dictionaries can only be filled, not replaced,
 * through this interface.
 */
using System.Collections.Generic;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalProperties;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;
using Siemens.MC.Drives.Dcc.DccLogic.KnowHowProtection;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.MC.Drives.Dcc.DccLogic.CopyPaste.CopyHandlers
{
    internal interface IDccCopyHookContext
    {
        CopyType CopyType { get; set; }
        IWorkingContext WorkingContext { get; }
        ICopyHookContext CopyHookContext { get; }
        IDictionary<IDomainObject, IDomainObject> DestToSourceDomainObjectMap { get; }
        UChart FirstDestinationUChart { get; }
        ChartKhpCopyHandler ChartKhpCopyHandler { get; set; }
        /// <summary>
        /// The key is the destination UChart and the value is the source UChart.
        /// </summary>
        IDictionary<UChart, UChart> DestToSourceCharts { get; }
        IDictionary<UBlock, UBlock> DestToSourceUBlocks { get; }
        IDictionary<UBlockPin, UBlockPin> DestToSourcePublishedPins { get; }
        IDictionary<ushort, UBlockPin> CopiedParameterNumbers { get; }
        /// <summary>
        /// SortedDictionary keeps its int keys in ascending order, so iterating visits destination
        /// charts from lowest to highest chart id.
        /// </summary>
        SortedDictionary<int, UChart> DestinationChartsSortedByChartId { get; set; }
        ParameterChangeNotifier ParameterChangeNotifier { get; set; }
        KeyValuePair<UDriveObject, UDriveObject> DestinationAndSourceDriveObject { get; set; }
    }
}
