/*
 * Builds the header for a chart print object and prints it. GetTypeOfObjectToPrint selects the
 * "CFC" entries of the EditorViews view files. The base class skips the control flow print class
 * when this exact manager handles an object of type Cfc.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices.Printing.Content;
using Siemens.Automation.CommonServices.Printing.Service;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using System;

namespace Siemens.Welrator.FunctionCharts.Printing
{
    /// <summary>
    /// Provides Print managing routines for CFC-charts in the graphical view.
    /// </summary>
    class ESPPrintManagerChart : ESPPrintManagerBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ESPPrintManagerChart"/> class.
        /// </summary>
        public ESPPrintManagerChart()
        {
        }

        protected override void ProcessPrintClass(IClientContentDocument contentDocument, IDocumentationEventLogger eventLogger, ESPPrintObject printObject)
        {
            string @HeaderFormatString, @header;
            string printTask = string.Empty;
            // printTask stays empty unless the domain object exposes a ControlFlow.Task property.
            if (printObject.DomainObject != null)
            {
                IPropertyAdapter pe = null;
                IPropertyContainer pc = ((System.IServiceProvider)printObject.DomainObject).GetService(typeof(Automation.Basics.DataBinding.IPropertyContainer)) as Automation.Basics.DataBinding.IPropertyContainer;
                if (pc != null)
                {
                    pe = pc["ControlFlow.Task"];
                }

                if (pe != null)
                {
                    printTask = new MultiLanguageString("CaptionAppendTask", typeof(EsEditor)).ToString();
                    // The task value is itself used as a resource key, and its text is appended
                    // after the localized task caption.
                    printTask += new MultiLanguageString((string)pe.PropertyValue).ToString();
                }
            }
            HeaderFormatString = printObject.GetHeaderFormatString();

            // Name fills the {0} slot, so a format "Chart {0}" with name "C1" starts the header
            // with "Chart C1" and the task text follows.
            header = string.Format(HeaderFormatString.ToString(), printObject.Name);
            header += printTask;

            printObject.GetContent(contentDocument, eventLogger, header);

            // The print object is disposed here once its content is written, so callers must not
            // use it afterwards.
            printObject.Dispose();
        }

        protected override string GetTypeOfObjectToPrint()
        {
            return "CFC";
        }
    } // class ESPPrintManagerChart
} // namespace
