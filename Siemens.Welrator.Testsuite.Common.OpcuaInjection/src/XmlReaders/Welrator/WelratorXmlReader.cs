/*
 * Reads one OPC UA nodeset XML file in a single forward pass and rebuilds it as a tree of Node
 * objects under five fixed root folders below the PLC node. ReadXml fills instance fields with
 * object and variable models keyed by parent id, plus data type and object type models.
 * CreateDataStructure then walks that map from each root, has the shared reader utility validate
 * each node against the collected types, and gathers error codes. The fields are cleared at the
 * start of every read, so ReadXml must succeed before CreateDataStructure runs for the same file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection.DataModel;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection.Interfaces;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection.XmlReaders.DataModel;


namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.XmlReaders.Welrator
{
    internal class WelratorXmlReader : IOpcuaXmlReader
    {
        #region Constants

        private const string GlobalDbNodeId = "ns=3;s=DataBlocksGlobal";

        private const string InstanceDbNodeId = "ns=3;s=DataBlocksInstance";

        private const string InputsNodeId = "ns=3;s=Inputs";

        private const string MemoryNodeId = "ns=3;s=Memory";

        private const string OutputsNodeId = "ns=3;s=Outputs";

        private const string PlcNodeId = "ns=3;s=PLC";

        /// <summary>
        /// Accepts node-id strings such as ns=3;s=Motor with a single namespace digit;
        /// ns=12;s=Motor fails because \d matches exactly one digit.
        /// </summary>
        private const string GeneralNodeIdRegex = @"^ns=\d;[i,s]=.+$";

        #endregion


        public INodeFileData GetNodesFromXmlFile(string filePath)
        {
            // An empty path is rejected with the same ArgumentNullException as a null one.
            if (string.IsNullOrEmpty(filePath))
                throw new ArgumentNullException(nameof(filePath));

            // A file that is not well-formed XML, or whose reading throws
            // InvalidOperationException, gives a NodeFileData carrying only the path, with no
            // nodes or error codes added here.
            if (!ReadXml(filePath))
            {
                return new NodeFileData(filePath);
            }

            return CreateDataStructure(filePath);
        }

        private bool ReadXml(string filePath)
        {
            using var reader = XmlReader.Create(filePath);

            // Clearing all four collections keeps nodes, types and errors from a previously read
            // file out of this result.
            m_IntermediateNodeStructure.Clear();
            m_DataTypeModels.Clear();
            m_NodeErrorCollection.Clear();
            m_ObjectDataType.Clear();

            try
            {
                // Only start tags reach the switch; the helpers advance this same reader past a
                // node's inner content, so this loop never sees those inner elements.
                reader.MoveToContent();
                while (reader.Read())
                {
                    if (reader.NodeType != XmlNodeType.Element) continue;

                    switch (reader.Name)
                    {
                        case "UAVariable":
                        case "UAObject":
                            ReadUaObjectAndUaVariable(reader);
                            break;

                        case "UADataType":
                            ReadUaDataType(reader);
                            break;
                        case "UAObjectType":
                            ReadUaObjectType(reader);
                            break;
                    }
                }
            }
            catch (Exception ex) when (ex is XmlException or InvalidOperationException)
            {
                // Parse failures are turned into false; models read before the failure stay in the
                // fields but GetNodesFromXmlFile does not use them.
                return false;
            }

            return true;
        }

        private void ReadUaObjectAndUaVariable(XmlReader reader)
        {
            // All attributes and the element name must be read here, while the reader still sits
            // on the start tag, because the detail reader moves it away.
            string nodeId                           = reader.GetAttribute("NodeId");
            string parentNodeId                     = reader.GetAttribute("ParentNodeId");
            string dataType                         = reader.GetAttribute("DataType");
            string arrayDimensions                  = reader.GetAttribute("ArrayDimensions");
            string valueRank                        = reader.GetAttribute("ValueRank");
            string accessLevel                      = reader.GetAttribute("AccessLevel");
            bool   isTag                            = reader.Name == "UAVariable";
            string endElementDeterminer             = isTag ? "UAVariable" : "UAObject";
            (string displayName, IEnumerable<INodeDescription> descriptions, string typeDefinition) = ReadAdditionalDetailsOfUaObjectAndUaVariable(reader, endElementDeterminer);
            var nodeModel                           = new WelratorNodeModel(nodeId, displayName, dataType, isTag, accessLevel, arrayDimensions, valueRank, parentNodeId, descriptions, typeDefinition);
            AddNodesToIntermediateStructure(nodeModel);
        }

        /// <summary>
        /// Groups models by ParentId, appending to an existing parent's list so siblings keep
        /// document order.
        /// </summary>
        private void AddNodesToIntermediateStructure(WelratorNodeModel nodeModel)
        {
            if (m_IntermediateNodeStructure.ContainsKey(nodeModel.ParentId))
            {
                m_IntermediateNodeStructure[nodeModel.ParentId]
                   .Add(nodeModel);
            }
            else
            {
                m_IntermediateNodeStructure.Add(nodeModel.ParentId, new List<WelratorNodeModel>
                                                {
                                                    nodeModel
                                                });
            }
        }

        /// <summary>
        /// Scans forward to the end tag named endElementName, collecting the display name, every
        /// description and the type definition. If DisplayName or References appears twice, the
        /// last one wins. Missing values stay empty strings, and reaching the end of input before
        /// the end tag returns whatever was read.
        /// </summary>
        private (string          DisplayName, IEnumerable<INodeDescription> Descriptions, string TypeDefinition)
            ReadAdditionalDetailsOfUaObjectAndUaVariable(XmlReader reader, string endElementName)
        {
            string displayName       = string.Empty;
            var    descriptions      = new List<INodeDescription>();
            string typeDefinitionRef = string.Empty;

            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "DisplayName":
                                displayName = m_ReaderUtility.GetElementValue(reader);
                                break;

                            case "Description":
                                descriptions.Add(m_ReaderUtility.ReadNodeDescription(reader));
                                break;

                            case "References":
                                // GetTypeDefinition consumes the whole References block up to its
                                // end tag, so this switch never handles a Reference child.
                                typeDefinitionRef = GetTypeDefinition(reader);
                                break;
                        }

                        break;

                    case XmlNodeType.EndElement:
                        if (reader.Name == endElementName)
                            return (displayName, descriptions, typeDefinitionRef);
                        break;
                }
            }

            return (displayName, descriptions, typeDefinitionRef);
        }

        /// <summary>
        /// Reads through a References block and returns the value of the last Reference whose
        /// ReferenceType is HasTypeDefinition, or an empty string if there is none. It stops at the
        /// References end tag so the caller's loop resumes just after it.
        /// </summary>
        private string GetTypeDefinition(XmlReader reader)
        {
            string typeDefinitionRef = string.Empty;
            while (reader.Read())
            {
                if (
                    reader.NodeType == XmlNodeType.Element &&
                    reader.Name     == "Reference" &&
                    reader.GetAttribute("ReferenceType") == "HasTypeDefinition"
                )
                {
                    typeDefinitionRef = m_ReaderUtility.GetElementValue(reader);
                }

                if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "References")
                    return typeDefinitionRef;
            }

            return typeDefinitionRef;
        }

        private void ReadUaDataType(XmlReader reader)
        {
            // The data type models collected here are later passed to every validity check.
            m_DataTypeModels.Add(m_ReaderUtility.ReadUaDataType(reader));
        }

        private void ReadUaObjectType(XmlReader reader)
        {
            // Object type models likewise feed the validity checks in CreateStructureFromRootNode
            // and CreateNode.
            m_ObjectDataType.Add(m_ReaderUtility.ReadUaObjectType(reader));
        }

        private INodeFileData CreateDataStructure(string filePath)
        {
            var nodeFileData = new NodeFileData(filePath);
            // This uses the dictionary indexer, so a file in which no node has the PLC node as
            // parent throws KeyNotFoundException rather than returning empty data.
            ICollection<WelratorNodeModel> mainNodes       = m_IntermediateNodeStructure[PlcNodeId];

            // Roots are processed in this order, which is also the order of top-level nodes in the
            // result: global DBs, instance DBs, inputs, memory, outputs. Only the three tag roots
            // pass true, which stamps their object type on every descendant.
            CreateStructureFromRootNode(nodeFileData,
                                        mainNodes,
                                        GlobalDbNodeId,
                                        ObjectType.GlobalDb
                                       );
            CreateStructureFromRootNode(nodeFileData,
                                        mainNodes,
                                        InstanceDbNodeId,
                                        ObjectType.InstanceDb
                                       );
            CreateStructureFromRootNode(nodeFileData,
                                        mainNodes,
                                        InputsNodeId,
                                        ObjectType.TagInputs,
                                        true
                                       );
            CreateStructureFromRootNode(nodeFileData,
                                        mainNodes,
                                        MemoryNodeId,
                                        ObjectType.TagMemory,
                                        true
                                       );
            CreateStructureFromRootNode(nodeFileData,
                                        mainNodes,
                                        OutputsNodeId,
                                        ObjectType.TagOutputs,
                                        true
                                       );

            foreach (NodeErrorCode nodeErrorCode in m_NodeErrorCollection)
            {
                nodeFileData.NodeErrorCodes.Add(nodeErrorCode);
            }

            // Any code in the collection marks the file CheckNodeErrorCodes; otherwise it is
            // Valid.
            nodeFileData.FileErrorCode = nodeFileData.NodeErrorCodes.Any() ? FileErrorCode.CheckNodeErrorCodes : FileErrorCode.Valid;

            return nodeFileData;
        }

        /// <summary>
        /// Does nothing unless rootNodeId is among the PLC node's children. Each direct child of
        /// the root is validated with the root's object type. Valid children become top-level nodes
        /// with their subtrees, and invalid ones are skipped here without adding ChildMissing.
        /// </summary>
        private void CreateStructureFromRootNode(INodeFileData              nodeFileData,
                                                 IEnumerable<WelratorNodeModel> mainNodes,
                                                 string                        rootNodeId,
                                                 ObjectType                    objectTypeSetByParent,
                                                 bool                          setObjectTypeForChildren = false)
        {
            bool isTagNodeAbsent = mainNodes.All(node => node.NodeId != rootNodeId);
            if (isTagNodeAbsent)
                return;

            foreach (WelratorNodeModel nodeModel in GetChildrenNodeIdIfPresent(rootNodeId))
            {
                (bool isNodeValid, INodeType nodeType, AccessLevel accessLevel)
                    = m_ReaderUtility.CheckIfNodeIsValid(nodeModel,
                                                         objectTypeSetByParent,
                                                         m_DataTypeModels,
                                                         m_NodeErrorCollection,
                                                         m_ObjectDataType);

                if (isNodeValid)
                {
                    nodeFileData.Nodes.Add(CreateNode(nodeModel,
                                                      nodeType,
                                                      accessLevel,
                                                      objectTypeSetByParent,
                                                      setObjectTypeForChildren));
                }
            }
        }

        /// <summary>
        /// Builds a node and, recursively, its valid descendants, so recursion depth equals the
        /// depth of the subtree below it.
        /// </summary>
        private Node CreateNode(WelratorNodeModel  nodeModel,
                                INodeType         nodeType,
                                AccessLevel       accessLevel,
                                ObjectType        objectTypeSetByParent,
                                bool              setObjectTypeForChildren)
        {
            var node = new Node(nodeModel.NodeId, nodeModel.DisplayName, nodeType, accessLevel, nodeModel.Descriptions);

            foreach (WelratorNodeModel childNode in GetChildrenNodeIdIfPresent(nodeModel.NodeId))
            {
                // Without propagation the parent's type becomes UnDefined, so GetObjectNodeType
                // derives each child's type from the child itself. E.g. a variable under a global
                // DB becomes BlockVariable, while every descendant of the inputs root stays
                // TagInputs.
                objectTypeSetByParent = setObjectTypeForChildren ? objectTypeSetByParent : ObjectType.UnDefined;
                ObjectType objectType = GetObjectNodeType(childNode, objectTypeSetByParent);
                (bool isNodeValid, INodeType nodeTypeChild, AccessLevel accessLevelChild)
                    = m_ReaderUtility.CheckIfNodeIsValid(childNode,
                                                         objectType,
                                                         m_DataTypeModels,
                                                         m_NodeErrorCollection,
                                                         m_ObjectDataType);
                if (isNodeValid)
                {
                    node.Children.Add(CreateNode(childNode,
                                                 nodeTypeChild,
                                                 accessLevelChild,
                                                 objectTypeSetByParent,
                                                 setObjectTypeForChildren
                                                ));
                }
                else
                {
                    // An invalid child is dropped from the tree but recorded as ChildMissing,
                    // which later makes the file's error code CheckNodeErrorCodes.
                    m_NodeErrorCollection.Add(NodeErrorCode.ChildMissing);
                }
            }

            return node;
        }

        /// <summary>
        /// Leaf nodes have no dictionary entry and get an empty list; otherwise the stored list
        /// itself is returned.
        /// </summary>
        private IEnumerable<WelratorNodeModel> GetChildrenNodeIdIfPresent(string nodeId)
        {
            if (!m_IntermediateNodeStructure.ContainsKey(nodeId))
            {
                return new List<WelratorNodeModel>();
            }

            return m_IntermediateNodeStructure[nodeId];
        }

        /// <summary>
        /// A type set by the parent always wins. Otherwise the checks run in order: variable, type
        /// definition i=58, i=61, then any node id matching GeneralNodeIdRegex. E.g. an object with
        /// type definition ns=3;i=5 becomes InstanceDbVariable, and an empty type definition
        /// matches nothing and gives UnDefined.
        /// </summary>
        private ObjectType GetObjectNodeType(OpcuaNodeModel nodeModel,
                                             ObjectType     objectTypeSetByParent)
        {
            if (objectTypeSetByParent != ObjectType.UnDefined)
                return objectTypeSetByParent;

            if (nodeModel.IsUaVariable)
                return ObjectType.BlockVariable;

            if (nodeModel.TypeDefinition == "i=58")
                return ObjectType.Object;

            if (nodeModel.TypeDefinition == "i=61")
                return ObjectType.Section;

            if (Regex.IsMatch(nodeModel.TypeDefinition, GeneralNodeIdRegex))
                return ObjectType.InstanceDbVariable;

            return ObjectType.UnDefined;
        }

        #region Data
        /// <summary>
        /// Maps a parent node id to its child models in document order; ReadXml fills it and the
        /// tree-building methods only read it.
        /// </summary>
        private readonly Dictionary<string, ICollection<WelratorNodeModel>> m_IntermediateNodeStructure = new();

        private readonly List<DataTypeModel> m_DataTypeModels = new();

        /// <summary>
        /// Handed to every validity check and appended to by CreateNode, then copied into the
        /// result by CreateDataStructure.
        /// </summary>
        private readonly ICollection<NodeErrorCode> m_NodeErrorCollection = new List<NodeErrorCode>();

        private readonly OpcuaNodeXmlReaderUtility m_ReaderUtility = new();

        private readonly List<ObjectTypeModel> m_ObjectDataType = new List<ObjectTypeModel>();

        #endregion

    }
}
