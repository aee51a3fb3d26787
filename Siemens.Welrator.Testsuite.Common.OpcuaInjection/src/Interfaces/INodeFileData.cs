using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection.DataModel;

// ReSharper disable once CheckNamespace
namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.Interfaces
{
    /// <summary>
    /// Internal, matching NodeErrorCode, which it exposes; NodeFileData adds the FileErrorCode
    /// setter that this interface leaves out.
    /// </summary>
    internal interface INodeFileData
    {
        /// <summary>
        /// Gets the path of file in disc.
        /// </summary>
        string FilePath { get; }

        /// <summary>
        /// Gets all the nodes in file.
        /// </summary>
        ICollection<INode> Nodes { get; }

        /// <summary>
        /// Gets the result of xml data conversion.
        /// </summary>
        FileErrorCode FileErrorCode { get; }

        /// <summary>
        /// Gets the legit errors if the xml conversion has any problems.
        /// </summary>
        // ReSharper disable once UnusedMemberInSuper.Global
        ICollection<NodeErrorCode> NodeErrorCodes { get; }
    }
}
