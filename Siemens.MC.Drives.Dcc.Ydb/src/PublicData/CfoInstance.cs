/*
 * Identifies one chart object instance by three numbers, DoId, ChartId and InstanceId, and
 * converts it to and from the four-byte form used in YDB streams. That form is the 16-bit
 * ChartIdDoId, with ChartId in the high byte and DoId in the low byte, followed by the 16-bit
 * InstanceId. The packed value is never stored: constructors that take it split it through
 * ReadChartIdAndDoId, and the ChartIdDoId getter rebuilds it from the two bytes. ChartId and DoId
 * stay settable after construction, which ChartIdUpdater relies on, while InstanceId is fixed.
 * Equality and hashing use all three values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.Ydb.Stream;

namespace Siemens.MC.Drives.Dcc.Ydb.PublicData
{
    public sealed class CfoInstance : IEquatable<CfoInstance>
    {
        /// <summary>
        /// Example: ChartId 0x0A and DoId 0x03 give 0x0A03. The value is computed on every read, so
        /// it follows later changes to ChartId or DoId.
        /// </summary>
        public ushort ChartIdDoId
        {
            get { return (ushort)((ushort)(((ushort)ChartId) << (8)) | DoId); }
        }

        #region Constructor

        public CfoInstance(ushort chartIdDoId, ushort instanceId)
        {
            ReadChartIdAndDoId(chartIdDoId);

            InstanceId = instanceId;
        }

        public CfoInstance(CfoInstance cfoInstance)
        {
            if (cfoInstance == null)
            {
                throw new ArgumentNullException("cfoInstance", "The CfoInstance must not be null!");
            }

            ReadChartIdAndDoId(cfoInstance.ChartIdDoId);

            InstanceId = cfoInstance.InstanceId;
        }

        public CfoInstance(byte doId, byte chartId, ushort instanceId)
        {
            DoId = doId;
            ChartId = chartId;
            InstanceId = instanceId;
        }

        /// <summary>
        /// Reads the layout GetBytes writes: two bytes of ChartIdDoId, then two bytes of
        /// InstanceId. Both are decoded with BitConverter, so on little-endian hosts they match the
        /// low-byte-first writer.
        /// </summary>
        public CfoInstance(YdbStream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream", "The Stream must not be null!");
            }

            //chartidDoid:
            ushort chartIdDoId;
            stream.GetBytes(out chartIdDoId);
            ReadChartIdAndDoId(chartIdDoId);

            //runtimeGroupId
            ushort instanceId;
            stream.GetBytes(out instanceId);
            InstanceId = instanceId;
        }

        #endregion

        #region GetBytes

        /// <summary>
        /// Produces four bytes, each field low byte first. For ChartId 0x0A, DoId 0x03 and
        /// InstanceId 5 this is 03 0A 05 00.
        /// </summary>
        internal byte[] GetBytes()
        {
            var stream = new YdbStream(new MemoryStream(100));

            //chartidDoid
            stream.WriteLittleEndian(ChartIdDoId);

            //runtimeGroupId
            stream.WriteLittleEndian(InstanceId);

            return stream.GetBytes();
        }

        #endregion

        /// <summary>
        /// BitConverter.GetBytes uses host byte order, so on little-endian hosts index 0 is the low
        /// byte (DoId) and index 1 the high byte (ChartId). This is the inverse of the ChartIdDoId
        /// getter.
        /// </summary>
        private void ReadChartIdAndDoId(ushort chartIdDoId)
        {
            DoId = BitConverter.GetBytes(chartIdDoId)[0];
            ChartId = BitConverter.GetBytes(chartIdDoId)[1];
        }

        public byte ChartId { get; set; }

        public byte DoId { get; set; }

        public ushort InstanceId { get; }

        /// <summary>
        /// Two instances are equal when InstanceId, ChartId and DoId all match. A null argument
        /// gives false.
        /// </summary>
        public bool Equals(CfoInstance other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (!Equals(InstanceId, other.InstanceId))
            {
                return false;
            }

            if (!Equals(ChartId, other.ChartId))
            {
                return false;
            }

            if (!Equals(DoId, other.DoId))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The hash is built from the same settable values that Equals compares, so an instance
        /// should not have its ChartId or DoId changed while it is a key in a hashed collection.
        /// </summary>
        public override int GetHashCode()
        {
            var listHash = new List<object> {InstanceId, ChartId, DoId};

            return HashCodeHelper.GetXor(listHash);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (!(obj is CfoInstance localObj))
            {
                return false;
            }

            return Equals(localObj);
        }
    }
}
