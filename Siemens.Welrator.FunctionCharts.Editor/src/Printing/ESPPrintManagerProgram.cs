/*
 * Prints the views selected by the "Resources" entries of the view files. The header is the print
 * object's heading followed directly by the localized resource name, with no format placeholder.
 * The object is disposed once its content is written.
 */
using Siemens.Automation.CommonServices.Printing.Content;
using Siemens.Automation.CommonServices.Printing.Service;
using Siemens.Welrator.FunctionCharts.Editor;

namespace Siemens.Welrator.FunctionCharts.Printing
{
    /// <summary>
    /// Provides Print managing routines for sequence in the graphical view.
    /// </summary>
    class ESPPrintManagerProgram : ESPPrintManagerBase
    {
        protected override void ProcessPrintClass(IClientContentDocument contentDocument, IDocumentationEventLogger eventLogger, ESPPrintObject printObject)
        {
            Automation.Basics.MultiLanguageString resourceName = new Automation.Basics.MultiLanguageString(TabControlBase.GetResourceName(printObject.DomainObject));
            string header = printObject.GetHeaderFormatString() + resourceName.ToString();

            printObject.GetContent(contentDocument, eventLogger, header);

            printObject.Dispose();
        }

        protected override string GetTypeOfObjectToPrint()
        {
            // Compared with the element names under EditorViews in each view file.
            return "Resources";
        }
    } // class ESPPrintManagerProgram
} // namespace
