/*
 * Identifies one pin globally by pairing a CfoInstance (which chart object instance) with a 32-bit
 * PinId. Its serialized form is eight bytes: the PinId first, then the four bytes of the
 * CfoInstance, and both GetBytes and the stream constructor use that order. Equality compares both
 * parts, using CfoInstance's own Equals. The copy constructor builds a new CfoInstance, so later
 * ChartId changes on the copy do not reach the source.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Siemens.MC.Drives.Dcc.Ydb.Stream;
using Siemens.MC.Drives.Dcc.Common.Tools;

namespace Siemens.MC.Drives.Dcc.Ydb.PublicData
{
    public sealed class GlobalPinId : IEquatable<GlobalPinId>
    {
        #region Fields

        public CfoInstance CfoInstance { get; set; }

        private uint m_PinId;

        public uint PinId
        {
            get { return m_PinId; }
            set { m_PinId = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Stores the given CfoInstance by reference, so later changes to it, such as those
        /// ChartIdUpdater makes, show through this pin. Null is not checked here.
        /// </summary>
        public GlobalPinId(CfoInstance cfoInstance, uint pinID)
        {
            CfoInstance = cfoInstance;
            m_PinId = pinID;
        }

        public GlobalPinId(GlobalPinId globalPinId)
        {
            if (globalPinId == null)
            {
                throw new ArgumentNullException("globalPinId", "The GlobalPinId must not be null!");
            }

            CfoInstance = new CfoInstance(globalPinId.CfoInstance);
            m_PinId = globalPinId.m_PinId;
        }

        /// <summary>
        /// The PinId must be read before the CfoInstance because GetBytes writes it first; swapping
        /// the two reads would mix pin bytes with chart bytes.
        /// </summary>
        public GlobalPinId(YdbStream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream", "The stream must not be null!");
            }

            //Pin id
            stream.GetBytes(out m_PinId);

            CfoInstance = new CfoInstance(stream);
        }

        /// <summary>
        /// Constructs a GlobalPinId from the given pinID, blockID and chartId.
        /// </summary>
        /// <param name="pinID">pinID</param>
        /// <param name="blockID">block ID</param>
        /// <param name="chartIdDoId">chart ID and DO ID</param>
        public GlobalPinId(uint pinID, ushort blockID, ushort chartIdDoId)
        {
            // The block ID becomes the CfoInstance's InstanceId, and the packed chartIdDoId is
            // split into ChartId and DoId.
            CfoInstance = new CfoInstance(chartIdDoId, blockID);
            m_PinId = pinID;
        }

        #endregion

        #region GetBytes

        /// <summary>
        /// Example: PinId 7 with ChartIdDoId 0x0A03 and InstanceId 5 gives 07 00 00 00 03 0A 05 00.
        /// </summary>
        internal byte[] GetBytes()
        {
            var stream = new YdbStream(new MemoryStream(100));

            stream.WriteLittleEndian(m_PinId);
            stream.Write(CfoInstance.GetBytes());

            return stream.GetBytes();
        }

        #endregion

        #region IEquatable

        public bool Equals(GlobalPinId other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The static object.Equals handles a null CfoInstance on either side and otherwise
            // calls CfoInstance.Equals, so values are compared rather than references.
            if (!Equals(CfoInstance, other.CfoInstance))
            {
                return false;
            }

            if (!Equals(PinId, other.PinId))
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            var listHash = new List<object>
                           {
                               CfoInstance, PinId
                           };

            return HashCodeHelper.GetXor(listHash);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (!(obj is GlobalPinId localObj))
            {
                return false;
            }

            return Equals(localObj);
        }

        #endregion
    }
}
