/*
 * Reads an adapter description XML stream into an AdapterInformation, adding one AdapterType for
 * each DomainObjectAdapter or CoreObjectAdapter element that parses without failure. Parse walks
 * the top-level elements. A SupportedVersions element can reject the file, and each adapter
 * element goes through ParseAdapter to ReadAdapterNodes, which hands each section to a Parse*
 * method that writes into the same AdapterType. These methods share two fields. m_NodeType is set
 * before each adapter and selects numeric ids or names for relations and types. m_RequiredVersion
 * is what Version elements are tested against, so a section can vary by model version.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Siemens.AutomationInterface.Logic.Interfaces;
using System.IO;

namespace Siemens.Automation.AutomationInterface
{
    /// <summary>
    /// This class is used to parse Adapter xml files.
    /// </summary>
    internal class AdapterParser
    {
        /// <summary>
        /// Kind of adapter element being parsed. DomainAdapter makes the parsers require numeric
        /// TypeId, RelationId and AttributeId values, while CoreAdapter makes them read
        /// RelationName and, inside folders, TypeName instead.
        /// </summary>
        enum NodeType
        {
            DomainAdapter,
            CoreAdapter
        }

        /// <summary>
        /// Set by Parse immediately before each ParseAdapter call and read by the nested parsers,
        /// so it describes only the adapter element currently being processed; a helper called
        /// outside that sequence sees whatever kind was set last.
        /// </summary>
        private NodeType m_NodeType;

        //Xml file definitions
        private const string NodeDomainObjectAdapter        = "DomainObjectAdapter";
        private const string NodeCoreObjectAdapter          = "CoreObjectAdapter";
        private const string NodeSupportedModels            = "SupportedModels";
        private const string NodeModel                      = "Model";

        private const string NodeSortCriterion              = "SortCriterion";
        private const string NodeProperties                 = "Properties";
        private const string NodeSort                       = "Sort";

        private const string NodeIdentificationCriterion    = "IdentificationCriterion";
        private const string NodeIdentification             = "Identification";
        private const string NodeIdentifier                 = "Identifier";
        private const string NodePrefix                     = "Prefix";

        private const string NodeClassInfo                  = "ClassInfo";
        private const string NodeCreatorInfo                = "CreatorInfo";
        private const string NodeResourceInfo               = "ResourceInfo";
        private const string NodeTargetResourceInfo         = "TargetResourceInfo";
        private const string NodeClassName                  = "ClassName";
        private const string NodeAssemblyName               = "Assembly";
        private const string NodeCreatedWithParent          = "CreatedWithParent";

        private const string NodeChildren                   = "Children";
        private const string NodeToCoreObject               = "ToCoreObject";

        private const string NodeFolder                     = "Folder";
        private const string NodeRelation                   = "Relation"; 
        private const string NodeDelegateRelation           = "DelegateRelation"; 
        private const string NodeVisibleChild               = "VisibleChild";
        private const string NodeInvisibleChild             = "InvisibleChild";
        private const string NodeIncludeType                = "IncludeType";

        private const string NodeAttributes                 = "Attributes";
        private const string NodeAttributeSet               = "AttributeSet";
        private const string NodeAttribute                  = "Attribute";
        private const string NodeTargetAttribute            = "TargetAttribute";

        private const string NodeRelations                  = "Relations";

        private const string NodeCheckUsedObjects           = "CheckUsedObjects";
        
        private const string NodeObjectName                 = "ObjectName";
        private const string NodeWithoutName                = "WithoutName";
        private const string NodeLinkedObject               = "LinkedObject";

        private const string NodeVersion                    = "Version";
        private const string NodeParentRelation             = "ParentRelation";

        private const string NodeSupportedVersions          = "SupportedVersions";
        private const string NodeMinVersion                 = "MinVersion";
        private const string NodeMaxVersion                 = "MaxVersion";

        private const string NodeMajorVersion               = "MajorVersion";
        private const string NodeSubVersion                 = "SubVersion";


        /// <summary>
        /// Attribute names are looked up with XmlAttributeCollection.GetNamedItem, which returns
        /// null when the attribute is absent; each parser treats that null either as a failure of
        /// its section or as a default value.
        /// </summary>
        private const string AttributeName                  = "Name";
        private const string AttributeTypeName              = "TypeName";
        private const string AttributeIcon                  = "Icon";
        private const string AttributeRootAdapter           = "IsRootAdapter";
        private const string AttributeTypeId                = "TypeId";
        private const string AttributeType                  = "Type";

        private const string AttributeCriterion             = "Criterion";
        private const string AttributeCaseSensitive         = "CaseSensitive";
        private const string AttributeCanMove               = "CanMove";
        private const string AttributeCanDelete             = "CanDelete";

        private const string AttributeExportIfNotSelected   = "ExportIfNotSelected";
        private const string AttributeExportOnlyIfUsed      = "ExportOnlyIfUsed";
        private const string AttributeCheckProtection       = "CheckProtection";
        private const string AttributeIdentifier            = "Identifier";
        private const string AttributeRelationId            = "RelationId";
        private const string AttributeRelationName          = "RelationName";
        private const string AttributeAdapterType           = "Adapter";
        private const string AttributeResourceName          = "ResourceName";
        private const string AttributeAttributeId           = "AttributeId";
        private const string AttributeDataType              = "DataType";
        private const string AttributeReadOnly              = "ReadOnly";
        private const string AttributeSpecialName           = "SpecialName";
        private const string AttributeVersion               = "Version";
        private const string AttributeCanRemove             = "CanRemove";
        private const string AttributeShowFullPath          = "ShowFullPath";
        private const string AttributeMin                   = "Min";
        private const string AttributeMax                   = "Max";
        private const string AttributeToParent              = "ToParent";
        private const string AttributeSpecializedType       = "SpecializedType";
        private const string AttributeValueAll              = "All";
        /// <summary>
        /// Literal bound values: a Min or Max attribute whose text equals one of these leaves that
        /// side of the range open in CheckVersion(XmlNode).
        /// </summary>
        private const string ValueMin                       = "Min";
        private const string ValueMax                       = "Max";
        private const string ValueWithoutName               = "WithoutName";


        /// <summary>
        /// Model version requested by the caller, split into numeric components by
        /// GetVersionFromString, e.g. "V13.1" becomes {13, 1}. It is set at the start of each Parse
        /// call and is null when the string does not start with 'V'.
        /// </summary>
        private int[] m_RequiredVersion;

        /// <summary>
        /// Decides whether a Version element's Min/Max range contains m_RequiredVersion. Each bound
        /// is compared component by component up to the shorter length, so a bound with fewer
        /// components matches any longer required version sharing its prefix, and both bounds are
        /// inclusive.
        /// </summary>
        private bool CheckVersion(XmlNode node)
        {
            // Without a parsed required version, every Version element is treated as not matching.
            if (m_RequiredVersion == null)
                return false;

            int[] maxVersion, minVersion;

            // A missing Min attribute, the literal "Min", or a value GetVersionFromString cannot
            // read (no leading 'V') leaves minVersion null, meaning there is no lower bound.
            XmlNode minAttr = node.Attributes.GetNamedItem(AttributeMin);
            if (minAttr != null && minAttr.Value != ValueMin)
                minVersion = GetVersionFromString(minAttr.Value);
            else
                minVersion = null;

            // Same rule for the upper bound: absent, the literal "Max", or unreadable text means
            // unbounded above.
            XmlNode maxAttr = node.Attributes.GetNamedItem(AttributeMax);
            if (maxAttr != null && maxAttr.Value != ValueMax)
                maxVersion = GetVersionFromString(maxAttr.Value);
            else
                maxVersion = null;

            int count;
            if (minVersion != null)
            {
                // Lexicographic test: the first differing component decides. With required {13,
                // 1}, Min "V13.2" ties at index 0 and then rejects because 2 > 1. Min "V12.5" has
                // 12 < 13 and breaks out as satisfied. Min "V13" compares only index 0, ties, and
                // passes.
                count = Math.Min(minVersion.Length, m_RequiredVersion.Length);
                for (int i = 0; i < count; i++)
                {
                    if (minVersion[i] > m_RequiredVersion[i])
                        return false;
                    if (minVersion[i] < m_RequiredVersion[i])
                            break;
                }
            }
            if (maxVersion != null)
            {
                // Mirror test for the upper bound. With required {13, 1}, Max "V13.0" rejects at
                // index 1 because 0 < 1, while Max "V14" breaks out at index 0 as satisfied.
                count = Math.Min(maxVersion.Length, m_RequiredVersion.Length);
                for (int i = 0; i < count; i++)
                {
                    if (maxVersion[i] < m_RequiredVersion[i])
                        return false;
                    if (maxVersion[i] > m_RequiredVersion[i])
                            break;
                }
            }

            // Reached when neither bound rejected, which includes equality on every compared
            // component.
            return true;
        }

        /// <summary>
        /// Turns a string of the form V&lt;major&gt;.&lt;sub&gt;... into its integer components,
        /// e.g. "V15.1.2" gives {15, 1, 2}. Returns null for an empty string or one not starting
        /// with an uppercase 'V', and a null argument throws at the Length check. A component that
        /// is not a valid integer becomes 0 instead of failing, so "V15..2" gives {15, 0, 2}.
        /// </summary>
        private int[] GetVersionFromString(string version)
        {
            char[] chars = { '.' };
            if (version.Length == 0 || version[0] != 'V')
                return null;
            // skip first V
            string[] verStrings = version.Split(chars);
            // Removes the leading 'V' from the first segment only. "V" on its own leaves an empty
            // segment, which the loop below turns into 0.
            verStrings[0] = verStrings[0].Substring(1);
            int[] verInt = new int[verStrings.Length];
            for (int i = 0; i < verStrings.Length; i++)
                try
                {
                    // Convert.ToInt32 accepts surrounding whitespace and a sign, so " 3" and "-1"
                    // are read as numbers. Only FormatException is caught, so a component too
                    // large for an int throws OverflowException out of the call.
                    verInt[i] = Convert.ToInt32(verStrings[i]);
                }
                catch (FormatException)
                {
                    verInt[i] = 0;
                }

            return verInt;
        }

        /// <summary>
        /// Entry point: loads the whole stream into an XmlDocument with comments dropped, records
        /// the model version, then processes the root element's children in document order. Returns
        /// false only when a SupportedVersions element rejects the model version; adapters whose
        /// ParseAdapter call fails are left out without changing the result. Adapters added before
        /// a rejecting SupportedVersions element stay in adapterInformation, and only the elements
        /// after it are skipped.
        /// </summary>
        internal bool Parse(Stream stream, AdapterInformation adapterInformation, string modelVersion)
        {
            XmlDocument xml                 = new XmlDocument();
            AdapterType adapter;

            XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
            // Dropping comments keeps them out of ChildNodes. This matters because ParseAdapter
            // and GetNodeToParse decide by the first child node, and the Sort, Identification and
            // Folder sections require an exact child count.
            xmlReaderSettings.IgnoreComments = true;
            XmlReader xmlReader = XmlReader.Create(stream, xmlReaderSettings );
            xml.Load( xmlReader );

            // Must be set before any adapter is parsed, because every CheckVersion(XmlNode) call
            // during this Parse reads it.
            m_RequiredVersion = GetVersionFromString(modelVersion);

            // Top-level elements with other names fall through the switch and are ignored.
            foreach (XmlNode node in xml.DocumentElement.ChildNodes)
            {
                switch (node.Name)
                {
                    case NodeSupportedVersions:
                        // The supported range is checked against the modelVersion string itself,
                        // separately from m_RequiredVersion; a rejection ends parsing at once with
                        // false.
                        if (!ParseSupportedVersions(node, modelVersion))
                            return false;
                        break;

                    case NodeDomainObjectAdapter:
                        // A fresh AdapterType is made for each element. It reaches
                        // adapterInformation only when ParseAdapter succeeds, although
                        // ParseAdapter may already have registered its names as a root adapter.
                        adapter = new AdapterType(adapterInformation);
                        // Set before ParseAdapter so that every nested parser sees the kind of
                        // this element.
                        m_NodeType = NodeType.DomainAdapter;

                        if (ParseAdapter(node, ref adapter))
                        {
                            adapterInformation.AddAdapterType(adapter);
                        }
                        break;

                    case NodeCoreObjectAdapter:
                        adapter = new AdapterType(adapterInformation);
                        m_NodeType = NodeType.CoreAdapter;

                        if (ParseAdapter(node, ref adapter))
                        {
                            adapterInformation.AddAdapterType(adapter);
                        }
                        break;
                }
            }

            xmlReader.Dispose();

            return true;
        }

        /// <summary>
        /// Reads the MinVersion and MaxVersion children of a SupportedVersions element and tests
        /// the model version against them. readCount is a bit mask, with 1 for MinVersion and 2 for
        /// MaxVersion, so both must appear and parse to reach 3. A repeated MinVersion or
        /// MaxVersion writes into the same object again: its MajorVersion replaces the earlier one,
        /// and its SubVersions are appended after the earlier ones.
        /// </summary>
        private bool ParseSupportedVersions(XmlNode parent, string modelVersion)
        {
            int readCount = 0;
            AdapterInformation.SupportedVersion minVersion = new AdapterInformation.SupportedVersion();
            AdapterInformation.SupportedVersion maxVersion = new AdapterInformation.SupportedVersion();

            foreach (XmlNode node in parent.ChildNodes)
            {
                switch (node.Name)
                {
                    case NodeMinVersion:
                        if (!ParseSupportedVersion(node, ref minVersion))
                            return false;
                        readCount |= 1;
                        break;
                    case NodeMaxVersion:
                        if (!ParseSupportedVersion(node, ref maxVersion))
                            return false;
                        readCount |= 2;
                        break;
                }
            }
            // Example: a SupportedVersions element with only a MinVersion leaves readCount at 1
            // and rejects the file.
            if (readCount != 3)
                return false;

            return CheckVersion(minVersion, maxVersion, modelVersion);
        }

        /// <summary>
        /// Tests a model version string against an inclusive major range and, at the boundary
        /// majors, against the listed sub-versions. Unlike CheckVersion(XmlNode), sub-versions are
        /// not compared lexicographically, so each listed sub-version acts as a separate bound.
        /// With MinVersion major 13 and SubVersions {1, 5}, "V13.2.0" passes index 1 (2 &gt;= 1)
        /// but fails index 2 (0 &lt; 5). "V13.1" passes because the loop ends with the version's
        /// own components.
        /// </summary>
        private bool CheckVersion(AdapterInformation.SupportedVersion minVersion, AdapterInformation.SupportedVersion maxVersion, string modelVersion)
        {
            // Parsed again from the string; the code below indexes the result directly, so
            // modelVersion must start with 'V' here.
            int[] version = GetVersionFromString(modelVersion);

                // Major bounds are inclusive. With min major 13 and max major 15, majors 13
                // through 15 pass, and only 13 and 15 go on to the sub-version checks.
                if (version[0] < minVersion.MajorVersion ||  version[0] > maxVersion.MajorVersion)
                    return false;

                if (version[0] == minVersion.MajorVersion)
                {
                    for (int i = 1; i < version.Length; i++)
                    {
                        // Stops once the bound lists no further sub-versions, so a bound with no
                        // SubVersions accepts every version of its major, and components beyond
                        // the bound's list are not checked.
                        if (minVersion.SubVersions.Count <= i - 1)
                            break;
                        if (version[i] < minVersion.SubVersions[i - 1])
                            return false;
                    }
                }

                if (version[0] == maxVersion.MajorVersion)
                {
                    for (int i = 1; i < version.Length; i++)
                    {
                        if (maxVersion.SubVersions.Count <= i - 1)
                            break;
                        // Upper counterpart: each component must not exceed the listed max
                        // sub-version at the same position.
                        if (version[i] > maxVersion.SubVersions[i - 1])
                            return false;
                    }
                }

            return true;
        }

        /// <summary>
        /// Fills a SupportedVersion from MajorVersion and SubVersion child elements, reading each
        /// element's text as an integer; other children are ignored. SubVersion values are appended
        /// in document order, so their position gives the component index CheckVersion compares
        /// them with. Fails when MajorVersion ends up 0, as with an explicit 0 in the file.
        /// </summary>
        private bool ParseSupportedVersion(XmlNode parent, ref AdapterInformation.SupportedVersion version)
        {
            foreach (XmlNode node in parent.ChildNodes)
            {
                switch (node.Name)
                {
                    case NodeMajorVersion:
                        // FirstChild is the element's text node. Convert.ToInt32 throws for text
                        // that is not an integer, and that exception propagates out of Parse.
                        version.MajorVersion = Convert.ToInt32(node.FirstChild.Value);
                        break;
                    case NodeSubVersion:
                        version.SubVersions.Add(Convert.ToInt32(node.FirstChild.Value));
                        break;
                }
            }

            return (version.MajorVersion != 0);
        }

        /// <summary>
        /// Reads the adapter element's own attributes, then its body. Name and TypeName are
        /// required, while Icon, IsRootAdapter and SpecializedType are optional. The body is read
        /// either from a matching Version child or from the element itself, as decided by the loop
        /// over the first child nodes below.
        /// </summary>
        private bool ParseAdapter( XmlNode parent, ref AdapterType adapter )
        {
            XmlNode node;
            bool readIsRootAdapter = false;

            // Name =============================================================
            node = parent.Attributes.GetNamedItem( AttributeName );
            if ( node == null )
                return false;
            adapter.Name = node.Value;


            // TypeName =========================================================
            node = parent.Attributes.GetNamedItem( AttributeTypeName );
            if ( node == null )
                return false;
            adapter.TypeName = node.Value;


            // Icon =============================================================
            node = parent.Attributes.GetNamedItem( AttributeIcon );
            if ( node != null )
            {
                adapter.Icon = node.Value;
            }


            // IsRootAdapter ====================================================
            node = parent.Attributes.GetNamedItem( AttributeRootAdapter );
            if ( node != null )
            {
                if ( CheckBoolValue( node.Value ) )
                    readIsRootAdapter = true;
            }


            // SpecializedType ==================================================
            node = parent.Attributes.GetNamedItem( AttributeSpecializedType );
            if ( node != null )
            {
                adapter.SpecializedType = node.Value;
            }
            else
            {
                // AddRootAdapter below receives an empty string rather than null when the
                // attribute is absent.
                adapter.SpecializedType = "";
            }


            // Domain adapters need a numeric TypeId and start with the domain object creator
            // index, while core adapters take the core object creator index. A later CreatorInfo
            // section can replace CreatorClassIndex.
            switch ( m_NodeType )
            {
                case NodeType.DomainAdapter:
                    // TypeId ===========================================================
                    node = parent.Attributes.GetNamedItem( AttributeTypeId );
                    if ( node == null )
                        return false;
                    // Convert.ToInt32 throws on a non-numeric TypeId instead of returning false,
                    // so such an element ends the whole Parse call rather than only this adapter.
                    adapter.Id = Convert.ToInt32( node.Value );
                    adapter.CreatorClassIndex = adapter.AdapterInformation.DomainObjectCreatorIndex;
                    break;

                case NodeType.CoreAdapter:
                    adapter.CreatorClassIndex = adapter.AdapterInformation.CoreObjectCreatorIndex;
                    break;
            }

            // Register root adapter(s)
            if ( readIsRootAdapter )
            {
                // Register this adapter as root adapter
                adapter.AdapterInformation.AddRootAdapter(adapter.Name, adapter.TypeName, adapter.SpecializedType);
            }

            // Only leading Version children are examined. Each one that fails CheckVersion is
            // skipped, and the first one that passes supplies the body. The first non-Version
            // child makes the whole element the body, and ReadAdapterNodes then ignores any
            // Version children. With no children, or only non-matching Version children, the loop
            // ends and the adapter is rejected. Root registration above has already taken place by
            // then.
            foreach ( XmlNode node2 in parent.ChildNodes )
            {
                if ( node2.Name == NodeVersion )
                {
                    if ( !CheckVersion( node2 ) )
                        continue;
                    // Example with model version V13.1: a first Version with Max="V12" is skipped,
                    // a following Version with Min="V13" is read here, and nothing after it is
                    // looked at.
                    return ReadAdapterNodes( node2, ref adapter );
                }
                else
                {
                    // Returns right after the first non-Version child, reading the adapter
                    // element's children directly.
                    return ReadAdapterNodes( parent, ref adapter );
                }
            }

            // No child supplied a body.
            return false;
        }

        /// <summary>
        /// Dispatches each child element of the chosen body to its section parser, all writing into
        /// the same AdapterType. The first section that fails makes the whole adapter fail, and
        /// unknown names, including nested Version elements, are ignored. A section that occurs
        /// twice is parsed twice, so single values such as flags or indices take the later value
        /// and list entries accumulate.
        /// </summary>
        private bool ReadAdapterNodes( XmlNode parent, ref AdapterType adapter )
        {
            foreach ( XmlNode node in parent.ChildNodes )
            {
                switch ( node.Name )
                {
                    #region :::::INFORMATION:::::
                    // INFORMATION ...........................................................................
                    case NodeProperties:
                        if ( !ParsePropertiesNode( node, ref adapter ) )
                            return false;
                        break;
                    case NodeSortCriterion:
                        if ( !ParseSortNode( node, ref adapter ) )
                            return false;
                        break;
                    case NodeIdentificationCriterion:
                        if ( !ParseIdentificationNode( node, ref adapter ) )
                            return false;
                        break;
                    case NodeClassInfo:
                        if ( !ParseClassInfoNode( node, ref adapter ) )
                            return false;
                        break;
                    case NodeCreatorInfo:
                        if ( !ParseCreatorInfoNode( node, ref adapter ) )
                            return false;
                        break;
                    case NodeResourceInfo:
                        if ( !ParseResourceInfoNode( node, ref adapter ) )
                            return false;
                        break;
                    case NodeTargetResourceInfo:
                        if ( !ParseTargetResourceInfoNode( node, ref adapter ) )
                            return false;
                        break;
                    #endregion

                    #region :::::OBJECT NAME:::::
                    // OBJECT NAME ...........................................................................
                    case NodeObjectName:
                        if ( !ParseObjectName( node, ref adapter ) )
                            return false;
                        break;
                    #endregion

                    #region :::::PARENT RELATION:::::
                    // PARENT RELATION .......................................................................
                    case NodeParentRelation:
                        if ( !ParseParentRelation( node, ref adapter ) )
                            return false;
                        break;
                    #endregion

                    #region :::::CHILDREN:::::
                    // CHILDREN ..............................................................................
                    case NodeChildren:
                        if ( !ParseChildren( node, ref adapter ) )
                            return false;
                        break;
                    #endregion

                    #region :::::ATTRIBUTES:::::
                    // ATTRIBUTES ............................................................................
                    case NodeAttributes:
                        if ( !ParseAttributes( node, ref adapter ) )
                            return false;
                        break;
                    #endregion

                    #region :::::RELATIONS:::::
                    // RELATIONS .............................................................................
                    case NodeRelations:
                        if ( !ParseRelations( node, ref adapter ) )
                            return false;
                        break;
                    #endregion

                    #region :::::CHECK_USED_OBJECTS:::::
                    // CHECK_USED_OBJECTS .....................................................................
                    case NodeCheckUsedObjects:
                        if ( !ParseCheckUsedObjects( node, ref adapter ) )
                            return false;
                        break;
                    #endregion
                }
            }
            return true;
        }

        /// <summary>
        /// Reads five boolean attributes from the Properties element, or from its first child if
        /// that is a matching Version. Each missing attribute resets its flag to false rather than
        /// keeping an earlier value, and present ones go through CheckBoolValue.
        /// </summary>
        private bool ParsePropertiesNode( XmlNode parent, ref AdapterType adapter )
        {
            XmlNode	node;

            XmlNode	nodeToParse	= GetNodeToParse( parent );
            if ( nodeToParse == null )
                return false;

            node = nodeToParse.Attributes.GetNamedItem( AttributeCanMove );
            if ( node == null )
                adapter.CanMove = false;
            else
                adapter.CanMove = CheckBoolValue( node.Value );

            node = nodeToParse.Attributes.GetNamedItem( AttributeCanDelete );
            if ( node == null )
                adapter.CanDelete = false;
            else
                adapter.CanDelete = CheckBoolValue( node.Value );

            node = nodeToParse.Attributes.GetNamedItem( AttributeExportIfNotSelected );
            if ( node == null )
                adapter.ExportIfNotSelected = false;
            else
                adapter.ExportIfNotSelected = CheckBoolValue( node.Value );

            node = nodeToParse.Attributes.GetNamedItem( AttributeExportOnlyIfUsed );
            if ( node == null )
                adapter.ExportOnlyIfUsed = false;
            else
                adapter.ExportOnlyIfUsed = CheckBoolValue( node.Value );

            node = nodeToParse.Attributes.GetNamedItem( AttributeCheckProtection );
            if ( node == null )
                adapter.CheckProtection = false;
            else
                adapter.CheckProtection = CheckBoolValue( node.Value );

            return true;
        }

        /// <summary>
        /// Requires the resolved node to have exactly one child node and reads Criterion and
        /// CaseSensitive from that child, whose name is not checked. Enum.Parse maps the Criterion
        /// text to a SortCriterion member by name, case-sensitively, and throws for an unknown
        /// name. A numeric string is taken as the underlying value.
        /// </summary>
        private bool ParseSortNode( XmlNode parent, ref AdapterType adapter )
        {
            XmlNode	node;

            XmlNode	nodeToParse	= GetNodeToParse( parent );
            if ( nodeToParse == null )
                return false;
            // A SortCriterion holding several Version alternatives passes this check only when the
            // first one matches. Otherwise GetNodeToParse returns the element itself, which has
            // more than one child.
            if ( nodeToParse.ChildNodes.Count != 1 )
                return false;
            nodeToParse							= nodeToParse.FirstChild;

            node								= nodeToParse.Attributes.GetNamedItem( AttributeCriterion );
            if ( node == null )
                return false;
            adapter.SortCriterion				= (SortCriterion)Enum.Parse( typeof( SortCriterion ), node.Value );

            node								= nodeToParse.Attributes.GetNamedItem( AttributeCaseSensitive );
            if ( node == null )
                adapter.SortCriterionCaseSensitive	= false;
            else
                adapter.SortCriterionCaseSensitive	= CheckBoolValue( node.Value );

            return true;
		}

        /// <summary>
        /// Reads the identification rule into adapter.Identification. One child node carries the
        /// Criterion and CaseSensitive attributes, and its own children list Identifier and Prefix
        /// elements. Identifiers are appended in document order. Prefix takes the element's text,
        /// and a later Prefix replaces an earlier one.
        /// </summary>
        private bool ParseIdentificationNode( XmlNode parent, ref AdapterType adapter )
		{
			AdapterInformation.IdentificationItem identificationItem;
			XmlNode	node;

			XmlNode	nodeToParse	= GetNodeToParse( parent );
            if ( nodeToParse == null )
                return false;
            // Same single-child rule as in ParseSortNode, with the child's name likewise
            // unchecked.
            if ( nodeToParse.ChildNodes.Count != 1 )
				return false;
			nodeToParse	= nodeToParse.FirstChild;

			node						= nodeToParse.Attributes.GetNamedItem( AttributeCriterion );
			if ( node == null )
				return false;
			adapter.Identification.Criterion	= (IdentificationCriterion)Enum.Parse( typeof( IdentificationCriterion ), node.Value );

			node						= nodeToParse.Attributes.GetNamedItem( AttributeCaseSensitive );
			if ( node == null )
				adapter.Identification.CaseSensitive	= false;
			else
				adapter.Identification.CaseSensitive	= CheckBoolValue( node.Value );

			// The identifiers are the children of the single criterion child, not of the
			// IdentificationCriterion element itself.
			foreach ( XmlNode node2 in nodeToParse.ChildNodes )
			{			
				switch ( node2.Name )
				{
					case NodeIdentifier:

						node = node2.Attributes.GetNamedItem( AttributeType );
						if ( node == null )
							return false;
						identificationItem = new AdapterInformation.IdentificationItem();
						// Enum.Parse is case-sensitive and throws for a name that is not an
						// IdentifierType member; that exception is not turned into a false result.
						identificationItem.Type = (AdapterInformation.IdentifierType)Enum.Parse( typeof( AdapterInformation.IdentifierType ), node.Value );
						// An empty Identifier element has no text child, so its value becomes an
						// empty string instead of failing.
						identificationItem.Value = node2.FirstChild == null ? "" : node2.FirstChild.Value;
						
						node = node2.Attributes.GetNamedItem( AttributeToParent );
						if ( node != null )
						{
							identificationItem.ToParent = node.Value;
						}

						adapter.Identification.Identifiers.Add( identificationItem );
						break;

					case NodePrefix:
						adapter.Identification.IdentifierPrefix	= node2.FirstChild.Value;
						break;
				}
			}

			return true;
		}

        /// <summary>
        /// Collects ClassName and Assembly text from the resolved node and stores the index that
        /// AdapterInformation.GetClassIndex returns for that pair; a later ClassName or Assembly
        /// element replaces an earlier one. The lookup runs before the name is tested, so
        /// ClassInfoIndex is assigned even when success is denied for an empty ClassName.
        /// </summary>
        private bool ParseClassInfoNode( XmlNode parent, ref AdapterType adapter )
        {
            AdapterInformation.ClassInfo classInfo;
			classInfo = new AdapterInformation.ClassInfo();

			XmlNode	nodeToParse	= GetNodeToParse( parent );
            if ( nodeToParse == null )
                return false;
            foreach ( XmlNode node in nodeToParse.ChildNodes )
            {
                switch ( node.Name )
                {   
                    case NodeClassName:
                        classInfo.ClassName	= node.FirstChild.Value;
                        break;
                    case NodeAssemblyName:
                        classInfo.Assembly		= node.FirstChild.Value;
                        break;
                }
            }

            adapter.ClassInfoIndex = adapter.AdapterInformation.GetClassIndex( classInfo );
            return ( classInfo.ClassName.Length > 0 );
        }

        /// <summary>
        /// Follows the ParseClassInfoNode pattern for the creator class, with one extra case. A
        /// CreatedWithParent element stores its integer text as RelationFromParent, points
        /// CreatorClassIndex at CreatedDomainObjectHandlerIndex and returns at once. Children after
        /// it are therefore not read, and a ClassName read before it is not registered.
        /// </summary>
        private bool ParseCreatorInfoNode( XmlNode parent, ref AdapterType adapter )
        {
            AdapterInformation.ClassInfo classInfo;
			classInfo = new AdapterInformation.ClassInfo();

			XmlNode	nodeToParse	= GetNodeToParse( parent );
            if ( nodeToParse == null )
                return false;
			foreach ( XmlNode node in nodeToParse.ChildNodes )
            {
                switch ( node.Name )
                {   
                    case NodeClassName:
                        classInfo.ClassName				= node.FirstChild.Value;
                        break;
                    case NodeAssemblyName:
                        classInfo.Assembly				= node.FirstChild.Value;
                        break;
                    case NodeCreatedWithParent:		
                        adapter.RelationFromParent		= Convert.ToInt32( node.FirstChild.Value );
                        adapter.CreatorClassIndex		= adapter.AdapterInformation.CreatedDomainObjectHandlerIndex;
						return true;
                }
            }

            // Replaces the default creator index that ParseAdapter chose from the adapter kind.
            adapter.CreatorClassIndex = adapter.AdapterInformation.GetCreatorIndex( classInfo );
            return ( classInfo.ClassName.Length > 0 );
        }

        /// <summary>
        /// Same ClassName/Assembly pattern as ParseClassInfoNode, registered through
        /// GetResourceIndex into ResourceIndex. The index is again assigned before ClassName is
        /// tested.
        /// </summary>
        private bool ParseResourceInfoNode( XmlNode parent, ref AdapterType adapter )
        {
            AdapterInformation.ClassInfo classInfo;
			classInfo = new AdapterInformation.ClassInfo();

			XmlNode	nodeToParse	= GetNodeToParse( parent );
            if ( nodeToParse == null )
                return false;
            foreach ( XmlNode node in nodeToParse.ChildNodes )
            {
                switch ( node.Name )
                {   
                    case NodeClassName:
                        classInfo.ClassName	= node.FirstChild.Value;
                        break;
                    case NodeAssemblyName:
                        classInfo.Assembly		= node.FirstChild.Value;
                        break;
                }
            }

            adapter.ResourceIndex = adapter.AdapterInformation.GetResourceIndex( classInfo );
            return ( classInfo.ClassName.Length > 0 );
        }

        /// <summary>
        /// Identical to ParseResourceInfoNode except that the pair is registered through
        /// GetTargetResourceIndex and stored in TargetResourceIndex.
        /// </summary>
        private bool ParseTargetResourceInfoNode( XmlNode parent, ref AdapterType adapter )
        {
            AdapterInformation.ClassInfo classInfo;
			classInfo = new AdapterInformation.ClassInfo();

			XmlNode	nodeToParse	= GetNodeToParse( parent );
            if ( nodeToParse == null )
                return false;
            foreach ( XmlNode node in nodeToParse.ChildNodes )
            {
                switch ( node.Name )
                {   
                    case NodeClassName:
                        classInfo.ClassName	= node.FirstChild.Value;
                        break;
                    case NodeAssemblyName:
                        classInfo.Assembly		= node.FirstChild.Value;
                        break;
                }
            }

            adapter.TargetResourceIndex = adapter.AdapterInformation.GetTargetResourceIndex( classInfo );
            return ( classInfo.ClassName.Length > 0 );
        }

        /// <summary>
        /// Sets where an object's name comes from. Attribute, AttributeSet and WithoutName exclude
        /// each other: the source flag lets only one of them appear, and a second one fails the
        /// section. LinkedObject neither checks nor sets that flag, so it can be combined with any
        /// of them. Because each case writes ObjectName.Source, the element that comes last decides
        /// the final Source, while data written by an earlier one remains set.
        /// </summary>
        private bool ParseObjectName( XmlNode parent, ref AdapterType adapter )
        {
            bool source = false;
            XmlNode nodeToParse = GetNodeToParse( parent );
            if ( nodeToParse == null )
                return false;

            foreach ( XmlNode node in nodeToParse.ChildNodes )
            {
                IList<AdapterInformation.AttributeInformation> attributes;
                IList<AdapterInformation.AttributeSetInformation> attributeSets;
                XmlNode attributeNode;

                switch ( node.Name )
                {
                    case NodeAttribute:
                        attributes = new List<AdapterInformation.AttributeInformation>();
                        if ( source )
                            return false;

                        source = true;
                        adapter.ObjectName.Source = AdapterInformation.ObjectNameSource.Attribute;
                        if ( !ParseAttributeNode( node, attributes ) )
                            return false;
                        // The attribute is read by ParseAttributeNode under the current
                        // m_NodeType, so a domain adapter needs an AttributeId here as well.
                        if ( attributes.Count != 1 )
                            return false;
                        adapter.ObjectName.Attribute = attributes[0];
                        break;

                    case NodeAttributeSet:
                        attributeSets = new List<AdapterInformation.AttributeSetInformation>();
                        if ( source )
                            return false;

                        source = true;
                        adapter.ObjectName.Source = AdapterInformation.ObjectNameSource.AttributeSet;
                        if ( !ParseAttributeSetNode( node, attributeSets ) )
                            return false;
                        // The set must contain exactly one Attribute child; a set with none or
                        // several fails the object name.
                        if ( attributeSets.Count != 1 || attributeSets[0].Attributes.Count != 1 )
                            return false;
                        adapter.ObjectName.AttributeSet = attributeSets[0];
                        break;


                    case NodeLinkedObject:
                        adapter.ObjectName.Source = AdapterInformation.ObjectNameSource.LinkedObject;
                        // RelationId is read first and wins. RelationName is used only when
                        // RelationId is absent, and an element with neither fails; only the chosen
                        // field is written.
                        attributeNode = node.Attributes.GetNamedItem( AttributeRelationId );
                        if ( attributeNode != null )
                            adapter.ObjectName.RelationId = Convert.ToInt32( attributeNode.Value );
                        else
                        {
                            attributeNode = node.Attributes.GetNamedItem( AttributeRelationName );
                            if ( attributeNode != null )
                                adapter.ObjectName.RelationName = attributeNode.Value;
                            else
                                return false;
                        }
                        break;

                    case NodeWithoutName:
                        if ( source )
                            return false;
                        source = true;
                        adapter.ObjectName.Source = AdapterInformation.ObjectNameSource.WithoutName;
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds the adapter's single ParentRelation, replacing any earlier one. Domain adapters
        /// need an integer RelationId and core adapters a RelationName. Both need the Adapter
        /// attribute, whose text is stored unchanged in AdapterNames.
        /// </summary>
        private bool ParseParentRelation( XmlNode parent, ref AdapterType adapter )
        {
            XmlNode	node;
            AdapterInformation.ParentRelation relationInformation;
            relationInformation = new AdapterInformation.ParentRelation();

            XmlNode nodeToParse = GetNodeToParse( parent );
            if ( nodeToParse == null )
                return false;
            switch ( m_NodeType )
            {
                case NodeType.DomainAdapter:
                    node = nodeToParse.Attributes.GetNamedItem( AttributeRelationId );
                    if ( node == null )
                        return false;
                    relationInformation.RelationId = Convert.ToInt32( node.Value );
                    break;

                case NodeType.CoreAdapter:
                    node = nodeToParse.Attributes.GetNamedItem( AttributeRelationName );
                    if ( node == null )
                        return false;
                    relationInformation.RelationName = node.Value;
                    break;
            }

            node = nodeToParse.Attributes.GetNamedItem( AttributeAdapterType );
            if ( node == null )
                return false;
            relationInformation.AdapterNames = node.Value;

            adapter.ParentRelation = relationInformation;

            return true;
        }

        /// <summary>
        /// Collects visible children, invisible children and folders. Here Version elements among
        /// the children are handled one by one: every Version whose range matches is parsed
        /// recursively and adds its entries, so several versioned blocks can contribute. When the
        /// first child is itself a matching Version, GetNodeToParse has already narrowed the
        /// section to that block, and its siblings are not read.
        /// </summary>
        private bool ParseChildren( XmlNode parent, ref AdapterType adapter )
        {
            XmlNode nodeToParse = GetNodeToParse( parent );
            if ( nodeToParse == null )
                return false;

            foreach ( XmlNode node in nodeToParse.ChildNodes )
            {
                switch ( node.Name )
                {
                    case NodeVisibleChild:
                        if ( !ParseChildNode( node, ref adapter, true ) )
                            return false;
                        break;

                    case NodeInvisibleChild:
                        if ( !ParseChildNode( node, ref adapter, false ) )
                            return false;
                        break;

                    case NodeFolder:
                        if ( !ParseFolderNode( node, ref adapter ) )
                            return false;
                        break;

                    case NodeVersion:
                        // The recursive result is not checked. A failing entry inside a matching
                        // Version block ends only that block, entries added before it stay, and
                        // the outer loop continues.
                        if ( CheckVersion( node ) )
                            ParseChildren( node, ref adapter );
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// Builds one ChildRelation from a VisibleChild or InvisibleChild element, keyed by
        /// RelationId for domain adapters and by RelationName for core adapters. Each child node
        /// describes one included type. Example for a domain adapter: RelationId="5" with one child
        /// carrying Adapter="A" and TypeId="7" yields ChildRelation(5), which includes type 7 for
        /// adapter A with an empty specialized type.
        /// </summary>
        private bool ParseChildNode( XmlNode node, ref AdapterType adapter, bool visible )
        {
            XmlNode attribute;
            AdapterInformation.ChildRelation childInfo = null;
            string typeName, specType = "";
            string relationName = "";
            int relationId = 0;
            int typeId;

            switch ( m_NodeType )
            {
                case NodeType.DomainAdapter:
                    attribute = node.Attributes.GetNamedItem( AttributeRelationId );
                    if ( attribute == null )
                        return false;
                    relationId = Convert.ToInt32( attribute.Value );
                    childInfo = new AdapterInformation.ChildRelation( relationId );
                    break;

                case NodeType.CoreAdapter:
                    attribute = node.Attributes.GetNamedItem( AttributeRelationName );
                    if ( attribute == null )
                        return false;
                    relationName = attribute.Value;
                    childInfo = new AdapterInformation.ChildRelation( relationName );
                    break;
            }

            // Every child node is treated as an include entry and must carry an Adapter attribute,
            // with no name filter as in ParseFolderNode.
            foreach ( XmlNode node2 in node.ChildNodes )
            {
                attribute = node2.Attributes.GetNamedItem( AttributeAdapterType );
                if ( attribute == null )
                    return false;
                string adapterForType = attribute.Value;

                attribute = node2.Attributes.GetNamedItem( AttributeSpecializedType );
                if ( attribute != null )
                {
                    specType = attribute.Value;
                }
                else
                {
                    specType = "";
                }

                // TypeName takes precedence over TypeId whatever the adapter kind, so domain
                // adapters can include by name here. TypeId is required only when TypeName is
                // absent.
                attribute = node2.Attributes.GetNamedItem( AttributeTypeName );
                if ( attribute == null )
                {
                    attribute = node2.Attributes.GetNamedItem( AttributeTypeId );
                    if ( attribute == null )
                        return false;
                    typeId = Convert.ToInt32( attribute.Value );
                    childInfo.AddIncludedType( typeId, adapterForType, specType );
                }
                else
                {
                    typeName = attribute.Value;
                    childInfo.AddIncludedType( typeName, adapterForType, specType );
                }
            }

            // A relation that includes no types is rejected, so an empty VisibleChild or
            // InvisibleChild element fails the Children section.
            if ( childInfo.IncludedTypes.Count == 0 )
                return false;

            if ( visible )
                adapter.ChildRelations.Add( childInfo );
            else
                adapter.InvisibleChildRelation.Add( childInfo );

            return true;
        }

        /// <summary>
        /// Builds a FolderChild and appends it to adapter.FolderChildRelations. The element must
        /// hold exactly one child node and a Name attribute, and Identifier defaults to the Name
        /// while ExportIfNotSelected defaults to false. Only Relation children are read, so a
        /// folder whose single child is something else is still added, with no relations.
        /// </summary>
        private bool ParseFolderNode(XmlNode node, ref AdapterType adapter)
        {
	        // folder name

            if ( node.ChildNodes.Count != 1 )
                return false;

            XmlNode nodeName = node.Attributes.GetNamedItem(AttributeName);
            if ( nodeName == null )
                return false;

            AdapterInformation.FolderChild folder = new AdapterInformation.FolderChild();
            folder.Name = nodeName.Value;

            nodeName = node.Attributes.GetNamedItem(AttributeIdentifier);
            if(nodeName == null)
            {
                folder.Identifier = folder.Name;
            }
            else
            {
                folder.Identifier = nodeName.Value;
            }

            nodeName = node.Attributes.GetNamedItem(AttributeExportIfNotSelected);
            if(nodeName == null)
            {
                folder.ExportIfNotSelected = false;
            }
            else
            {
                folder.ExportIfNotSelected = CheckBoolValue(nodeName.Value);
            }

	        // relations
            foreach ( XmlNode node2 in node.ChildNodes )
            {
                if (node2.Name == NodeRelation)
                {
                    AdapterInformation.FolderRelation relationInformation = new AdapterInformation.FolderRelation();
                    // Included types are keyed by the adapter kind. Domain adapters need
                    // RelationId on the relation and TypeId on each IncludeType, and core adapters
                    // need RelationName and TypeName. Both need Adapter, and SpecializedType
                    // defaults to an empty string. Children of the relation other than IncludeType
                    // are skipped.
                    switch ( m_NodeType )
                    {
                        case NodeType.DomainAdapter:
                            nodeName = node2.Attributes.GetNamedItem( AttributeRelationId );
                            if ( nodeName == null )
                                return false;
                            relationInformation.RelationId = Convert.ToInt32( nodeName.Value );
                            foreach ( XmlNode relNode in node2.ChildNodes )
                            {
                                if ( relNode.Name == NodeIncludeType )
                                {
                                    AdapterInformation.IncludedType includedType = new AdapterInformation.IncludedType();

                                    nodeName = relNode.Attributes.GetNamedItem( AttributeTypeId );
                                    if ( nodeName == null )
                                        return false;
                                    includedType.TypeId = Convert.ToInt32( nodeName.Value );

                                    nodeName = relNode.Attributes.GetNamedItem( AttributeAdapterType );
                                    if ( nodeName == null )
                                        return false;
                                    includedType.AdapterName = nodeName.Value;

                                    nodeName = relNode.Attributes.GetNamedItem( AttributeSpecializedType );
                                    if ( nodeName != null )
                                    {
                                        includedType.SpecializedType = nodeName.Value;
                                    }
                                    else
                                    {
                                        includedType.SpecializedType = "";
                                    }

                                    relationInformation.IncludedTypes.Add( includedType );
                                }
                            }
                            break;

                        case NodeType.CoreAdapter:
                            nodeName = node2.Attributes.GetNamedItem( AttributeRelationName );
                            if ( nodeName == null )
                                return false;
                            relationInformation.RelationName = nodeName.Value;
                            foreach ( XmlNode relNode in node2.ChildNodes )
                            {
                                if ( relNode.Name == NodeIncludeType )
                                {
                                    AdapterInformation.IncludedType includedType = new AdapterInformation.IncludedType();

                                    nodeName = relNode.Attributes.GetNamedItem( AttributeTypeName );
                                    if ( nodeName == null )
                                        return false;
                                    includedType.TypeName = nodeName.Value;

                                    nodeName = relNode.Attributes.GetNamedItem( AttributeAdapterType );
                                    if ( nodeName == null )
                                        return false;
                                    includedType.AdapterName = nodeName.Value;

                                    nodeName = relNode.Attributes.GetNamedItem( AttributeSpecializedType );
                                    if ( nodeName != null )
                                    {
                                        includedType.SpecializedType = nodeName.Value;
                                    }
                                    else
                                    {
                                        includedType.SpecializedType = "";
                                    }

                                    relationInformation.IncludedTypes.Add( includedType );
                                }
                            }
                            break;
                    }
                    // A relation with no IncludeType entries fails the whole folder.
                    if ( relationInformation.IncludedTypes.Count < 1 )
                        return false;

                    folder.Relations.Add(relationInformation);

                }
            }
            adapter.FolderChildRelations.Add(folder);
    	    return true;
        }

        /// <summary>
        /// Routes Attribute, TargetAttribute and AttributeSet children of the resolved node into
        /// the adapter's three collections, ignoring other names. The first child that fails makes
        /// the section fail, and entries parsed before it stay in place.
        /// </summary>
        private bool ParseAttributes( XmlNode parent, ref AdapterType adapter )
        {
            XmlNode nodeToParse = GetNodeToParse( parent );
            if ( nodeToParse == null )
                return false;

            foreach ( XmlNode node in nodeToParse.ChildNodes )
            {
                if ( node.Name == NodeAttribute )
                {
                    if ( !ParseAttributeNode( node, adapter.Attributes ) )
                        return false;
                }
                else if ( node.Name == NodeTargetAttribute )
                {
                    if ( !ParseAttributeNode( node, adapter.TargetAttributes ) )
                        return false;
                }
                else if ( node.Name == NodeAttributeSet )
                {
                    if ( !ParseAttributeSetNode( node, adapter.AttributeSets ) )
                        return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Reads a named set of Attribute children into a new AttributeSetInformation. Children
        /// with other names are ignored, so a set may end up with no attributes.
        /// </summary>
        private bool ParseAttributeSetNode( XmlNode node, IList<AdapterInformation.AttributeSetInformation> attributeSets )
        {
            XmlNode attribute;
            AdapterInformation.AttributeSetInformation attributeSetInfo;
            attributeSetInfo = new AdapterInformation.AttributeSetInformation();

            // Name
            attribute = node.Attributes.GetNamedItem( AttributeName );
            if ( attribute == null )
                return false;
            attributeSetInfo.Name = attribute.Value;

            attributeSetInfo.Attributes = new List<AdapterInformation.AttributeInformation>();
            foreach ( XmlNode child in node.ChildNodes )
            {
                if (child.Name == NodeAttribute )
                {
                    if ( !ParseAttributeNode( child, attributeSetInfo.Attributes ) )
                        return false;
                }
            }

            // Appended only after the Name was found and every Attribute child parsed, so a
            // failing set leaves the caller's list unchanged.
            attributeSets.Add( attributeSetInfo );

            return true;
        }
        /// <summary>
        /// Reads one attribute description and appends it to the given collection on success. Name
        /// is required, and ResourceName falls back to it. AttributeId is required and parsed as an
        /// integer only for domain adapters, and only when the element is not a TargetAttribute.
        /// SpecialName and DataType are optional, and ReadOnly defaults to false.
        /// </summary>
        private bool ParseAttributeNode( XmlNode node, IList<AdapterInformation.AttributeInformation> collection )
        {
			XmlNode attribute;
			AdapterInformation.AttributeInformation attributeInfo;
			attributeInfo = new AdapterInformation.AttributeInformation();

			// Name
			attribute = node.Attributes.GetNamedItem( AttributeName );
			if (attribute == null)
				return false;
			attributeInfo.Name = attribute.Value;


			attribute = node.Attributes.GetNamedItem( AttributeResourceName );
			if (attribute != null)
			{
				attributeInfo.ResourceName = attribute.Value;
			}
			else
			{
				attributeInfo.ResourceName = attributeInfo.Name;
			}


			// node.Name tells the two element kinds apart, because ParseAttributes passes both
			// Attribute and TargetAttribute elements through this method.
			if ( m_NodeType == NodeType.DomainAdapter && node.Name != NodeTargetAttribute)
			{
				// Id
				attribute = node.Attributes.GetNamedItem( AttributeAttributeId );
				if (attribute == null)
					return false;
				attributeInfo.Id = Convert.ToInt32( attribute.Value );
			}


            attribute = node.Attributes.GetNamedItem( AttributeSpecialName );
            if ( attribute != null )
            {
                attributeInfo.SpecialName = attribute.Value;
            }


            attribute = node.Attributes.GetNamedItem( AttributeDataType );
            if ( attribute != null )
            {
                // Type.GetType returns null when the name cannot be resolved, so an unknown type
                // leaves DataType null instead of failing. Types outside the core library and this
                // assembly need an assembly-qualified name.
                attributeInfo.DataType = Type.GetType( attribute.Value );
            }


            attribute = node.Attributes.GetNamedItem( AttributeReadOnly );
            if ( attribute != null )
            {
                attributeInfo.ReadOnly = CheckBoolValue( attribute.Value );
            }
            else
            {
                attributeInfo.ReadOnly = false;
            }

            collection.Add( attributeInfo );

			return true;
        }

        /// <summary>
        /// Appends one RelatedObject per Relation or DelegateRelation child of the resolved node,
        /// in document order. Other names are ignored, and a failed entry fails the section.
        /// </summary>
        private bool ParseRelations( XmlNode parent, ref AdapterType adapter )
        {
            XmlNode nodeToParse = GetNodeToParse( parent );
            if ( nodeToParse == null )
                return false;

            foreach ( XmlNode node in nodeToParse.ChildNodes )
            {
                if ( node.Name == NodeRelation )
                {
                    AdapterInformation.RelatedObject relInfo;
                    if ( !ParseRelationNode( node, out relInfo ) )
                        return false;
                    adapter.RelatedObjects.Add( relInfo );
                }

                if ( node.Name == NodeDelegateRelation )
                {
                    AdapterInformation.RelatedObject relInfo;
                    if ( !ParseDelegateRelationNode( node, out relInfo ) )
                        return false;
                    adapter.RelatedObjects.Add( relInfo );
                }
            }

            return true;
        }

        /// <summary>
        /// Reads Relation children straight from the element without GetNodeToParse, so a Version
        /// child here is ignored. Each relation needs an integer RelationId and an Adapter
        /// attribute for both adapter kinds, and each is appended to adapter.CheckUsedObjects.
        /// </summary>
        private bool ParseCheckUsedObjects( XmlNode node, ref AdapterType adapter )
        {
            AdapterInformation.CheckUsedObjects checkUsedObj;
            XmlNode attribute;

            foreach ( XmlNode node2 in node.ChildNodes )
            {
                if ( node2.Name == NodeRelation )
                {
                    checkUsedObj = new AdapterInformation.CheckUsedObjects();

                    // Name
                    attribute = node2.Attributes.GetNamedItem( AttributeRelationId );
                    if ( attribute == null )
                        return false;
                    checkUsedObj.RelationId = Convert.ToInt32( attribute.Value );

                    attribute = node2.Attributes.GetNamedItem( AttributeAdapterType );
                    if ( attribute == null )
                        return false;
                    checkUsedObj.AdapterName = attribute.Value;

                    adapter.CheckUsedObjects.Add( checkUsedObj );
                }
            }

            return true;
        }


        /// <summary>
        /// Reads a Relation element into relInfo. relInfo is created before any check, so the out
        /// parameter is always assigned, and the caller discards it when false comes back. Name and
        /// Adapter are required. CanRemove and ShowFullPath are written only when present,
        /// otherwise they keep the values relInfo had when created. The relation is then identified
        /// by RelationId for domain adapters or by RelationName for core adapters.
        /// </summary>
        private bool ParseRelationNode( XmlNode node, out AdapterInformation.RelatedObject relInfo )
        {
            relInfo = new AdapterInformation.RelatedObject();
            XmlNode attribute;

			// name
			attribute = node.Attributes.GetNamedItem( AttributeName );
			if ( attribute == null )
				return false;
			relInfo.Name = attribute.Value;


			// adapter type
			attribute = node.Attributes.GetNamedItem( AttributeAdapterType );
			if ( attribute == null )
                return false;
            relInfo.AdapterNames = attribute.Value;


			attribute = node.Attributes.GetNamedItem(AttributeCanRemove);
			if ( attribute != null )
				relInfo.CanRemove	= CheckBoolValue( attribute.Value );

			attribute = node.Attributes.GetNamedItem(AttributeShowFullPath);
			if ( attribute != null )
				relInfo.ShowFullPath	= CheckBoolValue( attribute.Value );


			switch ( m_NodeType ) 
			{
				case NodeType.DomainAdapter:
					// relation id
					attribute = node.Attributes.GetNamedItem(AttributeRelationId);
					if (attribute == null)
						return false;
					relInfo.RelationId = Convert.ToInt32(attribute.Value);
					break;

				case NodeType.CoreAdapter:		
					// relation name
					attribute = node.Attributes.GetNamedItem(AttributeRelationName);
					if (attribute == null)
						return false;
					relInfo.RelationName = attribute.Value;
					break;
			}

			return true;
        }

        /// <summary>
        /// Reads a DelegateRelation element, which needs only Name and ShowFullPath. Unlike
        /// ParseRelationNode, ShowFullPath is required here, and no Adapter attribute is read.
        /// </summary>
        private bool ParseDelegateRelationNode( XmlNode node, out AdapterInformation.RelatedObject relInfo )
        {
            relInfo = new AdapterInformation.RelatedObject();
            XmlNode attribute;

            // name
            attribute = node.Attributes.GetNamedItem( AttributeName );
            if ( attribute == null )
                return false;
            relInfo.Name = attribute.Value;

            attribute = node.Attributes.GetNamedItem( AttributeShowFullPath );
            if ( attribute == null )
                return false;
            relInfo.ShowFullPath = CheckBoolValue( attribute.Value );

            // The relation fields are set to -1 and an empty string whatever the element's
            // attributes or the adapter kind.
            relInfo.RelationId = -1;
            relInfo.RelationName = "";

            return true;
        }

        /// <summary>
        /// Chooses which node a section is read from. nodeToParse starts as parent and is never set
        /// to null, so the loop always stops after the first child. If that child is a Version
        /// whose range contains m_RequiredVersion, the section is read from it, otherwise from
        /// parent. Example with model V13.1: a first Version with Min="V14" does not match, so
        /// parent is returned and its Version children reach the caller, which for most sections
        /// ignores them by name.
        /// </summary>
        private XmlNode GetNodeToParse( XmlNode parent )
        {
            XmlNode nodeToParse = parent;

            foreach ( XmlNode node in parent.ChildNodes )
            {
                string name = node.Name;

                if ( name == NodeVersion )
                {
                    if ( CheckVersion( node ) )
                    {
                        nodeToParse = node;
                    }
                }
                else
                {
                    nodeToParse = parent;
                }

                if ( nodeToParse != null )
                    break;
            }

            return nodeToParse;
        }
        /// <summary>
        /// Accepts exactly "true", "1" and "True". Any other text, such as "TRUE", "yes" or " true"
        /// with a leading space, counts as false, and so does a null value.
        /// </summary>
        private bool CheckBoolValue( string value )
        {
            return ( value == "true" || value == "1" || value == "True" );
        }
    }
}
