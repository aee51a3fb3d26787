/*
 * Converts online-change command transactions to and from a binary delta format made of
 * length-prefixed records. On write, CommandsToByteArray gives each command to
 * GetBytesWithoutLengthField. That method writes a fixed header and then calls the command's
 * ToHeaderlessBytes, which calls back into the matching GetHeaderlessBytes overload here to write
 * the body. On read, ByteStreamToCommands repeatedly calls ReadTransaction, which groups commands
 * between Begin and End control flags. ReadCommand slices out one record, and
 * ParseChangeInfoFromBytes checks versions and dispatches on the opcode to a parse helper. Integer
 * fields in both directions pass through one StreamHelper that is set to the device byte order,
 * and each parse helper reads fields in the same order its writer emits them.
 */
using Siemens.MC.Drives.Dcc.Common.Utilities;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel;
using Siemens.MC.Drives.Dcc.DccLogic.Tools;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
   /// <summary>
   ///  Responsible for the delta file binarization.< br />
   ///  Currently capable of little endian binarization only.
   /// </summary>
   internal class SinamicsDeltaEncoder : IDeviceBinarySpecialist, ICommandBinarizer
   {
      /// <summary>
      /// Block instance paths and textblock paths are written and read as ASCII, so the string
      /// length prefix counts bytes and characters alike; .NET's ASCII encoding turns characters
      /// outside ASCII into '?' when writing.
      /// </summary>
      private static readonly System.Text.Encoding s_TextEncoding = System.Text.Encoding.ASCII;

      /// <summary>
      /// Numeric attribute values take exactly this many bytes on both write and read, whatever the
      /// size of the original value.
      /// </summary>
      private const ushort s_ValuePaddingLength = 8;
      /// <summary>
      /// Written into every command header; when reading, only the Major part is compared, so
      /// records whose minor version differs still parse.
      /// </summary>
      private static readonly HeaderVersion s_UsedHeaderVersion = (HeaderVersion) 0x100;
      /// <summary>
      /// Written into every command header as a single byte; reading rejects a record only when the
      /// Major part differs.
      /// </summary>
      private static readonly CommandVersion s_UsedCommandVersion = (CommandVersion) 0x10;

      /// <summary>
      /// Set once in the constructor and used to configure m_StreamHelper.
      /// </summary>
      private readonly bool m_IsDeviceLittleEndian;

      /// <summary>
      /// Shared by every read and write in this class, so all integer fields follow the same device
      /// byte order.
      /// </summary>
      private readonly StreamHelper m_StreamHelper;

      /// <summary>
      ///  Hack I. Although we only support LE for now, monitor data is BE. <br />
      ///  Turn this off to figure out why.
      /// </summary>
      private readonly bool m_NeedToFlipEndianness = true;

      /// <summary>
      /// Example: with bigEndian false on a little-endian host, the device is little endian and no
      /// flip is needed. With bigEndian true on the same host, m_NeedToFlipEndianness becomes true,
      /// which overrides the field's initializer.
      /// </summary>
      public SinamicsDeltaEncoder(bool bigEndian)
      {
         m_IsDeviceLittleEndian = !bigEndian;
         m_NeedToFlipEndianness = System.BitConverter.IsLittleEndian != m_IsDeviceLittleEndian;
         m_StreamHelper = new StreamHelper(m_IsDeviceLittleEndian);
      }

      /// <summary>
      /// Each record is a 4-byte length that counts itself, followed by the header and body. An
      /// empty Commands collection yields an empty array.
      /// </summary>
      public byte[] CommandsToByteArray(ChangeCommandsTransaction changes)
      {
         var transactionBytes = new MemoryStream();

         foreach (var changeCommand in changes.Commands)
         {
            var commandBytes = GetBytesWithoutLengthField(changeCommand);

            // 4 more bytes than the byte length of the command without header.
            int commandBytesLength = (int)commandBytes.Length + 4;
            // Example: if header and body take 30 bytes, 34 is written here, and ReadCommand later
            // subtracts the 4 again.
            m_StreamHelper.WriteField(commandBytesLength, transactionBytes);

            // Writing leaves the stream at its end, and CopyTo starts at the current position, so
            // without this reset nothing would be copied.
            commandBytes.Position = 0;
            commandBytes.CopyTo(transactionBytes);
         }

         return transactionBytes.ToArray();
      }

      /// <summary>
      /// Reading starts at the stream's current position. The out list is assigned before parsing,
      /// so when a ReadTransaction error is returned, the caller still gets the transactions parsed
      /// before the error; only the exception path nulls it.
      /// </summary>
      public SinamicsResult ByteStreamToCommands(Stream commandBytes, out IEnumerable<IOnlineChangeTransaction> changeEnumerableOut)
      {
         var changeEnumerable = new List<IOnlineChangeTransaction>();
         changeEnumerableOut = changeEnumerable;
         try
         {
            // The loop continues only while at least two bytes remain, so a single trailing byte
            // is ignored rather than parsed.
            while (commandBytes.Position < commandBytes.Length - 1)
            {
               var readCommand = ReadTransaction(commandBytes, out IOnlineChangeTransaction newTransaction);
               if (!readCommand.IsOK)
                  return readCommand;

               changeEnumerable.Add(newTransaction);

               // Reading stops after such a transaction, and any bytes after it are left unread.
               if (newTransaction.Status == TransactionStatus.ErrorNoRollback || newTransaction.Status == TransactionStatus.Unknown)
                  return SinamicsResult.Ok;
            }
            return SinamicsResult.Ok;
         }
         catch (Exception ex) when (ExceptionHandlerForSQ.IsException(ex))
         {
            // Exceptions accepted by the filter are turned into an invalid-file result, and
            // partial results are discarded.
            changeEnumerableOut = null;
            return new SinamicsResult(SinamicsResultCode.Import_Error_InvalidDeltaFile);
         }
      }

      /// <summary>
      ///  All serialization and deserialization functions expect the stream to be at the position after
      ///  the control word (i.e. at status word).
      /// </summary>
      /// <param name="commandBytes"></param>
      private SinamicsResult ReadTransaction(Stream commandBytes, out IOnlineChangeTransaction transactionOut)
      {
         // The last command read is kept outside the loop so its drive object id can label a
         // fragmented transaction.
         ChangeCommand changeCommand;
         // Null until a command carrying the Begin flag opens the transaction.
         ChangeCommandsTransaction changeTransaction = null;
         do
         {
            var parseResult = ReadCommand(commandBytes, out changeCommand);
            if (!parseResult.IsOK)
            {
               transactionOut = null;
               return parseResult;
            }

            bool needCreateTransaction = changeCommand.ControlFlags.HasFlag(ControlFlags.Begin);
            // Continues only when a Begin arrives with no open transaction, or a non-Begin arrives
            // with one already open. A second Begin, or a non-Begin first command, leaves the
            // loop, and the command just read is dropped.
            if (needCreateTransaction != (changeTransaction == null))
               break;   // the change command data is broken

            // A command carrying both Begin and End forms a one-command transaction, because the
            // End check below runs right after creation.
            if (needCreateTransaction)
               changeTransaction = new ChangeCommandsTransaction(changeCommand);
            else
               changeTransaction.Add(changeCommand);

            // Example: flags Begin, none, End yield one transaction of three commands, and the
            // stream is left at the next record.
            if (changeCommand.ControlFlags.HasFlag(ControlFlags.End))
            {
               transactionOut = changeTransaction;
               return SinamicsResult.Ok;
            }
         } while (commandBytes.Position < commandBytes.Length - 1);

         // The transaction didn't end. Add an 'incomplete' command, return ok.
         transactionOut = new FragmentedTransaction(changeCommand.DriveObjectId);
         // A missing End or an out-of-order Begin still returns Ok with a FragmentedTransaction,
         // so ByteStreamToCommands adds it and decides by its Status whether to keep reading.
         return SinamicsResult.Ok;
      }

      /// <summary>
      /// Reads a single change command from an MR file stream.
      /// </summary>
      /// <param name="commandBytes">Byte stream containing the MR file contents.</param>
      /// <param name="changeCommand">Result command </param>
      /// <returns>An error result if the command could not be read or parsed.</returns>
      private SinamicsResult ReadCommand(Stream commandBytes, out ChangeCommand changeCommand)
      {
         // The length counts its own 4 bytes, so it must be at least 4, and the rest must fit in
         // the bytes left. Example: 34 needs 30 more bytes, while 3 is rejected.
         var byteCommandLength = m_StreamHelper.ReadIntField(commandBytes);
         if (byteCommandLength < 4 || byteCommandLength - 4 > commandBytes.Length - commandBytes.Position)
         {
            changeCommand = null;
            return new SinamicsResult(SinamicsResultCode.Import_Error_InvalidDeltaFile);
         }

         // Parsing works on a private copy of exactly the declared length, so the outer stream
         // always advances by the full record even if a parser reads fewer bytes.
         var byteCommand = new byte[byteCommandLength - 4];

         // Stream.Read may return fewer bytes than asked; a short read is treated as a truncated
         // file.
         if (commandBytes.Read(byteCommand, 0, byteCommand.Length) == byteCommand.Length)
            return ParseChangeInfoFromBytes(new MemoryStream(byteCommand), out changeCommand);

         changeCommand = null;
         return new SinamicsResult(SinamicsResultCode.Import_Error_InvalidDeltaFile);
      }

      #region Binary Serialization Methods.

      /// <summary>
      /// The body is the identifier's id sequence followed by the value. Numeric opcodes use the
      /// fixed 8-byte slot, and text-like opcodes use a ushort length prefix followed by the raw
      /// bytes. The returned stream is positioned at its end.
      /// </summary>
      public Stream GetHeaderlessBytes(AttributeChangeCommand changeCommand)
      {
         var workingStream = new MemoryStream();

         WriteIdSequence(changeCommand.ObjectIdentifier, workingStream);

         if (changeCommand.IsValueConfinedNumeric())
         {
            // Hack II. This is where EE screws BE devices up.
            var paddedValueBytes = PadBytesToLength(changeCommand.ValueBytes, s_ValuePaddingLength);
            // When host and device byte orders differ, the whole 8-byte slot is reversed, so the
            // example above becomes 00 00 00 00 00 00 02 01.
            if (m_NeedToFlipEndianness)
               paddedValueBytes = paddedValueBytes.Reverse().ToArray();

            m_StreamHelper.WriteField(paddedValueBytes, workingStream);
         }
         else
         {
            // Text-like values such as names and comments keep their exact length instead of the
            // fixed numeric slot.
            WriteByteArrayWithLength(workingStream, changeCommand.ValueBytes);
         }

         return workingStream;
      }

      /// <summary>
      /// The layout is block id sequence, block type id, major version, minor version, 16 GUID
      /// bytes and the length-prefixed ASCII instance path. ParseBlockCreation reads fields in this
      /// same order.
      /// </summary>
      public Stream GetHeaderlessBytes(BlockCreationCommand changeCommand)
      {
         Stream workingStream = new MemoryStream();

         WriteIdSequence(changeCommand.BlockIdentifier, workingStream);
         m_StreamHelper.WriteField((ushort)changeCommand.BlockTypeId, workingStream);
         m_StreamHelper.WriteField(changeCommand.BlockMajorVersion, workingStream);
         m_StreamHelper.WriteField(changeCommand.BlockMinorVersion, workingStream);
         // ReadGuid passes the bytes through the same FlipGuidDotnetBytes helper before building
         // the Guid.
         m_StreamHelper.WriteField(SinamicsRTUtilities.FlipGuidDotnetBytes(changeCommand.LibraryGuid.ToByteArray()), workingStream);
         WriteStringFieldWithLength(changeCommand.BlockInstancePath, workingStream);

         return workingStream;
      }

      /// <summary>
      /// The sink pin id is followed by a zero ushort, which ParseConnectionDeletion reads and
      /// discards.
      /// </summary>
      public Stream GetHeaderlessBytes(ConnectionDeletionCommand changeInfo)
      {
         Stream workingStream = new MemoryStream();
         WriteIdSequence(changeInfo.SinkPinIdentifier, workingStream);
         m_StreamHelper.WriteField((ushort)0, workingStream);
         return workingStream;
      }

      /// <summary>
      /// The layout is source pin, zero, other drive object id, sink pin, zero. When parsing, both
      /// pins get the drive object id from the header; otherDoId is kept only as its own value.
      /// </summary>
      public Stream GetHeaderlessBytes(ConnectionCreationCommand changeInfo)
      {
         Stream workingStream = new MemoryStream();
         WriteIdSequence(changeInfo.SourcePinIdentifier, workingStream);
         m_StreamHelper.WriteField((ushort)0, workingStream);
         m_StreamHelper.WriteField(changeInfo.OtherDoId, workingStream);
         WriteIdSequence(changeInfo.SinkPinIdentifier, workingStream);
         m_StreamHelper.WriteField((ushort)0, workingStream);
         return workingStream;
      }

      /// <summary>
      /// The body is only the block id sequence.
      /// </summary>
      public Stream GetHeaderlessBytes(BlockDeletionCommand blockDeletionCommand)
      {
         Stream workingStream = new MemoryStream();
         WriteIdSequence(blockDeletionCommand.BlockIdentifier, workingStream);
         return workingStream;
      }

      /// <summary>
      /// The body is only the textblock id sequence.
      /// </summary>
      public Stream GetHeaderlessBytes(TextblockDeletionCommand blockDeletionCommand)
      {
         Stream workingStream = new MemoryStream();
         WriteIdSequence(blockDeletionCommand.TextblockIdentifier, workingStream);
         return workingStream;
      }

      /// <summary>
      /// The textblock id sequence is followed by its length-prefixed ASCII path.
      /// </summary>
      public Stream GetHeaderlessBytes(TextblockCreationCommand changeCommand)
      {
         var workingStream = new MemoryStream();

         WriteIdSequence(changeCommand.TextblockIdentifier, workingStream);
         WriteStringFieldWithLength(changeCommand.TextblockInstancePath, workingStream);

         return workingStream;
      }

      /// <summary>
      /// The block id sequence is followed by the new sequence id, read back by
      /// ParseBlockSequenceChange.
      /// </summary>
      public Stream GetHeaderlessBytes(BlockSequenceChangeCommand blockSequenceChangeCommand)
      {
         Stream workingStream = new MemoryStream();
         WriteIdSequence(blockSequenceChangeCommand.BlockIdentifier, workingStream);
         m_StreamHelper.WriteField(blockSequenceChangeCommand.NewSequenceId, workingStream);
         return workingStream;
      }

      /// <summary>
      /// The block id sequence is followed by the generic pin count, read back by
      /// ParseBlockGenericPinCountChange.
      /// </summary>
      public Stream GetHeaderlessBytes(BlockGenericPinCommand changeCommand)
      {
         Stream workingStream = new MemoryStream();
         WriteIdSequence(changeCommand.BlockIdentifier, workingStream);
         m_StreamHelper.WriteField(changeCommand.GenericPinCount, workingStream);
         return workingStream;
      }

      /// <summary>
      /// The header order is header version, control flags, status flags, a zero byte, two zero
      /// ushorts, opcode, command version, two zero bytes and drive object id.
      /// ParseChangeInfoFromBytes reads the same order and discards the zero fields.
      /// </summary>
      private Stream GetBytesWithoutLengthField(ChangeCommand changeCommand)
      {
         var workingStream = new MemoryStream();

         m_StreamHelper.WriteField((ushort)s_UsedHeaderVersion, workingStream);
         m_StreamHelper.WriteField((ushort)changeCommand.ControlFlags, workingStream);
         m_StreamHelper.WriteField((ushort)changeCommand.StatusFlags, workingStream);
         m_StreamHelper.WriteField((byte)0, workingStream);
         m_StreamHelper.WriteField((ushort)0, workingStream);
         m_StreamHelper.WriteField((ushort)0, workingStream);
         m_StreamHelper.WriteField(changeCommand.Opcode, workingStream);
         m_StreamHelper.WriteField((byte)s_UsedCommandVersion, workingStream);
         m_StreamHelper.WriteField((byte)0, workingStream);
         m_StreamHelper.WriteField((byte)0, workingStream);
         m_StreamHelper.WriteField(changeCommand.DriveObjectId, workingStream);
         // The command dispatches back to the GetHeaderlessBytes overload for its own type through
         // ICommandBinarizer.
         var headerlessCommandBytes = changeCommand.ToHeaderlessBytes(this);
         // Each body stream is returned positioned at its end, so it must be rewound before
         // copying.
         headerlessCommandBytes.Position = 0;

         headerlessCommandBytes.CopyTo(workingStream);

         return workingStream;
      }

      /// <summary>
      /// An empty string writes a zero length and no bytes; a null string throws at ToCharArray.
      /// </summary>
      private void WriteStringFieldWithLength(string str, Stream workingStream)
      {
         byte[] nameBytes = s_TextEncoding.GetBytes(str.ToCharArray());

         m_StreamHelper.WriteField((ushort)nameBytes.Length, workingStream);
         m_StreamHelper.WriteField(nameBytes, workingStream);
      }

      private void WriteByteArrayWithLength(Stream workingStream, byte[] bytes)
      {
         m_StreamHelper.WriteField((ushort)bytes.Length, workingStream);
         m_StreamHelper.WriteField(bytes, workingStream);
      }

      /// <summary>
      /// No count is written, so the reader must know how many fields follow from the opcode: three
      /// for a block, four for a pin and two for a textblock or chart statement.
      /// </summary>
      private void WriteIdSequence(DomainObjectIdentifier objetIdentifier, Stream workingStream)
      {
         foreach (var id in objetIdentifier.GetIdSequence())
            m_StreamHelper.WriteField(id, workingStream);
      }

      /// <summary>
      /// The input is copied into a zero-filled array. On a little-endian host it starts at offset
      /// 0; otherwise it is right-aligned, so 2 input bytes land at offset 6 of 8.
      /// </summary>
      private byte[] PadBytesToLength(byte[] input, ushort desiredLength)
      {
         var output = new byte[desiredLength];

         // second part is a hack. because we are writing numeric values with wrong endianness.
         var offset = BitConverter.IsLittleEndian ? 0 : desiredLength - input.Length;
         Array.Copy(input, 0, output, offset, input.Length);

         return output;
      }

      #endregion Binary Serialization Methods.

      #region Deserialization Methods.

      /// <summary>
      /// One 2-byte buffer is reused for every ushort read. On a version mismatch or unknown
      /// opcode, the out command stays null and an unsupported-version result is returned.
      /// </summary>
      private SinamicsResult ParseChangeInfoFromBytes(Stream commandByteStream, out ChangeCommand changeCommand)
      {
         changeCommand = null;

         var headerBuffer = new byte[2];

         // Only the Major part is checked, matching the tolerance described on
         // s_UsedHeaderVersion.
         var headerVersion = (HeaderVersion)m_StreamHelper.ReadField(headerBuffer, commandByteStream);
         if (headerVersion.Major != s_UsedHeaderVersion.Major)
            return new SinamicsResult(SinamicsResultCode.OnlineEngineering_Error_NotSupportedDeltaChangeVersion);

         var controlFlags = (ControlFlags)m_StreamHelper.ReadField(headerBuffer, commandByteStream);
         var statusFlags = (StatusFlags)m_StreamHelper.ReadField(headerBuffer, commandByteStream);

         // These reads skip the zero byte and two zero ushorts that GetBytesWithoutLengthField
         // writes, keeping the stream aligned with the opcode.
         m_StreamHelper.ReadByteField(commandByteStream);
         m_StreamHelper.ReadField(headerBuffer, commandByteStream);
         m_StreamHelper.ReadField(headerBuffer, commandByteStream);

         var opcode = m_StreamHelper.ReadField(headerBuffer, commandByteStream);

         var commandVersion = (CommandVersion)m_StreamHelper.ReadByteField(commandByteStream);
         if (commandVersion.Major != s_UsedCommandVersion.Major)
            return new SinamicsResult(SinamicsResultCode.OnlineEngineering_Error_NotSupportedDeltaChangeVersion);

         // These reads skip the two zero bytes written after the command version.
         m_StreamHelper.ReadByteField(commandByteStream);
         m_StreamHelper.ReadByteField(commandByteStream);

         // This drive object id is passed to every identifier reader, since id sequences
         // themselves are read without it.
         var driveObjectId = m_StreamHelper.ReadField(headerBuffer, commandByteStream);

         // Several opcodes share a parser; the opcode is passed on where the resulting
         // AttributeChangeCommand must remember which attribute changed.
         switch ((DeltaChangeOpcode)opcode)
         {
            case DeltaChangeOpcode.PinValueChange:
            case DeltaChangeOpcode.PinCommentChange:
               changeCommand = ParsePinAttributeChange(commandByteStream, headerBuffer, opcode, driveObjectId);
               break;
            case DeltaChangeOpcode.BlockRename:
            case DeltaChangeOpcode.BlockRelocation:
            case DeltaChangeOpcode.BlockPartitionChange:
            case DeltaChangeOpcode.BlockCommentChange:
               changeCommand = ParseBlockAttributeChange(commandByteStream, headerBuffer, opcode, driveObjectId);
               break;
            case DeltaChangeOpcode.ChartCommentChange:
            case DeltaChangeOpcode.SubchartRelocation:
               changeCommand = ParseChartStatementAttributeChange(commandByteStream, headerBuffer, opcode, driveObjectId);
               break;
            case DeltaChangeOpcode.BlockCreation:
               changeCommand = ParseBlockCreation(commandByteStream, headerBuffer, driveObjectId);
               break;
            case DeltaChangeOpcode.TextblockCreation:
               changeCommand = ParseTextblockCreation(commandByteStream, headerBuffer, driveObjectId);
               break;
            case DeltaChangeOpcode.TextblockRelocation:
            case DeltaChangeOpcode.TextblockPartitionChange:
            case DeltaChangeOpcode.TextblockChange:
            case DeltaChangeOpcode.TextblockResize:
               changeCommand = ParseTextblockAttributeChange(commandByteStream, headerBuffer, opcode, driveObjectId);
               break;
            case DeltaChangeOpcode.ConnectionDeletion:
               changeCommand = ParseConnectionDeletion(commandByteStream, headerBuffer, driveObjectId);
               break;
            case DeltaChangeOpcode.ConnectionCreation:
               changeCommand = ParseConnectionCreation(commandByteStream, headerBuffer, driveObjectId);
               break;
            case DeltaChangeOpcode.BlockDeletion:
               changeCommand = ParseBlockDeletion(commandByteStream, headerBuffer, driveObjectId);
               break;
            case DeltaChangeOpcode.TextblockDeletion:
               changeCommand = ParseTextblockDeletion(commandByteStream, headerBuffer, driveObjectId);
               break;
            case DeltaChangeOpcode.BlockSequenceChange:
               changeCommand = ParseBlockSequenceChange(commandByteStream, headerBuffer, driveObjectId);
               break;
            case DeltaChangeOpcode.BlockGenericPinCountChange:
               changeCommand = ParseBlockGenericPinCountChange(commandByteStream, headerBuffer, driveObjectId);
               break;
            default:
               return new SinamicsResult(SinamicsResultCode.OnlineEngineering_Error_NotSupportedDeltaChangeVersion);
         }

         // The parse helpers build commands without flags, so the header's flags are copied on
         // afterwards.
         changeCommand.ControlFlags = controlFlags;
         changeCommand.StatusFlags = statusFlags;

         return SinamicsResult.Ok;
      }

      private ChangeCommand ParseBlockSequenceChange(Stream commandByteStream, byte[] ushortBuffer, ushort driveObjectId)
      {
         var blockIdentifier = ReadBlockIdentifier(commandByteStream, ushortBuffer, driveObjectId);

         var newSequenceId = m_StreamHelper.ReadField(ushortBuffer, commandByteStream);

         return new BlockSequenceChangeCommand(blockIdentifier, newSequenceId);
      }

      private ChangeCommand ParseBlockGenericPinCountChange(Stream commandByteStream, byte[] ushortBuffer, ushort driveObjectId)
      {
         var blockIdentifier = ReadBlockIdentifier(commandByteStream, ushortBuffer, driveObjectId);

         var genericPins = m_StreamHelper.ReadField(ushortBuffer, commandByteStream);

         return new BlockGenericPinCommand(blockIdentifier, genericPins);
      }

      private ChangeCommand ParseBlockDeletion(Stream commandByteStream, byte[] ushortBuffer, ushort driveObjectId)
      {
         var blockIdentifier = ReadBlockIdentifier(commandByteStream, ushortBuffer, driveObjectId);
         return new BlockDeletionCommand(blockIdentifier);
      }

      private ChangeCommand ParseTextblockDeletion(Stream commandByteStream, byte[] ushortBuffer, ushort driveObjectId)
      {
         var textblockIdentifier = ReadTextblockIdentifier(commandByteStream, ushortBuffer, driveObjectId);
         return new TextblockDeletionCommand(textblockIdentifier);
      }

      /// <summary>
      /// The field order mirrors GetHeaderlessBytes(ConnectionCreationCommand). The constructor
      /// takes the sink first, unlike the stream order.
      /// </summary>
      private ChangeCommand ParseConnectionCreation(Stream commandByteStream, byte[] ushortBuffer, ushort driveObjectId)
      {
         var sourcePinIdentifier = ReadPinIdentifier(commandByteStream, ushortBuffer, driveObjectId);
         // This read discards the zero ushort after the source pin.
         m_StreamHelper.ReadField(ushortBuffer, commandByteStream);

         var otherDoId = m_StreamHelper.ReadField(ushortBuffer, commandByteStream);

         var sinkPinIdentifier = ReadPinIdentifier(commandByteStream, ushortBuffer, driveObjectId);
         // This read discards the zero ushort after the sink pin.
         m_StreamHelper.ReadField(ushortBuffer, commandByteStream);

         return new ConnectionCreationCommand(sinkPinIdentifier, sourcePinIdentifier, otherDoId);
      }

      private ChangeCommand ParseBlockCreation(Stream commandByteStream, byte[] ushortBuffer, ushort driveObjectId)
      {
         var blockId = ReadBlockIdentifier(commandByteStream, ushortBuffer, driveObjectId);
         // This is the block type id, written as a ushort by
         // GetHeaderlessBytes(BlockCreationCommand).
         ushort tempByteVal = m_StreamHelper.ReadField(ushortBuffer, commandByteStream);
         ushort majorVersion = m_StreamHelper.ReadField(ushortBuffer, commandByteStream);
         ushort minorVersion = m_StreamHelper.ReadField(ushortBuffer, commandByteStream);
         var libraryGuid = ReadGuid(commandByteStream);

         var blockInstancePath = ReadStringFieldWithPrefixedLength(commandByteStream, ushortBuffer);
         return new BlockCreationCommand(blockId, blockInstancePath, libraryGuid, tempByteVal, majorVersion, minorVersion);
      }

      private ChangeCommand ParseTextblockCreation(Stream commandByteStream, byte[] ushortBuffer, ushort driveObjectId)
      {
         var textblockId = ReadTextblockIdentifier(commandByteStream, ushortBuffer, driveObjectId);
         var textblockInstancePath = ReadStringFieldWithPrefixedLength(commandByteStream, ushortBuffer);
         return new TextblockCreationCommand(textblockId, textblockInstancePath);
      }

      private ChangeCommand ParseConnectionDeletion(Stream commandByteStream, byte[] ushortBuffer, ushort driveObjectId)
      {
         var sinkPinIdentifier = ReadPinIdentifier(commandByteStream, ushortBuffer, driveObjectId);
         m_StreamHelper.ReadField(ushortBuffer, commandByteStream);

         return new ConnectionDeletionCommand(sinkPinIdentifier);
      }

      private ChangeCommand ParsePinAttributeChange(Stream commandByteStream, byte[] ushortBuffer, ushort opcode, ushort driveObjectId)
      {
         var pinIdentifier = ReadPinIdentifier(commandByteStream, ushortBuffer, driveObjectId);
         return ParseAttributeChangeInner(commandByteStream, ushortBuffer, opcode, pinIdentifier);
      }

      private ChangeCommand ParseBlockAttributeChange(Stream commandByteStream, byte[] ushortBuffer, ushort opcode, ushort driveObjectId)
      {
         var blockIdentifier = ReadBlockIdentifier(commandByteStream, ushortBuffer, driveObjectId);
         return ParseAttributeChangeInner(commandByteStream, ushortBuffer, opcode, blockIdentifier);
      }

      private ChangeCommand ParseChartStatementAttributeChange(Stream commandByteStream, byte[] ushortBuffer, ushort opcode, ushort driveObjectId)
      {
         var chartStatementIdentifier = ReadChartStatementIdentifier(commandByteStream, ushortBuffer, driveObjectId);
         return ParseAttributeChangeInner(commandByteStream, ushortBuffer, opcode, chartStatementIdentifier);
      }

      private ChangeCommand ParseTextblockAttributeChange(Stream commandByteStream, byte[] ushortBuffer, ushort opcode, ushort driveObjectId)
      {
         var textblockIdentifier = ReadTextblockIdentifier(commandByteStream, ushortBuffer, driveObjectId);
         return ParseAttributeChangeInner(commandByteStream, ushortBuffer, opcode, textblockIdentifier);
      }

      /// <summary>
      /// Numeric opcodes read the fixed 8-byte slot through ReadNumericField. Other opcodes read a
      /// ushort length and then that many bytes.
      /// </summary>
      private ChangeCommand ParseAttributeChangeInner(Stream commandByteStream, byte[] ushortBuffer, ushort opcode, DomainObjectIdentifier objectIdentifier)
      {
         byte[] valueBytes;
         if (AttributeChangeCommand.IsValueConfinedNumeric((DeltaChangeOpcode)opcode))
         {
            valueBytes = new byte[s_ValuePaddingLength];
            m_StreamHelper.ReadNumericField(ref valueBytes, commandByteStream);
         }
         else
         {
            var valueLength = m_StreamHelper.ReadField(ushortBuffer, commandByteStream);
            valueBytes = new byte[valueLength];
            // A short read is tolerated; the unread tail of valueBytes stays zero, since new
            // arrays are zero-filled.
            if (commandByteStream.Read(valueBytes, 0, valueLength) < valueLength)
               DummyFunctionForSQ.DoNothing();
         }

         return new AttributeChangeCommand(opcode, objectIdentifier, valueBytes);
      }

      /// <summary>
      /// A pin is addressed by its block's three fields plus one ushort for pin type and index.
      /// </summary>
      private PinIdentifier ReadPinIdentifier(Stream commandBytes, byte[] ushortBuffer, ushort driveObjectId)
      {
         var newBlockIdentifier = ReadBlockIdentifier(commandBytes, ushortBuffer, driveObjectId);
         ushort pinTypeAndIndex = m_StreamHelper.ReadField(ushortBuffer, commandBytes);

         return new PinIdentifier(newBlockIdentifier, pinTypeAndIndex);
      }

      /// <summary>
      /// Reads chart index, subchart port index and block index in that order, then combines the
      /// chart index with the header's drive object id.
      /// </summary>
      private BlockIdentifier ReadBlockIdentifier(Stream commandBytes, byte[] ushortBuffer, ushort driveObjectId)
      {
         ushort blockChartIndex = m_StreamHelper.ReadField(ushortBuffer, commandBytes);
         ushort subChartPortIndex = m_StreamHelper.ReadField(ushortBuffer, commandBytes);
         ushort blockIndex = m_StreamHelper.ReadField(ushortBuffer, commandBytes);

         var chartId = new ChartIdentifier(driveObjectId, blockChartIndex);
         return new BlockIdentifier(chartId, subChartPortIndex, blockIndex);
      }

      /// <summary>
      /// Reads chart index then textblock index, mirroring the textblock id sequence.
      /// </summary>
      private TextblockIdentifier ReadTextblockIdentifier(Stream commandBytes, byte[] ushortBuffer, ushort driveObjectId)
      {
         ushort chartIndex = m_StreamHelper.ReadField(ushortBuffer, commandBytes);
         ushort textblockIndex = m_StreamHelper.ReadField(ushortBuffer, commandBytes);

         var chartId = new ChartIdentifier(driveObjectId, chartIndex);
         return new TextblockIdentifier(chartId, textblockIndex);
      }

      /// <summary>
      /// Reads chart index then statement index for chart comment and subchart relocation changes.
      /// </summary>
      private ChartStatementIdentifier ReadChartStatementIdentifier(Stream commandBytes, byte[] ushortBuffer, ushort driveObjectId)
      {
         ushort chartIndex = m_StreamHelper.ReadField(ushortBuffer, commandBytes);
         ushort statementIndex = m_StreamHelper.ReadField(ushortBuffer, commandBytes);

         var chartId = new ChartIdentifier(driveObjectId, chartIndex);
         return new ChartStatementIdentifier(chartId, statementIndex);
      }

      /// <summary>
      ///   Format: Field | Length <br />
      ///  Field length <br />
      ///  byte-string  | [field length] <br />
      /// </summary>
      /// <param name="ushortBuffer">
      ///  Used to read the length of the string.
      /// </param>
      private string ReadStringFieldWithPrefixedLength(Stream commandBytes, byte[] ushortBuffer)
      {
         // A zero length gives an empty string, and a short read also returns an empty string
         // rather than an error.
         ushort typeNameLength = m_StreamHelper.ReadField(ushortBuffer, commandBytes);
         var typeNameBytes = new byte[typeNameLength];
         if (commandBytes.Read(typeNameBytes, 0, typeNameLength) != typeNameLength)
            return string.Empty;
         return s_TextEncoding.GetString(typeNameBytes);
      }

      /// <summary>
      /// A short read returns Guid.Empty instead of failing the parse.
      /// </summary>
      private static Guid ReadGuid(Stream commandBytes)
      {
         var guidBytes = new byte[16];
         if (commandBytes.Read(guidBytes, 0, 16) != 16)
            return Guid.Empty;

         guidBytes = SinamicsRTUtilities.FlipGuidDotnetBytes(guidBytes);
         return new Guid(guidBytes);
      }

      #endregion Deserialization Methods.
   }

   /// <summary>
   /// Raw command for a single attribute change. The opcode says which attribute changed, and the
   /// value bytes are either an 8-byte numeric slot or a length-prefixed text value.
   /// </summary>
   internal class AttributeChangeCommand : ChangeCommand
   {
      public DomainObjectIdentifier ObjectIdentifier { get; }
      public byte[] ValueBytes { get; }

      /// <summary>
      /// The drive object id comes from the identifier rather than being stored separately.
      /// </summary>
      public override ushort DriveObjectId => ObjectIdentifier.GetDriveObjectId();

      public AttributeChangeCommand(ushort opcode, DomainObjectIdentifier objectIdentifier, byte[] valueBytes)
          : base(opcode)
      {
         ObjectIdentifier = objectIdentifier;
         ValueBytes = valueBytes;
      }

      /// <summary>
      /// Converts through the processor's ConvertFromRaw overload for this type.
      /// </summary>
      public override ChangeInfo ProcessToChangeInfo(IDeltaChangeProcessor changeProcessor)
      {
         return changeProcessor.ConvertFromRaw(this);
      }

      /// <summary>
      /// Serializes through the binarizer's overload for this type, which is how
      /// GetBytesWithoutLengthField reaches the right body writer.
      /// </summary>
      public override Stream ToHeaderlessBytes(ICommandBinarizer commandBinarizer)
      {
         return commandBinarizer.GetHeaderlessBytes(this);
      }

      internal bool IsValueConfinedNumeric()
      {
         return IsValueConfinedNumeric((DeltaChangeOpcode)Opcode);
      }

      /// <summary>
      /// Only the listed text-like opcodes are length-prefixed. Every other opcode, including
      /// values not named here, is treated as an 8-byte numeric value.
      /// </summary>
      internal static bool IsValueConfinedNumeric(DeltaChangeOpcode attributeChangeType)
      {
         switch (attributeChangeType)
         {
            case DeltaChangeOpcode.BlockRename:
            case DeltaChangeOpcode.PinCommentChange:
            case DeltaChangeOpcode.ChartCommentChange:
            case DeltaChangeOpcode.TextblockChange:
            case DeltaChangeOpcode.BlockCommentChange:
               return false;
            default:
               return true;
         }
      }
   }

   /// <summary>
   /// Model-level description of a new block that is converted to a raw command through
   /// IDeltaChangeProcessor.ConvertToRaw and applied through IDeltaChangeModelAdapter.
   /// </summary>
   internal class BlockCreationInfo : CreationChangeInfo
   {
      public BlockIdentifier BlockIdentifier { get; }
      public string BlockInstancePath { get; }
      public Guid LibraryGuid { get; }
      public string BlockTypeName { get; }
      public ushort BlockMajorVersion { get; }
      public ushort BlockMinorVersion { get; }
      public override ushort DriveObjectId => BlockIdentifier.GetDriveObjectId();

      public BlockCreationInfo(BlockIdentifier blockIdentifier,
                               string blockInstancePath,
                               Guid libraryGuid,
                               string blockTypeName,
                               ushort majorVersion,
                               ushort minorVersion)
      {
         BlockIdentifier = blockIdentifier;
         BlockInstancePath = blockInstancePath;
         LibraryGuid = libraryGuid;
         BlockTypeName = blockTypeName;
         BlockMajorVersion = majorVersion;
         BlockMinorVersion = minorVersion;
      }

      /// <summary>
      /// Only the chart at the root of the block identifier is reported, no matter which model
      /// context is passed.
      /// </summary>
      public override IEnumerable<ChartIdentifier> GetAffectedChartIdentifiers(IModelContextProvider modelContextProvider)
      {
         return new ChartIdentifier[] { BlockIdentifier.RootChartIdentifier };
      }

      public override ChangeCommand ProcessToCommand(IDeltaChangeProcessor serializer) => serializer.ConvertToRaw(this);

      public override void TakeEffect(IDeltaChangeModelAdapter changeApplier)
      {
         changeApplier.ApplyChange(this);
      }
   }

   /// <summary>
   /// Base for model-level changes. ProcessToCommand turns one into a raw ChangeCommand for
   /// encoding, and TakeEffect applies it to the model through the adapter's overload for the
   /// concrete type.
   /// </summary>
   internal abstract class ChangeInfo
   {
      public abstract ushort DriveObjectId { get; }

      public abstract IEnumerable<ChartIdentifier> GetAffectedChartIdentifiers(IModelContextProvider modelContextProvider);

      public abstract ChangeCommand ProcessToCommand(IDeltaChangeProcessor translator);

      public abstract void TakeEffect(IDeltaChangeModelAdapter changeApplier);
   }
}
