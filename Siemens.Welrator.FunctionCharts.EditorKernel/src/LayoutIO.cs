/*
 * Holds the shared vocabulary for reading layout XML: element and attribute name strings, and
 * single-bit Ele* flags naming the parts an element can carry. Those flags are OR-ed into a
 * mandatory mask and a facultative mask for each element type. The class also maps XML adapter
 * attribute values to property adapter names, and wraps parser errors so they can be turned into
 * localized text. It defines the ReadNodes flags that parser Init overrides report back through
 * out parameters. Most members are constants; the mask fields and the adapter table are instance
 * fields built from them.
 */
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using System;
using System.Drawing;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    class LayoutIO
    {
        protected const int LowVersion = 0;
        protected const int HighVersion = 1;

        /// <summary>
        /// Each Ele* value is one distinct bit, from 0x2 up to 0x40000, with bit 0 unused, so any
        /// combination fits in a long and membership is a single AND test. For example, EleBounds |
        /// EleAttribute | EleDisplayModes is 0x10 | 0x20 | 0x200 = 0x230, which is the value of
        /// MandatoryAttrImage.
        /// </summary>
        protected const long EleStart = 0x00000002;
        protected const long EleEnd = 0x00000004;
        protected const long ElePoint = 0x00000008;
        protected const long EleBounds = 0x00000010;
        protected const long EleAttribute = 0x00000020;
        protected const long EleOnlineEditAttribute = 0x00000040;
        protected const long EleBorderStyle = 0x00000080;
        protected const long EleDockStyle = 0x00000100;
        protected const long EleDisplayModes = 0x00000200;
        protected const long EleValidate = 0x00000400;
        protected const long EleTextColor = 0x00000800;
        protected const long EleBorderColor = 0x00001000;
        protected const long EleStartColor = 0x00002000;
        protected const long EleEndColor = 0x00004000;
        protected const long EleLineColor = 0x00008000;
        protected const long EleBackColor = 0x00010000;
        protected const long EleFont = 0x00020000;
        protected const long EleMinEditSize = 0x00040000;

        /// <summary>
        /// Attribute names are exact text, and several share their text with other constants, so a
        /// string alone cannot tell them apart; they differ only in where they are used. For
        /// example, ATTR_NAME and ATTR_FONTNAME are both "Name", and ATTR_BASE_TYPE and NODE_BASE
        /// are both "BaseType".
        /// </summary>
        protected const string ATTR_NAME = @"Name";
        protected const string ATTR_BASE_TYPE = @"BaseType";

        protected const string ATTR_ARGB = @"ARGB";
        protected const string ATTR_DEFCOLOR = @"DefColor";
        protected const string ATTR_ALPHA = @"Alpha";

        protected const string ATTR_VALUE = @"Value";
        protected const string ATTR_SET = @"Set";
        protected const string ATTR_FONTNAME = @"Name";
        protected const string ATTR_FONTSIZE = @"Size";
        protected const string ATTR_BOLD = @"Bold";
        protected const string ATTR_ITALIC = @"Italic";
        /// <summary>
        /// The texts "MinSize" and "Size" also serve as the element names NODE_MIN_SIZE and
        /// NODE_SIZE.
        /// </summary>
        protected const string ATTR_MIN_FONTSIZE = @"MinSize";
        protected const string ATTR_XPOS = @"X";
        protected const string ATTR_YPOS = @"Y";
        protected const string ATTR_WIDTH = @"Width";
        protected const string ATTR_HEIGHT = @"Height";
        protected const string ATTR_START = @"Start";
        protected const string ATTR_MIN_EXPAND = @"MinExpand";
        protected const string ATTR_ALIGNMENT = @"Alignment";
        protected const string ATTR_PROP_SIZE = @"ProportionalSize";
        protected const string ATTR_TYPE = @"Type";
        protected const string ATTR_READ_DB = @"ReadFromDB";
        protected const string ATTR_READ_F_DB = @"ReadFontFromDB";
        protected const string ATTR_READ_A_DB = @"ReadAlignmentFromDB";
        protected const string ATTR_LINEWIDTH = @"LineWidth";
        protected const string ATTR_SELLINEWIDTH = @"SelLineWidth";
        protected const string ATTR_ENABLE_HOVER = @"EnableHover";
        protected const string ATTR_TOP = @"Top";
        protected const string ATTR_BOTTOM = @"Bottom";
        protected const string ATTR_LEFT = @"Left";
        protected const string ATTR_RIGHT = @"Right";

        protected const string ATTR_CONDITION = @"Condition";
        protected const string ATTR_BACK_IMAGE = @"BackgroundImage";
        protected const string ATTR_SELECT_WITH_PARENT = @"SelectWithParent";
        protected const string ATTR_MAX_CHARS = @"MaxChars";
        protected const string ATTR_STYLE = @"Style";
        protected const string ATTR_VERSION = @"Version";
        protected const string ATTR_SELECT_WITH_CONTROL = @"SelectWithControl";

        /// <summary>
        /// Element names are exact text as well, and some repeat: NODE_COLOR_NORMAL and
        /// NODE_DT_NORMAL are both "Normal", NODE_TYPE equals ATTR_TYPE, NODE_NAME equals
        /// ATTR_NAME, and NODE_START equals ATTR_START.
        /// </summary>
        protected const string NODE_IF = @"If";
        protected const string NODE_IFNOT = @"IfNot";
        protected const string NODE_REMOVE = @"Remove";
        protected const string NODE_BASE = @"BaseType";
        protected const string NODE_FILE = @"FileName";
        protected const string NODE_TYPE = @"Type";
        protected const string NODE_DEFAULT_TYPE = @"DefaultType";
        protected const string NODE_XML_TYPE = @"XMLFile";
        protected const string NODE_GENERAL = @"General";
        protected const string NODE_HEADER = @"Header";
        protected const string NODE_CHILDREN = @"Children";
        protected const string NODE_ROUTER = @"Router";
        protected const string NODE_NAME = @"Name";
        protected const string NODE_DLC = @"DLC";
        protected const string NODE_PARENT_POS = @"ParentPosition";
        protected const string NODE_BOUNDS = @"Bounds";
        protected const string NODE_POSITION = @"Position";
        protected const string NODE_POSITION_SET = @"PositionSet";
        protected const string NODE_MIN_EDIT_SIZE = @"MinEditSize";
        protected const string NODE_MAX_SIZE = @"MaxSize";
        protected const string NODE_SIZE = @"Size";
        protected const string NODE_SIZE_SET = @"SizeSet";
        protected const string NODE_MIN_SIZE = @"MinSize";
        protected const string NODE_DOCKSTYLE = @"DockStyle";
        protected const string NODE_DOCKREFERENCE = @"DockReference";
        protected const string NODE_BORDERSTYLE = @"BorderStyle";
        protected const string NODE_SELECTABLE = @"Selectable";
        protected const string NODE_NORMAL_COLOR = "NormalColor";
        protected const string NODE_SEL_COLOR = "SelectionColor";
        protected const string NODE_SEL_LINE = "SelectionLineSize";
        protected const string NODE_AUTOPLACE_COLOR = "AutoplaceColor";
        protected const string NODE_AUTOPLACE_LINE = "AutoplaceLineSize";
        protected const string NODE_MULTI_SEL = @"MultiSelectionCombination";
        protected const string NODE_CONNECTION_PT = @"ConnectionPoint";
        protected const string NODE_MOVEABLE = @"Moveable";
        protected const string NODE_CANDRAG = @"CanDrag";
        protected const string NODE_DELETEABLE = @"Deleteable";
        protected const string NODE_RESIZEABLE = @"Resizeable";
        protected const string NODE_SPECIAL_BEHAVIOR = @"SpecialBehavior";
        protected const string NODE_TOOLTIP = @"ToolTip";
        protected const string NODE_ADAPTER = @"Adapter";
        protected const string NODE_NEWLINE = @"NewLine";
        protected const string NODE_ELEMENTS = @"Elements";
        protected const string NODE_CHILD_POS = @"ChildPositions";
        protected const string NODE_ROUTING_ELE = @"RoutingElement";
        protected const string NODE_POINT = @"Point";
        protected const string NODE_START = @"Start";
        protected const string NODE_END = @"End";
        protected const string NODE_ATTRIBUTE = @"Attribute";
        protected const string NODE_ONLINE_EDIT_ATTRIBUTE = @"OnlineEditAttribute";
        protected const string NODE_DIS_MODES = @"DisplayModes";
        protected const string NODE_DIS_MODES_OFF = @"Offline";
        protected const string NODE_DIS_MODES_ON = @"Online";
        protected const string NODE_START_COLOR = @"StartColor";
        protected const string NODE_END_COLOR = @"EndColor";
        protected const string NODE_TEXT_COLOR = @"TextColor";
        protected const string NODE_LINE_COLOR = @"LineColor";
        protected const string NODE_BORDER_COLOR = @"BorderColor";
        protected const string NODE_BACK_COLOR = @"BackColor";
        protected const string NODE_FONT = @"Font";
        protected const string NODE_IMAGE = @"Image";
        protected const string NODE_ANIMATED_CONTROL = @"AnimatedControl";
        protected const string NODE_PICTURE = @"PictureBox";
        protected const string NODE_RECT = @"Rectangle";
        protected const string NODE_ELLIPSE = @"Ellipse";
        /// <summary>
        /// Matching against this constant requires the exact text "Polygone".
        /// </summary>
        protected const string NODE_POLYGON = @"Polygone";
        protected const string NODE_LINE = @"Line";
        protected const string NODE_PIN = @"Pin";
        protected const string NODE_BUTTON = @"Button";
        protected const string NODE_TEXT = @"Label";
        protected const string NODE_EDITBOX = "EditBox";
        protected const string NODE_OBJ_BROWSER = "ObjectPicker";
        protected const string NODE_COMBOBOX = "ComboBox";
        protected const string NODE_COMMENT = "CommentBox";
        protected const string NODE_COLOR_NORMAL = @"Normal";
        protected const string NODE_COLOR_SEL = @"Selection";
        protected const string NODE_IS_MARGIN = @"IsMargin";
        protected const string NODE_ITEMS = @"Items";
        protected const string NODE_ITEM = @"Item";
        protected const string NODE_ALTERNATE = @"Alternate";
        protected const string NODE_VALIDATE = @"Validate";
        protected const string NODE_DT_ALL = @"All";
        protected const string NODE_DT_NORMAL = @"Normal";
        protected const string NODE_DT_OVERLAP = @"Overlap";
        protected const string NODE_DT_CONNECTED = @"Connected";
        protected const string NODE_DT_CONNECTED_INVALID = @"ConnectedInvalid";
        /// <summary>
        /// Both are lowercase text, so an ordinal comparison against them does not match "True" or
        /// "1".
        /// </summary>
        protected const string VALUE_TRUE = @"true";
        protected const string VALUE_FALSE = @"false";

        /// <summary>
        /// Each element type gets a Mandatory and a Facultative mask built from the Ele* bits. In
        /// every pair below, the two masks share no bit, and EleDisplayModes is in every mandatory
        /// mask. For example, MandatoryAttrImage | FacultativeAttrImage = 0x230 | 0x1180 = 0x13B0,
        /// which covers every part an image may list. These are instance fields, not constants, so
        /// they can differ per instance.
        /// </summary>
        protected long MandatoryAttrImage = EleBounds | EleAttribute | EleDisplayModes;
        protected long FacultativeAttrImage = EleBorderStyle | EleDockStyle | EleBorderColor;

        /// <summary>
        /// AnimatedControl and Picture have identical masks. Both list bounds only as facultative,
        /// whereas Image makes EleBounds mandatory.
        /// </summary>
        protected long MandatoryAttrAnimatedControl = EleAttribute | EleDisplayModes;
        protected long FacultativeAttrAnimatedControl = EleBounds | EleBorderStyle | EleDockStyle | EleBorderColor;

        protected long MandatoryAttrPicture = EleAttribute | EleDisplayModes;
        protected long FacultativeAttrPicture = EleBounds | EleBorderStyle | EleDockStyle | EleBorderColor;

        /// <summary>
        /// Rectangle and Ellipse share the same masks: both require line and back colors, and list
        /// attribute and dock style as facultative.
        /// </summary>
        protected long MandatoryAttrRectangle = EleBounds | EleDisplayModes | EleLineColor | EleBackColor;
        protected long FacultativeAttrRectangle = EleAttribute | EleDockStyle;

        protected long MandatoryAttrEllipse = EleBounds | EleDisplayModes | EleLineColor | EleBackColor;
        protected long FacultativeAttrEllipse = EleAttribute | EleDockStyle;

        /// <summary>
        /// Polygon uses the mandatory ElePoint where Rectangle has bounds, and moves EleBounds into
        /// the facultative set.
        /// </summary>
        protected long MandatoryAttrPolygon = ElePoint | EleDisplayModes | EleLineColor | EleBackColor;
        protected long FacultativeAttrPolygon = EleBounds | EleAttribute | EleDockStyle;

        /// <summary>
        /// Line and Pin both require start and end points and the start color, with the end color
        /// facultative. Pin also makes EleBounds mandatory, whereas Line leaves it facultative.
        /// </summary>
        protected long MandatoryAttrLine = EleStart | EleEnd | EleDisplayModes | EleStartColor;
        protected long FacultativeAttrLine = EleBounds | EleAttribute | EleDockStyle | EleEndColor;

        protected long MandatoryAttrPin = EleStart | EleEnd | EleBounds | EleDisplayModes | EleStartColor;
        protected long FacultativeAttrPin = EleDockStyle | EleEndColor;

        /// <summary>
        /// Button keeps back color facultative, unlike the text-based types below, which all
        /// require it.
        /// </summary>
        protected long MandatoryAttrButton = EleBounds | EleAttribute | EleDisplayModes;
        protected long FacultativeAttrButton = EleDockStyle | EleBorderColor | EleBackColor;

        /// <summary>
        /// Static text and the four editable controls below share the same mandatory mask, 0x10A30.
        /// The editable ones add EleOnlineEditAttribute and EleMinEditSize to their facultative
        /// sets, and those two bits appear in no other mask.
        /// </summary>
        protected long MandatoryAttrStaticText = EleBounds | EleAttribute | EleDisplayModes | EleTextColor | EleBackColor;
        protected long FacultativeAttrStaticText = EleBorderStyle | EleDockStyle | EleValidate | EleFont;

        /// <summary>
        /// EditBox, ComboBox, ObjBrowser and CommentBox have identical mandatory masks and
        /// identical facultative masks.
        /// </summary>
        protected long MandatoryAttrEditBox = EleBounds | EleAttribute | EleDisplayModes | EleTextColor | EleBackColor;
        protected long FacultativeAttrEditBox = EleOnlineEditAttribute | EleBorderStyle | EleDockStyle | EleValidate | EleFont | EleMinEditSize;

        protected long MandatoryAttrComboBox = EleBounds | EleAttribute | EleDisplayModes | EleTextColor | EleBackColor;
        protected long FacultativeAttrComboBox = EleOnlineEditAttribute | EleBorderStyle | EleDockStyle | EleValidate | EleFont | EleMinEditSize;

        protected long MandatoryAttrObjBrowser = EleBounds | EleAttribute | EleDisplayModes | EleTextColor | EleBackColor;
        protected long FacultativeAttrObjBrowser = EleOnlineEditAttribute | EleBorderStyle | EleDockStyle | EleValidate | EleFont | EleMinEditSize;

        protected long MandatoryAttrCommentBox = EleBounds | EleAttribute | EleDisplayModes | EleTextColor | EleBackColor;
        protected long FacultativeAttrCommentBox = EleOnlineEditAttribute | EleBorderStyle | EleDockStyle | EleValidate | EleFont | EleMinEditSize;

        // this adapter names define the values that this parser expects for the adapter attributes in the xml file
        // in the code base it is accessed through the member PropertyAdapterNames
        protected PropertyAdapterName[] PropertyAdapterNames = new PropertyAdapterName[] {
          new PropertyAdapterName(ATTR_NAME, "FunctionCharts.Name"),
          new PropertyAdapterName(ATTR_TYPE, "FunctionCharts.Type"),
          new PropertyAdapterName("Comment", "FunctionCharts.CommentInstanceOrType"),
          new PropertyAdapterName("Icon", "Icon"),
          new PropertyAdapterName(NODE_POSITION, "ControlFlow.Position"),
          new PropertyAdapterName("InvisibleParams", "FunctionCharts.InvisibleBlockParts")
        };

        /// <summary>
        /// Holds an error id together with its message arguments. The message is built only when
        /// Text is read: a MultiLanguageString is created from the id's enum member name, the
        /// EditorErrorIds type and the stored parameters.
        /// </summary>
        internal class ParserErrorInfo
        {
            private Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.EditorErrorIds.Ids m_ErrorId;
            private string[] m_Parameters;

            internal string Text
            {
                get
                {
                    // When the id is None, no MultiLanguageString is built and Text is the empty
                    // string.
                    if (m_ErrorId != EditorErrorIds.Ids.None)
                    {
                        MultiLanguageString ret = new MultiLanguageString(m_ErrorId.ToString(), typeof(EditorKernel.Interfaces.EditorErrorIds), m_Parameters);
                        if (ret != null)
                            return ret.ToString();
                    }
                    return "";
                }
            }

            internal Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.EditorErrorIds.Ids Id
            {
                get { return m_ErrorId; }
            }

            /// <summary>
            /// The parameters array is kept by reference, not copied, so any later changes the
            /// caller makes to it show up in later reads of Text.
            /// </summary>
            internal ParserErrorInfo(Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.EditorErrorIds.Ids id, string[] parameters)
            {
                m_ErrorId = id;
                m_Parameters = parameters;
            }
        }

        /// <summary>
        /// A value-type pair of an XML attribute value and the property adapter name it stands for.
        /// For example, the entry built from NODE_POSITION maps "Position" to
        /// "ControlFlow.Position".
        /// </summary>
        protected struct PropertyAdapterName
        {
            public string XmlName;
            public string AdapterName;
            public PropertyAdapterName(string xml, string adapter)
            {
                XmlName = xml;
                AdapterName = adapter;
            }
        }

        /// <summary>
        /// The implicit values are None 0, Background 1 and Foreground 2.
        /// </summary>
        protected enum AlternateColor
        {
          None = 0,
          Background,
          Foreground
        };

        /// <summary>
        /// Bit flags reported through the out parameter of the parser Init overrides. Header is 1 |
        /// 2 | 4 = 7 and ChildArea is 7 | 8 | 16 = 31, so every Header flag is also set in
        /// ChildArea.
        /// </summary>
        [Flags]
        protected enum ReadNodes
        {
            None = 0,
            NormalColor   = 1 << 0,
            SelectionColor= 1 << 1,
            Bounds        = 1 << 2,
            /// <summary>
            /// ChildPositions has the same value as Bounds (4), so a set holding either one tests
            /// positive for both, and the two cannot be told apart.
            /// </summary>
            ChildPositions= 1 << 2,
            Alignment     = 1 << 3,
            Start         = 1 << 4,
            Header = NormalColor | SelectionColor | Bounds,
            ChildArea = NormalColor | SelectionColor | Bounds | Alignment | Start
        }
    }
}
