/*
 * Describes one routing area of an element as a set of named sub-areas whose bounding rectangle
 * comes from the element, and writes or reads that area as a fixed record of binary fields. ToByte
 * and FromByte skip the same cases (an Ignore type, or no sub-area found on the element). A reader
 * therefore stays in step with the stream only when the element has the same areas as when the
 * record was written. After a read, the stored result code decides whether the area counts as
 * accepted.
 */
using System;
using System.IO;

namespace Siemens.Welrator.FunctionCharts.EditorKernel {
    internal class ElementArea
    {
        public enum RoutingTypes
        {
            Undef = 0,
            BlockArea = 1,
            InArea = 2,
            OutArea = 3,
            InAreaTop = 4,
            OutAreaTop = 5,
            InAreaBottom = 6,
            OutAreaBottom = 7,
            Parameter = 8,
            ParameterOut = 9,
            FreeMarginLeft = 10,
            FreeMarginRight = 11,
            Other = 12,
            Ignore = 13
        }

        /// <summary>
        /// Byte estimate per area; ObjectArea.MemorySize multiplies it by the number of areas in
        /// its tree.
        /// </summary>
        public const int AREASIZE = 28;

        public RoutingTypes Type
        {
            get
            {
                return m_Data.RoutingType;
            }
        }

        public AreaResult Result
        {
            get
            {
                return m_Result;
            }
        }

        public enum ReadResult
        {
            OK = 0,
            Error = 1,
            Ignore = 2
        }

        private enum AreaMode
        {
            CheckOnly,
            CheckAndSet,
            WarnOnly,
            WarnAndSet,
            NoCheck
        }

        public enum AreaResult
        {
            SetOK,
            Collision,
            ConnectionWarning,
            OutOfArea,
            CheckError,
            GroupError,
            InitalizationError,
            UnknownError
        }

        /// <summary>
        /// Mode, group and parameter width are written with each record and replaced by the values
        /// read back in FromByte.
        /// </summary>
        private AreaMode m_AreaMode;
        private short m_Group;
        private WEElementFactory.WEElementRouterData m_Data;
        private WEElement m_Control;
        private short m_ParamWidth;
        private AreaResult m_Result;

        /// <summary>
        /// Starts in CheckAndSet mode with group 1 and zero parameter width, and with UnknownError
        /// until FromByte reads a result.
        /// </summary>
        public ElementArea(WEElementFactory.WEElementRouterData routerData, WEElement control) {
            m_Data = routerData;

            m_AreaMode = AreaMode.CheckAndSet;
            m_Group = 1;
            m_ParamWidth = 0;
            m_Result = AreaResult.UnknownError;
            m_Control = control;
        }

        /// <summary>
        /// The next ToByte writes group 0 in place of the default group 1.
        /// </summary>
        public void GroupTerminate() {
            m_Group = 0;
        }

        /// <summary>
        /// Writes one record and returns true. For Ignore areas, or areas with no sub-area found on
        /// the element, it writes nothing and returns false, so callers can count the records
        /// written.
        /// </summary>
        public bool ToByte(BinaryWriter streamWriter, int xOffset) {
            AreaResult m_Result = AreaResult.SetOK;
            if (m_Data.RoutingType == RoutingTypes.Ignore) {
                return false;
            }

            int xpos, ypos, xi, yi;

            if (!GetRouterRectangle(out xpos, out ypos, out xi, out yi)) {
                return false;
            }
            int width = xi - xpos;      // 1 bigger than the area itself  !!!!
            int height = yi - ypos;     // 1 bigger than the area itself  !!!!
            
            // For OutArea, Parameter and FreeMarginLeft the x position moves to the last column
            // inside the area: left 10 and right 14 give width 4 and x 13, while width and height
            // stay as they are.
            switch(m_Data.RoutingType) {
            case RoutingTypes.OutArea:
                xpos += width - 1;
                break;
            case RoutingTypes.Parameter:
            case RoutingTypes.FreeMarginLeft:
                xpos += width - 1;
                break;
            }

            // The offset shifts only the written position, not the element's own rectangle.
            xpos += xOffset;
            xi += xOffset;

            // This field order is the record layout FromByte reads back: type and mode as int;
            // group, the four geometry values and parameter width as short; result as int. The
            // short casts truncate geometry outside the short range.
            streamWriter.Write((int) m_Data.RoutingType);
            streamWriter.Write((int) m_AreaMode);
            streamWriter.Write(m_Group);

            streamWriter.Write((short) xpos);
            streamWriter.Write((short) ypos);
            streamWriter.Write((short) width);
            streamWriter.Write((short) height);

            streamWriter.Write(m_ParamWidth);
            streamWriter.Write((int) m_Result);
            
            // Diagnostic dump, done only when a log writer is set; it does not touch the stream.
            if (Router.LogWriter != null) {
              Router.LogWriter.WriteLine("######### " + m_Control.LogObject.TestName);
              Router.LogWriter.WriteLine("Routing Type: " + m_Data.RoutingType.ToString());
              Router.LogWriter.WriteLine("AreaMode " + m_AreaMode.ToString());
              Router.LogWriter.WriteLine("Group " + m_Group.ToString());
              Router.LogWriter.WriteLine("X " + xpos.ToString());
              Router.LogWriter.WriteLine("Y " + ypos.ToString());
              Router.LogWriter.WriteLine("Width " + width.ToString());
              Router.LogWriter.WriteLine("Height " + height.ToString());
              Router.LogWriter.WriteLine("ParamWidth " + m_ParamWidth.ToString());
              Router.LogWriter.WriteLine("#####################################################");
            }
            return true;
        }

