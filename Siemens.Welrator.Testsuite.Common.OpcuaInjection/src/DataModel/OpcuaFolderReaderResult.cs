using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection.Interfaces;
using Siemens.Welrator.Testsuite.Common.Validators;

namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.DataModel
{
    public class OpcuaFolderReaderResult : IOpcuaFolderReaderResult
    {
        #region Construction
        /// <summary>
        /// init constructor of <see cref="OpcuaFolderReaderResult"/>
        /// </summary>
        public OpcuaFolderReaderResult()
        {
            // Starts empty so file results can be added without a null check; the public setter
            // can still replace it.
            OpcuaFileReaderResultList = new List<OpcuaFileReaderResult>();
        }

        #endregion

        #region IOpcuaFolderReaderResult

        /// <summary>
        /// The system testcase id.
        /// </summary>
        public string SystemTestcaseId { get; set; }

        /// <summary>
        /// The List of <see cref="OpcuaFileReaderResult"/> containing the success and failed results of the <see cref="DataModel.FileErrorCode"/> of xml file.
        /// </summary>
        public IList<OpcuaFileReaderResult> OpcuaFileReaderResultList { get; set; }

        /// <summary>
        /// Folder path validation result at the time of reading
        /// </summary>
        public FolderPathValidationResult FolderPathValidationResult { get; set; }
        /// <summary>
        /// Settable here, although IOpcuaFolderReaderResult exposes only a getter, so holders of
        /// the interface cannot change it.
        /// </summary>
        public bool IsFileReadFromCache { get; set; }
        #endregion
    }
}
