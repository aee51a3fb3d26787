using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;

namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.Interfaces
{
    /// <summary>
    /// Aggregate and expose data provider services to consumers 
    /// </summary>
    public interface IOpcuaDataManager
    {
        /// <summary>
        /// Read OPCUA nodes from xml files and returns list of nodes as <see cref="IOpcuaFolderReaderResult"/>.
        /// </summary>
        /// <param name="systemTestcaseId"></param>
        /// <param name="folderPath"></param>
        /// <param name="serverInterface">The<see cref="ServerInterface"/></param>
        /// <returns>List of<see cref="IOpcuaFolderReaderResult"/></returns>
        ICollection<IOpcuaFolderReaderResult> Read(string systemTestcaseId, string folderPath,
            ServerInterface serverInterface);

        /// <summary>
        /// Get the list of nodes form the nodes version of systemTestcaseId cache.
        /// </summary>
        /// <param name="systemTestcaseId"></param>
        /// <returns>List of <see cref="INode"/></returns>
        ICollection<INode> GetNodes(string systemTestcaseId);

        /// <summary>
        /// Clear the cache data of systemTestcaseId
        /// </summary>
        /// <param name="systemTestcaseIds"></param>
        void Clear(List<string> systemTestcaseIds);

        /// <summary>
        /// Refresh the nodes version of systemTestcaseId cache.
        /// </summary>
        /// <returns>List of <see cref="IOpcuaFolderReaderResult"/> used to refresh the gui </returns>
        ICollection<IOpcuaFolderReaderResult> Refresh(ScopeData scopeData);

        /// <summary>
        /// Takes the same folder path and server interface as Read but returns a single flag, so it
        /// gives no per-file status, no node error codes and no folder path validation result; use
        /// Read when any of those are needed.
        /// </summary>
        bool IsValidOpcuaFilesAvailable(string folderPath, ServerInterface serverInterface);
    }
}
