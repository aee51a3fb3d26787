using System;
using System.IO;
using System.Globalization;
using System.Reflection;

using System.Drawing;
using System.Collections;
using System.Collections.Generic;

using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    /// <summary>
    /// Factory for creating diagram internal controls.
    /// </summary>
    internal partial class WEElementFactory : IDisposable
    {
        #region Protected member variables
        /// <summary>
        /// The interconnection editor for which the controls should be created.
        /// </summary>
        private WiringEditor m_Editor;

        private IList<string> m_Options;

        private LayoutReader m_XmlReader;

        /// <summary>
        /// This is static, like the dictionary, and is written only by InitTypeDescriptions.
        /// </summary>
        private static bool s_ChacheLayouts;        // single cache for all editors

        ///<value>Single cache for all editors.</value>
        private static Dictionary<object, WEElementData> s_TypeDescriptions;

        public WiringEditor Editor
        {
            get { return m_Editor; }
        }
        #endregion

        #region Contructor
        public WEElementFactory(WiringEditor editor, IList<string> options)
        {
            m_Editor = editor;
            CreateOptionList(options);
            m_XmlReader = new LayoutReader(m_Editor);
            // The first factory created decides for all editors whether layouts are cached. It
            // does so from its own application's schema path, and later factories reuse that
            // decision and dictionary.
            if (s_TypeDescriptions == null)
                InitTypeDescriptions();
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Releases all resources used by an abstract <see cref="VbElementFactory"/>.
        /// </summary>
        public void Dispose()
        {
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Creates the <see cref="VbElement"/>Controls of the logObjects.
        /// </summary>
        /// <param name="logObjects">The collection of logical objects for that the controls needs to be created.</param>
        /// <param name="displayMode">The display mode to create the controls.</param>
        /// <param name="parentControl">The parent controls for that the controls needs to be created.</param>
        /// <param name="initLocation">Set the current location of the logical object.</param>
        /// <returns>Returns the list of created <see cref="VbElement"/>s.</returns>
        public List<WEElement> CreateControls(IELCollection logObjects, WEElement.DisplayModes displayMode, Object parentControl, bool initLocation)
        {
            WEElement control;
            List<WEElement> list = null;

            try
            {
                // In Invisible mode the method returns null, not an empty list.
                if (displayMode != WEElement.DisplayModes.Invisible)
                {
                    list = new List<WEElement>(logObjects.EstimatedSize);
                    foreach (IELObject logObject in logObjects)
                    {
                        string layout = logObject.GetLayout().LayoutName;
                        // These four layouts are skipped without a control and are not added to
                        // UnusedObjects. CreateControl and CreateControlInternal do not apply this
                        // filter.
                        if (layout != "InvisibleInParameter" && layout != "InvisibleChildInParameter" && layout != "InvisibleOutParameter" && layout != "InvisibleChildOutParameter")
                        {
                            control = CreateControlInternal(logObject, displayMode, parentControl, initLocation, -1);
                            if (control != null)
                                list.Add(control);
                        }
                    }
                }
            }
            catch (EsException ex)
            {
                // The exception is always logged. It is rethrown only when the editor cannot
                // continue. Otherwise the controls created before the failure are returned, or
                // null if the failure came before the list was made.
                m_Editor.LogException(ex);
                // Nur eine Exception werfen, wenn keine weitere Allarmmeldung erfolgen muß.
                if (!ex.CanContinue()) // e.g. when the error message panel appears we must not throw the exception
                    throw;
            }
            return list;
        }

        /// <summary>
        /// Creates the <see cref="WEElement"/>Control of the logObject.
        /// </summary>
        /// <param name="logObject">The logical object for that the controls needs to be created.</param>
        /// <param name="displayMode">The display mode to create the controls.</param>
        /// <param name="parentControl"></param>
        /// <param name="initLocation">Set the current location of the logical object.</param>
        /// <param name="index">The controls index.</param>
        /// <returns>Returned is the created <see cref="WEElement"/>.</returns>
        public WEElement CreateControl(IELObject logObject, WEElement.DisplayModes displayMode, Object parentControl, bool initLocation, int index)
        {
            return CreateControlInternal(logObject, displayMode, parentControl, initLocation, index);
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// Creates the <see cref="VbElement"/>Controls of the logObject.
        /// </summary>
        /// <param name="logObject">The logical object for that the controls needs to be created.</param>
        /// <param name="displayMode">The display mode to create the controls.</param>
        /// <param name="parentControl"></param>
        /// <param name="initLocation">Set the current location of the logical object.</param>
        /// <param name="index">The controls index.</param>
        /// <returns>Returned is the created <see cref="VbElement"/>.</returns>
        public WEElement CreateControlInternal(IELObject logObject, WEElement.DisplayModes displayMode, Object parentControl, bool initLocation, int index)
        {
            WEElement control = null;
            WEElementData data;
            // A parent that is not a WEElement counts as no parent, so the control goes into the
            // editor's own list.
            WEElement pc = parentControl as WEElement;

            if (displayMode != WEElement.DisplayModes.Invisible)
            {
                data = this.GetControlData(logObject);
                if (CheckCreateControl(data))
                {
                    // No control service is loaded here, so a layout that names one (DLC) gets
                    // the plain element as well.
                    control = new WEElement();
                    control.ParentEditor = m_Editor;

                    control.PostCreate();
                    if (control.Init(this, data, logObject, displayMode, initLocation, pc) == false)
                        return null;

                    // With no parent, the index is passed on unchanged, so -1 from CreateControls
                    // also reaches the editor list.
                    if (pc == null)
                        m_Editor.AddControlToList(control, index);
                    else
                    {
                        // A negative index appends to the parent's foreground controls. Any other
                        // index inserts at that position.
                        if (index < 0)
                            ((WEElement)parentControl).ForegroundControls.AddElement(control, true);
                        else
                            ((WEElement)parentControl).ForegroundControls.InsertElement(control, index);
                    }
                }
                else
                {
                    // Objects whose layout needs a margin that this chart does not use are
                    // remembered as unused instead of being drawn.
                    m_Editor.UnusedObjects.Add((IEL)logObject);
                }
            }
            return control;
        }

        /// <summary>
        /// This returns false only when router data exists, the chart uses margins, and every
        /// router entry is a free left or right margin routing with UseMargin set. An empty
        /// RouterData array with margins on also returns false. Without router data, or in
        /// WithoutMargins mode, the result is always true.
        /// </summary>
        private bool CheckCreateControl(WEElementData data)
        {
            bool ok = false;

            if (data == null)
                return false;

            if (data.RouterData != null && m_Editor.LogObject.MarginMode != CfcGlobals.MarginMode.WithoutMargins)
            {
                foreach (WEElementRouterData rdata in data.RouterData)
                {
                    if (rdata.RoutingType != ElementArea.RoutingTypes.FreeMarginLeft && rdata.RoutingType != ElementArea.RoutingTypes.FreeMarginRight)
                    {
                        ok = true;
                        break;
                    }
                    if (rdata.UseMargin == false)
                    {
                        ok = true;
                        break;
                    }
                }
            }
            else
            {
                ok = true;
            }
            return ok;
        }

        /// <summary>
        /// This method gives you the control description.
        /// </summary>
        /// <param name="type">The type of the control.</param>
        /// <param name="options"></param>
        /// <returns>Returns the required control.</returns>
        public static WEElementData GetDescription(string type, IList<string> options)
        {
            string cacheKey;
            WEElementData data = null;

            // Only non-null results are cached. A type unknown to DefaultTypes is looked up again
            // on every call.
            if (s_ChacheLayouts)
            {
                cacheKey = type;
                for (int i = 0; i < options.Count; i++)
                    cacheKey = cacheKey + "@" + options[i];

                if (s_TypeDescriptions.TryGetValue(cacheKey, out data) == false)
                {
                    data = DefaultTypes.GetDescription(type, options);
                    if (data != null)
                        s_TypeDescriptions.Add(cacheKey, data);
                }
            }
            else
            {
                data = DefaultTypes.GetDescription(type, options);
            }
            return data;
        }

        /// <summary>
        /// Resets all chached layouts.
        /// </summary>
        public void ResetLayouts()
        {
            // When caching is off, the dictionary stays empty, so there is nothing to clear.
            if (s_ChacheLayouts)
                s_TypeDescriptions.Clear();
        }

        /// <summary>
        /// This method gets the controls description.
        /// </summary>
        /// <param name="logObject">The logical object for that the controls needs to be created.</param>
        protected WEElementData GetControlData(IELObject logObject)
        {
            WEElementData data = null;
            IELObjectLayout layout;
            string cacheKey;
            TextReader xmlReader = null; //Needed because of using statement changes interface of ReadXmlDocument
            #region Vorbedingungen prüfen
            layout = logObject.GetLayout();
            // A layout without an Id is rejected before any lookup. Only layout and Id are tested
            // here; LayoutName may still be null or empty.
            if (layout == null || layout.Id == null)
            {
                throw new EsArgumentException(false, EditorErrorIds.Editor.Cfc, "WEControlFactory", "GetControlData", "4");
            }
            #endregion Vorbedingungen prüfen
            if (layout.LayoutName != null && layout.LayoutName.Length > 0)
            {
                cacheKey = layout.LayoutName;
                switch (layout.LayoutType)
                {
                    case ELObjectLayoutType.FileName:
                        // A file layout's key includes the file path, so the same layout name read
                        // from two files gives two cache entries.
                        cacheKey = cacheKey + "@" + layout.Description;
                        break;
                    case ELObjectLayoutType.XmlString:
                        // An inline layout's key holds only the layout name and the length of its
                        // XML text, not the text itself. For example, name "Block", an
                        // 812-character description and options "A", "B" give "Block@812@A@B".
                        cacheKey = cacheKey + "@" + layout.Description.Length.ToString();
                        break;
                }
                // The options are appended in list order, so the same options in another order
                // give a different key and a separate cache entry.
                for (int i = 0; i < m_Options.Count; i++)
                    cacheKey = cacheKey + "@" + m_Options[i];

                // When caching is off, the lookup is skipped and data stays null, so the layout is
                // parsed again on every call. This lets a layout file be edited while the editor
                // runs.
                if (s_ChacheLayouts && s_TypeDescriptions.TryGetValue(cacheKey, out data) == false) //Get data from cache if available
                {
                    data = null; //Don't forget to set to nul on failed cache access
                }
                if (data == null) //If data isn't from cache or cache access failed, read descriptiong fro logObject
                {
                    switch (layout.LayoutType)
                    {
                        case ELObjectLayoutType.BuiltIn:
                            if (layout.LayoutName != null && layout.LayoutName.Length > 0)
                                data = DefaultTypes.GetDescription(layout.LayoutName, m_Options);
                            break;
                        case ELObjectLayoutType.FileName:
                            string absFileName = layout.Description;
                            Stream stream = Editor.BaseApp.GetXmlStream(absFileName);
                            if (stream != null)
                            {
                                // A file that exists on disk is read directly. Otherwise the
                                // application's stream is read. GetXmlStream must still return
                                // non-null, or nothing is read at all.
                                using (StreamReader fileReader = File.Exists(absFileName) ? new StreamReader(absFileName) : new StreamReader(stream))
                                {
                                    if (fileReader != null && !ReadXmlDocument(layout.LayoutName, fileReader, m_Options, out data))
                                    {
                                        data = null;
                                    }
                                }
                            }
                            break;
                        case ELObjectLayoutType.XmlString:
                            using (xmlReader = new StringReader(layout.Description))
                            {
                                if (!ReadXmlDocument(layout.LayoutName, xmlReader, m_Options, out data))
                                {
                                    data = null;
                                }
                            }
                            break;
                    }

                    if (data != null)
                    {
                        if (layout.DefaultType == "SubChart")
                        {
                            data.SpecialBehaviour = SpecialBehaviour.OpenObject;
                        }
                        // CheckData throws on an incomplete layout instead of returning false. A
                        // broken named layout therefore raises an error and never falls back to
                        // the default type below.
                        if (!CheckData(data, layout.LayoutName))
                        {
                            data = null;
                        }
                    }

                    // The SubChart behaviour is set before CheckData and before caching, so the
                    // cached entry already carries OpenObject and later cache hits for the same
                    // key keep it.
                    if (data != null && s_ChacheLayouts)
                    {
                        s_TypeDescriptions.Add(cacheKey, data);
                    }
                }
            }
            // This is reached when the layout has no name, or when no named layout could be read.
            // The object then gets the built-in layout of its DefaultType.
            if (data == null)
            {
                // This key has the same form as the one built in GetDescription
                // (type@option@option...). An entry cached there is found here and returned
                // without going through CheckData.
                cacheKey = layout.DefaultType;
                for (int i = 0; i < m_Options.Count; i++)
                    cacheKey = cacheKey + "@" + m_Options[i];

                if (s_ChacheLayouts == false || s_TypeDescriptions.TryGetValue(cacheKey, out data) == false)
                {
                    data = DefaultTypes.GetDescription(layout.DefaultType, m_Options);
                    if (data != null && !CheckData(data, layout.DefaultType))
                    {
                        data = null;
                    }
                    if (data != null && s_ChacheLayouts)
                    {
                        s_TypeDescriptions.Add(cacheKey, data);
                    }
                }
            }
            if (data == null)
            {
                // This is the only way the method ends without data. Callers never receive null
                // from it.
                throw new WEElementFactoryException(EditorErrorIds.Ids.NoLayout, layout.DefaultType, null, "WEControlFactory", "GetControlData", "1");
            }
            return data;
        }

        private bool CheckData(WEElementData data, string location)
        {
            bool ok = true;

            // Pflichtvorraussetzungen prüfen
            if (data.Header == null || data.Header.InternalObjects == null)
            {
                // The header and its internal object list are mandatory. Every path that returns
                // data from GetControlData without a cache hit has passed this check.
                throw new WEElementFactoryException(EditorErrorIds.Ids.LayoutNotComplete, location, null,
                    "WEElementFactory", "CheckData", "3");
            }

            // WEinhaltung der prozentualen Aufteilung prüfen
            if (data.ChildArea != null && data.ChildArea.ChildPositions != null)
            {
                // The proportional sizes may add up to 100 or less, but not more. For example,
                // 50+50 passes, while 40+40+30=110 throws.
                int size = 0;
                foreach (ChildPosition node in data.ChildArea.ChildPositions)
                {
                    size += node.ProportionalSize;
                }
                if (size > 100)
                {
                    throw new WEElementFactoryException(EditorErrorIds.Ids.ChildPositionPercentage, location, null,
                        "WEElementFactory", "CheckData", "1");
                }
                // An alignment is required even for an empty ChildPositions list, whose sum is 0.
                if (data.ChildArea.Alignment == ChildAlign.None)
                {
                    throw new WEElementFactoryException(EditorErrorIds.Ids.ChildAlignment, location, null,
                        "WEElementFactory", "CheckData", "2");
                }
            }
            return ok;
        }

        private bool ReadXmlDocument(string type, TextReader xmlData, IList<string> options, out WEElementData data)
        {
            data = null;
            // Without a layout name or a reader, the result is false and data is null, and the
            // layout reader is never called.
            if (type == null || type.Length == 0 || xmlData == null)
                return false;

            return m_XmlReader.ParseLayout(type, xmlData, options, out data);
        }

        /// <summary>
        /// Initializes the <see cref="Dictionary"/> <b>s_TypDescriptions</b>.
        /// </summary>
        private void InitTypeDescriptions()
        {
            string fileName = m_Editor.App.GetLayoutSchemaPath();

            // The flag is set before the dictionary is created. The constructor tests only the
            // dictionary for null, so this runs once per process.
            s_ChacheLayouts = true;
            if (LayoutReader.LayoutSchemaExists(fileName))
            {
                s_ChacheLayouts = false; // don't chache the layouts if you want to change them online without restarting the cfc
            }
            s_TypeDescriptions = new Dictionary<object, WEElementData>();
        }

        /// <summary>
        /// This method checks if the given options differ from the chached options.
        /// </summary>
        /// <param name="options"></param>
        /// <returns>Indicates if the given options equal the chached options.</returns>
        public bool CompareOptions(IList<string> options)
        {
            // The comparison ignores order, because options only have to be contained. With
            // duplicates, {"A","A"} equals {"A","B"}, even though the cache keys built from them
            // differ.
            if (options.Count != m_Options.Count)
                return false;

            foreach (string newOption in options)
            {
                if (!m_Options.Contains(newOption))
                    return false;
            }
            return true;
        }

        internal void SetOptions(IList<string> options)
        {
            // The cache is not cleared. Entries made under the old options stay under their old
            // keys.
            CreateOptionList(options);
        }

        private void CreateOptionList(IList<string> options)
        {
            // A private copy is kept so later changes to the caller's list do not alter cache
            // keys.
            m_Options = new List<string>(options.Count);
            foreach (string option in options)
            {
                m_Options.Add(option);
            }
        }

        /// <summary>
        /// Gets the names of all built-in default layouts.
        /// </summary>
        /// <returns>The layout names.</returns>
        internal static List<string> GetDefaultDataNames()
        {
            List<string> names = new List<string>();
            // Every public method of DefaultTypes whose name starts with "Get" is treated as a
            // layout, except the three excluded here. Adding such a method adds a layout name. For
            // example, GetTextBlock gives "TextBlock".
            foreach (MethodInfo method in typeof(DefaultTypes).GetMethods())
            {
                if (method.Name.IndexOf("Get") == 0)
                {
                    string methodName = method.Name;
                    if (methodName != "GetHashCode" && methodName != "GetDescription" && methodName != "GetType")
                        names.Add(method.Name.Substring(3));
                }
            }
            return names;
        }

        /// <summary>
        /// Gets the built-in default layout with the given name.
        /// </summary>
        /// <param name="name">The layout name.</param>
        /// <param name="options"></param>
        /// <returns>The layout description.</returns>
        internal static WEElementData GetDefaultData(string name, List<string> options)
        {
            return DefaultTypes.GetDescription(name, options);
        }

        internal abstract class WEElementSpecificLayout
        {
            public SpecificLayoutType SpecType;
            public string Name;

            public WEElementSpecificLayout(SpecificLayoutType type)
            {
                this.SpecType = type;
            }
        }

        internal class WEElementSpecificColor : WEElementSpecificLayout
        {
            public Color Color;

            public WEElementSpecificColor(SpecificLayoutType type)
                : base(type)
            {
            }
        }

        internal class WEElementSpecificBackColor : WEElementSpecificColor
        {
            public WEElementSpecificBackColor()
                : base(SpecificLayoutType.BackColor)
            {
            }
        }

        internal class WEElementSpecificForeColor : WEElementSpecificColor
        {
            public WEElementSpecificForeColor()
                : base(SpecificLayoutType.ForeColor)
            {
            }
        }

        internal class WEElementSpecificTextStyle : WEElementSpecificLayout
        {
            public string FontName;
            public int FontSize;
            public FontStyle FontStyle;
            public StringFormat Format;

            public WEElementSpecificTextStyle()
                : base(SpecificLayoutType.TextStyle)
            {
            }
        }

        /// <summary>
        /// A class describing internal control data.
        /// </summary>
        internal class WEElementInternalData
        {
            #region Public member variables
            /// <summary>
            /// The internal control type.
            /// </summary>
            public InternalType IntType;
            /// <summary>
            /// The link to the <see cref="PwrtSystem.FormBlockBasics.DataAccess.FbAttribute"/>.
            /// </summary>
            public string Attribute;

            public string OnlineEditAttribute;

            public object Condition;

            public string Name;

            public RectangleF Rect;

            public SizeF MaxSize;

            public Size MinEditSize;

            public DockStyle DockStyle;
            /// <summary>This is the point to use the DockMargins to xpand the control</summary>
            public DockReference DockReference;

            public PointF[] Line;

            public int LineWidth;

            public int SelLineWidth;
            #region Format
            /// <summary>
            /// Das StringFormat für die <see cref="PwrtSystem.FormBlockBasics.FbTextPickerControl"/>.
            /// </summary>
            public StringFormat Format;
            /// <summary>
            /// The <see cref="SetValue"/> for Format.
            /// </summary>
            public SetValue FormatSet;
            #endregion Format
            #region DisplayMode
            public WEElement.DisplayModes DisplayModeOffline;
            public WEElement.DisplayModes DisplayModeOnline;
            #endregion DisplayMode
            #region BorderStyle
            public BorderStyle BorderStyle;
            #endregion BorderStyle
            #region ForeColor
            public Color ForeColor;
            /// <summary>
            /// The <see cref="SetValue"/> for ForeColor.
            /// </summary>
            public SetValue ForeColorSet;
            #endregion ForeColor
            #region BackColor
            public Color BackColor;
            /// <summary>
            /// The <see cref="SetValue"/> for BackColor.
            /// </summary>
            public SetValue BackColorSet;
            #endregion BackColor
            #region Font
            public string FontName;
            public int FontSize;
            /// <summary>
            /// The <see cref="SetValue"/> for Font.
            /// </summary>
            public SetValue FontSet;

            public int MinFontSize;

            public FontStyle FontStyle;
            #endregion Font
            #region TextPickerData
            public int Cut;
            #endregion TextPickerData

            public bool Validate;

            public bool EnableMouseHover;

            public bool SelectWithParent;

            public System.Windows.Forms.ComboBoxStyle ComboBoxStyle;
            #endregion Public member variables

            #region Protected member data
            public List<WEElementSpecificLayout> SpecificLayouts;
            #endregion Protected member variables

            #region Constructor
            /// <summary>
            /// Initializes a new instance of the <see cref="VbElementInternalData"/> class.
            /// </summary>
            /// <param name="intType">The <see cref="VbElement"/>internal type.</param>
            public WEElementInternalData(InternalType intType)
            {
                this.IntType = intType;
                OnlineEditAttribute = null;
                Condition = null;
                Format = null;
                // Every formatting value starts as ValueSet, so the value from the layout is used
                // until a layout sets something else.
                FormatSet = SetValue.ValueSet;
                ForeColorSet = SetValue.ValueSet;
                BackColorSet = SetValue.ValueSet;
                FontSet = SetValue.ValueSet;

                FontStyle = FontStyle.Regular;
                Validate = false;
                EnableMouseHover = false;
                SelectWithParent = false;
                SpecificLayouts = new List<WEElementSpecificLayout>();
                Cut = 0;

                // Lines default to a width of 1, both selected and unselected.
                LineWidth = 1;
                SelLineWidth = 1;

                DockReference = DockReference.Frame;
                ComboBoxStyle = System.Windows.Forms.ComboBoxStyle.DropDown;

                // Only these four internal types react to mouse hover by default. All other types
                // start with it disabled.
                switch (this.IntType)
                {
                    case InternalType.Block:
                    case InternalType.Chart:
                    case InternalType.Addon:
                    case InternalType.Comment:
                        EnableMouseHover = true;
                        break;
                }

                this.MaxSize = new SizeF();
            }
            #endregion Constructor
        }

        /// <summary>
        /// This class holds the set values of the bounds.
        /// </summary>
        internal class WEElementSetValues
        {
            /// <summary>
            /// This class has only getters, so an instance can be shared between copies of
            /// WEElementData without one copy changing another.
            /// </summary>
            private SetValue m_XSet;
            private SetValue m_YSet;
            private SetValue m_WidthSet;
            private SetValue m_HeightSet;

            public WEElementSetValues()
            {
                m_XSet = SetValue.ValueSet;
                m_YSet = SetValue.ValueSet;
                m_WidthSet = SetValue.ValueSet;
                m_HeightSet = SetValue.ValueSet;
            }

            public WEElementSetValues(WEElementSetValues org)
            {
                m_XSet = org.m_XSet;
                m_YSet = org.m_YSet;
                m_WidthSet = org.m_WidthSet;
                m_HeightSet = org.m_HeightSet;
            }

            public WEElementSetValues(SetValue xSet, SetValue ySet, SetValue widthSet, SetValue heightSet)
            {
                m_XSet = xSet;
                m_YSet = ySet;
                m_WidthSet = widthSet;
                m_HeightSet = heightSet;
            }

            #region --- properties ---
            public SetValue XSet
            {
                get { return m_XSet; }
            }

            public SetValue YSet
            {
                get { return m_YSet; }
            }

            public SetValue WidthSet
            {
                get { return m_WidthSet; }
            }

            public SetValue HeightSet
            {
                get { return m_HeightSet; }
            }
            #endregion properties
        }

        /// <summary>
        /// Describes a child area position.
        /// </summary>
        internal class ChildPosition
        {
            /// <summary>
            /// The child area name.
            /// </summary>
            public string Name;
            /// <summary>
            /// The proportional size of the child area to the others in relative form.
            /// </summary>
            public int ProportionalSize;

            public ChildPosition() { }

            /// <summary>
            /// Only the proportional size is taken over from the original.
            /// </summary>
            public ChildPosition(ChildPosition org)
            {
                ProportionalSize = org.ProportionalSize;
            }
        }

        /// <summary>
        /// Liste von Positionen der Kinder
        /// </summary>
        internal class ChildPositions : List<ChildPosition>
        {
            /// <summary>
            /// Erzeugt eine neue Liste
            /// </summary>
            public ChildPositions() : base() { }

            /// <summary>
            /// The new list holds the same ChildPosition objects as the original.
            /// </summary>
            public ChildPositions(ChildPositions org) : base(org) { }

            /// <summary>
            /// Löscht einen Eintrag mit dem gegebenen Namen
            /// </summary>
            /// <param name="name">Name des zu löschenden Kindes</param>
            public void Remove(string name)
            {
                // Only the first entry with that name is removed. An unknown name leaves the list
                // unchanged.
                for (int index = 0; index < Count; index++)
                    if (this[index].Name == name)
                    {
                        RemoveAt(index);
                        return;
                    }
            }
        }

        /// <summary>
        /// Describes internal control data.
        /// </summary>
        internal class WEElementHeaderData
        {
            /// <summary>
            /// Specified the <b>HeaderControl</b> bounds. Header Position is allways 0/0
            /// </summary>
            public Rectangle Bounds;
            /// <summary>
            /// Specifies the <b>HeaderControl</b> back color.
            /// </summary>
            public Color NormalColor;
            /// <summary>
            /// Specifies the <b>HeaderControl</b> back color in case of selection.
            /// </summary>
            public Color SelColor;

            public string InternalObjectToSelectWithControl;
            /// <summary>
            /// List that contains all the internal controls.
            /// </summary>
            public List<WEElementInternalData> InternalObjects;

            public WEElementHeaderData()
            {
                InternalObjectToSelectWithControl = null;
            }

            public WEElementHeaderData(WEElementHeaderData org)
            {
                Bounds = org.Bounds;
                NormalColor = org.NormalColor;
                SelColor = org.SelColor;
                InternalObjectToSelectWithControl = org.InternalObjectToSelectWithControl;
                // The list is new, but the internal data objects are shared with the original. The
                // original's InternalObjects must not be null.
                InternalObjects = new List<WEElementInternalData>(org.InternalObjects);
            }
        }

        /// <summary>
        /// Describes internal control data.
        /// </summary>
        internal class WEElementChildAreaData
        {
            /// <summary>
            /// Specified the <b>ChildControl</b> origins coordinates.
            /// </summary>
            public int Start;
            /// <summary>
            /// Specified the <b>ChildControl</b> expand value if the Header is smaller that the MinSize property.
            /// </summary>
            public int MinExpand;
            /// <summary>
            /// Specified the alignment of the <b>ChildControls</b>.
            /// NEW: Only Innchanged. If you want to move the childarea you have to move the header too
            /// </summary>
            public ChildAlign Alignment;
            /// <summary>
            /// Specifies the <b>ChildControl</b> background color.
            /// </summary>
            public Color NormalColor;
            /// <summary>
            /// Specifies the <b>ChildControl</b> background color in case of selection.
            /// </summary>
            public Color SelColor;

            /// <summary>
            /// List that contains all the childpositions.
            /// </summary>
            public ChildPositions ChildPositions;
            /// <summary>
            /// Child area background image.
            /// </summary>
            public string BackImage;

            public WEElementChildAreaData()
            {
                MinExpand = 0;
            }

            public WEElementChildAreaData(WEElementChildAreaData org)
            {
                Start = org.Start;
                MinExpand = org.MinExpand;
                Alignment = org.Alignment;
                NormalColor = org.NormalColor;
                SelColor = org.SelColor;
                BackImage = org.BackImage;
                // The original's ChildPositions must not be null.
                ChildPositions = new ChildPositions(org.ChildPositions);
            }
        }

        /// <summary>
        /// Describes router markers.
        /// </summary>
        internal class WEElementRouterData
        {
            /// <summary>
            /// The type of the marker.
            /// </summary>
            public ElementArea.RoutingTypes RoutingType;
            /// <summary>
            /// List of element names.
            /// </summary>
            public List<string> Elements;
            /// <summary>
            /// if free margin is used
            /// </summary>
            public bool UseMargin;
            /// <summary>
            /// Constructor.
            /// </summary>
            public WEElementRouterData()
            {
            }

            public WEElementRouterData(WEElementRouterData org)
            {
                RoutingType = org.RoutingType;
                // The original's Elements list must not be null. The element names themselves are
                // strings and need no copy.
                Elements = new List<string>(org.Elements);
                UseMargin = org.UseMargin;
            }
        }

        /// <summary>
        /// A class thats holds all the <see cref="VbElement"/> informations.
        /// </summary>
        internal class WEElementData
        {
            /// <summary>
            /// The service name.
            /// </summary>
            public string ServiceName;
            /// <summary>
            /// The name of the <b>VbElement</b> presentation object.
            /// </summary>
            public string Name;
            /// <summary>
            /// The location of the parent control.
            /// </summary>
            public string ParentPosition;

            public WEElementSetValues SetValues;
            /// <summary>
            /// Specifies the currrent <b>FbElement</b> location.
            /// </summary>
            public Point Location;
            /// <summary>
            /// Specifies the <b>FbElement</b> size.
            /// When contains -1 then this sahll not be used
            /// </summary>
            public Size Size;

            public Size MinSize;

            /// <summary>
            /// Specifies the selection color.
            /// </summary>
            public Color SelectionColor;

            public int SelectionLineSize;

            public Color AutoplaceColor;

            public int AutoplaceLineSize;
            /// <summary>
            /// Indicates whether the <b>VbElement</b> can be selected.
            /// </summary>
            public bool Selectable;
            /// <summary>
            /// Indicates whether the <b>VbElement</b> can be moved.
            /// </summary>
            public bool Movable;

            /// <summary>
            /// Indicates whether the <b>VbElement</b> can be moved by drag an drop.
            /// </summary>
            public bool CanDrag;

            public bool Deletable;

            public long MultiSelectionFlag;
            /// <summary>
            /// Specified whether the <b>FbElement</b> is resizeable or not.
            /// </summary>
            public BaseControl.ResizeableFlags Resizeable;
            /// <summary>
            /// Specifies the position of the line connection points.
            /// </summary>
            public WEElement.ConnectingPoint ConnectingPoint;
            /// <summary>
            /// Special behaviour like openobject
            /// </summary>
            public SpecialBehaviour SpecialBehaviour;
            /// <summary>
            /// List of <see cref="Siemens.Welrator.FunctionCharts.EditorKernel.FbTooltipAdapter"/>.
            /// </summary>
            public List<TooltipAdapterData> TooltipAdapters;
            /// <summary>
            /// Instance of <see cref="WEHeaderData"/>.
            /// </summary>
            public WEElementHeaderData Header;
            /// <summary>
            /// Instance of <see cref="WEChildAreaData"/>.
            /// </summary>
            public WEElementChildAreaData ChildArea;
            /// <summary>
            /// List of routing markers.
            /// </summary>
            public WEElementRouterData[] RouterData;

            /// <summary>
            /// Constructor for a <b>VbElement</b>.
            /// </summary>
            public WEElementData()
            {
                ServiceName = "";
                // A size of -1 by -1 marks the size as unset. MinSize below keeps at least 1 by 1.
                Size = new Size(-1, -1);

                SetValues = new WEElementSetValues(SetValue.ValueSet, SetValue.ValueSet, SetValue.ValueSet, SetValue.ValueSet);

                SelectionColor = CfcGlobals.SelectionFrameColor;
                SelectionLineSize = 1;
                AutoplaceColor = CfcGlobals.AutoplaceFrameColor;
                AutoplaceLineSize = 1;
                Resizeable = BaseControl.ResizeableFlags.None;
                ParentPosition = "";
                Location = new Point(0, 0);
                ConnectingPoint = WEElement.ConnectingPoint.None;
                TooltipAdapters = null;
                MinSize = new Size(1, 1);
            }

            public WEElementData(WEElementData org)
            {
                ServiceName = org.ServiceName;
                Name = org.Name;
                ParentPosition = org.ParentPosition;

                // The same SetValues instance is shared, which is possible because it cannot be
                // changed.
                SetValues = org.SetValues;
                Location = org.Location;
                Size = org.Size;

                MinSize = org.MinSize;

                SelectionColor = org.SelectionColor;
                SelectionLineSize = org.SelectionLineSize;
                AutoplaceColor = org.AutoplaceColor;
                AutoplaceLineSize = org.AutoplaceLineSize;
                Selectable = org.Selectable;
                Movable = org.Movable;
                CanDrag = org.CanDrag;
                Deletable = org.Deletable;
                MultiSelectionFlag = org.MultiSelectionFlag;
                Resizeable = org.Resizeable;
                ConnectingPoint = org.ConnectingPoint;
                SpecialBehaviour = org.SpecialBehaviour;
                if (org.TooltipAdapters == null)
                    TooltipAdapters = null;
                else
                    TooltipAdapters = new List<TooltipAdapterData>(org.TooltipAdapters);
                // The header is always copied, so the original must have a header.
                Header = new WEElementHeaderData(org.Header);
                if (org.ChildArea == null)
                    ChildArea = null;
                else
                    ChildArea = new WEElementChildAreaData(org.ChildArea);
                if (org.RouterData == null)
                {
                    RouterData = null;
                }
                else
                {
                    // Router entries are copied one by one, so changing a copy's entries leaves
                    // the original unchanged.
                    RouterData = new WEElementRouterData[org.RouterData.Length];
                    for (int index = 0; index < RouterData.Length; index++)
                    {
                        RouterData[index] = new WEElementRouterData(org.RouterData[index]);
                    }
                }
            }
        }

        /// <summary>
        /// This class provides the implementation of the available controls.
        /// </summary>
        protected partial class DefaultTypes
        {
            public static WEElementData GetTextBlock()
            {
                WEElementData retval = new WEElementData();
                retval.ServiceName = "";
                retval.Size = new Size(5, 1);
                retval.MinSize = new Size(3, 1);

                // All four bounds come from the stored object values, not from this layout.
                retval.SetValues = new WEElementSetValues(SetValue.UseDBValue, SetValue.UseDBValue, SetValue.UseDBValue, SetValue.UseDBValue);

                retval.Selectable = true;
                retval.SelectionColor = CfcGlobals.SelectionFrameColor;
                retval.SelectionLineSize = 2;
                retval.AutoplaceColor = CfcGlobals.AutoplaceFrameColor;
                retval.AutoplaceLineSize = 1;
                retval.Deletable = true;
                retval.Resizeable = BaseControl.ResizeableFlags.All;
                retval.Movable = true;
                retval.MultiSelectionFlag = 1L;
                retval.Name = "Comment";
                retval.ParentPosition = "";
                retval.ConnectingPoint = WEElement.ConnectingPoint.None;

                retval.SpecialBehaviour = SpecialBehaviour.None;

                //Kopf Daten
                retval.Header = new WEElementHeaderData();
                // A header size of -1 by -1 leaves the size unset, like the default Size of
                // WEElementData.
                retval.Header.Bounds = new Rectangle(0, 0, -1, -1);
                retval.Header.NormalColor = CfcGlobals.BlockColor;
                retval.Header.SelColor = CfcGlobals.BlockColor;
                retval.Header.InternalObjects = new List<WEElementInternalData>(1);

                WEElementInternalData internalData = new WEElementInternalData(InternalType.CommentBox);
                internalData.Attribute = "FunctionCharts.Comment";
                internalData.Name = "Comment";
                internalData.DisplayModeOffline = WEElement.DisplayModes.Normal;
                internalData.DisplayModeOnline = internalData.DisplayModeOffline;
                internalData.BackColor = CfcGlobals.TextBlockBkColor;
                internalData.BackColorSet = SetValue.UseDBValue;
                internalData.ForeColor = CommonGlobals.TextColor;
                internalData.ForeColorSet = SetValue.UseDBValue;
                internalData.FontName = CfcGlobals.FontNameStdBlockAttribute;
                internalData.FontSize = 10;
                internalData.FontSet = SetValue.UseDBValue;
                internalData.MinFontSize = 6;
                internalData.Format = new StringFormat();
                internalData.Format.Alignment = StringAlignment.Center;
                internalData.FormatSet = SetValue.UseDBValue;
                // The single internal object fills the header through DockStyle.Fill, so this
                // small rectangle does not limit it.
                internalData.Rect = new Rectangle(0, 0, 1, 1);
                internalData.DockStyle = DockStyle.Fill;
                retval.Header.InternalObjects.Add(internalData);

                // Kind Daten
                retval.ChildArea = null;

                // Router Daten
                retval.RouterData = new WEElementRouterData[1];
                WEElementRouterData routing = new WEElementRouterData();
                // The routing type is neither free margin, so CheckCreateControl always accepts a
                // text block, in any margin mode.
                routing.RoutingType = ElementArea.RoutingTypes.Other;
                routing.Elements = new List<string>();
                routing.Elements.Add("Header");
                retval.RouterData[0] = routing;
                return retval;
            }
        }
        #endregion Protected methods
    }
}
