/*
 * Converts online-change deltas in both directions between binary ChangeCommand objects and
 * model-level ChangeInfo objects. Each command or info class calls back into one ConvertFromRaw or
 * ConvertToRaw overload with itself, so the overload is picked by the object's runtime type.
 * Structural changes mostly copy identifiers across, asking the model context only for block type
 * names or ids and for sequence id translation. Attribute changes go through paired tables: opcode
 * to object type and attribute id and back, plus value encoders and decoders that turn UTF-8 text,
 * locations, sizes, partition bytes and typed pin values into bytes and back again.
 */
namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Text;
    using Siemens.MC.Drives.Dcc.Common.DataType;
    using Siemens.MC.Drives.Dcc.DccLogic.InternalModel;
    using Siemens.MC.Drives.Dcc.DccLogic.Tools;
    using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

    /// <summary>
    /// Deltas format converter.
    /// Provides methods to convert between different representations of deltas: DeltaChangeCommand, DeltaChangeInfo and string
    /// </summary>
    internal class DeltaChangeProcessor : IDeltaChangeProcessor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeltaChangeProcessor"/> class.
        /// </summary>
        /// <param name="modelContext">The model context.</param>
        public DeltaChangeProcessor(IModelContextProvider modelContext)
        {
            // The model context is kept for the processor's lifetime and answers every lookup that
            // cannot be read from the delta itself: pin data types, block type names and ids,
            // sequence ids and chart-interface links.
            this.m_ModelContext = modelContext;
            // A single StreamHelper serves both the location and size writers and their readers,
            // so encoding and decoding use the same field settings.
            this.m_StreamHelper = new StreamHelper(false);
        }

        /// <inheritdoc />
        public ChangeInfo ConvertFromRaw(AttributeChangeCommand raw)
        {
            // Mapping the opcode comes first, so a command whose opcode is not an attribute change
            // throws ArgumentOutOfRangeException before any value bytes are read.
            this.ConvertAttributeChangeOpcode((DeltaChangeOpcode)raw.Opcode, out int typeId, out int attributeId);
            // The value is decoded from the opcode alone; for a pin value this uses the pin's data
            // type from the model context, even if the change is remapped below.
            object value = this.ConvertAttributeValue(raw, (DeltaChangeOpcode)raw.Opcode);
            // The remap needs all four conditions: a pin identifier, the Value attribute, no
            // InitiatedByRuntime flag, and the model context reporting a chart-interface source. A
            // runtime-initiated value change therefore stays attached to the pin itself.
            if (raw.ObjectIdentifier is PinIdentifier pinId &&
                attributeId == DomainObjectIds.VariableMember.Attributes.Value &&
                !raw.StatusFlags.HasFlag(StatusFlags.InitiatedByRuntime) &&
                this.m_ModelContext.IsPinSourcedFromChartInterface(pinId, out ChartInterfaceIdentifier chartInterfaceId))
            {
                // This is a special case where we map pin changes to OC regarding ChartInterface pins to an attribute change of the block running them
                return new AttributeChangeInfo(23, DomainObjectIds.VariableMember.Attributes.Value, chartInterfaceId, value);
            }
            // In every other case the command's own object identifier is kept and paired with the
            // type and attribute ids mapped from the opcode.
            return new AttributeChangeInfo(typeId, attributeId, raw.ObjectIdentifier, value);
        }

        /// <inheritdoc />
        public ChangeInfo ConvertFromRaw(BlockCreationCommand raw)
        {
            // The command carries only a numeric type id; the name is looked up within the given
            // library GUID, and ConvertToRaw(BlockCreationInfo) performs the reverse lookup.
            string blockType = this.m_ModelContext.GetBlockTypeName(raw.BlockTypeId, raw.LibraryGuid);
            return new BlockCreationInfo(raw.BlockIdentifier, raw.BlockInstancePath, raw.LibraryGuid, blockType, raw.BlockMajorVersion, raw.BlockMinorVersion);
        }

        /// <inheritdoc />
        public ChangeInfo ConvertFromRaw(TextblockCreationCommand raw)
        {
            return new TextblockCreationInfo(raw.TextblockIdentifier, raw.TextblockInstancePath);
        }

        /// <inheritdoc />
        public ChangeInfo ConvertFromRaw(ConnectionDeletionCommand raw)
        {
            // Only the sink pin is carried; the source side is found later through the model
            // context when the affected charts are computed.
            return new ConnectionDeletionInfo(raw.SinkPinIdentifier);
        }

        /// <inheritdoc />
        public ChangeInfo ConvertFromRaw(ConnectionCreationCommand raw)
        {
            // The command's OtherDoId is not carried into the info; ConvertToRaw rebuilds it from
            // the info's drive object id.
            return new ConnectionCreationInfo(raw.SinkPinIdentifier, raw.SourcePinIdentifier);
        }

        /// <inheritdoc />
        public ChangeInfo ConvertFromRaw(BlockDeletionCommand raw)
        {
            return new BlockDeletionInfo(raw.BlockIdentifier);
        }

        /// <inheritdoc />
        public ChangeInfo ConvertFromRaw(TextblockDeletionCommand raw)
        {
            return new TextblockDeletionInfo(raw.TextblockIdentifier);
        }

        /// <inheritdoc />
        public ChangeInfo ConvertFromRaw(BlockSequenceChangeCommand raw)
        {
            // The command holds an absolute sequence id; the model context turns it into one local
            // to the block, and the true flag marks it as local so ConvertToRaw translates it
            // back.
            int localSequenceId = this.m_ModelContext.GetLocalSequenceId(raw.BlockIdentifier, raw.NewSequenceId);
            return new BlockSequenceChangeInfo(raw.BlockIdentifier, localSequenceId, true);
        }

        /// <inheritdoc />
        public ChangeInfo ConvertFromRaw(BlockGenericPinCommand changeCommand)
        {
            return new BlockGenericPinInfo(changeCommand.BlockIdentifier, changeCommand.GenericPinCount);
        }

        /// <inheritdoc />
        public ChangeCommand ConvertToRaw(AttributeChangeInfo changeInfo)
        {
            // Inverse of the chart-interface remap in ConvertFromRaw: a value change addressed to
            // a chart interface is turned back into one on the single pin the model context says
            // terminates that interface. This has to happen before the opcode and value are
            // computed, because the value encoder casts the identifier to PinIdentifier to look up
            // its data type.
            if (changeInfo.ObjectIdentifier is ChartInterfaceIdentifier chartInterfaceId &&
                changeInfo.AttributeId == DomainObjectIds.VariableMember.Attributes.Value)
            {
                PinIdentifier pin = this.m_ModelContext.GetSingleTerminatingPin(chartInterfaceId);
                changeInfo = new AttributeChangeInfo(DomainObjectIds.VariableMember.Type, DomainObjectIds.VariableMember.Attributes.Value, pin, changeInfo.Value);
            }
            // Throws ArgumentOutOfRangeException for any type and attribute pair outside the
            // supported table.
            DeltaChangeOpcode op = this.DetermineAttributeChangeOpcode(changeInfo.ObjectTypeId, changeInfo.AttributeId);
            byte[] valueBytes = this.ConvertAttributeValue(changeInfo);
            // The opcode enum is stored as its ushort value in the command.
            return new AttributeChangeCommand((ushort)op, changeInfo.ObjectIdentifier, valueBytes);
        }

        /// <inheritdoc />
        public ChangeCommand ConvertToRaw(BlockCreationInfo changeInfo)
        {
            // Reverse of the lookup in ConvertFromRaw(BlockCreationCommand): the type name is
            // resolved to its numeric id within the library GUID.
            uint blockTypeId = this.m_ModelContext.GetBlockTypeId(changeInfo.BlockTypeName, changeInfo.LibraryGuid);
            return new BlockCreationCommand(changeInfo.BlockIdentifier, changeInfo.BlockInstancePath, changeInfo.LibraryGuid, blockTypeId, changeInfo.BlockMajorVersion, changeInfo.BlockMinorVersion);
        }

        /// <inheritdoc />
        public ChangeCommand ConvertToRaw(TextblockCreationInfo changeInfo)
        {
            return new TextblockCreationCommand(changeInfo.TextblockIdentifier, changeInfo.TextblockInstancePath);
        }

        /// <inheritdoc />
        public ChangeCommand ConvertToRaw(ConnectionDeletionInfo changeInfo)
        {
            return new ConnectionDeletionCommand(changeInfo.SinkPinIdentifier);
        }

        /// <inheritdoc />
        public ChangeCommand ConvertToRaw(ConnectionCreationInfo changeInfo)
        {
            // The third argument is the info's DriveObjectId, which ConnectionCreationInfo derives
            // from its sink pin.
            return new ConnectionCreationCommand(changeInfo.SinkPinIdentifier, changeInfo.SourcePinIdentifier, changeInfo.DriveObjectId);
        }

        /// <inheritdoc />
        public ChangeCommand ConvertToRaw(BlockDeletionInfo changeInfo)
        {
            return new BlockDeletionCommand(changeInfo.BlockIdentifier);
        }

        /// <inheritdoc />
        public ChangeCommand ConvertToRaw(TextblockDeletionInfo changeInfo)
        {
            return new TextblockDeletionCommand(changeInfo.TextblockIdentifier);
        }

        /// <inheritdoc />
        public ChangeCommand ConvertToRaw(BlockSequenceChangeInfo changeInfo)
        {
            ushort newSequenceId;
            // Local ids, such as those produced by ConvertFromRaw, are translated back to absolute
            // ones through the model context; ids not flagged local are taken as already absolute.
            if (changeInfo.IsSequenceIdLocal)
            {
                newSequenceId = this.m_ModelContext.GetAbsoluteSequenceId(changeInfo.BlockIdentifier, changeInfo.NewSequenceId);
            }
            else
            {
                newSequenceId = (ushort)changeInfo.NewSequenceId;
            }

            return new BlockSequenceChangeCommand(changeInfo.BlockIdentifier, newSequenceId);
        }

        /// <inheritdoc />
        public ChangeCommand ConvertToRaw(BlockGenericPinInfo changeInfo)
        {
            ushort numericValue = (ushort)changeInfo.GenericPinCount;
            return new BlockGenericPinCommand(changeInfo.BlockIdentifier, numericValue);
        }

        /// <summary>
        /// UTF-8 is used for all user text in both directions, so bytes written by the encoder
        /// decode to the same string in the raw-value decoder.
        /// </summary>
        private static readonly Encoding s_UserTextEncoding = Encoding.UTF8;

        private readonly IModelContextProvider m_ModelContext;
        private readonly StreamHelper m_StreamHelper;

        /// <summary>
        /// Encodes the value by object type id, then attribute id. The accepted pairs are the same
        /// ones DetermineAttributeChangeOpcode maps, so any pair that receives an opcode also
        /// receives bytes. The Value object must already hold the expected type (string, Point,
        /// Size, boxed byte or a culture dictionary), or the cast throws InvalidCastException.
        /// </summary>
        private byte[] ConvertAttributeValue(AttributeChangeInfo changeInfo)
        {
            switch (changeInfo.ObjectTypeId)
            {
                case DomainObjectIds.VariableMember.Type:
                    switch (changeInfo.AttributeId)
                    {
                        case DomainObjectIds.VariableMember.Attributes.CommentDictionary:
                            string commentText = GetStringFromMultilingualValue(changeInfo);
                            return s_UserTextEncoding.GetBytes(commentText);
                        case DomainObjectIds.VariableMember.Attributes.Value:
                            // The pin value arrives as a CFC-format string and is converted
                            // according to the pin's data type; a non-pin identifier makes the
                            // cast throw InvalidCastException.
                            return DataTypeHelper.CfcStringToByteArray(this.m_ModelContext.GetPinDataType((PinIdentifier)changeInfo.ObjectIdentifier), (string)changeInfo.Value);
                    }
                    // A known type id with an unsupported attribute breaks out of the switch and
                    // reaches the exception at the end.
                    break;
                case DomainObjectIds.VariableRoot.Type:
                case 38:
                    switch (changeInfo.AttributeId)
                    {
                        case DomainObjectIds.Common.Attributes.Location:
                            var point = (Point)changeInfo.Value;
                            return this.GetLocationBytes(point);
                        case DomainObjectIds.Common.Attributes.PartitionId:
                            // Unboxing needs the value to be a boxed byte exactly; a boxed int
                            // here throws InvalidCastException.
                            return new[] { (byte)changeInfo.Value };
                        case DomainObjectIds.Common.Attributes.CommentDictionary:
                            string commentText = GetStringFromMultilingualValue(changeInfo);
                            return s_UserTextEncoding.GetBytes(commentText);
                        case DomainObjectIds.VariableRoot.Attributes.Name:
                            return s_UserTextEncoding.GetBytes((string)changeInfo.Value);
                    }
                    break;
                case DomainObjectIds.TextBlock.Type:
                    switch (changeInfo.AttributeId)
                    {
                        case DomainObjectIds.Common.Attributes.CommentDictionary:
                            return s_UserTextEncoding.GetBytes(GetStringFromMultilingualValue(changeInfo));
                        case DomainObjectIds.Common.Attributes.Location:
                            var point = (Point)changeInfo.Value;
                            return this.GetLocationBytes(point);
                        case DomainObjectIds.Common.Attributes.Size:
                            var size = (Size)changeInfo.Value;
                            return this.GetSizeBytes(size);
                        case DomainObjectIds.Common.Attributes.PartitionId:
                            return new[] { (byte)changeInfo.Value };
                    }
                    break;
                case DomainObjectIds.Program.Type:
                case DomainObjectIds.ProgramInclusion.Type:
                    switch (changeInfo.AttributeId)
                    {
                        case DomainObjectIds.Common.Attributes.CommentDictionary:
                            return s_UserTextEncoding.GetBytes(GetStringFromMultilingualValue(changeInfo));

                        case DomainObjectIds.Common.Attributes.Location:
                            var point = (Point)changeInfo.Value;
                            return this.GetLocationBytes(point);
                    }
                    break;
            }
            throw new ArgumentOutOfRangeException(nameof(changeInfo), "Invalid DomainObjectId and/or AttributeId for online change.");
        }

        /// <summary>
        /// Only one language survives: the first value the dictionary yields. An empty dictionary
        /// or a null entry produces empty text, which encodes to zero bytes.
        /// </summary>
        private static string GetStringFromMultilingualValue(AttributeChangeInfo changeInfo)
        {
            var multilingualValue = (IDictionary<System.Globalization.CultureInfo, string>)changeInfo.Value;
            return multilingualValue.Values.FirstOrDefault() ?? "";
        }

        /// <summary>
        /// Writes X, then Y. For example, Point(3, 4) writes a field holding 3 followed by one
        /// holding 4, and GetLocationFromBytes reads them back in that order.
        /// </summary>
        private byte[] GetLocationBytes(Point value)
        {
            var ms = new MemoryStream();
            this.m_StreamHelper.WriteField(value.X, ms);
            this.m_StreamHelper.WriteField(value.Y, ms);
            return ms.ToArray();
        }

        /// <summary>
        /// Width is written before Height, which is the order GetSizeFromBytes reads them.
        /// </summary>
        private byte[] GetSizeBytes(Size value)
        {
            var ms = new MemoryStream();
            this.m_StreamHelper.WriteField(value.Width, ms);
            this.m_StreamHelper.WriteField(value.Height, ms);
            return ms.ToArray();
        }

        /// <summary>
        /// This must stay the inverse of ConvertAttributeChangeOpcode. Both DomainObjectIds.VariableRoot.Type and 38
        /// are accepted so that decoded changes map back to the same opcodes.
        /// </summary>
        private DeltaChangeOpcode DetermineAttributeChangeOpcode(int typeId, int attributeId)
        {
            // Matches on type id first, then on attribute id. For example, (TextBlock.Type, Size)
            // gives TextblockResize, and a known type with an unlisted attribute breaks out to the
            // exception.
            switch (typeId)
            {
                case DomainObjectIds.VariableMember.Type:
                    switch (attributeId)
                    {
                        case DomainObjectIds.VariableMember.Attributes.CommentDictionary:
                            return DeltaChangeOpcode.PinCommentChange;
                        case DomainObjectIds.VariableMember.Attributes.Value:
                            return DeltaChangeOpcode.PinValueChange;
                    }
                    break;
                case DomainObjectIds.VariableRoot.Type:
                case 38:
                    switch (attributeId)
                    {
                        case DomainObjectIds.Common.Attributes.CommentDictionary:
                            return DeltaChangeOpcode.BlockCommentChange;
                        case DomainObjectIds.Common.Attributes.Location:
                            return DeltaChangeOpcode.BlockRelocation;
                        case DomainObjectIds.VariableRoot.Attributes.Name:
                            return DeltaChangeOpcode.BlockRename;
                        case DomainObjectIds.Common.Attributes.PartitionId:
                            return DeltaChangeOpcode.BlockPartitionChange;
                    }
                    break;
                case DomainObjectIds.TextBlock.Type:
                    switch (attributeId)
                    {
                        case DomainObjectIds.Common.Attributes.Location:
                            return DeltaChangeOpcode.TextblockRelocation;
                        case DomainObjectIds.Common.Attributes.PartitionId:
                            return DeltaChangeOpcode.TextblockPartitionChange;
                        case DomainObjectIds.Common.Attributes.Size:
                            return DeltaChangeOpcode.TextblockResize;
                        case DomainObjectIds.Common.Attributes.CommentDictionary:
                            return DeltaChangeOpcode.TextblockChange;
                    }
                    break;
                case DomainObjectIds.Program.Type:
                case DomainObjectIds.ProgramInclusion.Type:
                    switch (attributeId)
                    {
                        case DomainObjectIds.Common.Attributes.CommentDictionary:
                            return DeltaChangeOpcode.ChartCommentChange;

                        case DomainObjectIds.Common.Attributes.Location:
                            return DeltaChangeOpcode.SubchartRelocation;
                    }
                    break;
            }
            throw new ArgumentOutOfRangeException(nameof(typeId), typeId, "Invalid DomainObjectId and/or AttributeId for online change.");
        }

        /// <summary>
        /// Decoding counterpart of ConvertAttributeValue(AttributeChangeInfo): the opcode alone
        /// selects how the value bytes are read.
        /// </summary>
        private object ConvertAttributeValue(AttributeChangeCommand raw, DeltaChangeOpcode opcode)
        {
            switch (opcode)
            {
                case DeltaChangeOpcode.PinValueChange:
                    {
                        // The data type comes from the model, not from the bytes. The bytes are
                        // interpreted as that type and then formatted into the CFC string storage
                        // form, which the encoder later parses back with CfcStringToByteArray.
                        var dccDataType = this.m_ModelContext.GetPinDataType((PinIdentifier)raw.ObjectIdentifier);
                        var value = DataTypeHelper.InterpretBytesAsGivenType(dccDataType, raw.ValueBytes);
                        return DataTypeHelper.GetCFCStringStorageFormat(value, dccDataType);
                    }
                case DeltaChangeOpcode.BlockRename:
                case DeltaChangeOpcode.PinCommentChange:
                case DeltaChangeOpcode.ChartCommentChange:
                case DeltaChangeOpcode.TextblockChange:
                case DeltaChangeOpcode.BlockCommentChange:
                    return s_UserTextEncoding.GetString(raw.ValueBytes);
                case DeltaChangeOpcode.BlockRelocation:
                case DeltaChangeOpcode.TextblockRelocation:
                case DeltaChangeOpcode.SubchartRelocation:
                    return this.GetLocationFromBytes(raw.ValueBytes);
                case DeltaChangeOpcode.TextblockResize:
                    return this.GetSizeFromBytes(raw.ValueBytes);
                case DeltaChangeOpcode.BlockPartitionChange:
                case DeltaChangeOpcode.TextblockPartitionChange:
                    // Only the first byte is used, and any extra bytes are ignored; an empty array
                    // throws IndexOutOfRangeException.
                    return raw.ValueBytes[0];
                default:
                    throw new ArgumentOutOfRangeException(nameof(opcode), $"Invalid online change opcode: {opcode}.");
            }
        }

        /// <summary>
        /// C# evaluates constructor arguments left to right, so the first int read becomes X and
        /// the second becomes Y, matching GetLocationBytes.
        /// </summary>
        private Point GetLocationFromBytes(byte[] bytes)
        {
            var ms = new MemoryStream(bytes);
            return new Point(this.m_StreamHelper.ReadIntField(ms), this.m_StreamHelper.ReadIntField(ms));
        }

        private Size GetSizeFromBytes(byte[] bytes)
        {
            var ms = new MemoryStream(bytes);
            return new Size(this.m_StreamHelper.ReadIntField(ms), this.m_StreamHelper.ReadIntField(ms));
        }

        /// <summary>
        /// Block relocation and partition opcodes decode to type 38, while block rename and comment
        /// decode to DomainObjectIds.VariableRoot.Type.
        /// </summary>
        private void ConvertAttributeChangeOpcode(DeltaChangeOpcode opcode, out int typeId, out int attributeId)
        {
            // Worked round trip: BlockRelocation decodes to (38, Location), and
            // DetermineAttributeChangeOpcode(38, Location) returns BlockRelocation again.
            // Likewise, BlockRename decodes to (VariableRoot.Type, Name), which maps back to
            // BlockRename.
            switch (opcode)
            {
                case DeltaChangeOpcode.PinValueChange:
                    typeId = DomainObjectIds.VariableMember.Type;
                    attributeId = DomainObjectIds.VariableMember.Attributes.Value;
                    return;
                case DeltaChangeOpcode.PinCommentChange:
                    typeId = DomainObjectIds.VariableMember.Type;
                    attributeId = DomainObjectIds.VariableMember.Attributes.CommentDictionary;
                    return;
                case DeltaChangeOpcode.ChartCommentChange:
                    typeId = DomainObjectIds.Program.Type;
                    attributeId = DomainObjectIds.Common.Attributes.CommentDictionary;
                    return;
                case DeltaChangeOpcode.BlockCommentChange:
                    typeId = DomainObjectIds.VariableRoot.Type;
                    attributeId = DomainObjectIds.Common.Attributes.CommentDictionary;
                    return;
                case DeltaChangeOpcode.BlockRelocation:
                    typeId = 38;
                    attributeId = DomainObjectIds.Common.Attributes.Location;
                    return;
                case DeltaChangeOpcode.BlockRename:
                    typeId = DomainObjectIds.VariableRoot.Type;
                    attributeId = DomainObjectIds.VariableRoot.Attributes.Name;
                    return;
                case DeltaChangeOpcode.BlockPartitionChange:
                    typeId = 38;
                    attributeId = DomainObjectIds.Common.Attributes.PartitionId;
                    return;
                case DeltaChangeOpcode.TextblockRelocation:
                    typeId = DomainObjectIds.TextBlock.Type;
                    attributeId = DomainObjectIds.Common.Attributes.Location;
                    return;
                case DeltaChangeOpcode.TextblockPartitionChange:
                    typeId = DomainObjectIds.TextBlock.Type;
                    attributeId = DomainObjectIds.Common.Attributes.PartitionId;
                    return;
                case DeltaChangeOpcode.TextblockResize:
                    typeId = DomainObjectIds.TextBlock.Type;
                    attributeId = DomainObjectIds.Common.Attributes.Size;
                    return;
                case DeltaChangeOpcode.TextblockChange:
                    typeId = DomainObjectIds.TextBlock.Type;
                    attributeId = DomainObjectIds.Common.Attributes.CommentDictionary;
                    return;
                case DeltaChangeOpcode.SubchartRelocation:
                    typeId = DomainObjectIds.ProgramInclusion.Type;
                    attributeId = DomainObjectIds.Common.Attributes.Location;
                    return;
                default:
                    // Structural opcodes such as BlockCreation land here, because they are not
                    // attribute changes.
                    throw new ArgumentOutOfRangeException(nameof(opcode), $"Invalid online attribute change opcode: {opcode}.");
            }
        }
    }
}