        /// <summary>
        /// Unions the rectangles the element reports for each named sub-area and skips names it
        /// does not find. For example, (2,3)-(5,7) and (4,1)-(9,6) give left 2, top 1, right 9,
        /// bottom 7. Returns false with all four values at -1 when the list is null or no name is
        /// found.
        /// </summary>
        public bool GetRouterRectangle(out int left, out int top, out int right, out int bottom) {
            int xd, yd, xi, yi;
            bool first;
            left = -1;
            top = -1;
            right = -1;
            bottom = -1;

            String elementName;
            // first records whether a rectangle has been taken yet: the first hit sets all four
            // edges, and later hits only widen them.
            first = false;
            if (m_Data.Elements == null) {
                return false;
            }
            for (int i = 0; i < m_Data.Elements.Count; i++) {
                elementName = m_Data.Elements[i];
                if (m_Control.GetArea(elementName, out xd, out yd, out xi, out yi)) {
                    if (first) {
                        if (left > xd) {
                            left = xd;
                        }
                        if (right < xi) {
                            right = xi;
                        }
                        if (top > yd) {
                            top = yd;
                        }
                        if (bottom < yi) {
                            bottom = yi;
                        }
                    } else {
                        left = xd;
                        right = xi;
                        top = yd;
                        bottom = yi;
                        first = true;
                    }
                }
            }
            return first;
        }

        /// <summary>
        /// Reads one record in the order ToByte writes it. Returns OK only for a stored SetOK and
        /// Error for any other result code. Returns Ignore, without reading anything, in the same
        /// cases where ToByte writes nothing.
        /// </summary>
        public ReadResult FromByte(BinaryReader streamReader, int xOffset) {
            if (m_Data.RoutingType == RoutingTypes.Ignore) {
                return ReadResult.Ignore;
            }
            
            int left, top;
            // Check just to verify the presence of routing areas
            if (!GetRouterRectangle(out left, out top, out left, out top)) {
                return ReadResult.Ignore;
            }
            
            // The stored routing type is skipped, so the area keeps its own type from the router
            // data. Position and size are read to keep the stream in step and to feed the log, but
            // the element's rectangle is not changed.
            streamReader.ReadInt32();
            m_AreaMode = (AreaMode) streamReader.ReadInt32();
            m_Group = streamReader.ReadInt16();
            left = streamReader.ReadInt16();
            top = streamReader.ReadInt16();
            int width = streamReader.ReadInt16();
            int height = streamReader.ReadInt16();
            m_ParamWidth = streamReader.ReadInt16();
            m_Result = (AreaResult) streamReader.ReadInt32();

            
            if (Router.LogWriter != null) {
              Router.LogWriter.WriteLine("Routing Type: " + m_Data.RoutingType.ToString());
              Router.LogWriter.WriteLine("AreaMode " + m_AreaMode.ToString());
              Router.LogWriter.WriteLine("Group " + m_Group.ToString());
              Router.LogWriter.WriteLine("X " + left.ToString());
              Router.LogWriter.WriteLine("Y " + top.ToString());
              Router.LogWriter.WriteLine("Width " + width.ToString());
              Router.LogWriter.WriteLine("Height " + height.ToString());
              Router.LogWriter.WriteLine("ParamWidth " + m_ParamWidth.ToString());
              Router.LogWriter.WriteLine("Result " + m_Result.ToString());
              Router.LogWriter.WriteLine("#####################################################");
            }
            
            return (m_Result == AreaResult.SetOK) ? ReadResult.OK : ReadResult.Error;
        }
    }
}
