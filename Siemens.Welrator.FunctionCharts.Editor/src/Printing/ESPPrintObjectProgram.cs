using Siemens.Automation.Basics;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System;

namespace Siemens.Welrator.FunctionCharts.Printing
{
    /// <summary>
    /// Provides the basic functions for sequences.
    /// </summary>
    abstract class ESPPrintObjectProgram : ESPPrintObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ESPPrintObjectProgram"/> class.
        /// </summary>
        /// <param name="workingContext">the working context</param>
        /// <param name="printObject">the element for printing</param>
        /// <param name="targetMeta">the target meta</param>
        public ESPPrintObjectProgram(IWorkingContext workingContext, Object printObject, ITargetMeta targetMeta)
            : base(workingContext, printObject, targetMeta)
        {
            // Sequence views are printed unconditionally. There is no settings lookup, and
            // MustPrint is not overridden in this class.
            m_MustPrint = true;
        }
    } // class ESPPrintObjectProgram
} // namespace
