/*
 * Turns model events into sequences of ChangeInfo records: attribute and sequence hook parameters,
 * new or deleted blocks and text blocks, new or deleted connections, and generic pin count
 * changes. Methods written with yield are lazy, so identifier lookups and model reads run only
 * when the result is enumerated. The connection methods validate in a plain outer method and
 * return a private iterator, so bad connections throw at call time instead of at first
 * enumeration. For a new block the order of records is fixed: creation, optional generic pin
 * count, optional absolute sequence, then partition id and location.
 */
using System.Collections.Generic;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.HookHandlers;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalTools;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
    internal static class ChangeInfoFactory
    {
        /// <summary>
        /// Yields a single AttributeChangeInfo. The identifier is resolved by GetObjectIdentifier
        /// on first enumeration, and the object type id comes from the hook's CfcObject.
        /// </summary>
        public static IEnumerable<ChangeInfo> CreateChangeInfo(OnChangeAttributeHookParameter changeDomainInfo)
        {
            var domainObjectIdentifier = GetObjectIdentifier(changeDomainInfo);

            ChangeInfo info = new AttributeChangeInfo(
                objectTypeId: changeDomainInfo.CfcObject.GetObjectType().Id,
                attributeId: changeDomainInfo.AttributeId,
                objectIdentifier: domainObjectIdentifier,
                value: changeDomainInfo.Value);

            yield return info;
        }

        /// <summary>
        /// The creation record carries library GUID and major/minor version, so the block type can
        /// be resolved later in another model. Dependent records follow it, which implies the block
        /// exists before they are applied.
        /// </summary>
        public static IEnumerable<ChangeInfo> CreateChangeInfo(UBlock newBlock)
        {
            UBlockType type = newBlock.UBlockType;
            BlockIdentifier blockIdentifier = InternalModelUtilities.GetBlockIdentifier(newBlock);

            yield return new BlockCreationInfo(
                blockIdentifier: blockIdentifier,
                blockInstancePath: newBlock.FullYdbPath,
                libraryGuid: type.ULibrary.OaDescriptor.Guid,
                blockTypeName: type.Name,
                majorVersion: type.ULibrary.OaDescriptor.MajorVersion,
                minorVersion: type.ULibrary.OaDescriptor.MinorVersion);
            // A generic pin record is emitted only when the block does not use its maximum. For
            // example, with 8 maximal and 3 current generic pins, BlockGenericPinInfo(id, 3) is
            // emitted; with 8 of 8, nothing is.
            if (newBlock.NumberOfGenericPins != newBlock.NumberOfMaximalGenericPins)
            {
                yield return new BlockGenericPinInfo(blockIdentifier, newBlock.NumberOfGenericPins);
            }
            newBlock.TryGetAbsoluteRunSequenceId(out var sequenceId);
            // A sequence record is emitted, as an absolute id (isSequenceIdLocal: false), only
            // when the block's id differs from the root chart's last occupied id. For example,
            // with last occupied id 12, a block placed at 7 yields a record for 7, while a block
            // at 12 yields none.
            if (IsBlockInsertedAfterInbetweenPredecessor(newBlock, sequenceId))
            {
                yield return new BlockSequenceChangeInfo(blockIdentifier, (ushort)sequenceId, isSequenceIdLocal: false);
            }
            yield return new AttributeChangeInfo(DomainObjectIds.FbInvocation.Type, DomainObjectIds.FbInvocation.Attributes.PartitionId, blockIdentifier, newBlock.PartitionId);
            yield return new AttributeChangeInfo(DomainObjectIds.FbInvocation.Type, DomainObjectIds.FbInvocation.Attributes.Location, blockIdentifier, newBlock.Position);
        }

        /// <summary>
        /// The instance path is the owning chart's path lowercased with the DCC culture. The
        /// creation record is followed by partition id, location and size attributes in that order.
        /// </summary>
        public static IEnumerable<ChangeInfo> CreateChangeInfo(UTextBlock newTextblock)
        {
            TextblockIdentifier textblockIdentifier = InternalModelUtilities.GetTextblockIdentifier(newTextblock);

            yield return new TextblockCreationInfo(
                textblockIdentifier: textblockIdentifier,
                textblockInstancePath: newTextblock.UChart.GetPathString().ToLower(DccConstants.DccCultureInfo));
            yield return new AttributeChangeInfo(DomainObjectIds.TextBlock.Type, DomainObjectIds.TextBlock.Attributes.PartitionId, textblockIdentifier, newTextblock.PartitionId);
            yield return new AttributeChangeInfo(DomainObjectIds.TextBlock.Type, DomainObjectIds.TextBlock.Attributes.Location, textblockIdentifier, newTextblock.Location);
            yield return new AttributeChangeInfo(DomainObjectIds.TextBlock.Type, DomainObjectIds.TextBlock.Attributes.Size, textblockIdentifier, newTextblock.Size);
        }

        /// <summary>
        /// Each mapping pairs a changed statement with its new sequence id. Because these ids are
        /// local to the statement's chart level, the records are marked local, unlike the absolute
        /// id used for block creation.
        /// </summary>
        public static IEnumerable<ChangeInfo> CreateChangeInfo(OnChangeSequenceHookParameter changeDomainInfo)
        {
            foreach (var changedIdMapping in changeDomainInfo.GetMappingOfChangedIds())
            {
                if (changedIdMapping.Key.IsBlockStatement)
                {
                    BlockIdentifier blockIdentifier = InternalModelUtilities.GetBlockIdentifier(changedIdMapping.Key.UBlock);
                    yield return new BlockSequenceChangeInfo(blockIdentifier, changedIdMapping.Value, isSequenceIdLocal: true);
                }
                else
                {
                    // Mixed sequence changes are not possible yet!
                    // Pins cannot be reordered.
                    // Any sequence id change is triggered by a simple block sequence change.
                    // A pin sequence change triggered by a creation of generic pins is not a sequence change,
                    // it is fully included in every related creation change.
                    throw new System.NotImplementedException();
                }
            }
        }

        /// <summary>
        /// Not an iterator, so a connection whose sink is not a pin throws immediately when called.
        /// </summary>
        public static IEnumerable<ChangeInfo> CreateDeletionInfo(UConnection uConnection)
        {
            UBlockPin sinkPin = uConnection.GetSinkPin();
            if (sinkPin == null)
            {
                throw new System.ArgumentException("Cannot represent connections with non-pin sinks!");
            }

            // The yield lives in a separate method so that the check above stays eager.
            return TakeDeletionInfoIterator(sinkPin);
        }

        /// <summary>
        /// Both ends must be pins, and the check runs at call time for the same reason as in
        /// CreateDeletionInfo.
        /// </summary>
        public static IEnumerable<ChangeInfo> CreateChangeInfo(UConnection uConnection)
        {
            UBlockPin sinkPin = uConnection.GetSinkPin();
            UBlockPin sourcePin = uConnection.GetSourcePin();
            if (sinkPin == null || sourcePin == null)
            {
                throw new System.ArgumentException("Only pin-pin connections are supported!");
            }

            return TakeCreateChangeInfoIterator(sinkPin, sourcePin);
        }

        public static IEnumerable<ChangeInfo> CreateDeletionInfo(UBlock uBlock)
        {
            yield return new BlockDeletionInfo(InternalModelUtilities.GetBlockIdentifier(uBlock));
        }

        public static IEnumerable<ChangeInfo> CreateDeletionInfo(UTextBlock uTextblock)
        {
            yield return new TextblockDeletionInfo(InternalModelUtilities.GetTextblockIdentifier(uTextblock));
        }

        /// <summary>
        /// Always emits the current generic pin count, even when it equals the maximum, unlike
        /// block creation.
        /// </summary>
        public static IEnumerable<ChangeInfo> CreateGenericPinChangeInfo(UBlock block)
        {
            yield return new BlockGenericPinInfo(InternalModelUtilities.GetBlockIdentifier(block), block.NumberOfGenericPins);
        }

        /// <summary>
        /// Maps the domain object's type id to a wrapper and the matching identifier kind.
        /// VariableRoot and FbInvocation both resolve to the owning block. Program identifies the
        /// chart itself, and ProgramInclusion the chart of the including statement. Any other type
        /// throws NotImplementedException.
        /// </summary>
        private static DomainObjectIdentifier GetObjectIdentifier(OnChangeAttributeHookParameter changeDomainInfo)
        {
            IDomainObject domainObject = changeDomainInfo.CfcObject;
            switch (domainObject.GetObjectType().Id)
            {
                case DomainObjectIds.VariableMember.Type:
                    var uBlockPin = new UBlockPin(domainObject);
                    return InternalModelUtilities.GetPinIdentifier(uBlockPin);
                case DomainObjectIds.IOVariable.Type:
                    var uChartInterface = new UChartInterface(domainObject);
                    return InternalModelUtilities.GetChartInterfaceIdentifier(uChartInterface);
                case DomainObjectIds.VariableRoot.Type:
                case DomainObjectIds.FbInvocation.Type:
                    var generalStatement = new UStatement(domainObject);
                    return InternalModelUtilities.GetBlockIdentifier(generalStatement.UBlock);
                case DomainObjectIds.TextBlock.Type:
                    var textBlock = new UTextBlock(domainObject);
                    return InternalModelUtilities.GetTextblockIdentifier(textBlock);
                case DomainObjectIds.Program.Type:
                    var chart = new UChart(domainObject);
                    return InternalModelUtilities.GetChartStatementIdentifier(chart);
                case DomainObjectIds.ProgramInclusion.Type:
                    var library = new UStatement(domainObject);
                    return InternalModelUtilities.GetChartStatementIdentifier(library.UChart);
                default:
                    throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// True when the block's absolute id is not the root chart's last occupied one, that is,
        /// when it was not placed at the end of the run sequence.
        /// </summary>
        private static bool IsBlockInsertedAfterInbetweenPredecessor(UBlock newBlock, ushort sequenceId)
        {
            return sequenceId != newBlock.URootChart.LastOccupiedRunSequenceId;
        }

        private static IEnumerable<ChangeInfo> TakeDeletionInfoIterator(UBlockPin sinkPin)
        {
            yield return new ConnectionDeletionInfo(InternalModelUtilities.GetPinIdentifier(sinkPin));
        }

        private static IEnumerable<ChangeInfo> TakeCreateChangeInfoIterator(UBlockPin sinkPin, UBlockPin sourcePin)
        {
            yield return new ConnectionCreationInfo(InternalModelUtilities.GetPinIdentifier(sinkPin), InternalModelUtilities.GetPinIdentifier(sourcePin));
        }
    }
}
