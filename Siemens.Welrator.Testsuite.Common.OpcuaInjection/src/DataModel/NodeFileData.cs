/*
 * Holds what reading one node file produced: the file's path, the nodes built from it, an overall
 * file error code and the node error codes collected along the way.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection.Interfaces;

namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.DataModel
{
    internal class NodeFileData : INodeFileData
    {
        #region Construction

        public NodeFileData(string filePath)
        {
            FilePath = filePath ?? throw new ArgumentNullException(nameof(filePath));
            NodeErrorCodes = new List<NodeErrorCode>();
            Nodes = new List<INode>();
            // Starts as Failed, so a reader that never sets a result reports failure.
            FileErrorCode = FileErrorCode.Failed;
        }
        #endregion

        #region INodeFileDataInterface

        public string FilePath { get; }
        public ICollection<INode> Nodes { get; }
        public FileErrorCode FileErrorCode { get; set; }
        public ICollection<NodeErrorCode> NodeErrorCodes { get; }

        #endregion

    }
}
