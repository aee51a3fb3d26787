/*
 * Reads an XML layout document and fills one WEElementFactory.WEElementData for a requested
 * element type. ParseType checks the document's version attribute, finds the top-level child whose
 * Name matches the type and hands it to ParseNode. ParseNode can first take a base description,
 * either built in or read from another layout file through the LayoutReader, and then sends the
 * General, Header, Children and Router sections to their own parsers. Each parser descends into If
 * and IfNot blocks, which are kept or dropped by comparing their conditions with the option list.
 * Errors are collected in m_Errors with the type name as their first parameter, so ParseType must
 * run before any other parsing method.
 */
namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;
    using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

    /// <summary>
    /// Parser to read XML Layout
    ///
    /// @see<br>WEElementFactory.cs</br>
    /// </summary>
    internal class LayoutParser : LayoutIO
    {
        public const string LayoutSchemaFileV0100 = "Siemens-Welrator-FunctionCharts-Layout-v1.0.xsd";
        public const string LayoutSchemaFileV0200 = "Siemens-Welrator-FunctionCharts-Layout-v2.0.xsd";
        public const string LayoutNamespaceV0100 = "http://www.fcharts.example/Welrator/FunctionCharts/2009/Editor/Layout";
        public const string LayoutNamespaceV0200 = "http://www.fcharts.example/Welrator/FunctionCharts/2017/Editor/Layout";

        #region member variables
        /// <summary>
        /// Options enable or disable elements of the Layout document
        /// If an element of element array exists "Option" then this element is allowed
        /// The element "Option" and its content will be ignored.
        /// @var<br>m_Options</br>
        /// </summary>
        protected IList<string> m_Options;

        /// <summary>
        /// List with errors, each entry contains the error id and a parameter list
        /// @var<br>m_Errors</br>
        /// </summary>
        protected List<ParserErrorInfo> m_Errors;

        /// <summary>
        /// Name of the node, that shall be parsed
        /// @var<br>m_TypeName</br>
        /// </summary>
        private string m_TypeName;

        /// <summary>
        /// Only ParseBaseType uses this reader, to parse a base type taken from another layout
        /// file; when it is null, an XmlType base yields no data and ParseBase returns false.
        /// </summary>
        private LayoutReader m_Reader;

        /// <summary>
        /// Null until the first ParseType call, which replaces the list on every call; AppendError
        /// adds to it, so reading or appending before ParseType runs meets a null list.
        /// </summary>
        public List<ParserErrorInfo> Errors { get { return this.m_Errors; } }
        #endregion

        #region construction and destruction
        /// <summary>
        /// Standard constructor
        ///
        /// @param  reader The layout reader
        /// @c reader can be <c>null</c> if no access to parse Base type layout files is available
        /// @param  options Element array with Options that can enable some elements of the Layout document
        /// </summary>
        public LayoutParser(LayoutReader reader, IList<string> options)
        {
            // Only the If and IfNot evaluators read the option list, and it is also passed on to
            // base-type lookups; ParseIfNode and ParseIfNotNode enumerate it, so it must not be
            // null once a layout contains condition blocks.
            this.m_Options = options;
            // Stays null until ParseType creates a fresh list, so errors from one parse never
            // carry over into the next.
            this.m_Errors = null;
            // Becomes the requested type name in ParseType and is prepended to every error entry
            // by AppendError.
            this.m_TypeName = "";
            this.m_Reader = reader;
        }
        #endregion

        #region public methods
        /// <summary>
        /// Basic starter function to parse a Layout document for one Element
        /// </summary>
        /// <param name="type">
        /// Type name of the Element, that shall be parsed
        /// </param>
        /// <param name="doc">
        /// Layout document containing the Layout for one or more Elements
        /// </param>
        /// <param name="data">
        /// Output data that holds the parsed Element data
        /// @see<br>WEElementFactory.WEElementData</br>
        /// </param>
        /// <returns>
        /// true if no error occurs
        /// </returns>
        public bool ParseType(string type, XmlDocument doc, ref WEElementFactory.WEElementData data)
        {
            XmlNode typeNode;
            bool ok = true;
            bool valueFound = false;

            // A new error list for each call; callers read Errors after ParseType returns to learn
            // why it failed.
            this.m_Errors = new List<ParserErrorInfo>();
            // Set before any error can be recorded, so every entry, the version errors included,
            // names the type that was requested.
            this.m_TypeName = type;

            // check the version to be supported
            XmlNode version = doc.DocumentElement.Attributes.GetNamedItem(ATTR_VERSION);

            // A missing version attribute on the root element stops parsing at once with
            // NoOrInvalidVersion; nothing else in the document is read.
            if (version == null)
            {
                this.AppendError(EditorErrorIds.Ids.NoOrInvalidVersion);
                return false;
            }

            // The version must have exactly two dot-separated parts: "1.0" passes this check,
            // while "1" or "1.0.0" fails here with NoOrInvalidVersion.
            string[] versionParts = version.Value.Split('.');
            if (versionParts.Length != 2)
            {
                this.AppendError(EditorErrorIds.Ids.NoOrInvalidVersion);
                return false;
            }

            try
            {
                // Both parts are parsed as decimal integers; text such as "a.b" raises
                // FormatException and a part too large for an int raises OverflowException, and
                // both are turned into NoOrInvalidVersion below.
                int versionMajor = System.Convert.ToInt32(versionParts[0]);
                int versionMinor = System.Convert.ToInt32(versionParts[1]);

                // Accepted versions are any 0.x and exactly 1.0. For example, "2.0" fails on the
                // major number, "1.1" fails on the minor number in the next branch, and "0.7"
                // passes both tests; a rejected version is reported as WrongVersion.
                if (versionMajor > 1)
                {
                    ok = false;
                }
                else if (versionMajor == 1 && versionMinor > 0)
                {
                    // Covers 1.1 and later 1.x versions, which have the right major number but a
                    // newer minor one.
                    ok = false;
                }

                if (!ok)
                {
                    this.AppendError(EditorErrorIds.Ids.WrongVersion);
                }
            }
            catch (FormatException)
            {
                // A non-numeric part is reported the same way as a malformed or missing version,
                // not as a wrong version.
                this.AppendError(EditorErrorIds.Ids.NoOrInvalidVersion);
                ok = false;
            }
            catch (OverflowException)
            {
                this.AppendError(EditorErrorIds.Ids.NoOrInvalidVersion);
                ok = false;
            }

            // Any version problem ends the call here with false; no layout element is searched
            // for.
            if (!ok)
            {
                return false;
            }

            // From here ok means "a layout was found and parsed"; it stays false unless the
            // matching child is reached, so a type that is not in the document returns false.
            ok = false;

            // Top-level children are scanned in document order and the first one whose Name
            // attribute equals the type is used; a later child with the same name is never looked
            // at.
            foreach (XmlNode n in doc.DocumentElement.ChildNodes)
            {
                // Comments are skipped before their attributes are read.
                if (n is XmlComment)
                {
                    continue;
                }

                // The scan stops at the first non-comment child that has no Name attribute, so
                // types listed after such a child are not found and end with LayoutNotFound.
                typeNode = n.Attributes.GetNamedItem("Name");
                if (typeNode == null)
                {
                    break;
                }
                else if (typeNode.Value == type)
                {
                    // The whole result of the call is the result of parsing this one element;
                    // ParseNode sets data to null when that fails.
                    ok = this.ParseNode(n, ref data);
                    valueFound = true;
                    break;
                }
            }

            // Covers both a name that never matched and a scan that stopped early, and is recorded
            // in addition to any earlier errors.
            if (!valueFound)
            {
                this.AppendError(EditorErrorIds.Ids.LayoutNotFound);
            }

            // True only when the matching element was found and ParseNode succeeded.
            return ok;
        }
        #endregion

        #region private methods
        /// <summary>
        /// Evaluate an "If" - node
        ///
        /// @param  node
        /// @return
        /// </summary>
        private bool ParseIfNode(XmlNode node)
        {
            // A condition attribute such as "A B" or "A,B" is split on spaces and commas into
            // separate option names.
            char[] delimiters = { ' ', ',' };
            XmlNode conditionNode;
            bool ok = false;

            // The condition attribute is required; without it the block is dropped and
            // ConditionMissing names the parent element that holds the block.
            conditionNode = node.Attributes.GetNamedItem(ATTR_CONDITION);

            if (conditionNode != null)
            {
                // Every name must appear in the option list for the block to be kept: with options
                // {A, B}, "A,B" keeps the block while "A,C" drops it, because C is not found.
                string[] conditions = conditionNode.Value.Split(delimiters);

                foreach (string c in conditions)
                {
                    // ok is reset for each condition name, so the result reflects the last name
                    // checked, and the loop leaves at the first name that is not an option.
                    ok = false;

                    // The comparison is exact and case-sensitive, using string equality.
                    foreach (string o in this.m_Options)
                    {
                        if (c == o)
                        {
                            ok = true;
                            break;
                        }
                    }

                    // One missing option is enough to reject the block, so the remaining names are
                    // not checked.
                    if (!ok)
                    {
                        break;
                    }
                }
            }
            else
            {
                // The parent's name is passed so the error shows which section held the incomplete
                // If block.
                this.AppendError(EditorErrorIds.Ids.ConditionMissing, node.ParentNode.Name);
            }

            // False both when a condition is missing from the options and when the condition
            // attribute itself is absent; callers skip the block in either case.
            return ok;
        }

        /// <summary>
        /// Evaluate an "IfNot" - node
        ///
        /// @param  node
        /// @return
        /// </summary>
        private bool ParseIfNotNode(XmlNode node)
        {
            char[] delimiters = { ' ', ',' };
            XmlNode conditionNode;
            bool ok = false;

            conditionNode = node.Attributes.GetNamedItem(ATTR_CONDITION);

            if (conditionNode != null)
            {
                string[] conditions = conditionNode.Value.Split(delimiters);

                foreach (string c in conditions)
                {
                    // The inverse of ParseIfNode: the block is kept only if none of the listed
                    // names is an option. With options {A}, "B C" keeps the block and "B A" drops
                    // it once A is reached.
                    ok = true;

                    // A match turns ok false, and the check below then ends the outer loop, so one
                    // enabled option is enough to drop the block.
                    foreach (string o in this.m_Options)
                    {
                        if (c == o)
                        {
                            ok = false;
                            break;
                        }
                    }

                    // Stops at the first name that is an option, because the result can no longer
                    // become true.
                    if (!ok)
                    {
                        break;
                    }
                }
            }
            else
            {
                this.AppendError(EditorErrorIds.Ids.ConditionMissing, node.ParentNode.Name);
            }

            // Also false when the condition attribute is missing, so an IfNot without a condition
            // is never applied.
            return ok;
        }

        /// <summary>
        /// Evaluate a document node
        ///
        /// @param  node
        /// @param  data
        /// </summary>
        private bool ParseNode(XmlNode node, ref WEElementFactory.WEElementData data)
        {
            bool ok = true;

            // A base is recognised only when it is the very first child node, so a comment placed
            // before BaseType means it is not treated as a base; the base data is loaded first and
            // the sections that follow then overwrite or extend it.
            if (node.ChildNodes.Count > 0 && node.ChildNodes[0].Name == "BaseType")
            {
                if (!this.ParseBase(node.ChildNodes[0], ref data))
                {
                    return false;
                }
            }
            else
            {
                // Without a base, the virtual InitData supplies the starting object, so derived
                // parsers can preset their own defaults.
                data = this.InitData();
            }

            // Children are handled in document order, which matters because later sections
            // overwrite values set by earlier ones and by the base; the BaseType child itself
            // matches no case and is ignored here.
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child is XmlComment)
                {
                    continue;
                }

                switch (child.Name)
                {
                    // A kept If block is parsed recursively with this same method, so it may
                    // contain the same sections as the element itself.
                    case NODE_IF:
                        if (!this.ParseIfNode(child))
                        {
                            // Continuing skips the error check below, which is correct because a
                            // dropped block is not a failure.
                            continue;
                        }

                        // A failure inside the nested block fails this element as well, through
                        // the ok check below.
                        ok = this.ParseNode(child, ref data);
                        break;

                    case NODE_IFNOT:
                        if (!this.ParseIfNotNode(child))
                        {
                            continue;
                        }

                        ok = this.ParseNode(child, ref data);
                        break;

                    // Node names with no case here, such as BaseType, fall through with ok
                    // unchanged and are ignored.
                    case NODE_GENERAL:
                        ok = this.ParseGeneralNode(child, ref data);
                        break;

                    case NODE_HEADER:
                        ok = this.ParseHeaderNode(child, ref data);
                        break;

                    case NODE_CHILDREN:
                        ok = this.ParseChildrenNode(child, ref data);
                        break;

                    case NODE_ROUTER:
                        ok = this.ParseRouterNode(child, ref data);
                        break;
                }

                // The first failing section ends parsing of the whole element.
                if (!ok)
                {
                    // A failed parse hands null back to the caller instead of partly filled data.
                    data = null;
                    break;
                }
            }

            return ok;
        }

        /// <summary>
        /// Evaluate the "Base" - node
        ///
        /// Pos and Size content of base_types shall not overwrite Pos and Size of Layouts that are based on.<br/>
        /// @param  node
        /// @param  data
        /// </summary>
        private bool ParseBase(XmlNode node, ref WEElementFactory.WEElementData data)
        {
            // Counts the DefaultType and XmlType children; exactly one must be present, and other
            // child nodes are ignored.
            int children = 0;

            foreach (XmlNode n in node.ChildNodes)
            {
                switch (n.Name)
                {
                    // A DefaultType base refers to an element description built into the editor
                    // and looked up by name.
                    case NODE_DEFAULT_TYPE:
                        // node for elements, that are already available in editor
                        children++;
                        // Without a Name attribute nothing is loaded, but the child is still
                        // counted, so the count check below can pass with data left as it was.
                        XmlNode nameNode = n.Attributes.GetNamedItem("Name");
                        if (nameNode == null)
                        {
                            break;
                        }

                        // The loaded description replaces whatever data held before.
                        data = this.LoadBaseType(nameNode.Value);
                        break;

                    // An XmlType base names another layout file and a type inside it, both given
                    // as child element text.
                    case NODE_XML_TYPE:
                        // for elements, that are external and defined in xml file
                        var fileName = "";
                        var type = "";

                        // Counted before its content is checked, so an XmlType base with missing
                        // content still counts as the one allowed child but fails below.
                        children++;

                        // File and Type may appear in any order; if one appears twice, the last
                        // value wins.
                        foreach (XmlNode xn in n.ChildNodes)
                        {
                            switch (xn.Name)
                            {
                                case NODE_FILE:
                                    fileName = this.GetTextOfElement(xn);
                                    break;

                                case "Type":
                                    type = this.GetTextOfElement(xn);
                                    break;
                            }
                        }

                        // Both File and Type must be non-empty, otherwise the base is rejected
                        // with NoContent naming the BaseType element.
                        if (fileName.Length < 1 || type.Length < 1)
                        {
                            this.AppendError(EditorErrorIds.Ids.NoContent, node.Name);
                            return false;
                        }

                        // Null when the reader is missing, the file does not exist or that file's
                        // layout fails to parse; the final return turns that into false.
                        data = this.ParseBaseType(fileName, type);
                        break;
                }
            }

            // Zero or two or more base entries are both rejected; with two, data already holds the
            // second base by the time this error is recorded.
            if (children != 1)
            {
                this.AppendError(EditorErrorIds.Ids.InvalidNumberOfChildNodes, node.Name);
                return false;
            }

            // Success also requires that a base object was actually obtained.
            return data != null;
        }

        /// <summary>
        /// Evaluate general node
        ///
        /// @param  node
        /// @param  data
        /// </summary>
        private bool ParseGeneralNode(XmlNode node, ref WEElementFactory.WEElementData data)
        {
            bool ok = true;

            // The four set flags are copied into locals because PositionSet and SizeSet write them
            // through out parameters; they go back into data.SetValues once, at the end.
            WEElementFactory.SetValue xSet = data.SetValues.XSet;
            WEElementFactory.SetValue ySet = data.SetValues.YSet;
            WEElementFactory.SetValue widthSet = data.SetValues.WidthSet;
            WEElementFactory.SetValue heightSet = data.SetValues.HeightSet;

            foreach (XmlNode child in node.ChildNodes)
            {
                if (child is XmlComment)
                {
                    continue;
                }

                switch (child.Name)
                {
                    case NODE_IF:
                        if (!this.ParseIfNode(child))
                        {
                            continue;
                        }

                        // Before recursing, the current flags are stored in data so the nested
                        // block starts from them; afterwards the locals are reloaded, so flags set
                        // inside the block survive when the outer loop finishes.
                        data.SetValues = new WEElementFactory.WEElementSetValues(xSet, ySet, widthSet, heightSet);
                        ok = this.ParseGeneralNode(child, ref data);
                        // Reloading after the recursion keeps the outer locals in step; without it
                        // the final assignment below would throw away flags set inside the If
                        // block.
                        xSet = data.SetValues.XSet;
                        ySet = data.SetValues.YSet;
                        widthSet = data.SetValues.WidthSet;
                        heightSet = data.SetValues.HeightSet;
                        break;

                    case NODE_IFNOT:
                        if (!this.ParseIfNotNode(child))
                        {
                            continue;
                        }

                        data.SetValues = new WEElementFactory.WEElementSetValues(xSet, ySet, widthSet, heightSet);
                        ok = this.ParseGeneralNode(child, ref data);
                        xSet = data.SetValues.XSet;
                        ySet = data.SetValues.YSet;
                        widthSet = data.SetValues.WidthSet;
                        heightSet = data.SetValues.HeightSet;
                        break;

                    case NODE_DLC:
                        data.ServiceName = this.GetTextOfElement(child);
                        break;

                    case "Name":
                        data.Name = this.GetTextOfElement(child);
                        break;

                    case NODE_PARENT_POS:
                        data.ParentPosition = this.GetTextOfElement(child);
                        break;

                    case NODE_POSITION:
                        // The Position values are read as floats and cut to int by the Point
                        // overload of ParsePoint.
                        ok = this.ParsePoint(child, out data.Location);
                        break;

                    case NODE_POSITION_SET:
                        // An attribute left out is set back to ValueSet, not kept at its earlier
                        // value, so a PositionSet with only X resets the Y flag.
                        ok = this.ParseSetValueAttribute(child, "X", out xSet);
                        ok &= this.ParseSetValueAttribute(child, "Y", out ySet);
                        break;

                    case "Size":
                        ok = this.ParseSize(child, out data.Size);
                        break;

                    case NODE_SIZE_SET:
                        // Same rule as PositionSet: each of the two attributes gets its own flag,
                        // and a missing one falls back to ValueSet.
                        ok = this.ParseSetValueAttribute(child, ATTR_WIDTH, out widthSet);
                        ok &= this.ParseSetValueAttribute(child, ATTR_HEIGHT, out heightSet);
                        break;

                    case "MinSize":
                        ok = this.ParseSize(child, out data.MinSize);
                        break;

                    case NODE_AUTOPLACE_COLOR:
                        ok = this.GetColorValue(child, ref data.AutoplaceColor);
                        break;

                    case NODE_AUTOPLACE_LINE:
                        ok = this.ParseInt(child, out data.AutoplaceLineSize);
                        break;

                    case NODE_MULTI_SEL:
                        ok = this.ParseLong(child, out data.MultiSelectionFlag);
                        break;

                    case NODE_CONNECTION_PT:
                        // Enum.Parse throws ArgumentException for text that names no
                        // ConnectingPoint member; nothing in this method catches it.
                        data.ConnectingPoint = (WEElement.ConnectingPoint)Enum.Parse(typeof(WEElement.ConnectingPoint), this.GetTextOfElement(child));
                        break;

                    case NODE_MOVEABLE:
                        // Only the exact text held by VALUE_TRUE sets the flag; any other text,
                        // including a different letter case, clears it.
                        data.Movable = (this.GetTextOfElement(child) == VALUE_TRUE);
                        break;

                    case NODE_CANDRAG:
                        data.CanDrag = (this.GetTextOfElement(child) == VALUE_TRUE);
                        break;

                    case NODE_DELETEABLE:
                        data.Deletable = (this.GetTextOfElement(child) == VALUE_TRUE);
                        break;

                    case NODE_RESIZEABLE:
                        // ParseResizeFlag starts from GetInitialResizeFlags rather than the
                        // current value, so flags inherited from a base type are replaced, not
                        // merged.
                        ok = this.ParseResizeFlag(child, ref data.Resizeable);
                        break;

                    case NODE_SEL_COLOR:
                        ok = this.GetColorValue(child, ref data.SelectionColor);
                        break;

                    case NODE_SEL_LINE:
                        ok = this.ParseInt(child, out data.SelectionLineSize);
                        break;

                    case NODE_SELECTABLE:
                        data.Selectable = (this.GetTextOfElement(child) == VALUE_TRUE);
                        break;

                    case NODE_SPECIAL_BEHAVIOR:
                        data.SpecialBehaviour = (WEElementFactory.SpecialBehaviour)Enum.Parse(typeof(WEElementFactory.SpecialBehaviour), this.GetTextOfElement(child));
                        break;

                    case NODE_TOOLTIP:
                        // The tooltip list is replaced as a whole, and an empty Tooltip element
                        // counts as an error.
                        ok = this.ReadTooltipNodes(child, out data.TooltipAdapters);
                        break;
                }

                // The first failing child stops the loop; the set flags are then not written back.
                if (!ok)
                {
                    break;
                }
            }

            // The collected set flags are written back only on success, so a failed General
            // section leaves data.SetValues as it was before the last nested block.
            if (ok)
            {
                data.SetValues = new WEElementFactory.WEElementSetValues(xSet, ySet, widthSet, heightSet);
            }

            return ok;
        }

        /// <summary>
        /// Read the content of a Tooltip node
        ///
        /// @param  parent
        /// @param  list
        /// @return
        /// </summary>
        private bool ReadTooltipNodes(XmlNode parent, out List<TooltipAdapterData> list)
        {
            // Always a new list, so a Tooltip section replaces any tooltip list inherited from a
            // base type.
            list = new List<TooltipAdapterData>();
            foreach (XmlNode node in parent.ChildNodes)
            {
                switch (node.Name)
                {
                    // The element text names a property; GetElementAttribute maps a compatibility
                    // name to its adapter name and passes names containing a dot through
                    // unchanged.
                    case NODE_ADAPTER:
                        {
                            // Create an adapter
                            var newAdapter = new TooltipAdapterData(this.GetElementAttribute(this.GetTextOfElement(node)));
                            list.Add(newAdapter);
                            break;
                        }

                    // A line break is stored as an entry whose name is the NODE_NEWLINE text
                    // itself, acting as a marker among the property entries.
                    case NODE_NEWLINE:
                        {
                            // Create a break line
                            var newAdapter = new TooltipAdapterData(NODE_NEWLINE);
                            list.Add(newAdapter);
                            break;
                        }
                }
            }

            // Only Adapter and NewLine children count; a Tooltip holding neither is reported with
            // NoContent.
            if (list.Count > 0)
            {
                return true;
            }
            else
            {
                this.AppendError(EditorErrorIds.Ids.NoContent, parent.Name);
                return false;
            }
        }

        /// <summary>
        /// Evaluate header node
        ///
        /// @param  node
        /// @param  data
        /// @return
        /// </summary>
        private bool ParseHeaderNode(XmlNode node, ref WEElementFactory.WEElementData data)
        {
            bool ok = true;
            LayoutIO.ReadNodes read = ReadNodes.None;

            // InitHeader creates the header only when none exists, so a header taken from a base
            // type is extended rather than replaced; derived classes can also preset the read
            // flags here.
            if (!this.InitHeader(node, ref data, out read))
            {
                return false;
            }

            // Optional; names the internal object that is to be selected with the control key.
            XmlNode select = node.Attributes.GetNamedItem(ATTR_SELECT_WITH_CONTROL);
            if (select != null)
            {
                data.Header.InternalObjectToSelectWithControl = select.Value;
            }

            foreach (XmlNode child in node.ChildNodes)
            {
                if (child is XmlComment)
                {
                    continue;
                }

                switch (child.Name)
                {
                    case NODE_IF:
                        if (!this.ParseIfNode(child))
                        {
                            continue;
                        }

                        // Nested blocks reach this same method, so the completeness check below
                        // also runs for the nested call, on the flags that block read by itself;
                        // an If inside Header must provide the required parts on its own.
                        ok = this.ParseHeaderNode(child, ref data);
                        break;

                    case NODE_IFNOT:
                        if (!this.ParseIfNotNode(child))
                        {
                            continue;
                        }

                        ok = this.ParseHeaderNode(child, ref data);
                        break;

                    // Bounds, NormalColor and SelColor each set a flag in read, and the
                    // completeness check at the end compares the collected flags with
                    // ReadNodes.Header.
                    case NODE_BOUNDS:
                        ok = this.ParseRectangle(child, out data.Header.Bounds);
                        read |= ReadNodes.Bounds;
                        break;

                    case NODE_NORMAL_COLOR:
                        ok = this.GetColorValue(child, ref data.Header.NormalColor);
                        read |= ReadNodes.NormalColor;
                        break;

                    case NODE_SEL_COLOR:
                        ok = this.GetColorValue(child, ref data.Header.SelColor);
                        read |= ReadNodes.SelectionColor;
                        break;

                    case NODE_ELEMENTS:
                        // Internal objects are appended to the header's existing list, so a base
                        // type's objects are kept unless removed explicitly.
                        ok = this.ParseInternalObjects(child, ref data.Header.InternalObjects);
                        break;
                }

                if (!ok)
                {
                    break;
                }
            }

            // Fails unless the flags read match ReadNodes.Header exactly, which applies even when
            // the values came from a base type, because read starts from what InitHeader returned.
            if (read != ReadNodes.Header)
            {
                this.AppendError(EditorErrorIds.Ids.HeaderIncomplete);
                ok = false;
            }

            return ok;
        }

        /// <summary>
        /// Evaluate children node
        ///
        /// @param  node
        /// @param  data
        /// @return
        /// </summary>
        private bool ParseChildrenNode(XmlNode node, ref WEElementFactory.WEElementData data)
        {
            bool ok = true;
            XmlNode h;
            LayoutIO.ReadNodes read = ReadNodes.None;

            // The children area is created only when missing, so values inherited from a base type
            // stay unless they are overwritten here.
            if (!this.InitChildrenArea(node, ref data, out read))
            {
                return false;
            }

            // The Start and MinExpand attributes are decimal integers; a bad value ends the method
            // at once, with the error recorded by Convert.
            h = node.Attributes.GetNamedItem("Start");
            if (h != null)
            {
                // Convert records CannotConvert itself, so no further error is added before
                // returning.
                if (!this.Convert(h.Value, out data.ChildArea.Start, false))
                {
                    return false;
                }

                read |= ReadNodes.Start;
            }

            h = node.Attributes.GetNamedItem(ATTR_MIN_EXPAND);
            if (h != null)
            {
                if (!this.Convert(h.Value, out data.ChildArea.MinExpand, false))
                {
                    return false;
                }
            }

            h = node.Attributes.GetNamedItem(ATTR_ALIGNMENT);
            if (h != null)
            {
                // Enum.Parse throws for text that is not a ChildAlign member; nothing here catches
                // it.
                data.ChildArea.Alignment = (WEElementFactory.ChildAlign)Enum.Parse(typeof(WEElementFactory.ChildAlign), h.Value);
                read |= ReadNodes.Alignment;
            }

            h = node.Attributes.GetNamedItem(ATTR_BACK_IMAGE);
            if (h != null)
            {
                data.ChildArea.BackImage = h.Value;
            }

            // The completeness check runs only when the element has child nodes; a Children
            // element made only of attributes is accepted without it.
            if (node.ChildNodes.Count > 0)
            {
                foreach (XmlNode child in node.ChildNodes)
                {
                    if (child is XmlComment)
                    {
                        continue;
                    }

                    switch (child.Name)
                    {
                        case NODE_IF:
                            if (!this.ParseIfNode(child))
                            {
                                continue;
                            }

                            ok = this.ParseChildrenNode(child, ref data);
                            break;

                        case NODE_IFNOT:
                            if (!this.ParseIfNotNode(child))
                            {
                                continue;
                            }

                            ok = this.ParseChildrenNode(child, ref data);
                            break;

                        // Remove deletes one named entry from the positions collected so far,
                        // typically those inherited from a base type.
                        case NODE_REMOVE:
                            {
                                h = child.Attributes.GetNamedItem("Name");
                                if (h == null)
                                {
                                    this.AppendError(EditorErrorIds.Ids.ChildAreaAttrIncomplete, node.Name);
                                    ok = false;
                                    continue;
                                }

                                // The Name value is passed straight to the collection's Remove; no
                                // error is recorded when no entry has that name.
                                data.ChildArea.ChildPositions.Remove(h.Value);
                                break;
                            }

                        case NODE_NORMAL_COLOR:
                            ok = this.GetColorValue(child, ref data.ChildArea.NormalColor);
                            read |= ReadNodes.NormalColor;
                            break;

                        case NODE_SEL_COLOR:
                            ok = this.GetColorValue(child, ref data.ChildArea.SelColor);
                            read |= ReadNodes.SelectionColor;
                            break;

                        case NODE_CHILD_POS:
                            // ParseChildPositions clears the collection first, so a ChildPositions
                            // element replaces all inherited positions instead of adding to them.
                            ok = this.ParseChildPositions(child, ref data.ChildArea.ChildPositions);
                            read |= ReadNodes.Bounds;
                            break;
                    }
                }

                // The flags read here, including Start from the attribute, must equal
                // ReadNodes.ChildArea; nested If blocks run this check on their own flags.
                if (read != ReadNodes.ChildArea)
                {
                    this.AppendError(EditorErrorIds.Ids.ChildAreaIncomplete, node.Name);
                    ok = false;
                }
            }

            return ok;
        }

        /// <summary>
        /// Evaluate a "RoutingElement" - node
        ///
        /// @param  node
        /// @param  data
        /// </summary>
        private bool ParseRouterNode(XmlNode node, ref WEElementFactory.WEElementData data)
        {
            bool ok = true;
            // pos first counts the direct children that will take a slot and is then reused as the
            // next index into RouterData.
            int pos = 0;

            // The first pass counts non-comment children to size the array. Condition blocks are
            // not counted, because their contents are added by the recursive call.
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child is XmlComment || child.Name == NODE_IF || child.Name == NODE_IFNOT)
                {
                    continue;
                }

                pos++;
            }

            // The first Router section allocates an exact-size array; a later one or a nested
            // block grows it by copying the old entries and continues writing after them.
            if (data.RouterData == null)
            {
                data.RouterData = new WEElementFactory.WEElementRouterData[pos];
                pos = 0;
            }
            else
            {
                // Example: two existing entries and three new direct children give a five-slot
                // array, and writing starts at index 2.
                var tempRD = new WEElementFactory.WEElementRouterData[pos + data.RouterData.Length];

                for (int i = 0; i < data.RouterData.Length; i++)
                {
                    tempRD[i] = data.RouterData[i];
                }

                // Writing resumes at the first new slot, after every copied entry.
                pos = data.RouterData.Length;
                data.RouterData = tempRD;
            }

            foreach (XmlNode child in node.ChildNodes)
            {
                if (child is XmlComment)
                {
                    continue;
                }

                switch (child.Name)
                {
                    case NODE_IF:
                        if (!this.ParseIfNode(child))
                        {
                            continue;
                        }

                        // The nested call grows RouterData again and appends its elements after
                        // this level's slots. With children RE1, If{RE3}, RE2, RE1 lands at 0, the
                        // If grows the array to three and puts RE3 at 2, and RE2 then fills 1,
                        // giving RE1, RE2, RE3.
                        ok = this.ParseRouterNode(child, ref data);
                        break;

                    case NODE_IFNOT:
                        if (!this.ParseIfNotNode(child))
                        {
                            continue;
                        }

                        ok = this.ParseRouterNode(child, ref data);
                        break;

                    case NODE_ROUTING_ELE:
                        // A fresh router entry is placed in the slot before it is filled by
                        // reference, and pos then moves on to the next slot.
                        data.RouterData[pos] = new WEElementFactory.WEElementRouterData();
                        ok = this.ParseRoutingElement(child, ref data.RouterData[pos++]);
                        break;

                    // Any other child name fails the section with InvalidRouterNode; unlike the
                    // other sections, the router section accepts no unknown nodes.
                    default:
                        this.AppendError(EditorErrorIds.Ids.InvalidRouterNode, child.Name);
                        ok = false;
                        break;
                }

                if (!ok)
                {
                    break;
                }
            }

            return ok;
        }

        /// <summary>
        /// Evaluate colors
        ///
        /// @param  node Node must contain Attribute "Name" or Attribute "ARGB" or Attribute "DefColor"
        /// @param  color
        /// @param  setColor
        /// @param  altColors false if specific layouts with colors are not allowed
        /// @param  specLayouts
        /// </summary>
        private bool ParseColor(XmlNode node, out Color color, out WEElementFactory.SetValue setColor, LayoutIO.AlternateColor altColors, List<WEElementFactory.WEElementSpecificLayout> specLayouts)
        {
            XmlNode ds;
            bool ok = true;

            // Defaults used whenever the node gives no colour or no ReadDB attribute.
            color = Color.White;
            setColor = WEElementFactory.SetValue.ValueSet;

            // GetColorValue requires exactly one of Name, ARGB or DefColor and may then apply an
            // Alpha attribute.
            ok = this.GetColorValue(node, ref color);

            // ReadDB set to the true value marks the colour to be taken from the database value,
            // though the parsed colour is still stored; any other value keeps ValueSet.
            ds = node.Attributes.GetNamedItem(ATTR_READ_DB);
            if (ds != null)
            {
                if (ds.Value == VALUE_TRUE)
                {
                    setColor = WEElementFactory.SetValue.UseDBValue;
                }
            }

            // Alternate colours are read only after the main colour parsed, when the caller allows
            // them and passes a list to add to.
            if (ok && altColors != LayoutIO.AlternateColor.None && specLayouts != null)
            {
                ok = this.ParseAlternateColors(node, altColors, specLayouts);
            }

            return ok;
        }

        /// <summary>
        /// Evaluate an "AlternateColor" - node
        /// </summary>
        private bool ParseAlternateColors(XmlNode node, LayoutIO.AlternateColor altColors, List<WEElementFactory.WEElementSpecificLayout> specLayouts)
        {
            bool ok = true;

            // Returns false for None, although ParseColor already checks for this before calling.
            if (altColors == LayoutIO.AlternateColor.None)
            {
                return false;
            }

            // Every non-comment child is an alternate colour entry whose own attributes carry the
            // colour and whose text is its name.
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child is XmlComment)
                {
                    continue;
                }

                // Whether the entry is stored as a back or a fore colour follows from the caller's
                // choice, not from the child node.
                WEElementFactory.WEElementSpecificColor specColor;
                if (altColors == LayoutIO.AlternateColor.Background)
                {
                    specColor = new WEElementFactory.WEElementSpecificBackColor();
                }
                else
                {
                    specColor = new WEElementFactory.WEElementSpecificForeColor();
                }

                // Each entry must satisfy the same single-colour rule as the main colour; the
                // first bad entry stops the loop, and the entries added before it stay in the
                // list.
                ok = this.GetColorValue(child, ref specColor.Color);
                if (!ok)
                {
                    break;
                }

                // The name comes from the element text, so a child without text content cannot be
                // read.
                specColor.Name = this.GetTextOfElement(child);
                specLayouts.Add(specColor);
            }

            return ok;
        }

        /// <summary>
        /// Specific colors are coded in node as:
        /// "transparent", "AliceBlue", "AntiqueWhite", "Aqua", "Aquamarine", "Azure", "Beige", "Bisque",
        /// "Black", "BlanchedAlmond", "Blue", "BlueViolet", "Brown", "BurlyWood", "CadetBlue", "Chartreuse",
        /// "Chocolate", "Coral", "CornflowerBlue", "Cornsilk", "Crimson", "Cyan", "DarkBlue", "DarkCyan",
        /// "DarkGoldenrod", "DarkGray", "DarkGreen", "DarkKhaki", "DarkMagenta", "DarkOliveGreen", "DarkOrange",
        /// "DarkOrchid", "DarkRed", "DarkSalmon", "DarkSeaGreen", "DarkSlateBlue", "DarkSlateGray", "DarkTurquoise",
        /// "DarkViolet", "DeepPink", "DeepSkyBlue", "DimGray", "DodgerBlue", "Firebrick", "FloralWhite",
        /// "ForestGreen", "Fuchsia", "Gainsboro", "GhostWhite", "Gold", "Goldenrod", "Gray", "Green",
        /// "GreenYellow", "Honeydew", "HotPink", "IndianRed", "Indigo", "Ivory", "Khaki", "Lavender",
        /// "LavenderBlush", "LawnGreen", "LemonChiffon", "LightBlue", "LightCoral", "LightCyan", "LightGoldenrodYellow",
        /// "LightGray", "LightGreen", "LightPink", "LightSalmon", "LightSeaGreen", "LightSkyBlue", "LightSlateGray",
        /// "LightSteelBlue", "LightYellow", "Lime", "LimeGreen", "Linen", "Magenta", "Maroon", "MediumAquamarine",
        /// "MediumBlue", "MediumOrchid", "MediumPurple", "MediumSeaGreen", "MediumSlateBlue", "MediumSpringGreen",
        /// "MediumTurquoise", "MediumVioletRed", "MidnightBlue", "MintCream", "MistyRose", "Moccasin",
        /// "NavajoWhite", "Navy", "OldLace", "Olive", "OliveDrab", "Orange", "OrangeRed", "Orchid",
        /// "PaleGoldenrod", "PaleGreen", "PaleTurquoise", "PaleVioletRed", "PapayaWhip", "PeachPuff",
        /// "Peru", "Pink", "Plum", "PowderBlue", "Purple", "Red", "RosyBrown", "RoyalBlue", "SaddleBrown",
        /// "Salmon", "SandyBrown", "SeaGreen", "SeaShell", "Sienna", "Silver", "SkyBlue", "SlateBlue",
        /// "SlateGray", "Snow", "SpringGreen", "SteelBlue", "Tan", "Teal", "Thistle", "Tomato",
        /// "Transparent", "Turquoise", "Violet", "Wheat", "White", "WhiteSmoke", "Yellow", "YellowGreen".
        ///
        /// @param  node
        /// @param  color
        /// </summary>
        private bool GetColorValue(XmlNode node, ref Color color)
        {
            XmlNode colorNode;
            // -1 means no Alpha attribute was given; any other parsed value replaces the alpha
            // channel at the end.
            int argb = -1;
            int noColorValues = 0;
            bool ok = true;

            // Each of the three colour sources increments noColorValues, and the check below
            // requires exactly one of them.
            colorNode = node.Attributes.GetNamedItem("Name");
            if (colorNode != null)
            {
                color = Color.FromName(colorNode.Value);
                noColorValues++;
            }

            // ARGB is hexadecimal in the order alpha, red, green, blue: "FF0000FF" parses to
            // 0xFF0000FF and gives an opaque blue; a bad value sets ok false and Convert records
            // the error.
            colorNode = node.Attributes.GetNamedItem(ATTR_ARGB);
            if (colorNode != null)
            {
                int temp;
                // The hex flag picks base 16 in Convert, which returns the 32 bits as an int, so
                // values with the top bit set become negative before Color.FromArgb reads them.
                if (this.Convert(colorNode.Value, out temp, true))
                {
                    color = Color.FromArgb(temp);
                }
                else
                {
                    ok = false;
                }

                noColorValues++;
            }

            // DefColor picks one of the editor's global colours by a fixed keyword.
            colorNode = node.Attributes.GetNamedItem(ATTR_DEFCOLOR);
            if (colorNode != null)
            {
                switch (colorNode.Value)
                {
                    case "Block":
                        color = CfcGlobals.BlockColor;
                        break;

                    case "BlockHeader":
                        color = CfcGlobals.BlockHeaderColor;
                        break;

                    case "AutoplaceFrame":
                        color = CfcGlobals.AutoplaceFrameColor;
                        break;

                    case "Text":
                        color = CommonGlobals.TextColor;
                        break;

                    case "OnlineParaValueText":
                        color = CfcGlobals.OnlineParaValueColor;
                        break;

                    case "OnlineParaValueBack":
                        color = CfcGlobals.OnlineBackParaValueColor;
                        break;

                    case "OnlineParaValueErrorBack":
                        color = CfcGlobals.OnlineBackErrorParaValueColor;
                        break;

                    case "OnlineParaValueWarningBack":
                        color = CfcGlobals.OnlineBackWarningParaValueColor;
                        break;

                    case NODE_COLOR_SEL:
                        color = CfcGlobals.SelectionColor;
                        break;

                    case "SelectedText":
                        color = CfcGlobals.SelectedTextColor;
                        break;

                    case "SelectionFrame":
                        color = CfcGlobals.SelectionFrameColor;
                        break;

                    case "DataTypeText":
                        color = CfcGlobals.DataTypeTextColor;
                        break;

                    case "ParameterSeparator":
                        color = CfcGlobals.ParaSeparatorColor;
                        break;

                    case "TextBlockBack":
                        color = CfcGlobals.TextBlockBkColor;
                        break;

                    case "InvisibleParas":
                        color = CfcGlobals.InvisibleParasColor;
                        break;

                    case "RunSequence":
                        color = CfcGlobals.RunSequenceColor;
                        break;

                    case "RunSequencePointer":
                        color = CfcGlobals.RunSequenceActColor;
                        break;

                    case "ParaValueText":
                        color = CfcGlobals.StandardParaValueColor;
                        break;

                    case "ParaValueTypeText":
                        color = CfcGlobals.TypeParaValueColor;
                        break;

                    case "EditorBackground":
                        color = CfcGlobals.ControlBackColor;
                        break;

                    // An unknown keyword yields red instead of an error, which leaves the wrong
                    // value visible on screen.
                    default:
                        color = Color.Red;
                        break;
                }

                noColorValues++;
            }

            // Alpha is also read as hexadecimal, so "80" becomes 128, and it replaces the alpha
            // channel of whichever colour was chosen above.
            colorNode = node.Attributes.GetNamedItem(ATTR_ALPHA);
            if (colorNode != null)
            {
                // argb values are determined by layout file, so read them as normal numbers
                ok = this.Convert(colorNode.Value, out argb, true);
            }

            // No colour source and more than one both count as errors under the same
            // MultipleColorValues id.
            if (noColorValues != 1)
            {
                this.AppendError(EditorErrorIds.Ids.MultipleColorValues, node.Name);
                ok = false;
            }

            // Color.FromArgb(alpha, color) keeps the red, green and blue parts and swaps only the
            // alpha.
            if (argb != -1)
            {
                color = Color.FromArgb(argb, color);
            }

            return ok;
        }

        /// <summary>
        /// Evaluate SetValue attributes
        ///
        /// @param  node
        /// @param  name
        /// @param  val
        /// @return
        /// </summary>
        private bool ParseSetValueAttribute(XmlNode node, string name, out WEElementFactory.SetValue val)
        {
            // ValueSet is the result when the attribute is missing, so leaving an attribute out
            // resets the flag rather than keeping a previous value.
            val = WEElementFactory.SetValue.ValueSet;
            XmlNode n = node.Attributes.GetNamedItem(name);
            if (n == null)
            {
                // take default
                return true;
            }

            // Enum.Parse throws ArgumentException for text that names no SetValue member; the
            // method itself never returns false.
            val = (WEElementFactory.SetValue)Enum.Parse(typeof(WEElementFactory.SetValue), n.Value);

            return true;
        }

        /// <summary>
        /// Evaluate a "Resizeable" - node
        ///
        /// @param  node
        /// @param  resizeableFlags
        /// </summary>
        private bool ParseResizeFlag(XmlNode node, ref BaseControl.ResizeableFlags resizeableFlags)
        {
            bool ok = true;
            // Starts from the virtual initial flags, so a derived parser can make an element
            // resizable on all sides and let attributes switch sides off.
            resizeableFlags = this.GetInitialResizeFlags();

            XmlNode child = node.Attributes.GetNamedItem(ATTR_LEFT);
            if (child != null)
            {
                if (child.Value == VALUE_TRUE)
                {
                    resizeableFlags |= BaseControl.ResizeableFlags.Left;
                }
                else
                {
                    resizeableFlags &= ~BaseControl.ResizeableFlags.Left;
                }
            }

            child = node.Attributes.GetNamedItem(ATTR_RIGHT);
            if (child != null)
            {
                if (child.Value == VALUE_TRUE)
                {
                    resizeableFlags |= BaseControl.ResizeableFlags.Right;
                }
                else
                {
                    resizeableFlags &= ~BaseControl.ResizeableFlags.Right;
                }
            }

            // The Top and Bottom attributes map to the Up and Down flags; an attribute left out
            // keeps the initial value for that side.
            child = node.Attributes.GetNamedItem(ATTR_TOP);
            if (child != null)
            {
                if (child.Value == VALUE_TRUE)
                {
                    resizeableFlags |= BaseControl.ResizeableFlags.Up;
                }
                else
                {
                    resizeableFlags &= ~BaseControl.ResizeableFlags.Up;
                }
            }

            child = node.Attributes.GetNamedItem(ATTR_BOTTOM);
            if (child != null)
            {
                if (child.Value == VALUE_TRUE)
                {
                    resizeableFlags |= BaseControl.ResizeableFlags.Down;
                }
                else
                {
                    resizeableFlags &= ~BaseControl.ResizeableFlags.Down;
                }
            }

            return ok;
        }

        /// <summary>
        /// Evaluate a Rectangle
        /// </summary>
        private bool ParseRectangle(XmlNode node, out Rectangle rectangle)
        {
            RectangleF tempRectangle;
            bool ok = this.ParseRectangle(node, out tempRectangle);
            // Rectangle.Ceiling rounds each value up separately: X 1.2, Y 0, Width 10.5 and Height
            // 3 become 2, 0, 11 and 3.
            rectangle = Rectangle.Ceiling(tempRectangle);
            return ok;
        }

        /// <summary>
        /// Evaluate a RectangleF
        /// </summary>
        private bool ParseRectangle(XmlNode node, out RectangleF rectangle)
        {
            XmlNode child;
            bool ok = true;
            // All four attributes are required; a missing one leaves its value 0 and makes the
            // result false without an error entry of its own.
            float x = 0, y = 0, width = 0, height = 0;

            child = node.Attributes.GetNamedItem("X");
            if (child != null)
            {
                if (!this.Convert(child.Value, out x))
                {
                    ok = false;
                }
            }
            else
            {
                // Each attribute is checked even after an earlier failure, so every bad value gets
                // its CannotConvert entry.
                ok = false;
            }

            child = node.Attributes.GetNamedItem("Y");
            if (child != null)
            {
                if (!this.Convert(child.Value, out y))
                {
                    ok = false;
                }
            }
            else
            {
                ok = false;
            }

            child = node.Attributes.GetNamedItem(ATTR_WIDTH);
            if (child != null)
            {
                if (!this.Convert(child.Value, out width))
                {
                    ok = false;
                }
            }
            else
            {
                ok = false;
            }

            child = node.Attributes.GetNamedItem(ATTR_HEIGHT);
            if (child != null)
            {
                if (!this.Convert(child.Value, out height))
                {
                    ok = false;
                }
            }
            else
            {
                ok = false;
            }

            // The rectangle is built even on failure, holding 0 for every value that was missing
            // or did not convert.
            rectangle = new RectangleF(x, y, width, height);

            return ok;
        }

        /// <summary>
        /// Evaluate node with intrnal objects
        ///
        /// @param  parent
        /// @param  intObjs
        /// @return
        /// </summary>
        private bool ParseInternalObjects(XmlNode parent, ref List<WEElementFactory.WEElementInternalData> intObjs)
        {
            bool ok = true;
            int point = 0;
            int pos = 0;
            XmlNode name;
            long mandatory = 0;
            long facultative = 0;
            long read = 0;
            WEElementFactory.InternalType type;
            WEElementFactory.WEElementInternalData newData;
            bool conditionHandled = false;

            // A null list is created so If blocks and derived parsers may pass in an uninitialised
            // header list.
            if (intObjs == null)
            {
                intObjs = new List<WEElementFactory.WEElementInternalData>();
            }

            foreach (XmlNode child in parent.ChildNodes)
            {
                if (child is XmlComment)
                {
                    continue;
                }

                // Each child starts with fresh masks, counters and a fresh type, so nothing
                // carries over from the previous object.
                conditionHandled = false;
                point = 0;
                pos = 0;
                mandatory = 0;
                facultative = 0;
                read = 0;
                type = WEElementFactory.InternalType.Undef;
                newData = null;
                switch (child.Name)
                {
                    // A kept If block adds its objects to the same list; conditionHandled stops
                    // the type check below from treating the block as an unknown object.
                    case NODE_IF:
                        if (this.ParseIfNode(child))
                        {
                            ok = this.ParseInternalObjects(child, ref intObjs);
                        }

                        conditionHandled = true;
                        break;

                    case NODE_IFNOT:
                        if (this.ParseIfNotNode(child))
                        {
                            ok = this.ParseInternalObjects(child, ref intObjs);
                        }

                        conditionHandled = true;
                        break;

                    // Remove deletes an object already in the list, most often one inherited from
                    // a base type; Remove without a Name does not set conditionHandled and is then
                    // reported as an unknown type.
                    case NODE_REMOVE:
                        name = child.Attributes.GetNamedItem("Name");
                        if (name == null)
                        {
                            break;
                        }

                        this.RemoveInternalObject(name.Value, ref intObjs);
                        conditionHandled = true;
                        break;

                    // For each object kind, mandatory is set to the union of the two attribute
                    // masks and marks every bit that may be read, while facultative holds only the
                    // Mandatory mask and marks the bits that must be read; the check after the
                    // content loop uses them in that way.
                    case NODE_IMAGE:
                        type = WEElementFactory.InternalType.Bitmap;
                        mandatory = MandatoryAttrImage | FacultativeAttrImage;
                        facultative = MandatoryAttrImage;
                        break;

                    case NODE_ANIMATED_CONTROL:
                        type = WEElementFactory.InternalType.AnimatedControl;
                        mandatory = MandatoryAttrAnimatedControl | FacultativeAttrAnimatedControl;
                        facultative = MandatoryAttrAnimatedControl;
                        break;

                    case NODE_PICTURE:
                        type = WEElementFactory.InternalType.Picture;
                        mandatory = MandatoryAttrPicture | FacultativeAttrPicture;
                        facultative = MandatoryAttrPicture;
                        break;

                    case NODE_RECT:
                        type = WEElementFactory.InternalType.Rectangle;
                        mandatory = MandatoryAttrRectangle | FacultativeAttrRectangle;
                        facultative = MandatoryAttrRectangle;
                        break;

                    case NODE_ELLIPSE:
                        type = WEElementFactory.InternalType.Ellipse;
                        mandatory = MandatoryAttrEllipse | FacultativeAttrEllipse;
                        facultative = MandatoryAttrEllipse;
                        break;

                    case NODE_POLYGON:
                        type = WEElementFactory.InternalType.Polygon;
                        mandatory = MandatoryAttrPolygon | FacultativeAttrPolygon;
                        facultative = MandatoryAttrPolygon;
                        break;

                    case NODE_LINE:
                        type = WEElementFactory.InternalType.Line;
                        mandatory = MandatoryAttrLine | FacultativeAttrLine;
                        facultative = MandatoryAttrLine;
                        break;

                    case NODE_PIN:
                        type = WEElementFactory.InternalType.Pin;
                        mandatory = MandatoryAttrPin | FacultativeAttrPin;
                        facultative = MandatoryAttrPin;
                        break;

                    case NODE_BUTTON:
                        type = WEElementFactory.InternalType.Button;
                        mandatory = MandatoryAttrButton | FacultativeAttrButton;
                        facultative = MandatoryAttrButton;
                        break;

                    case NODE_TEXT:
                        type = WEElementFactory.InternalType.StaticText;
                        mandatory = MandatoryAttrStaticText | FacultativeAttrStaticText;
                        facultative = MandatoryAttrStaticText;
                        break;

                    case NODE_EDITBOX:
                        type = WEElementFactory.InternalType.EditBox;
                        mandatory = MandatoryAttrEditBox | FacultativeAttrEditBox;
                        facultative = MandatoryAttrEditBox;
                        break;

                    case NODE_COMBOBOX:
                        type = WEElementFactory.InternalType.ComboBox;
                        mandatory = MandatoryAttrComboBox | FacultativeAttrComboBox;
                        facultative = MandatoryAttrComboBox;
                        break;

                    // The object browser uses the combo box masks, so it accepts and needs the
                    // same content as a combo box.
                    case NODE_OBJ_BROWSER:
                        type = WEElementFactory.InternalType.ObjectPicker;
                        mandatory = MandatoryAttrComboBox | FacultativeAttrComboBox;
                        facultative = MandatoryAttrComboBox;
                        break;

                    case NODE_COMMENT:
                        type = WEElementFactory.InternalType.CommentBox;
                        mandatory = MandatoryAttrCommentBox | FacultativeAttrCommentBox;
                        facultative = MandatoryAttrCommentBox;
                        break;
                }

                // When type is 0, no object case matched: a handled If, IfNot or Remove moves on
                // to the next child, and any other node aborts the whole list with
                // InternalTypeUndef.
                if (type == 0)
                {
                    if (conditionHandled)
                    {
                        continue;
                    }

                    this.AppendError(EditorErrorIds.Ids.InternalTypeUndef, child.Name);
                    return false;
                }

                // From here every object needs a Name attribute, and the optional attributes below
                // are read before the child content.
                newData = new WEElementFactory.WEElementInternalData(type);

                // Without a Name the whole list fails at once, because objects are found again by
                // name, for example by Remove.
                name = child.Attributes.GetNamedItem("Name");
                if (name == null)
                {
                    this.AppendError(EditorErrorIds.Ids.InternalObjectWithoutName);
                    return false;
                }

                newData.Name = name.Value;

                name = child.Attributes.GetNamedItem(ATTR_CONDITION);
                if (name != null)
                {
                    newData.Condition = name.Value;
                }

                // MaxChars is a decimal integer; a bad value ends processing through the ok check
                // placed after the dock defaults.
                name = child.Attributes.GetNamedItem(ATTR_MAX_CHARS);
                if (name != null)
                {
                    if (!this.Convert(name.Value, out newData.Cut, false))
                    {
                        ok = false;
                    }
                }

                // An unknown Style name makes Enum.Parse throw ArgumentException, which is caught
                // here and turned into DropDown.
                try
                {
                    name = child.Attributes.GetNamedItem(ATTR_STYLE);
                    if (name != null)
                    {
                        newData.ComboBoxStyle = (ComboBoxStyle)Enum.Parse(typeof(ComboBoxStyle), name.Value);
                    }
                }
                catch (ArgumentException)
                {
                    // take DropDown as default value
                    newData.ComboBoxStyle = ComboBoxStyle.DropDown;
                }

                name = child.Attributes.GetNamedItem(ATTR_ENABLE_HOVER);
                if (name != null)
                {
                    newData.EnableMouseHover = name.Value == VALUE_TRUE;
                }

                name = child.Attributes.GetNamedItem(ATTR_SELECT_WITH_PARENT);
                if (name != null)
                {
                    newData.SelectWithParent = name.Value == VALUE_TRUE;
                }

                // LineWidth and SelLineWidth fall back to 1 when absent; the result of their
                // conversion is not checked.
                name = child.Attributes.GetNamedItem(ATTR_LINEWIDTH);
                if (name != null)
                {
                    this.Convert(name.Value, out newData.LineWidth, false);
                }
                else
                {
                    newData.LineWidth = 1;
                }

                name = child.Attributes.GetNamedItem(ATTR_SELLINEWIDTH);
                if (name != null)
                {
                    this.Convert(name.Value, out newData.SelLineWidth, false);
                }
                else
                {
                    newData.SelLineWidth = 1;
                }

                // Bit 8 in the allowed mask means the object takes Point children, so the array is
                // sized by counting them; for example, five Point children give a Line array of
                // five.
                if ((mandatory & 8L) != 0)
                {
                    foreach (XmlNode points in child.ChildNodes)
                    {
                        if (points.Name == NODE_POINT)
                        {
                            point++;
                        }
                    }
                }
                else if ((mandatory & 2L) != 0 || (mandatory & 4L) != 0)
                {
                    point = 2;
                }

                // Objects that allow no points keep Line unset, which matters because the Start,
                // End and Point cases below write into it.
                if (point > 0)
                {
                    newData.Line = new PointF[point];
                }

                // always overloaded and read by layout files:
                newData.DockStyle = WEElementFactory.DockStyle.None;
                // These defaults are set before the content loop so DockStyle and DockReference
                // elements can override them.
                newData.DockReference = WEElementFactory.DockReference.Frame;

                // A MaxChars conversion failure stops the list here, before any content is read
                // and before the object is added.
                if (!ok)
                {
                    break;
                }

                // Content is read in document order, and each known element sets a bit in read for
                // the checks below; unknown names are ignored and set no bit.
                foreach (XmlNode content in child.ChildNodes)
                {
                    if (content is XmlComment)
                    {
                        continue;
                    }

                    switch (content.Name)
                    {
                        case NODE_BOUNDS:
                            ok = this.ParseRectangle(content, out newData.Rect);
                            // The numeric bits used here line up with the mask layout used above:
                            // 2 Start, 4 End, 8 Point, 16 Bounds, 32 Attribute, 64
                            // OnlineEditAttribute and 128 BorderStyle; the other bits use named
                            // constants.
                            read |= 16L;
                            break;

                        // An empty BorderStyle element means None; otherwise its text must name a
                        // BorderStyle member, or Enum.Parse throws.
                        case NODE_BORDERSTYLE:
                            if (content.FirstChild == null)
                            {
                                newData.BorderStyle = WEElementFactory.BorderStyle.None;
                            }
                            else
                            {
                                newData.BorderStyle = (WEElementFactory.BorderStyle)Enum.Parse(typeof(WEElementFactory.BorderStyle), this.GetTextOfElement(content));
                            }

                            read |= 128L;
                            break;

                        case NODE_DOCKSTYLE:
                            newData.DockStyle = (WEElementFactory.DockStyle)Enum.Parse(typeof(WEElementFactory.DockStyle), this.GetTextOfElement(content));
                            read |= EleDockStyle;
                            break;

                        case NODE_DOCKREFERENCE:
                            newData.DockReference = (WEElementFactory.DockReference)Enum.Parse(typeof(WEElementFactory.DockReference), this.GetTextOfElement(content));
                            break;

                        case NODE_MIN_EDIT_SIZE:
                            ok = this.ParseSize(content, out newData.MinEditSize);
                            break;

                        case NODE_MAX_SIZE:
                            ok = this.ParseSize(content, out newData.MaxSize);
                            break;

                        case NODE_ATTRIBUTE:
                            newData.Attribute = this.GetElementAttribute(this.GetTextOfElement(content));
                            read |= 32L;
                            break;

                        case NODE_ONLINE_EDIT_ATTRIBUTE:
                            newData.OnlineEditAttribute = this.GetTextOfElement(content);
                            read |= 64L;
                            break;

                        case NODE_DIS_MODES:
                            ok = this.ParseDisplayModes(content, ref newData);
                            read |= EleDisplayModes;
                            break;

                        // StartColor fills both the fore and back colours, so a later EndColor can
                        // override only the back; an EndColor placed before StartColor is
                        // overwritten by it.
                        case NODE_START_COLOR:
                            ok = this.ParseColor(content, out newData.ForeColor, out newData.ForeColorSet, LayoutIO.AlternateColor.Foreground, newData.SpecificLayouts);
                            newData.BackColor = newData.ForeColor;
                            newData.BackColorSet = newData.ForeColorSet;
                            read |= EleStartColor;
                            break;

                        case NODE_END_COLOR:
                            ok = this.ParseColor(content, out newData.BackColor, out newData.BackColorSet, LayoutIO.AlternateColor.Background, newData.SpecificLayouts);
                            read |= EleEndColor;
                            break;

                        // TextColor, BorderColor and LineColor all write the same fore colour, so
                        // when several appear the last one wins, while each still sets its own
                        // read bit.
                        case NODE_TEXT_COLOR:
                            ok = this.ParseColor(content, out newData.ForeColor, out newData.ForeColorSet, LayoutIO.AlternateColor.Foreground, newData.SpecificLayouts);
                            read |= EleTextColor;
                            break;

                        case NODE_BORDER_COLOR:
                            ok = this.ParseColor(content, out newData.ForeColor, out newData.ForeColorSet, LayoutIO.AlternateColor.Foreground, newData.SpecificLayouts);
                            read |= EleBorderColor;
                            break;

                        case NODE_LINE_COLOR:
                            ok = this.ParseColor(content, out newData.ForeColor, out newData.ForeColorSet, LayoutIO.AlternateColor.Foreground, newData.SpecificLayouts);
                            read |= EleLineColor;
                            break;

                        case NODE_BACK_COLOR:
                            ok = this.ParseColor(content, out newData.BackColor, out newData.BackColorSet, LayoutIO.AlternateColor.Background, newData.SpecificLayouts);
                            read |= EleBackColor;
                            break;

                        // Start and End fill slots 0 and 1 of the two-slot line array sized above.
                        case "Start":
                            ok = this.ParsePoint(content, out newData.Line[0]);
                            read |= 2L;
                            break;

                        case NODE_END:
                            ok = this.ParsePoint(content, out newData.Line[1]);
                            read |= 4L;
                            break;

                        case NODE_FONT:
                            ok = this.ParseIntFont(content, ref newData);
                            read |= EleFont;
                            break;

                        // pos walks the array sized from the Point count, so the points keep their
                        // document order.
                        case NODE_POINT:
                            ok = this.ParsePoint(content, out newData.Line[pos++]);
                            read |= 8L;
                            break;

                        case NODE_VALIDATE:
                            newData.Validate = (this.GetTextOfElement(content) == VALUE_TRUE);
                            read |= EleValidate;
                            break;
                    }
                }

                if (!ok)
                {
                    break;
                }

                // all need attributes
                if ((facultative & read) != facultative) // all needed attributes are parsed
                {
                    // Required bits must all be present: with required 0b010 and read 0b000, the
                    // test fails and InternalTypeMissingAttributes names the object.
                    ok = false;
                    this.AppendError(EditorErrorIds.Ids.InternalTypeMissingAttributes, newData.Name);
                }
                else if ((mandatory | read) != mandatory) // now attributes too much
                {
                    // No bit outside the allowed set may appear: with allowed 0b110 and read
                    // 0b011, mandatory | read is 0b111, which is not 0b110, so the object has too
                    // much content.
                    ok = false;
                    this.AppendError(EditorErrorIds.Ids.InternalTypeTooMuchAttributes, newData.Name);
                }
                else
                {
                    // An object is appended only after both mask checks pass, so a rejected object
                    // never reaches the list.
                    intObjs.Add(newData); // all fine add element
                }
            }

            return ok;
        }

        /// <summary>
        /// Try to remove an internal object from list of internal objects
        ///
        /// @param  name
        /// @param  intObjs
        /// </summary>
        private void RemoveInternalObject(string name, ref List<WEElementFactory.WEElementInternalData> intObjs)
        {
            // Only the first object with a matching name is removed; if no name matches, the list
            // stays unchanged without an error.
            for (int i = 0; i < intObjs.Count; i++)
            {
                if (intObjs[i].Name == name)
                {
                    intObjs.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Evaluate font in internal element
        ///
        /// @param  node
        /// @param  intObj
        /// </summary>
        private bool ParseIntFont(XmlNode node, ref WEElementFactory.WEElementInternalData intObj)
        {
            WEElementFactory.WEElementSpecificTextStyle specStyle;
            XmlNode child;

            // The style is reset before reading, so Bold and Italic only add to Regular and an
            // inherited style is not kept.
            intObj.FontStyle = FontStyle.Regular;

            // Parses the main font; a missing Size is an error for it, and a missing Name falls
            // back to the standard block attribute font.
            bool ok = this.ParseIntStdFont(node, ref intObj.FontName, ref intObj.FontSize, ref intObj.FontStyle, false, out intObj.Format);

            // MinSize is an optional decimal integer; a bad value marks failure but the reading
            // goes on.
            child = node.Attributes.GetNamedItem("MinSize");
            if (child != null)
            {
                if (!this.Convert(child.Value, out intObj.MinFontSize, false))
                {
                    ok = false;
                }
            }

            // These two attributes switch font and alignment to database values when set to the
            // true text; otherwise the existing set flags are left alone.
            child = node.Attributes.GetNamedItem(ATTR_READ_F_DB);
            if (child != null)
            {
                if (child.Value == VALUE_TRUE)
                {
                    intObj.FontSet = WEElementFactory.SetValue.UseDBValue;
                }
            }

            child = node.Attributes.GetNamedItem(ATTR_READ_A_DB);
            if (child != null)
            {
                if (child.Value == VALUE_TRUE)
                {
                    intObj.FormatSet = WEElementFactory.SetValue.UseDBValue;
                }
            }

            // Every non-comment child is an alternate text style, added to the same
            // specific-layout list that alternate colours use.
            foreach (XmlNode n in node.ChildNodes)
            {
                if (n is XmlComment)
                {
                    continue;
                }

                // Each alternate style starts from the main font's name, size and style, so it
                // only needs the attributes that differ; it can add Bold or Italic but not remove
                // them.
                specStyle = new WEElementFactory.WEElementSpecificTextStyle();
                specStyle.FontName = intObj.FontName;
                specStyle.FontSize = intObj.FontSize;
                specStyle.FontStyle = intObj.FontStyle;

                // Alternate mode keeps the inherited name and size when those attributes are
                // absent, instead of using the default font or reporting an error.
                ok = this.ParseIntStdFont(n, ref specStyle.FontName, ref specStyle.FontSize, ref specStyle.FontStyle, true, out specStyle.Format);
                if (!ok)
                {
                    break;
                }

                // The style's name is the child's text content; the first failing child stops the
                // loop, and the styles added before it stay.
                specStyle.Name = this.GetTextOfElement(n);
                intObj.SpecificLayouts.Add(specStyle);
            }

            return ok;
        }

        /// <summary>
        /// Evaluate standard Font in internal object
        /// </summary>
        private bool ParseIntStdFont(XmlNode node, ref string fontName, ref int fontSize, ref FontStyle fontStyle, bool alternate, out StringFormat format)
        {
            XmlNode child;

            // A new format for every call; only its alignment is set below.
            format = new StringFormat();
            child = node.Attributes.GetNamedItem("Name");
            // A missing Name gives the standard font for the main font but keeps the inherited
            // name for an alternate one.
            if (child == null)
            {
                if (!alternate)
                {
                    fontName = CfcGlobals.FontNameStdBlockAttribute;
                }
            }
            else
            {
                fontName = child.Value;
            }

            // Size is required for the main font and optional for an alternate one; a bad value
            // returns false, with the error recorded by Convert.
            child = node.Attributes.GetNamedItem("Size");
            if (child == null)
            {
                if (!alternate)
                {
                    this.AppendError(EditorErrorIds.Ids.InternalTypeMissingAttributes, node.Name);
                    return false;
                }

                // alternate font => take size of std font then
            }
            else
            {
                if (!this.Convert(child.Value, out fontSize, false))
                {
                    return false;
                }
            }

            // Bold and Italic can only add style bits; the false text leaves the inherited style
            // unchanged.
            child = node.Attributes.GetNamedItem(ATTR_BOLD);
            if (child != null)
            {
                if (child.Value == VALUE_TRUE)
                {
                    fontStyle |= FontStyle.Bold;
                }
            }

            child = node.Attributes.GetNamedItem(ATTR_ITALIC);
            if (child != null)
            {
                if (child.Value == VALUE_TRUE)
                {
                    fontStyle |= FontStyle.Italic;
                }
            }

            // Center is used when no Alignment is given; otherwise the text must name a
            // StringAlignment member or Enum.Parse throws.
            child = node.Attributes.GetNamedItem(ATTR_ALIGNMENT);
            if (child == null)
            {
                format.Alignment = StringAlignment.Center; // default value
            }
            else
            {
                format.Alignment = (StringAlignment)Enum.Parse(typeof(StringAlignment), child.Value);
            }

            return true;
        }

        /// <summary>
        /// Evaluate children positions
        ///
        /// @param  parent
        /// @param  childPositions
        /// @return
        /// </summary>
        private bool ParseChildPositions(XmlNode parent, ref WEElementFactory.ChildPositions childPositions)
        {
            WEElementFactory.ChildPosition data;
            XmlNode node;
            string name;
            int size;
            bool ok = true;

            // The collection is cleared first, so this element defines the complete list of child
            // positions.
            childPositions.Clear();
            foreach (XmlNode child in parent.ChildNodes)
            {
                if (child is XmlComment)
                {
                    continue;
                }

                // Only Position children are allowed; any other element fails the whole list with
                // InvalidNode naming the parent and the offending child.
                if (child.Name != NODE_POSITION)
                {
                    this.AppendError(EditorErrorIds.Ids.InvalidNode, parent.Name, child.Name);
                    ok = false;
                    break;
                }

                node = child.Attributes.GetNamedItem("Name");
                if (node != null)
                {
                    name = node.Value;
                }
                else
                {
                    this.AppendError(EditorErrorIds.Ids.ChildAreaAttrIncomplete, child.Name);
                    ok = false;
                    break;
                }

                // The proportional size is a required decimal integer; when the attribute is
                // missing the loop stops, and when it fails to convert ok turns false and this and
                // later entries are not added.
                node = child.Attributes.GetNamedItem(ATTR_PROP_SIZE);
                if (node != null)
                {
                    if (!this.Convert(node.Value, out size, false))
                    {
                        ok = false;
                    }
                }
                else
                {
                    this.AppendError(EditorErrorIds.Ids.ChildAreaAttrIncomplete, child.Name);
                    ok = false;
                    break;
                }

                // Entries are added in document order, keeping the order of the positions in the
                // layout.
                if (ok)
                {
                    data = new WEElementFactory.ChildPosition();
                    data.Name = name;
                    data.ProportionalSize = size;
                    childPositions.Add(data);
                }
            }

            return ok;
        }

        /// <summary>
        /// Evaluate a "RoutingElement" - node
        ///
        /// @param  node
        /// @param  routerData
        /// </summary>
        private bool ParseRoutingElement(XmlNode node, ref WEElementFactory.WEElementRouterData routerData)
        {
            XmlNode routerNode;
            bool ok = true;

            // The Type attribute is required and must name a RoutingTypes member; Enum.Parse
            // throws for any other text.
            routerNode = node.Attributes.GetNamedItem("Type");
            if (routerNode == null)
            {
                this.AppendError(EditorErrorIds.Ids.RouterNodeIncomplete, node.Name);
                return false;
            }

            // Read before the children, so an element with a valid Type but no Items still has its
            // routing type set.
            routerData.RoutingType = (ElementArea.RoutingTypes)Enum.Parse(typeof(ElementArea.RoutingTypes), routerNode.Value);

            // The result becomes true only through an Items child, so a routing element without
            // Items returns false.
            ok = false;

            foreach (XmlNode child in node.ChildNodes)
            {
                if (child is XmlComment)
                {
                    continue;
                }

                switch (child.Name)
                {
                    // Items replaces any earlier list, so with several Items children only the
                    // last one's entries remain.
                    case NODE_ITEMS:
                        routerData.Elements = new List<string>();
                        ok = this.ParseRouterItems(child, routerData.Elements);
                        break;

                    case NODE_IS_MARGIN:
                        routerData.UseMargin = this.GetTextOfElement(child) == VALUE_TRUE;
                        break;
                }
            }

            // An empty Items list records NoRouterItem, while the return value is still taken from
            // the Items parse.
            if (routerData.Elements.Count == 0)
            {
                this.AppendError(EditorErrorIds.Ids.NoRouterItem);
            }

            return ok;
        }

        /// <summary>
        /// Evaluate content of node "Items"
        ///
        /// @param  node
        /// @param  list
        /// </summary>
        private bool ParseRouterItems(XmlNode node, List<string> list)
        {
            // Only Item children are collected, each as its trimmed text in document order;
            // anything else is ignored and the method never fails.
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child is XmlComment)
                {
                    continue;
                }

                switch (child.Name)
                {
                    case NODE_ITEM:
                        list.Add(this.GetTextOfElement(child));
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// Evaluate a Point
        /// </summary>
        private bool ParsePoint(XmlNode node, out PointF point)
        {
            float x = 0, y = 0;
            // Parses X and Y as floats with the invariant culture; on failure the point still
            // holds 0 for each value that was missing or bad.
            bool ok = this.ParsePointValues(node, ref x, ref y);

            point = new PointF(x, y);

            return ok;
        }

        /// <summary>
        /// Evaluate a Point
        /// </summary>
        private bool ParsePoint(XmlNode node, out Point point)
        {
            float x = 0, y = 0;
            bool ok = this.ParsePointValues(node, ref x, ref y);

            // The casts cut toward zero: 3.7 becomes 3 and -3.7 becomes -3, unlike the Ceiling
            // rounding used for rectangles.
            point = new Point((int)x, (int)y);

            return ok;
        }

        /// <summary>
        /// Evaluate a Point
        /// </summary>
        private bool ParsePointValues(XmlNode node, ref float x, ref float y)
        {
            XmlNode child;
            bool ok = true;

            // Both X and Y are required; a missing attribute makes the result false without its
            // own error entry, while a bad value gets CannotConvert from Convert.
            child = node.Attributes.GetNamedItem("X");
            if (child != null)
            {
                if (!this.Convert(child.Value, out x))
                {
                    ok = false;
                }
            }
            else
            {
                ok = false;
            }

            child = node.Attributes.GetNamedItem("Y");
            if (child != null)
            {
                if (!this.Convert(child.Value, out y))
                {
                    ok = false;
                }
            }
            else
            {
                ok = false;
            }

            return ok;
        }

        /// <summary>
        /// Evaluate a Size
        /// </summary>
        private bool ParseSize(XmlNode node, out Size size)
        {
            XmlNode child;
            bool ok = true;
            int width = 0, height = 0;

            child = node.Attributes.GetNamedItem(ATTR_WIDTH);
            if (child != null)
            {
                if (!this.Convert(child.Value, out width, false))
                {
                    ok = false;
                }
            }
            else
            {
                ok = false;
            }

            child = node.Attributes.GetNamedItem(ATTR_HEIGHT);
            if (child != null)
            {
                if (!this.Convert(child.Value, out height, false))
                {
                    ok = false;
                }
            }
            else
            {
                ok = false;
            }

            // Width and Height are decimal integers here; the SizeF overload below reads floats
            // with the invariant culture instead.
            size = new Size(width, height);
            return ok;
        }

        /// <summary>
        /// Evaluate a Size
        /// </summary>
        private bool ParseSize(XmlNode node, out SizeF size)
        {
            XmlNode child;
            bool ok = true;
            float width = 0, height = 0;

            child = node.Attributes.GetNamedItem(ATTR_WIDTH);
            if (child != null)
            {
                if (!this.Convert(child.Value, out width))
                {
                    ok = false;
                }
            }
            else
            {
                ok = false;
            }

            child = node.Attributes.GetNamedItem(ATTR_HEIGHT);
            if (child != null)
            {
                if (!this.Convert(child.Value, out height))
                {
                    ok = false;
                }
            }
            else
            {
                ok = false;
            }

            // Built even on failure, with 0 for each value that was missing or bad.
            size = new SizeF(width, height);
            return ok;
        }

        /// <summary>
        /// Evaluate DisplayModes node
        ///
        /// @param  node
        /// @param  data
        /// </summary>
        private bool ParseDisplayModes(XmlNode node, ref WEElementFactory.WEElementInternalData data)
        {
            bool ok = true;

            // The Offline and Online children fill two separate mode sets; each child node is
            // checked against both names.
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name == NODE_DIS_MODES_OFF)
                {
                    ok |= this.ParseDisplayMode(child, out data.DisplayModeOffline);
                }

                if (child.Name == NODE_DIS_MODES_ON)
                {
                    ok |= this.ParseDisplayMode(child, out data.DisplayModeOnline);
                }
            }

            return ok;
        }

        /// <summary>
        /// Evaluate any DisplayMode node
        ///
        /// @param  node
        /// @param  displayModes
        /// </summary>
        private bool ParseDisplayMode(XmlNode node, out WEElement.DisplayModes displayModes)
        {
            // Starts from None, so a DisplayModes child replaces any earlier modes rather than
            // merging with them.
            displayModes = WEElement.DisplayModes.None;

            foreach (XmlNode child in node.ChildNodes)
            {
                if (child is XmlComment)
                {
                    continue;
                }

                switch (child.Name)
                {
                    // All set to the true text replaces everything collected so far; set to any
                    // other text it changes nothing.
                    case NODE_DT_ALL:
                        if (this.GetTextOfElement(child) == VALUE_TRUE)
                        {
                            displayModes = WEElement.DisplayModes.All;
                        }

                        break;

                    // Flags are applied in document order, so order matters: All followed by
                    // Normal set to false leaves all modes except Normal.
                    case "Normal":
                        if (this.GetTextOfElement(child) == VALUE_TRUE)
                        {
                            displayModes |= WEElement.DisplayModes.Normal;
                        }
                        else
                        {
                            displayModes &= ~WEElement.DisplayModes.Normal;
                        }

                        break;

                    case NODE_DT_OVERLAP:
                        if (this.GetTextOfElement(child) == VALUE_TRUE)
                        {
                            displayModes |= WEElement.DisplayModes.Overlap;
                        }
                        else
                        {
                            displayModes &= ~WEElement.DisplayModes.Overlap;
                        }

                        break;

                    case NODE_DT_CONNECTED:
                        if (this.GetTextOfElement(child) == VALUE_TRUE)
                        {
                            displayModes |= WEElement.DisplayModes.Connected;
                        }
                        else
                        {
                            displayModes &= ~WEElement.DisplayModes.Connected;
                        }

                        break;

                    case NODE_DT_CONNECTED_INVALID:
                        if (this.GetTextOfElement(child) == VALUE_TRUE)
                        {
                            displayModes |= WEElement.DisplayModes.ConnectedInvalid;
                        }
                        else
                        {
                            displayModes &= ~WEElement.DisplayModes.ConnectedInvalid;
                        }

                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// Convert a string to long
        ///
        /// @param  node
        /// @param  value
        /// </summary>
        private bool ParseLong(XmlNode node, out long value)
        {
            // Reads the element's text as a decimal long, with CannotConvert recorded on failure.
            return this.Convert(this.GetTextOfElement(node), out value, false);
        }

        /// <summary>
        /// Convert a string to int
        ///
        /// @param  node
        /// @param  value
        /// </summary>
        private bool ParseInt(XmlNode node, out int value)
        {
            // Reads the element's text as a decimal int, with CannotConvert recorded on failure.
            return this.Convert(this.GetTextOfElement(node), out value, false);
        }

        /// <summary>
        /// Generic method to convert a string to int
        ///
        /// @param  str
        /// @param  value
        /// @param  isHex
        /// </summary>
        protected bool Convert(string str, out int value, bool isHex)
        {
            bool ok = true;
            value = 0;

            try
            {
                // With isHex the text is read in base 16, for example "1F" as 31 and "FFFFFFFF" as
                // -1 because all 32 bits are kept; otherwise it is read in base 10.
                if (isHex)
                {
                    value = System.Convert.ToInt32(str, 16);
                }
                else
                {
                    value = System.Convert.ToInt32(str, 10);
                }
            }
            catch (ArgumentException)
            {
                ok = false;
            }
            catch (OverflowException)
            {
                ok = false;
            }
            catch (FormatException)
            {
                ok = false;
            }

            // Every failure records CannotConvert with the text and the target type, and value
            // stays 0.
            if (!ok)
            {
                this.AppendError(EditorErrorIds.Ids.CannotConvert, str, "Int");
            }

            return ok;
        }

        /// <summary>
        /// Generic method to convert a string to float
        ///
        /// @param  str
        /// @param  value
        /// </summary>
        protected bool Convert(string str, out float value)
        {
            bool ok = true;
            value = 0;

            try
            {
                // The invariant culture means the decimal separator is always a dot, whatever the
                // machine's regional settings are.
                value = (float)System.Convert.ToDouble(str, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (ArgumentException)
            {
                ok = false;
            }
            catch (OverflowException)
            {
                ok = false;
            }
            catch (FormatException)
            {
                ok = false;
            }

            if (!ok)
            {
                this.AppendError(EditorErrorIds.Ids.CannotConvert, str, "Float");
            }

            return ok;
        }

        /// <summary>
        /// Generic method to convert a string to long
        ///
        /// @param  str
        /// @param  value
        /// @param  isHex
        /// </summary>
        protected bool Convert(string str, out long value, bool isHex)
        {
            bool ok = true;
            value = 0;

            try
            {
                if (isHex)
                {
                    // The hex path skips the first character before parsing the rest in base 16,
                    // so the text must carry exactly one leading character in front of the digits.
                    value = System.Convert.ToInt64(str.Substring(1), 16);
                }
                else
                {
                    value = System.Convert.ToInt64(str, 10);
                }
            }
            catch (ArgumentException)
            {
                ok = false;
            }
            catch (OverflowException)
            {
                ok = false;
            }
            catch (FormatException)
            {
                ok = false;
            }

            if (!ok)
            {
                this.AppendError(EditorErrorIds.Ids.CannotConvert, str, "Long");
            }

            return ok;
        }

        /// <summary>
        /// Return the text of an element
        /// </summary>
        protected string GetTextOfElement(XmlNode node)
        {
            // Returns the first child's value, trimmed; an element with no content has no first
            // child, and the access throws.
            return node.FirstChild.Value.Trim();
        }

        /// <summary>
        /// Return a (new) name for attribute
        ///
        /// If you are using a special layout file via plug-in, it could happen, that
        /// you need to use a pure property name - the compatibility names of properties are not
        /// appropriate here. Whatever :
        /// ============================================================================================================
        /// In this case you could apply your property pool directly in the layout file. Identify your pool
        /// properties by some necessary and unique characters. The editor differentiate one property name from an
        /// compatibility adapter name by search for "." in attribute name. So identify your properties by a preceded dot.
        /// ============================================================================================================
        ///
        /// @param  name
        ///     Name, that was read from layout file as CompatiblePropertyName - content of node
        /// @return
        /// </summary>
        protected string GetElementAttribute(string name)
        {
            string newName = name;
            // A name whose first dot comes after the first character is a direct property name and
            // is returned as it is; a name starting with a dot still goes through the lookup.
            if (name.IndexOf('.') > 0)
            {
                return name;
            }

            // The first entry whose XmlName matches supplies the adapter name; a name with no
            // entry is returned unchanged.
            foreach (PropertyAdapterName propName in this.PropertyAdapterNames)
            {
                if (name == propName.XmlName)
                {
                    newName = propName.AdapterName;
                    break;
                }
            }

            return newName;
        }

        /// <summary>
        /// Initialize the "WEElementData" - class
        ///
        /// @return
        /// </summary>
        protected virtual WEElementFactory.WEElementData InitData()
        {
            // Used by ParseNode when the element has no base type; derived parsers can return
            // preset data here.
            return new WEElementFactory.WEElementData();
        }

        /// <summary>
        /// Initialize the "WEElementHeaderData" - class
        ///
        /// @param  node
        /// @param  data
        /// @param  read
        /// @return
        /// </summary>
        protected virtual bool InitHeader(XmlNode node, ref WEElementFactory.WEElementData data, out LayoutIO.ReadNodes read)
        {
            read = LayoutIO.ReadNodes.None;

            // A header that already exists, for example one from a base type, is kept, and read
            // starts empty so the header completeness check needs its parts to appear in this
            // element.
            if (data.Header == null)
            {
                data.Header = new WEElementFactory.WEElementHeaderData();
                data.Header.InternalObjects = new List<WEElementFactory.WEElementInternalData>();
            }

            return true;
        }

        /// <summary>
        /// Initialize the "WEElementChildrenAreaData" - class
        ///
        /// @param  node
        /// @param  data
        /// @param  read
        /// @return
        /// </summary>
        protected virtual bool InitChildrenArea(XmlNode node, ref WEElementFactory.WEElementData data, out LayoutIO.ReadNodes read)
        {
            read = LayoutIO.ReadNodes.None;

            // An existing children area is kept so Remove and nested blocks can work on inherited
            // positions.
            if (data.ChildArea == null)
            {
                data.ChildArea = new WEElementFactory.WEElementChildAreaData();
                data.ChildArea.ChildPositions = new WEElementFactory.ChildPositions();
            }

            return true;
        }

        /// <summary>
        /// Return initial flags for resizable
        ///
        /// @return
        /// </summary>
        protected virtual BaseControl.ResizeableFlags GetInitialResizeFlags()
        {
            // None means every side starts as not resizable and only attributes set to the true
            // text enable it.
            return BaseControl.ResizeableFlags.None;
        }

        /// <summary>
        /// Load built in base type
        ///
        /// @param  type
        /// @return
        /// </summary>
        private WEElementFactory.WEElementData LoadBaseType(string type)
        {
            // The option list is passed on so the built-in description can take the same options
            // into account.
            return new WEElementFactory.WEElementData(WEElementFactory.GetDescription(type, this.m_Options));
        }

        /// <summary>
        /// Parse base type from an xml file
        /// </summary>
        private WEElementFactory.WEElementData ParseBaseType(string fileName, string type)
        {
            WEElementFactory.WEElementData data = null;

            // Without a reader or when the file does not exist, null is returned, which ParseBase
            // reports only as a failed base.
            if (this.m_Reader != null && File.Exists(fileName))
            {
                StreamReader stream = new StreamReader(fileName);
                // The other file's errors are not copied into this parser's error list; only the
                // null result shows that it failed.
                if (!this.m_Reader.ParseLayout(type, stream, this.m_Options, out data))
                {
                    data = null;
                }

                // The stream is released after parsing, whether the parse succeeded or not.
                stream.Dispose();
            }

            return data;
        }

        /// <summary>
        /// Prepends the current type name to the parameters: while parsing "Button",
        /// AppendError(id, "Header") stores the parameters "Button" and "Header". Calling it with
        /// no extra arguments passes an empty array, giving a single parameter, the type name.
        /// </summary>
        protected void AppendError(EditorErrorIds.Ids errorId, params string[] paraList)
        {
            // Add Layout type name as 1. parameter to all parameter lists
            int index = 1;
            string[] paras;
            if (paraList != null)
            {
                // The extra slot at index 0 is reserved for the type name, and the caller's values
                // fill indexes 1 onward.
                paras = new string[paraList.Length + 1];
                foreach (string s in paraList)
                {
                    paras[index++] = s;
                }
            }
            else
            {
                paras = new string[1];
            }

            // Filled last, so every error entry carries the type name first, whatever the caller
            // passed.
            paras[0] = this.m_TypeName;

            var error = new ParserErrorInfo(errorId, paras);
            // m_Errors is created only in ParseType, so this call needs ParseType to have run
            // first.
            this.m_Errors.Add(error);
        }
        #endregion
    }
}
