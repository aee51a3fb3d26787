using System;

namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.DataModel
{
    /// <summary>
    /// Represents the result of reading operations in xml file
    /// <remarks>This includes the name of the read file and its read status</remarks>
    /// </summary>
    public class OpcuaFileReaderResult
    {
        /// <summary>
        /// init constructor of <see cref="OpcuaFileReaderResult"/>
        /// </summary>
        /// <param name="fileName">The file name which was read</param>
        /// <param name="fileReaderStatus"> <see cref="DataModel.FileErrorCode"/> </param>
        public OpcuaFileReaderResult(string fileName, FileErrorCode fileReaderStatus)
        {
            // A null file name is rejected, so every entry in a folder result names the file it
            // reports on.
            FileName = fileName ?? throw new ArgumentNullException(nameof(fileName));
            // Stored as given; None is not rejected here.
            FileReaderStatus = fileReaderStatus;
        }

        /// <summary>
        /// The file name which was read
        /// </summary>
        public string FileName { get; }

        /// <summary>
        /// <see cref="DataModel.FileErrorCode"/> 
        /// </summary>
        public FileErrorCode FileReaderStatus { get; }
    }
}
