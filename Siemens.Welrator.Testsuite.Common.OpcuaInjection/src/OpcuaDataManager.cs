/*
 * Reads the OPC UA node files for a system test case once and keeps the parsed data in a named
 * cache keyed by the test case id, so later reads and node queries reuse it. Read and Refresh
 * first validate the folder path. They then either take the cached collection or pick valid files
 * with the path validator, parse them with the XML reader engine and store the result. Both turn
 * each parsed file into one folder result. GetNodes flattens the cached files' nodes, while Clear
 * and Refresh drop entries so the next Read parses again.
 */
using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection.Validator;
using System.IO;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection.DataModel;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection.Interfaces;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection.XmlReaders;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;
using Siemens.Welrator.Testsuite.Common.Services.Caching;
using Siemens.Welrator.Testsuite.Common.Validators;

namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection
{
    public class OpcuaDataManager : IOpcuaDataManager
    {
        private const string CacheName = "OpcuaData";

        /// <summary>
        /// Cache fetched by the fixed name above; each entry maps a test case id to its parsed file
        /// list.
        /// </summary>
        private readonly Cache<ICollection<INodeFileData>> m_Cache;
        private readonly OpcuaPathValidator m_PathValidator;
        private readonly IOpcuaXmlReaderEngine m_OpcuaXmlReaderEngine;

        public OpcuaDataManager()
        {
            m_Cache = CacheProvider.Instance.GetCache<ICollection<INodeFileData>>(CacheName);
            m_PathValidator = new OpcuaPathValidator();
            m_OpcuaXmlReaderEngine = new OpcuaXmlReaderEngine();
        }

        #region Public members

        public ICollection<IOpcuaFolderReaderResult> Read(string systemTestcaseId, string folderPath, ServerInterface serverInterface)
        {
            var folderPathValidator = new FolderPathValidator();
            var folderPathValidationResult = folderPathValidator.Validate(folderPath);

            // On an invalid folder the result carries only the validation outcome and the id, with
            // no file list, and the cache is neither read nor written.
            if (folderPathValidationResult != FolderPathValidationResult.Ok)
            {
                return new List<IOpcuaFolderReaderResult> { new OpcuaFolderReaderResult
                {
                    FolderPathValidationResult = folderPathValidationResult,
                    SystemTestcaseId = systemTestcaseId
                }};
            }

            var cachedTestCasedIdOpcuaData = GetCacheId(systemTestcaseId);
            // The flag is passed through to every result so callers can tell reused data from a
            // fresh parse.
            var isFileReadFromCache = m_Cache.ContainsItem(cachedTestCasedIdOpcuaData);

            var nodeFileData = isFileReadFromCache
                ? m_Cache[cachedTestCasedIdOpcuaData]
                : GetNodeFileDataFromCacheAfterReadingAndSaving(systemTestcaseId, folderPath, serverInterface);

            return GetOpcuaFileReaderResults(systemTestcaseId, nodeFileData, folderPathValidationResult, isFileReadFromCache);
        }

        private ICollection<INodeFileData> GetNodeFileDataFromCacheAfterReadingAndSaving(string systemTestcaseId, string folderPath, ServerInterface serverInterface)
        {
            var validOpcuaFilePaths = m_PathValidator.GetValidFiles(folderPath, serverInterface);
            // With no valid files a single placeholder with an empty path is returned and nothing
            // is cached, so a later Read scans the folder again instead of reusing the empty
            // outcome.
            if (!validOpcuaFilePaths.Any())
            {
                return new List<INodeFileData>
                {
                    new NodeFileData(string.Empty)
                };
            }

            var nodeFileData = m_OpcuaXmlReaderEngine.GetNodeFileDataFromXmlFiles(validOpcuaFilePaths, serverInterface);
            // Only a parse that found files is stored, under the Scenario lifetime.
            m_Cache.Add(GetCacheId(systemTestcaseId), nodeFileData, CacheLifetime.Scenario);

            return nodeFileData;
        }

        private ICollection<IOpcuaFolderReaderResult> GetOpcuaFileReaderResults(string systemTestcaseId,
            IEnumerable<INodeFileData> nodeFileData, FolderPathValidationResult folderPathValidationResult, bool isFileReadFromCache)
        {
            // Each node file becomes its own folder result holding exactly one file result, named
            // by the file name part of its path; the empty placeholder path gives an empty name.
            return new List<IOpcuaFolderReaderResult>(nodeFileData.Select(n =>
                new OpcuaFolderReaderResult
                {
                    SystemTestcaseId = systemTestcaseId,
                    OpcuaFileReaderResultList = new List<OpcuaFileReaderResult>
                    {
                        new OpcuaFileReaderResult(Path.GetFileName(n.FilePath), n.FileErrorCode)
                    },
                    FolderPathValidationResult = folderPathValidationResult,
                    IsFileReadFromCache = isFileReadFromCache
                }));
        }

        public ICollection<INode> GetNodes(string systemTestcaseId)
        {
            var cachedTestCasedIdOpcuaData = GetCacheId(systemTestcaseId);

            // An uncached id gives an empty list rather than starting a read, so Read or Refresh
            // must run first.
            if (!m_Cache.ContainsItem(cachedTestCasedIdOpcuaData))
            {
                return new List<INode>();
            }

            var nodeFileData = m_Cache[cachedTestCasedIdOpcuaData];
            var nodes = new List<INode>();

            foreach (var nodeFile in nodeFileData)
            {
                nodes.AddRange(nodeFile.Nodes);
            }

            return nodes;
        }

        public void Clear(List<string> systemTestcaseIds)
        {
            foreach (var systemTestcaseId in systemTestcaseIds)
            {
                // Ids are used as keys directly, which matches GetCacheId because it returns any
                // non-null id unchanged.
                m_Cache.Remove(systemTestcaseId);
            }
        }

        public ICollection<IOpcuaFolderReaderResult> Refresh(ScopeData scopeData)
        {
            // Removing before validating means an invalid folder still leaves the test case
            // uncached.
            m_Cache.Remove(scopeData.SystemTestcaseId);
            var folderPathValidator = new FolderPathValidator();
            var folderPathValidationResult = folderPathValidator.Validate(scopeData.TargetLocation);

            if (folderPathValidationResult != FolderPathValidationResult.Ok)
            {
                return new List<IOpcuaFolderReaderResult> { new OpcuaFolderReaderResult
                {
                    FolderPathValidationResult = folderPathValidationResult,
                    SystemTestcaseId = scopeData.SystemTestcaseId
                }};
            }

            var nodeFileData = GetNodeFileDataFromCacheAfterReadingAndSaving(scopeData.SystemTestcaseId, scopeData.TargetLocation, scopeData.ServerInterfaceType);

            // Reported as not from cache, since the entry was just dropped and reread.
            return GetOpcuaFileReaderResults(scopeData.SystemTestcaseId, nodeFileData, folderPathValidationResult, false);
        }

        public bool IsValidOpcuaFilesAvailable(string folderPath, ServerInterface serverInterface)
        {
            // Asks only the path validator and neither reads nor fills the cache.
            var validFiles = m_PathValidator.GetValidFiles(folderPath, serverInterface);

            return validFiles.Any();
        }

        #endregion

        private string GetCacheId(string systemTestcaseId)
        {
            // The key is the id itself; a null id becomes an empty string here.
            return $"{systemTestcaseId}";
        }
    }
}
