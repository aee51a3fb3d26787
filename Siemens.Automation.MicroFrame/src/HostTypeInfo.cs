/*
 * Describes a host type that is bound to a CoreObject type and can host other object types under
 * small local IDs. Load reads the type's XML element, resolves and checks the CoreObject type, and
 * registers the pair with the meta info. It then reads the HostedType, micro and core child
 * elements in that order. Hosted types are collected while reading and resolved later in a
 * callback passed to context.Bind, which fills two tables: MicroTypeId to (local ID, type) and
 * local ID to type. In the finish phase, base host tables are merged in, and this host is
 * registered for, or merged into the hosts of, every derived CoreObject type.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Siemens.Automation.ObjectFrame.Meta;
using Gse=Siemens.Automation.MicroFrame.CoreModel;
using Siemens.Automation.MicroFrame.Util;
using System.Linq;

namespace Siemens.Automation.MicroFrame
{
    internal sealed class HostTypeInfo: TypeInfo, IHostTypeInfo
    {
        #region IHostTypeInfo

        IObjectTypeInfo IHostTypeInfo.CoreObjectType
        {
            get { return m_CoreObjectType; }
        }

        /// <summary>
        /// Yields nothing while m_IdTable is null, which is the case when no HostedType was
        /// declared and none was merged from a base host.
        /// </summary>
        IEnumerable<KeyValuePair<LocalTypeId, IMicroTypeInfo>> IHostTypeInfo.GetHostedTypes()
        {
            if (m_IdTable != null)
            {
                foreach (var entry in m_IdTable)
                    yield return new KeyValuePair<LocalTypeId, IMicroTypeInfo>(entry.Key, entry.Value);
            }
        }

        LocalTypeId IHostTypeInfo.GetHostedTypeId(MicroTypeId typeId)
        {
            return Tools.GetValue(m_TypeTable, typeId).Key;
        }

        IMicroTypeInfo IHostTypeInfo.GetHostedType(LocalTypeId hostedTypeId)
        {
            return Tools.GetValue(m_IdTable, hostedTypeId);
        }

        #endregion

        #region Construction

        public HostTypeInfo(MetaInfo meta, PackageInfo package, string namespc,
                bool supportsMicroElements, IObjectTypeInfo coreObjectType)
            : base(meta, package, namespc)
        {
            m_SupportsMicroElements = supportsMicroElements;
            m_CoreObjectType = coreObjectType;
        }

        #endregion

        #region IMetaBasedType

        public bool SupportsMicroElements
        {
            get { return m_SupportsMicroElements; }
        }

        #endregion

        #region ITypeInfo

        /// <summary>
        /// Each child loader stops at the first element it does not own and pushes it back with
        /// RereadLastElement, so HostedType elements must come before micro elements and those
        /// before core elements.
        /// </summary>
        public override void Load(MetaInfo.LoadContext context)
        {
            SimpleXmlReader reader = context.Reader;
            string coreRef = reader.GetRequiredAttribute("coreRef");

            // With coreRef "A.B.Pump" and no name attribute, the name becomes "Pump" and the full
            // name is the namespace followed by ".Pump".
            m_Name = MakeElementName(context, coreRef, reader.GetAttribute("name"));
            m_FullName = m_Namespace + '.' + m_Name;
            m_Id = new MicroTypeId(context.ParseHexInteger(reader.GetRequiredAttribute("id"), "id"));
            // A missing private attribute counts as true; a missing obsolete attribute counts as
            // false.
            m_Private = context.ParseBoolean(reader.GetAttribute("private"), "private", true);
            m_Obsolete = context.ParseBoolean(reader.GetAttribute("obsolete"), "obsolete", false);
            CheckCoreNameConflict(context);
            m_Meta.AddObjectType(this, context);
            // An unknown coreRef, or a CoreObject type rejected by CheckCoreObjectType, raises an
            // exception built by the reader for the current element.
            m_CoreObjectType = m_Meta.CoreMeta.GetObjectType(coreRef);
            if (m_CoreObjectType == null)
                throw reader.NewException(string.Format("Unknown CoreObject type '{0}'", coreRef));
            string message = CheckCoreObjectType(m_CoreObjectType);
            if (message != null)
                throw reader.NewException(message);
            // Registers this host for its own CoreObject type; EndFinish later adds entries for
            // the derived CoreObject types.
            m_Meta.AddHostType(m_CoreObjectType, this, context);

            reader.EnterElement();
            // Without micro element support no HostedType entries are read, so both tables stay
            // null unless a base host brings some in through Merge.
            if (m_SupportsMicroElements)
            {
                LoadHostedTypes(context);
                LoadMicroElements(context);
            }
            LoadCoreElements(context);
            reader.LeaveElement();
        }

        #endregion

        #region Public

        public TypeInfo GetHostedType(LocalTypeId hostedTypeId)
        {
            return Tools.GetValue(m_IdTable, hostedTypeId);
        }

        /// <summary>
        /// A type ID with no entry is detected by its local ID being LocalTypeId.InvalidId; the
        /// error message names the type as the meta info resolves it.
        /// </summary>
        public KeyValuePair<LocalTypeId, TypeInfo> ResolveObjectTypeId(MicroTypeId typeId)
        {
            var info = Tools.GetValue(m_TypeTable, typeId);
            if (info.Key == LocalTypeId.InvalidId)
            {
                var o = m_Meta.ResolveObjectTypeId(typeId);
                throw new ArgumentException(string.Format("HostType '{0}': Cannot host objects of type '{1}'",
                        m_FullName, o.FullName));
            }
            return info;
        }

        /// <summary>
        /// Unlike GetHostedType, which returns the table lookup as is, this throws
        /// ArgumentException when no type is found for the local ID.
        /// </summary>
        public TypeInfo ResolveHostedTypeId(LocalTypeId hostedTypeId)
        {
            var info = Tools.GetValue(m_IdTable, hostedTypeId);
            if (info == null)
                throw new ArgumentException(string.Format("HostType '{0}': Unknown HostedType ID '{1}'",
                        m_FullName, hostedTypeId));
            return info;
        }

        /// <summary>
        /// LocalTypeId.InvalidId denotes the host object itself, so it maps to this type instead of
        /// a hosted one.
        /// </summary>
        public TypeInfo ResolveHostedOrHostTypeId(LocalTypeId hostedTypeId)
        {
            if (hostedTypeId == LocalTypeId.InvalidId)
                return this;
            return ResolveHostedTypeId(hostedTypeId);
        }
        #endregion

        #region Internal

        /// <summary>
        /// When only coreRef is given, the text after its last dot is used, so "X.Y.Valve" gives
        /// "Valve"; a coreRef without a dot gives LastIndexOf -1, so Substring(0) keeps the whole
        /// string.
        /// </summary>
        public static string MakeElementName(MetaInfo.LoadContext context, string coreRef, string name)
        {
            if (coreRef != null && name == null)
            {
                int pos = coreRef.LastIndexOf('.');
                name = coreRef.Substring(pos + 1);
            }
            return context.ParseName(name, "name");
        }

        #endregion

        #region Private

        /// <summary>
        /// Reads consecutive HostedType elements and qualifies each ref with this type's namespace;
        /// a repeated name or a repeated id is rejected at once.
        /// </summary>
        private void LoadHostedTypes(MetaInfo.LoadContext context)
        {
            SimpleXmlReader reader = context.Reader;
            HashSet<string> names = new HashSet<string>();
            Dictionary<LocalTypeId, string> hostedTypes = new Dictionary<LocalTypeId, string>();
            while (reader.ReadNextElement() && reader.Name == "HostedType")
            {
                string name = MetaInfo.LoadContext.QualifyName(reader.GetRequiredAttribute("ref"), m_Namespace);
                if (!names.Add(name))
                    throw reader.NewException(string.Format("HostedType '{0}' occurs more than once", name));
                // Local IDs are limited to the range 1 through 31.
                LocalTypeId id = new LocalTypeId(context.ParseInteger(reader.GetRequiredAttribute("id"), 1, 31, "id"));
                if (hostedTypes.ContainsKey(id))
                    throw reader.NewException(string.Format("ID '{0}' is used for more than one HostedType", id));
                hostedTypes.Add(id, name);
            }
            reader.RereadLastElement();

            if (hostedTypes.Count > 0)
            {
                // Resolution is deferred to the bound callback because the referenced types may
                // not be loaded yet; the callback replaces both tables and rejects unknown,
                // host-based and abstract types.
                context.Bind(delegate()
                {
                    m_TypeTable = new Dictionary<MicroTypeId, KeyValuePair<LocalTypeId,TypeInfo>>(hostedTypes.Count);
                    m_IdTable = new Dictionary<LocalTypeId, TypeInfo>(hostedTypes.Count);
                    foreach (var entry in hostedTypes)
                    {
                        TypeInfo type = GetObjectTypeInScope(context, entry.Value);
                        if (type == null)
                            throw new XmlException(string.Format("HostType '{0}': Unknown HostedType '{1}'",
                                    m_FullName, entry.Value));
                        if (type is HostTypeInfo)
                            throw new XmlException(string.Format("HostType '{0}': Type '{1}' is CoreObject-based and cannot be hosted",
                                    m_FullName, entry.Value));
                        if (type.IsAbstract)
                            throw new XmlException(string.Format("HostType '{0}': Type '{1}' is abstract and cannot be hosted",
                                    m_FullName, entry.Value));
                        m_TypeTable.Add(type.Id, new KeyValuePair<LocalTypeId,TypeInfo>(entry.Key, type));
                        m_IdTable.Add(entry.Key, type);
                    }
                });
            }
        }

        /// <summary>
        /// Reads CoreAttribute, CoreAttributeSet and CoreRelation elements, each loaded against
        /// m_CoreObjectType; the first other element is pushed back and ends the loop, as does
        /// running out of elements.
        /// </summary>
        private void LoadCoreElements(MetaInfo.LoadContext context)
        {
            SimpleXmlReader reader = context.Reader;
            bool gotChildElement = true;
            while (gotChildElement && reader.ReadNextElement())
            {
                switch (reader.Name)
                {
                case "CoreAttribute":
                {
                    AttributeInfo attribute = new AttributeInfo(this);
                    attribute.LoadCoreBased(context, m_CoreObjectType);
                    break;
                }
                case "CoreAttributeSet":
                {
                    AttributeSetInfo set = new AttributeSetInfo(this);
                    set.LoadCoreBased(context, m_CoreObjectType);
                    break;
                }
                case "CoreRelation":
                {
                    RelationInfo relation = new RelationInfo(this);
                    relation.LoadCoreBased(context, m_CoreObjectType);
                    break;
                }
                default:
                    reader.RereadLastElement();
                    gotChildElement = false;
                    break;
                }
            }
        }

        /// <summary>
        /// Combines this type's own base types, baseType and baseType's base types into a new
        /// array; micro element support is switched on if the base has it.
        /// </summary>
        private void Merge(HostTypeInfo baseType)
        {
            HashSet<TypeInfo> allBaseTypes = new HashSet<TypeInfo>(m_BaseTypes);
            allBaseTypes.Add(baseType);
            allBaseTypes.UnionWith(baseType.m_BaseTypes);
            m_BaseTypes = new TypeInfo[allBaseTypes.Count];
            allBaseTypes.CopyTo(m_BaseTypes);

            m_SupportsMicroElements |= baseType.m_SupportsMicroElements;

            // If this host maps type X to local ID 3 and the base maps X to 5, a HostedType
            // conflict is raised; if the base maps another type Y to 3, the failing m_IdTable.Add
            // becomes a HostedType ID conflict.
            var typeTable = baseType.m_TypeTable;
            if (typeTable != null)
            {
                // Both tables are created together here, as in LoadHostedTypes, so m_IdTable is
                // non-null whenever m_TypeTable is.
                if (m_TypeTable == null)
                {
                    m_TypeTable = new Dictionary<MicroTypeId, KeyValuePair<LocalTypeId, TypeInfo>>(typeTable.Count);
                    m_IdTable = new Dictionary<LocalTypeId, TypeInfo>(typeTable.Count);
                }
                foreach (var entry in typeTable)
                {
                    KeyValuePair<LocalTypeId, TypeInfo> hostedTypeInfo;
                    if (m_TypeTable.TryGetValue(entry.Key, out hostedTypeInfo))
                    {
                        if (hostedTypeInfo.Key != entry.Value.Key)
                            ThrowConflictException("HostedType", entry.Value.Value.FullName, baseType);
                    }
                    else
                    {
                        m_TypeTable.Add(entry.Key, entry.Value);
                        try
                        {
                            m_IdTable.Add(entry.Value.Key, entry.Value.Value);
                        }
                        catch (ArgumentException)
                        {
                            ThrowConflictException("HostedType ID", entry.Value.Key, baseType);
                        }
                    }
                }
            }
            MergeAttributesAndRelations(baseType);
        }

        /// <summary>
        /// The type registered under MicroTypeId -1 is added as a merged base only for hosts with
        /// micro element support. Every host gets the type under MicroTypeId -2 as a base, and that
        /// type's relation with MicroRelationId -1 as its own relation.
        /// </summary>
        protected override void BeginFinish(HashSet<TypeInfo> mergedBases)
        {
            if (m_SupportsMicroElements)
            {
                TypeInfo msb = m_Meta.GetObjectType(new MicroTypeId(-1));
                mergedBases.Add(msb);
            }
            var cohs = m_Meta.GetObjectType(new MicroTypeId(-2));
            mergedBases.Add(cohs);
            RelationInfo hostRelation = cohs.GetRelation(new MicroRelationId(-1));
            AddRelation(hostRelation);
        }

        /// <summary>
        /// For each derived CoreObject type, a host defined for exactly that type is finished and
        /// then merged with this one; a type with no host gets this host registered as its
        /// substitute.
        /// </summary>
        protected override void EndFinish()
        {
            // Create/update HostType entries for CoreObject derivatives
            foreach (IObjectTypeInfo derivedObjectType in m_CoreObjectType.AllDerivedTypes)
            {
                HostTypeInfo host = m_Meta.GetHostType(derivedObjectType.Id);
                if (host != null)
                {
                    // An entry whose CoreObject type is not the derived type was registered as a
                    // substitute by another base host, so two base hosts compete and loading
                    // fails.
                    if (host.m_CoreObjectType.Id != derivedObjectType.Id)
                    {
                        throw new XmlException(string.Format(
                            "A separate {1} must be defined for CoreObject type '{0}' because it has multiple base types with associated {1}s. "
                            + "There is no unique base type whose {1} could be used as substitute.",
                            derivedObjectType.FullName, m_SupportsMicroElements ? "HostType" : "CoreType"));
                    }
                    host.Finish();
                    host.Merge(this);
                }
                else
                {
                    string message = CheckCoreObjectType(derivedObjectType);
                    if (message != null)
                        throw new XmlException(message);
                    m_Meta.AddHostType(derivedObjectType, this, null);
                }
            }
        }

        /// <summary>
        /// Returns null when the type is accepted: always for hosts without micro element support
        /// and for abstract CoreObject types, otherwise only for types derived from the HostData
        /// type; any other case yields the error text.
        /// </summary>
        private string CheckCoreObjectType(IObjectTypeInfo coreObjectType)
        {
            if (!m_SupportsMicroElements || coreObjectType.IsAbstract)
                return null;

            var hostDataType = m_Meta.CoreMeta.GetObjectType(Gse.HostData.TypeId);
            if (coreObjectType.IsTypeOf(hostDataType))
                return null;

            return string.Format("Non-abstract CoreObject type '{0}' must be derived from '{1}'",
                    m_CoreObjectType.FullName, hostDataType.FullName);
        }

        private bool m_SupportsMicroElements;
        private IObjectTypeInfo m_CoreObjectType;
        private Dictionary<MicroTypeId, KeyValuePair<LocalTypeId, TypeInfo>> m_TypeTable;
        private Dictionary<LocalTypeId, TypeInfo> m_IdTable;

        #endregion
    }
}
