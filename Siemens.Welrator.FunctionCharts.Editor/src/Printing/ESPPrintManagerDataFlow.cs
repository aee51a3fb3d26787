/*
 * Prints only the data flow part of a chart. ProcessPrintObjects skips the view file lookup and
 * the checks of the base class, and hands a single ESPPOWiringEditor to the inherited chart header
 * logic.
 */
using Siemens.Automation.CommonServices.Printing.Service;
using Siemens.Welrator.FunctionCharts.Editor;
using System;

namespace Siemens.Welrator.FunctionCharts.Printing
{
    /// <summary>
    /// Provides Print managing routines for DataFlow views in the graphical view.
    /// </summary>
    class ESPPrintManagerDataFlow : ESPPrintManagerChart
    {
        protected override void ProcessPrintObjects(Object contentProvidingObject, Automation.CommonServices.Printing.Content.IClientContentDocument contentDocument, IDocumentationEventLogger eventLogger, bool online)
        {
            ESPPrintObject printObject;

            WiringEditorPrintObject pr = contentProvidingObject as WiringEditorPrintObject;
            // If the editor rejected the chart, its partition list is null and GetContent adds
            // nothing under the header.
            printObject = new ESPPOWiringEditor(this.WorkingContext, SettingsService, pr.PrintObject, this.TargetMeta, online);
            ProcessPrintClass(contentDocument, eventLogger, printObject);
        }

        protected override object[] GetObjectsToPrint()
        {
            // GetSubstructure returns this array as the single substructure entry.
            return new object[] { this };
        }
    } // class ESPPrintManagerDataFlow
} // namespace
