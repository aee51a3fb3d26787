using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.ImportExport
{
    /// <summary>
    /// Writes data to a file. Unlike IFileManager.WriteToFile it has no allowAllExtension switch,
    /// and it reports the result as an IWorkflowResult.
    /// </summary>
    internal interface IWriter
    {
        /// <summary>
        /// Writes the data to the specified path
        /// </summary>
        /// <param name="path">The location where to store the data.</param>
        /// <param name="data">The data which is to be stored.</param>
        /// <returns>The status of exported file.</returns>
        IWorkflowResult WriteToFile(string path, IList<TestsuiteInformation> data);
    }
}
