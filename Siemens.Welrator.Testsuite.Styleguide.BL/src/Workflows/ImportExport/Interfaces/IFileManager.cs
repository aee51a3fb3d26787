using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Services.ImportExport;
namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.ImportExport.Interfaces
{
    /// <summary>
    /// Sits between the import and export workflows and the files. Both methods report their
    /// outcome as an IWorkflowResult. ReadFromFile also returns the FileExtension it found, which
    /// tells the caller how to read the untyped fileContent.
    /// </summary>
    internal interface IFileManager
    {
        /// <summary>
        /// Method which handles export functionality.
        /// </summary>
        /// <param name="filePath">The location where the ruleset result will be exported.</param>
        /// <param name="data">The data which will be exported.</param>
        /// <param name="allowAllExtension">Whether export data in All extension.</param>
        /// <returns>The information regarding the export.</returns>
        IWorkflowResult WriteToFile(string filePath, IList<TestsuiteInformation> data, bool allowAllExtension);

        /// <summary>
        /// Method which handles import functionality.
        /// </summary>
        /// <param name="filePath">The location where the data for import process is stored.</param>
        /// <param name="dataFormat">The format in which file is stored.</param>
        /// <param name="fileContent">The data from the file.</param>
        /// <returns>The file content needed for import process.</returns>
        IWorkflowResult ReadFromFile(string filePath, out object fileContent, out FileExtension dataFormat);
    }
}
