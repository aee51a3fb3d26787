/*
 * Reads a user-defined OPC UA nodeset XML file and turns it into a tree of Node objects under one
 * fixed root node. ReadXml first streams the file once, filling the shared m_Nodes dictionary and
 * m_DataTypeModels list. CreateDataStructure then follows child id references from the root,
 * validating each node through the reader utility and collecting error codes in
 * m_NodeErrorCollection. These fields are reset at the start of each ReadXml, so one instance can
 * read several files in turn, but both passes must run in that order on the same file.
 */
namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.XmlReaders.UserDefined
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;
    using Common.OpcuaInjection.DataModel;
    using Common.OpcuaInjection.Interfaces;
    using Common.OpcuaInjection.XmlReaders.DataModel;

    internal class UserDefinedXmlReader : IOpcuaXmlReader
    {
        private readonly List<DataTypeModel> m_DataTypeModels = new List<DataTypeModel>();
        private readonly ICollection<NodeErrorCode> m_NodeErrorCollection = new List<NodeErrorCode>();
        private readonly OpcuaNodeXmlReaderUtility m_ReaderUtility = new OpcuaNodeXmlReaderUtility();
        /// <summary>
        /// Keyed by NodeId and replaced on each read; while the tree is built, child ids are
        /// resolved against it.
        /// </summary>
        private Dictionary<string, UserDefinedNodeModel> m_Nodes;

        public INodeFileData GetNodesFromXmlFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException(nameof(filePath));
            }

            // A file that fails to parse yields a NodeFileData holding only the path, with no
            // nodes or error codes added here.
            if (!this.ReadXml(filePath))
            {
                return new NodeFileData(filePath);
            }

            return this.CreateDataStructure(filePath);
        }

        private bool ReadXml(string filePath)
        {
            // Resetting here keeps nodes, data types and errors from a previously read file out of
            // this one.
            this.m_Nodes = new Dictionary<string, UserDefinedNodeModel>();
            this.m_DataTypeModels.Clear();
            this.m_NodeErrorCollection.Clear();
            using (var reader = XmlReader.Create(filePath))
            {
                try
                {
                    // Skips the prolog so the loop starts at the root element; each UAObject,
                    // UAVariable and UADataType element is handled when the loop reaches it.
                    reader.MoveToContent();

                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            switch (reader.Name)
                            {
                                case "UAVariable":
                                case "UAObject":
                                    this.ReadUaObjectAndUaVariable(reader);
                                    break;
                                case "UADataType":
                                    this.ReadUaDataType(reader);
                                    break;
                            }
                        }
                    }
                }
                catch (Exception ex) when (ex is XmlException || ex is InvalidOperationException)
                {
                    return false;
                }
            }

            return true;
        }

        private void ReadUaObjectAndUaVariable(XmlReader reader)
        {
            var nodeId = reader.GetAttribute("NodeId");
            var dataType = reader.GetAttribute("DataType");
            var arrayDimensions = reader.GetAttribute("ArrayDimensions");
            var valueRank = reader.GetAttribute("ValueRank");
            var accessLevel = reader.GetAttribute("AccessLevel");
            // The element name decides both the kind of node and which end tag closes it in
            // GetAdditionalDetails.
            var isUaVariable = reader.Name == "UAVariable";
            var endElementname = isUaVariable ? "UAVariable" : "UAObject";

            // The attributes must be read before this call, because it advances the reader past
            // the element's content.
            var (displayName, descriptions, typeDefinition, childrenIds) = this.GetAdditionalDetails(reader, endElementname);
            var nodeModel = new UserDefinedNodeModel(
                nodeId,
                displayName,
                dataType,
                isUaVariable,
                accessLevel,
                arrayDimensions,
                valueRank,
                descriptions,
                typeDefinition);
            // A node without Organizes or HasComponent children keeps HasChildren false and an
            // empty id list.
            if (childrenIds.Any())
            {
                nodeModel.ChildrenId.AddRange(childrenIds);
                nodeModel.SetHasChildren(true);
            }

            this.AddNodes(nodeModel);
        }

        private (string displayName, IEnumerable<INodeDescription> description, string typeDefinition, List<string> childrenIds) GetAdditionalDetails(
            XmlReader reader,
            string endElementName)
        {
            var displayName = string.Empty;
            var descriptions = new List<INodeDescription>();
            var typeDefinition = string.Empty;
            var childrenIds = new List<string>();
            // Reads forward until the end tag named endElementName, and returns what it has if the
            // stream ends first. A later DisplayName or References element overwrites an earlier
            // one, while each Description is appended.
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "DisplayName":
                                displayName = this.m_ReaderUtility.GetElementValue(reader);
                                break;
                            case "Description":
                                descriptions.Add(this.m_ReaderUtility.ReadNodeDescription(reader));
                                break;
                            case "References":
                                (typeDefinition, childrenIds) = this.GetReferenceDetails(reader);
                                break;
                        }

                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name == endElementName)
                        {
                            return (displayName, descriptions, typeDefinition, childrenIds);
                        }

                        break;
                }
            }

            return (displayName, descriptions, typeDefinition, childrenIds);
        }

        private (string typeDefinition, List<string> childrenIds) GetReferenceDetails(XmlReader reader)
        {
            var typeDefinition = string.Empty;
            var childrenIds = new List<string>();
            // Consumes the reader up to and including the closing References tag, so the caller's
            // loop resumes after it.
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element && (reader.Name == "Reference" && reader.GetAttribute("ReferenceType") == "HasTypeDefinition"))
                {
                    // Moves onto the text node of the Reference element, whose Value holds the
                    // target node id.
                    reader.Read();
                    typeDefinition = reader.Value;
                }

                if ((reader.NodeType == XmlNodeType.Element
                    && reader.Name == "Reference" && reader.GetAttribute("ReferenceType") == "Organizes") || reader.GetAttribute("ReferenceType") == "HasComponent")
                {
                    // Only references without an IsForward attribute become children; any
                    // reference that carries IsForward is skipped, whatever its value.
                    if (string.IsNullOrEmpty(reader.GetAttribute("IsForward")))
                    {
                        reader.Read();
                        childrenIds.Add(reader.Value);
                    }
                }

                if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "References")
                {
                    break;
                }
            }

            return (typeDefinition, childrenIds);
        }

        private void AddNodes(UserDefinedNodeModel nodeModel)
        {
            // Dictionary.Add throws ArgumentException when two elements share a NodeId.
            this.m_Nodes.Add(nodeModel.NodeId, nodeModel);
        }

        private void ReadUaDataType(XmlReader reader)
        {
            var dataTypeModel = this.m_ReaderUtility.ReadUaDataType(reader);
            this.m_DataTypeModels.Add(dataTypeModel);
        }

        private INodeFileData CreateDataStructure(string filePath)
        {
            // The node with this fixed id is the root of the tree. It is read through the indexer,
            // so a file lacking it throws KeyNotFoundException.
            var serverInterfaceNode = this.m_Nodes["ns=2;i=1"];
            var nodeFileData = new NodeFileData(filePath);
            var (isValid, nodeType, accessLevel) = this.m_ReaderUtility.CheckIfNodeIsValid(
                serverInterfaceNode,
                ObjectType.ServerInterface,
                this.m_DataTypeModels,
                this.m_NodeErrorCollection,
                null);

            // If the root fails the check, the file is still returned, with no nodes and whatever
            // codes the collection holds.
            if (isValid)
            {
                nodeFileData.Nodes.Add(this.CreateNode(serverInterfaceNode, nodeType, accessLevel));
            }

            // Copied only after CreateNode has finished, because the recursive build adds
            // ChildMissing codes to the same collection.
            foreach (var errorCode in this.m_NodeErrorCollection)
            {
                nodeFileData.NodeErrorCodes.Add(errorCode);
            }

            // Any error code, even for a single skipped child, marks the whole file
            // LoadedWithError, although the valid part of the tree is still returned.
            nodeFileData.FileErrorCode = nodeFileData.NodeErrorCodes.Any() ? FileErrorCode.LoadedWithError : FileErrorCode.LoadedSuccessfully;
            return nodeFileData;
        }

        private Node CreateNode(UserDefinedNodeModel nodeModel, INodeType type, AccessLevel accessLevel)
        {
            var node = new Node(nodeModel.NodeId, nodeModel.DisplayName, type, accessLevel, nodeModel.Descriptions);
            // Builds depth first: each valid child becomes a Node with its full subtree before the
            // next sibling is examined.
            foreach (var childNodeId in nodeModel.ChildrenId)
            {
                // A child id naming no node in the file is recorded as ChildMissing and skipped,
                // and so is a child that fails validation below.
                if (!this.m_Nodes.ContainsKey(childNodeId))
                {
                    this.m_NodeErrorCollection.Add(NodeErrorCode.ChildMissing);
                    continue;
                }

                var childNodeModel = this.m_Nodes[childNodeId];
                var objectType = this.GetObjectType(childNodeModel);
                var (isValid, nodeType, nodeAccessLevel) =
                    this.m_ReaderUtility.CheckIfNodeIsValid(childNodeModel, objectType, this.m_DataTypeModels, this.m_NodeErrorCollection, null);

                if (isValid)
                {
                    node.Children.Add(this.CreateNode(childNodeModel, nodeType, nodeAccessLevel));
                }
                else
                {
                    this.m_NodeErrorCollection.Add(NodeErrorCode.ChildMissing);
                }
            }

            return node;
        }

        /// <summary>
        /// A UAVariable always maps to BlockVariable. For objects the HasTypeDefinition text
        /// decides: a UAObject with type definition i=61 becomes Folder, and any id other than the
        /// two listed gives UnDefined.
        /// </summary>
        private ObjectType GetObjectType(OpcuaNodeModel nodeModel)
        {
            if (nodeModel.IsUaVariable)
            {
                return ObjectType.BlockVariable;
            }

            if (nodeModel.TypeDefinition == "i=58")
            {
                return ObjectType.Object;
            }

            if (nodeModel.TypeDefinition == "i=61")
            {
                return ObjectType.Folder;
            }

            return ObjectType.UnDefined;
        }
    }
}
