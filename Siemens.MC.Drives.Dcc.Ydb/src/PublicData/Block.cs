using System;
using System.Collections.Generic;
using Siemens.MC.Drives.Dcc.Ydb.Stream;
using System.IO;
using System.Globalization;
using System.Text;

namespace Siemens.MC.Drives.Dcc.Ydb.PublicData
{
    /// <summary>
    /// A block is an instance of a package type plus some additional information
    /// </summary>
    public class Block
    {
        /// <summary>
        /// The Instance Id assigned by DCC when creating the block (Root-relative instance id).
        /// </summary>
        private readonly ushort m_InstanceId;

        /// <summary>
        /// The Instance Id assigned by DCC when creating the block.
        /// The Instance Id is only valid for the current creation process. It needs not to be the same in the next creation process.
        /// </summary>
        public ushort InstanceId
        {
            get
            {
                return m_InstanceId;
            }
        }

        readonly string m_InstanceName;

        readonly ushort m_PackageTypeIndex;

        /// <summary>
        /// The index within a ydb of the package type used for creation.
        /// </summary>
        public ushort PackageTypeIndex
        {
            get
            {
                return m_PackageTypeIndex;
            }
        }

        /// <summary>
        /// The instance type id.
        /// </summary>
        private readonly uint m_InstanceTypeId;

        public uint InstanceTypeIndex
        {
            get { return m_InstanceTypeId; }
        }

        /// <summary>
        /// A reference to the RuntimeGroup the block is assigned to.
        /// </summary>
        RuntimeGroup m_RuntimeGroup;

        /// <summary>
        /// A reference to the RuntimeGroup the block is assigned to.
        /// </summary>
        public RuntimeGroup RuntimeGroup
        {
            get { return m_RuntimeGroup; }
            set { m_RuntimeGroup = value; }
        }

        /// <summary>
        /// The list of pins the block has.
        /// </summary>
        readonly List<Pin> m_Pins = new List<Pin>();

        /// <summary>
        /// The Instance Id assigned by DCC when creating the predecessor block.
        /// Needed for Activate for defining execution order.
        /// </summary>
        private ushort m_PredecessorInstanceId;

        /// <summary>
        /// See m_PredecessorInstanceId.
        /// </summary>
        public ushort PredecessorInstanceId
        {
            get { return m_PredecessorInstanceId; }
            set { m_PredecessorInstanceId = value; }
        }

        /// <summary>
        /// The list of pins the block has.
        /// </summary>
        public List<Pin> Pins
        {
            get
            {
                // Sorts the shared list in place by PinId on every read. Callers always get
                // ascending pin ids, and the stored order changes too.
                m_Pins.Sort();
                return m_Pins;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="blockInstanceId">The package id.</param>
        /// <param name="blockName"></param>
        /// <param name="chartName"></param>
        /// <param name="packageTypeIndex">Index within ydb of package type.</param>
        /// <param name="instanceTypeId">The instance type id</param>
        /// <param name="runtimeGroup">The runtime group.</param>
        /// <param name="predecessorBlockInstanceId">The instance id of the predecessor block id.</param>
        public Block(ushort blockInstanceId, string blockName, string chartName, ushort packageTypeIndex, uint instanceTypeId,
            RuntimeGroup runtimeGroup, ushort predecessorBlockInstanceId)
        {
            m_PackageTypeIndex = packageTypeIndex;
            m_InstanceId = blockInstanceId;
            // The stored name is "_" + chart + "/" + block in invariant lower case, so chart
            // "Main" with block "Add1" gives "_main/add1". A null name part adds nothing.
            m_InstanceName = ("_" + chartName + "/" + blockName).ToLower(CultureInfo.InvariantCulture);
            m_InstanceTypeId = instanceTypeId;
            m_RuntimeGroup = runtimeGroup;
            m_PredecessorInstanceId = predecessorBlockInstanceId;
        }

        /// <summary>
        /// Constructor fuer DCCptrs
        /// </summary>
        /// <param name="blockInstanceId">The package id.</param>
        /// <param name="blockName"></param>
        /// <param name="instanceTypeIndex">The instance type id</param>
        /// <param name="pacakgeTypeIdx">Index within ydb of package type.</param>
        public Block(ushort blockInstanceId, string blockName, uint instanceTypeIndex, ushort pacakgeTypeIdx)
        {
            m_PackageTypeIndex = pacakgeTypeIdx;
            m_InstanceId = blockInstanceId;
            // Here the name is kept as passed, with no prefix and no lower-casing. The runtime
            // group stays null and the predecessor id stays 0.
            m_InstanceName = blockName;
            m_InstanceTypeId = instanceTypeIndex;
        }

        /// <summary>
        /// Adds a new pin to the block
        /// </summary>
        /// <param name="pin">The pin get added.</param>
        public void AddPin(Pin pin)
        {
            m_Pins.Add(pin);
        }

        /// <summary>
        /// Serializes the block data needed for the creation process.
        /// </summary>
        internal byte[] GetBytesCreation()
        {
            // Creation record: package type index (2 bytes), instance type id (4), instance id
            // (2), name length (4), then the name bytes, with integers little-endian. "_main/add1"
            // makes a 22-byte record.
            YdbStream ydbStream = new YdbStream(new MemoryStream(100));
            ydbStream.WriteLittleEndian(m_PackageTypeIndex);
            ydbStream.WriteLittleEndian(m_InstanceTypeId);
            ydbStream.WriteLittleEndian(m_InstanceId);

            // The length written is the character count. It matches the byte count because
            // ASCIIEncoding gives one byte per character for ASCII names.
            ydbStream.WriteLittleEndian((uint)m_InstanceName.Length);

            ASCIIEncoding encodedString = new ASCIIEncoding();
            byte[] instanceNameArray = encodedString.GetBytes(m_InstanceName);
            ydbStream.Write(instanceNameArray);

            return ydbStream.GetBytes();
        }
    }
}
