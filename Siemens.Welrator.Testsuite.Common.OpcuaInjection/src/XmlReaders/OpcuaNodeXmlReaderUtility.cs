/*
 * Helpers that the node XML readers call while walking an OPC UA node set with a forward-only
 * XmlReader. They collect data type and object type definitions, read element text and
 * descriptions, and judge whether a parsed node is usable. CheckIfNodeIsValid turns a node model,
 * plus the object type chosen by its parent, into a node type and an access level. It resolves
 * namespaced data type ids through the data type models read earlier, and instance DB names
 * through the object type models. The Read methods expect the reader on their element's start tag
 * and stop on its end tag when one is found.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection.DataModel;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection.Interfaces;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection.XmlReaders.DataModel;
using Siemens.Welrator.Testsuite.Common.Resources.DataType;

namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.XmlReaders
{
    internal class OpcuaNodeXmlReaderUtility
    {
        /// <summary>
        /// Matches namespaced node ids such as "ns=3;i=3002" or "ns=1;s=MyType" with a single-digit
        /// namespace index; plain names like "Int" don't match and are used as type names directly.
        /// </summary>
        private const string GeneralNodeIdRegex = @"^ns=\d;[i,s]=.+$";

        internal DataTypeModel ReadUaDataType(XmlReader reader)
        {
            var dataTypeDisplayName = string.Empty;
            var isComposite = false;
            // The NodeId attribute must be read before the loop moves the reader off the start
            // tag.
            var dataTypeNodeId = reader.GetAttribute(OpcuaXmlConstants.NodeId);

            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:

                        switch (reader.Name)
                        {
                            case OpcuaXmlConstants.Definition:
                                // Any Definition child, whatever it holds, marks the type
                                // composite, which later maps it to Structure or DateTimeLong.
                                isComposite = true;
                                break;
                            case OpcuaXmlConstants.DisplayName:
                                dataTypeDisplayName = GetElementValue(reader);
                                break;
                        }

                        break;

                    case XmlNodeType.EndElement:

                        // Only the UADataType end tag stops the loop; end tags of nested children
                        // are passed over.
                        if (reader.Name == OpcuaXmlConstants.UaDataType)
                        {
                            return new DataTypeModel(dataTypeNodeId, dataTypeDisplayName, isComposite);
                        }

                        break;
                }
            }

            // Reached only if the input ends before the end tag, returning whatever was collected.
            return new DataTypeModel(dataTypeNodeId, dataTypeDisplayName, isComposite);
        }

        internal string GetElementValue(XmlReader reader)
        {
            // Moves one node forward, expecting the text node inside the current start tag: for
            // <DisplayName>Pump</DisplayName> this returns "Pump".
            reader.Read();

            return reader.Value;
        }

        internal (bool, INodeType, AccessLevel) CheckIfNodeIsValid(OpcuaNodeModel nodeModel, ObjectType objectTypeSetByParent,
            IEnumerable<DataTypeModel> dataTypeModels, ICollection<NodeErrorCode> nodeErrorCollection,
            IEnumerable<ObjectTypeModel> objectTypeModels = null)
        {
            // All three checks run and each failure adds its own error code, so one node can
            // report several errors; the node type and access level are returned even when the
            // node is invalid.
            var nodeType = GetNodeType(nodeModel, objectTypeSetByParent, dataTypeModels, objectTypeModels);
            var accessLevel = GetAccessLevel(nodeModel);
            var isValidNode = true;

            // Non-variable nodes get AccessLevel.None, not NoAccess, so objects and folders never
            // fail this check.
            if (accessLevel == AccessLevel.NoAccess)
            {
                isValidNode = false;
                nodeErrorCollection.Add(NodeErrorCode.AccessLevelEmpty);
            }

            if (string.IsNullOrEmpty(nodeModel.DisplayName))
            {
                isValidNode = false;
                nodeErrorCollection.Add(NodeErrorCode.DisplayNameEmpty);
            }

            // Catches both the UnDefined fallback from GetNodeType and the Unknown data type left
            // by an unresolved or blank type.
            if (nodeType.ObjectType == ObjectType.UnDefined || nodeType.DataType == DataType.Unknown)
            {
                isValidNode = false;
                nodeErrorCollection.Add(NodeErrorCode.InvalidNodeType);
            }

            return (isValidNode, nodeType, accessLevel);
        }

        internal INodeDescription ReadNodeDescription(XmlReader reader)
        {
            // Locale falls back to empty when the attribute is absent, and is read before
            // GetElementValue moves the reader.
            var locale = reader.GetAttribute(OpcuaXmlConstants.Locale) ?? string.Empty;
            var elementValue = GetElementValue(reader);
            
            return new NodeDescription(locale, elementValue);
        }

        private INodeType GetNodeType(OpcuaNodeModel nodeModel, ObjectType objectType,
            IEnumerable<DataTypeModel> dataTypeModels, IEnumerable<ObjectTypeModel> objectTypeModels)
        {
            INodeType nodeType;

            // The object type comes from the parent rather than from the node's own XML. Container
            // kinds carry no data type, variable kinds resolve one from the node, and instance DB
            // kinds take their name from the object type models.
            switch (objectType)
            {
                case ObjectType.ServerInterface:
                case ObjectType.GlobalDb:
                case ObjectType.Folder:
                case ObjectType.Section:
                case ObjectType.Object:
                    nodeType = new NodeType(objectType);
                    break;

                case ObjectType.BlockVariable:
                case ObjectType.TagInputs:
                case ObjectType.TagOutputs:
                case ObjectType.TagMemory:
                    nodeType = CreateNodeTypeWithDataType(nodeModel, objectType, dataTypeModels);
                    break;

                case ObjectType.InstanceDb:

                    nodeType = new InstanceDb(CreateInstanceDbName(nodeModel, objectTypeModels));
                    break;
                case ObjectType.InstanceDbVariable:
                    nodeType = new InstanceDbType(CreateInstanceDbName(nodeModel, objectTypeModels));
                    break;

                case ObjectType.UnDefined:
                default:
                    nodeType = new NodeType(ObjectType.UnDefined, DataType.Unknown);
                    break;
            }

            return nodeType;
        }

        private static string CreateInstanceDbName(OpcuaNodeModel nodeModel, IEnumerable<ObjectTypeModel> objectTypeModels)
        {
            if (objectTypeModels == null)
            {
                // Null when no object type models are given, and also when no model's NodeId
                // equals the node's TypeDefinition; SingleOrDefault throws if two models share
                // that id.
                return null;
            }

            var foundItem = objectTypeModels.SingleOrDefault(model => model.NodeId == nodeModel.TypeDefinition);
            return foundItem?.DisplayName;
        }

        private INodeType CreateNodeTypeWithDataType(OpcuaNodeModel nodeModel, ObjectType objectType,
            IEnumerable<DataTypeModel> dataTypeModels)
        {
            // A blank DataType attribute cannot be resolved and yields Unknown.
            if (string.IsNullOrWhiteSpace(nodeModel.DataType))
            {
                return new NodeType(objectType, DataType.Unknown);
            }

            var (isValidDataTypeName, isArray, dataTypeEnum, dataTypeName) = GetDataTypeDetails(nodeModel, dataTypeModels);

            if (!isValidDataTypeName)
            {
                return new NodeType(objectType, DataType.Unknown);
            }

            // Order matters: DateTime is checked before the array branches so DT nodes go through
            // their own rank handling, and Structure arrays are checked before simple arrays.
            if (dataTypeEnum == DataType.DateTime)
            {
                return GetNodeTypeForDateAndTime(objectType, dataTypeEnum, nodeModel);
            }

            if (isArray && dataTypeEnum == DataType.Structure)
            {
                // int.Parse throws if ValueRank is not an integer string.
                return new CompositeArrayType(objectType, nodeModel.ArrayDimensions, int.Parse(nodeModel.ValueRank), dataTypeName);
            }

            if (isArray)
            {
                return new SimpleArrayType(objectType, dataTypeEnum, nodeModel.ArrayDimensions, int.Parse(nodeModel.ValueRank));
            }
            
            if (dataTypeEnum == DataType.Structure)
            {
                return new CompositeType(objectType, dataTypeName);
            }

            return new NodeType(objectType, dataTypeEnum);
        }

        private static INodeType GetNodeTypeForDateAndTime(ObjectType objectType, DataType dataTypeEnum, OpcuaNodeModel nodeModel)
        {
            // ValueRank "1" and "-1" both yield a scalar DateTime node.
            if (nodeModel.ValueRank == "1" || nodeModel.ValueRank == "-1")
            {
                return new NodeType(objectType, dataTypeEnum);
            }
            
            // Otherwise the last two characters of ArrayDimensions are cut and the rank lowered by
            // one: "3,8" with rank 2 becomes "3" with rank 1. ArrayDimensions needs at least two
            // characters here or Substring throws.
            var arrayDimensions = nodeModel.ArrayDimensions.Substring(0, nodeModel.ArrayDimensions.Length - 2);
            var valueRank = int.Parse(nodeModel.ValueRank) - 1;

            return new SimpleArrayType(objectType, dataTypeEnum, arrayDimensions, valueRank);

        }

        private (bool isValidDataTypeName, bool isArray, DataType dataTypeEnum, string dataTypeName) GetDataTypeDetails(OpcuaNodeModel nodeModel,
            IEnumerable<DataTypeModel> dataTypeModels)
        {
            var isDataTypeComposite = false;

            var dataTypeName = nodeModel.DataType;
            // A namespaced id is swapped for the display name and composite flag of the data type
            // model with that NodeId; an id with no model makes the type invalid. Plain names keep
            // their text and are never composite.
            if (Regex.IsMatch(dataTypeName, GeneralNodeIdRegex))
            {
                var dataTypeModel = dataTypeModels.SingleOrDefault(dt => dt.NodeId == dataTypeName);

                if (dataTypeModel == null)
                {
                    return (false, false, DataType.Unknown, string.Empty);
                }

                dataTypeName = dataTypeModel.DisplayName;
                isDataTypeComposite = dataTypeModel.IsComposite;
            }

            // Any non-blank ArrayDimensions marks an array, regardless of ValueRank.
            var isArray = !string.IsNullOrWhiteSpace(nodeModel.ArrayDimensions);
            var dataTypeEnum = GetDataTypeEnum(dataTypeName, isDataTypeComposite);

            return (true, isArray, dataTypeEnum, dataTypeName);
        }

        private DataType GetDataTypeEnum(string nodeModelDataType, bool isDataTypeComposite)
        {
            // Composite checks come first, so a composite named "DTL" becomes DateTimeLong and any
            // other composite becomes Structure, before the name-based mappings for "DT" and
            // "TOD".
            if (isDataTypeComposite && nodeModelDataType == OpcuaXmlConstants.DTL)
            {
                return DataType.DateTimeLong;
            }

            if (isDataTypeComposite)
            {
                return DataType.Structure;
            }

            if (nodeModelDataType == OpcuaXmlConstants.DataAndTime)
            {
                return DataType.DateTime;
            }

            if (nodeModelDataType == OpcuaXmlConstants.TimeOfDay)
            {
                return DataType.Time_Of_Day;
            }

            // Case-insensitive parse, so "int" and "INT" match the same member; Enum.TryParse also
            // accepts numeric strings, and anything else becomes Unknown.
            if (!Enum.TryParse(nodeModelDataType, true, out DataType dataTypeEnum))
            {
                return DataType.Unknown;
            }

            return dataTypeEnum;
        }

        private AccessLevel GetAccessLevel(OpcuaNodeModel nodeModel)
        {
            if (!nodeModel.IsUaVariable)
            {
                return AccessLevel.None;
            }
            
            // The bits come from the raw bytes of AccessLevel, with bit 0 the lowest bit under the
            // usual little-endian layout. So 3 gives CurrentReadWrite, 1 CurrentRead, 2
            // CurrentWrite, and 0 or 4 NoAccess, which CheckIfNodeIsValid rejects.
            var bitArray = new BitArray(BitConverter.GetBytes(nodeModel.AccessLevel));
            
            if (bitArray[0] && bitArray[1])
            {
                return AccessLevel.CurrentReadWrite;
            }
            
            if (bitArray[0])
            {
                return AccessLevel.CurrentRead;
            }

            if (bitArray[1])
            {
                return AccessLevel.CurrentWrite;
            }

            return AccessLevel.NoAccess;
        }

        internal ObjectTypeModel ReadUaObjectType(XmlReader reader)
        {
            var objectTypeDisplayName = string.Empty;
            // Same pattern as ReadUaDataType without the composite flag: NodeId comes from the
            // start tag and DisplayName from its child, and these models feed
            // CreateInstanceDbName.
            var objectTypeNodeId = reader.GetAttribute(OpcuaXmlConstants.NodeId);

            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:

                        if (reader.Name == OpcuaXmlConstants.DisplayName)
                        {
                            objectTypeDisplayName = GetElementValue(reader);
                        }

                        break;

                    case XmlNodeType.EndElement:

                        if (reader.Name == OpcuaXmlConstants.UaObjectType)
                        {
                            return new ObjectTypeModel(objectTypeNodeId, objectTypeDisplayName);
                        }

                        break;
                }
            }

            // Reached only when the input ends before the UAObjectType end tag.
            return new ObjectTypeModel(objectTypeNodeId, objectTypeDisplayName);
        }
    }
}
