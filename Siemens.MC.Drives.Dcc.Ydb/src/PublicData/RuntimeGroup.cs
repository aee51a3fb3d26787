/*
 * Represents a named runtime group of a chart, together with the CfoInstance that identifies it,
 * and converts it to and from its YDB byte form. A group built in code runs in task T1, so its
 * layer is DccT1, its default-state and task-not-group flags are 1, and its cfo-not-group flag is
 * 0. A group read from a stream takes those flags and the layer from the bytes instead. The name
 * is lowercased when built in code but kept as read when loaded.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.Ydb.Stream;
using Siemens.MC.Drives.Dcc.Ydb.Tools;

namespace Siemens.MC.Drives.Dcc.Ydb.PublicData
{
    public class RuntimeGroup
    {
        #region Fields

        private readonly CfoInstance m_RuntimeGroupInstance;

        private readonly string m_RuntimeGroupName;

        private readonly byte m_CfoNotGroup;

        /// <summary>
        /// These initializers run before each constructor body. The stream constructor overwrites
        /// m_DefaultState and m_TaskNotGroup, but never m_TaskId.
        /// </summary>
        private readonly byte m_DefaultState = 1;

        private readonly Layer m_Layer;

        private readonly TaskId m_TaskId = TaskId.EsDccTaskT1;

        private readonly byte m_TaskNotGroup = 1;

        #endregion

        /// <summary>
        /// The CfoInstance reference cannot be replaced, but its ChartId can still be changed
        /// through it, as ChartIdUpdater does.
        /// </summary>
        internal CfoInstance RuntimeGroupInstance
        {
            get { return m_RuntimeGroupInstance; }
        }

        #region Constructor

        public RuntimeGroup(CfoInstance runtimeGroupInstance, string runtimeGroupName)
        {
            ArgumentForSQ.VerifyNotNull(runtimeGroupName, "runtimeGroupName");

            // m_TaskId is always EsDccTaskT1 at this point, so the layer is always Layer.DccT1.
            m_Layer = TaskIdToTpLayer(m_TaskId);

            m_RuntimeGroupInstance = runtimeGroupInstance;
            //runtime groups are always lower case!
            m_RuntimeGroupName = runtimeGroupName.ToLower(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Layout: counter (2 bytes), default state (1), task-not-group (1), layer (2),
        /// cfo-not-group (1), CfoInstance (4), name length (4), then the name bytes; that is 15
        /// bytes plus the name.
        /// </summary>
        public RuntimeGroup(YdbStream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream", "The Stream must not be null!");
            }

            //counter
            ushort counter;
            // The counter is read only to advance the stream. GetBytes writes InstanceId here, and
            // the instance id is read again as part of the CfoInstance below.
            stream.GetBytes(out counter);

            //default state
            stream.GetBytes(out m_DefaultState);

            //task not group
            stream.GetBytes(out m_TaskNotGroup);

            //tplayer
            ushort rtLayer;
            stream.GetBytes(out rtLayer);
            // The layer number is turned into decimal text and parsed with Enum.Parse, which
            // accepts numeric strings even when no Layer member has that value.
            m_Layer = YdbTools.ConvertToEnum<Layer>(rtLayer.ToString());

            //cfonotgroup
            stream.GetBytes(out m_CfoNotGroup);

            //CfoInstance
            m_RuntimeGroupInstance = new CfoInstance(stream);

            //rtgroupName
            uint lenRuntimeGroupName;
            stream.GetBytes(out lenRuntimeGroupName);

            byte[] rtGroupNameBytes;
            stream.GetBytes(out rtGroupNameBytes, (int) lenRuntimeGroupName);

            // The name is decoded as UTF-8. Names written by GetBytes are ASCII, which UTF-8 reads
            // back unchanged.
            m_RuntimeGroupName = YdbTools.BytesToString(rtGroupNameBytes);
        }

        #endregion

        #region GetBytes

        /// <summary>
        /// Example: InstanceId 5, ChartIdDoId 0x0A03 and name "g1" on a group built in code give 05
        /// 00, 01, 01, the layer as two bytes, 00, 03 0A, 05 00, 02 00 00 00, and then the bytes of
        /// g and 1. InstanceId thus appears twice: once as the counter and once inside the
        /// CfoInstance fields.
        /// </summary>
        internal byte[] GetBytes()
        {
            var stream = new YdbStream(new MemoryStream(100));

            //runtime group id (counter)
            stream.WriteLittleEndian(m_RuntimeGroupInstance.InstanceId);

            //default state
            stream.Write(m_DefaultState);

            //task not group
            stream.Write(m_TaskNotGroup);

            //layer
            stream.WriteLittleEndian((ushort) m_Layer);

            //CfoNotGroup
            stream.Write(m_CfoNotGroup);

            //Sinamics Chart Index
            stream.WriteLittleEndian(m_RuntimeGroupInstance.ChartIdDoId);

            //Instance id
            stream.WriteLittleEndian(m_RuntimeGroupInstance.InstanceId);

            //name len
            stream.WriteLittleEndian((uint) m_RuntimeGroupName.Length);

            //name
            byte[] bytesRuntimeName = new ASCIIEncoding().GetBytes(m_RuntimeGroupName);
            // The length written above is the character count. ASCII writes one byte per character
            // (unmappable characters become '?'), so it matches the number of bytes written here.
            stream.Write(bytesRuntimeName);

            return stream.GetBytes();
        }

        #endregion

        /// <summary>
        /// Maps each of the five DCC tasks to its layer; any other task id gives Layer.MaxLayers.
        /// </summary>
        private static Layer TaskIdToTpLayer(TaskId taskId)
        {
            switch (taskId)
            {
            //we are in an dcc trace single group environment
            case TaskId.EsDccTaskT1:
                return Layer.DccT1;

            case TaskId.EsDccTaskT2:
                return Layer.DccT2;

            case TaskId.EsDccTaskT3:
                return Layer.DccT3;

            case TaskId.EsDccTaskT4:
                return Layer.DccT4;

            case TaskId.EsDccTaskT5:
                return Layer.DccT5;

            default:
                return Layer.MaxLayers;
            }
        }
    }
}
