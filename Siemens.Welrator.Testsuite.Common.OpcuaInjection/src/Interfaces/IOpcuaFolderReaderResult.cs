using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection.DataModel;
using Siemens.Welrator.Testsuite.Common.Validators;

namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.Interfaces
{
    /// <summary>
    /// Represents the result of opcua folder reader
    /// </summary>
    public interface IOpcuaFolderReaderResult
    {
        /// <summary>
        /// Gets or sets the system test case Id.
        /// </summary>
        string SystemTestcaseId { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="OpcuaFileReaderResult"/>
        /// </summary>
        IList<OpcuaFileReaderResult> OpcuaFileReaderResultList { get; set; }
        /// <summary>
        /// Gets or sets <see cref="FolderPathValidationResult"/>
        /// </summary>
        FolderPathValidationResult FolderPathValidationResult { get; set; }
        /// <summary>
        /// Only a getter here, unlike the other members; the setter on OpcuaFolderReaderResult is
        /// reachable only through the class type.
        /// </summary>
        bool IsFileReadFromCache { get; }
    }
}
