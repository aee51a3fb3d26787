/*
 * Carries one configure-function-block request, either built from an instance id, runtime group,
 * predecessor and pin list, or parsed from received bytes. Parsing reads the fixed header fields
 * and finds the block with the same instance id. It resolves that block's library through the
 * package type at the block's package-type index, then asks the library for the block's type,
 * which is needed to decode each pin. GetBytes writes the fields back in the same order, with 16-
 * and 32-bit values little endian, followed by each pin's own bytes.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;
using Siemens.MC.Drives.Dcc.Common.Utilities;
using Siemens.MC.Drives.Dcc.Ydb.PublicData;
using Siemens.MC.Drives.Dcc.Ydb.Stream;

namespace Siemens.MC.Drives.Dcc.Ydb.YdbPacket.RequestType
{
	internal class RequestConfigCfo
	{
		/// <summary>
		/// m_CfoNotGroup stays 0x01 and m_TaskNotGroup stays zero when a request is built in code;
		/// parsing overwrites both from the stream.
		/// </summary>
		private readonly byte m_CfoNotGroup = 0x01;
		private readonly ushort m_InstanceId;
		private readonly ushort m_PredecessorInstanceId;
		private readonly List<Pin> m_Pins = new List<Pin>();
		private readonly ushort m_RuntimeGroupInstanceId;
		private readonly byte m_TaskNotGroup;

        public ushort InstanceId
        {
            get { return m_InstanceId; }
        }

        public ushort RuntimeGroupInstanceId
        {
            get { return m_RuntimeGroupInstanceId; }
        }

        public ushort PredecessorInstanceId
        {
            get { return m_PredecessorInstanceId; }
        }

        public List<Pin> Pins
        {
            get { return m_Pins; }
        }

		public RequestConfigCfo(ushort instanceId, ushort runtimeGroupInstanceId, ushort predecessorInstanceId,
								List<Pin> pins)
		{
			m_InstanceId = instanceId;
			m_RuntimeGroupInstanceId = runtimeGroupInstanceId;
			m_PredecessorInstanceId = predecessorInstanceId;
			m_Pins = pins;
		}

		public RequestConfigCfo(byte[] req, IList<DcbLibrary> libraries, IList<Block> blocks, IList<UmcVersionStamp> packageTypes)
		{
			// packageTypes are required to find the library of the block
			if (packageTypes == null)
			{
				throw new ObjectNullException("Assertion failed: packageTypes object is not populated before the block list are read");
			}

			var stream = new YdbStream(new MemoryStream(100));
			stream.Write(req);
			stream.Position = 0;
			stream.GetBytes(out m_InstanceId);
			stream.GetBytes(out m_TaskNotGroup);
			stream.GetBytes(out m_RuntimeGroupInstanceId);
			stream.GetBytes(out m_CfoNotGroup);
			stream.GetBytes(out m_PredecessorInstanceId);

			uint ConfigModes;
			stream.GetBytes(out ConfigModes);

			// find block
			Block actualBlock = null;
			// The first block whose InstanceId equals the parsed id wins; if none matches, the
			// check below throws ObjectNullException.
			foreach (var block in blocks)
			{
				if (block.InstanceId == m_InstanceId)
				{
					actualBlock = block;
					break;
				}
			}
			if (actualBlock == null)
			{
				throw new ObjectNullException("actualBlock", "Dcc function block object is null");
			}
			var versionStampOfLibraryOfBlock = packageTypes[actualBlock.PackageTypeIndex];
			DcbLibrary library = null;
			if (libraries != null)
			{
				if (libraries.Count > 0)
				{
					// Library choice is the first library whose descriptor Guid equals the package
					// type's Guid, else the first standard library. With a null or empty list, or
					// when neither matches, library stays null and the check below throws.
					library = libraries.FirstOrDefault(lib => lib.OaDescriptor.Guid.Equals(versionStampOfLibraryOfBlock.Guid));
					if (library == null)
					{
						library = libraries.FirstOrDefault(lib => (lib.OaDescriptor.IsStandardLibrary));
					}
				}
			}
			if (library == null)
			{
				throw new ObjectNullException("Package type index of block did not resolve to a library");
			}
			var dcbType = library.GetDcbType(actualBlock.InstanceTypeIndex);
			if (dcbType == null)
			{
				throw new ObjectNullException("actualBlock", "DcbType of block could not be found in library " + library.OaDescriptor.LibraryName);
			}

			uint numberOfPinsToRead;
			stream.GetBytes(out numberOfPinsToRead);
			// The pin count is a 32-bit value from the stream; each pin is decoded against dcbType
			// and appended in stream order.
			for (int pinIdx = 0; pinIdx < numberOfPinsToRead; pinIdx++)
			{
				Pin parameter;
				stream.GetBytes(out parameter, dcbType);
				m_Pins.Add(parameter);
			}
		}

		public byte[] GetBytes()
		{
			var stream = new YdbStream(new MemoryStream(100));
			stream.WriteLittleEndian(m_InstanceId);
			stream.Write(m_TaskNotGroup);
			stream.WriteLittleEndian(m_RuntimeGroupInstanceId);
			stream.Write(m_CfoNotGroup);
			stream.WriteLittleEndian(m_PredecessorInstanceId);
			// A zero fills the 32-bit slot that the parsing constructor reads as config modes.
			stream.Write((uint)0);
			stream.WriteLittleEndian((uint)m_Pins.Count);
			foreach (var pin in m_Pins)
			{
				stream.Write(pin.GetBytes());
			}
			return (stream.GetBytes());
		}
	}
}
