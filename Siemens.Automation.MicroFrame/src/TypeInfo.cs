/*
 * Describes one object type read from XML, with its attributes, attribute sets and relations kept
 * in paired dictionaries keyed by ID and by name. Load parses the type element's own attributes,
 * registers the type with the meta info and reads child elements; base type names are collected
 * and resolved in a delegate handed to context.Bind. Finish must run after the bases are bound: it
 * finishes each base first, flattens them into a transitive set that also contains the root type,
 * and merges every base's members into this type. Any member whose ID or name is already taken by
 * a different object raises an XmlException naming both types.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Siemens.Automation.MicroFrame {
	internal class TypeInfo : IMicroTypeInfo {
		protected MetaInfo m_Meta;
		protected PackageInfo m_Package;
		protected string m_Namespace;

		protected string m_Name;
		protected string m_FullName;
		protected MicroTypeId m_Id;
		protected bool m_Abstract;
		protected Instances m_Instances;
		protected bool m_Private;
		protected bool m_Obsolete;

		/// <summary>
		/// Holds the declared bases after binding; after Finish it holds the whole transitive set
		/// plus the root type, which IsTypeOf depends on.
		/// </summary>
		protected TypeInfo[] m_BaseTypes;

		/// <summary>
		/// Each ID/name dictionary pair is created together on the first add and stays null until
		/// then; lookups go through the null-tolerant GetValue.
		/// </summary>
		protected Dictionary<MicroAttributeId, AttributeInfo> m_AttributesById;
		protected Dictionary<string, AttributeInfo> m_AttributesByName;

		protected Dictionary<MicroAttributeSetId, AttributeSetInfo> m_AttributeSetsById;
		protected Dictionary<string, AttributeSetInfo> m_AttributeSetsByName;

		protected Dictionary<MicroRelationId, RelationInfo> m_RelationsById;
		protected Dictionary<string, RelationInfo> m_RelationsByName;

		/// <summary>
		/// m_Finishing is true only while this type's bases are being finished, so meeting it again
		/// inside that window means a base cycle.
		/// </summary>
		private bool m_Finishing;
		private bool m_Finished;

		/// <summary>
		/// Shared empty arrays returned by the collection properties while no dictionary exists, so
		/// no allocation is needed.
		/// </summary>
		private static readonly ICollection<AttributeInfo> s_EmptyAttributeCollection = new AttributeInfo[0];
		private static readonly ICollection<AttributeSetInfo> s_EmptyAttributeSetCollection = new AttributeSetInfo[0];
		private static readonly ICollection<RelationInfo> s_EmptyRelationCollection = new RelationInfo[0];

		public TypeInfo(MetaInfo meta, PackageInfo package, string namespc) {
			m_Meta = meta;
			m_Package = package;
			m_Namespace = namespc;
		}

		public override string ToString() {
			return String.Format("MicroTypeInfo({0})", FullName);
		}

		public MetaInfo Meta {
			get { return m_Meta; }
		}

		public string Namespace {
			get { return m_Namespace; }
		}

		public string Name {
			get { return m_Name; }
		}

		public string FullName {
			get { return m_FullName; }
		}

		public MicroTypeId Id {
			get { return m_Id; }
		}

		public bool IsAbstract {
			get { return m_Abstract; }
		}

		public bool SupportsExplicitIds {
			get { return m_Instances == Instances.Explicit; }
		}

		public bool SupportsVirtualInstances {
			get { return m_Instances == Instances.Virtual; }
		}

		public bool IsPrivate {
			get { return m_Private; }
		}

		/// <summary>
		/// Checks only this type's ID and the entries of m_BaseTypes; indirect bases match only
		/// after Finish has flattened them. Example: with C : B and B : A, after Finish
		/// C.IsTypeOf(A's ID) is true.
		/// </summary>
		public bool IsTypeOf(MicroTypeId typeId) {
			if(m_Id == typeId) {
				return true;
			}

			foreach(TypeInfo baseType in m_BaseTypes) {
				if(baseType.Id == typeId) {
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns the dictionary's live Values view, so members added later also show up through
		/// it.
		/// </summary>
		public ICollection<AttributeInfo> Attributes {
			get {
				Dictionary<MicroAttributeId, AttributeInfo> dict = m_AttributesById;
				return (dict != null) ? dict.Values : s_EmptyAttributeCollection;
			}
		}

		public ICollection<AttributeSetInfo> AttributeSets {
			get {
				Dictionary<MicroAttributeSetId, AttributeSetInfo> dict = m_AttributeSetsById;
				return (dict != null) ? dict.Values : s_EmptyAttributeSetCollection;
			}
		}

		public ICollection<RelationInfo> Relations {
			get {
				Dictionary<MicroRelationId, RelationInfo> dict = m_RelationsById;
				return (dict != null) ? dict.Values : s_EmptyRelationCollection;
			}
		}

		/// <summary>
		/// Returns null both for an unknown ID and when no attribute has been added yet.
		/// </summary>
		public AttributeInfo GetAttribute(MicroAttributeId id) {
			return m_AttributesById.GetValue(id);
		}

		public AttributeInfo GetAttribute(string name) {
			return m_AttributesByName.GetValue(name);
		}

		public AttributeSetInfo GetAttributeSet(MicroAttributeSetId id) {
			return m_AttributeSetsById.GetValue(id);
		}

		public AttributeSetInfo GetAttributeSet(string name) {
			return m_AttributeSetsByName.GetValue(name);
		}

		public RelationInfo GetRelation(MicroRelationId id) {
			return m_RelationsById.GetValue(id);
		}

		public RelationInfo GetRelation(string name) {
			return m_RelationsByName.GetValue(name);
		}

		/// <summary>
		/// Unlike GetAttribute, an unknown ID raises ArgumentException instead of returning null.
		/// </summary>
		public AttributeInfo ResolveAttributeId(MicroAttributeId id) {
			AttributeInfo attribute = m_AttributesById.GetValue(id);
			if(attribute == null) {
				throw new ArgumentException(String.Format("Attribute ID '{0}' is not supported by '{1}'", id, m_FullName));
			}
			return attribute;
		}

		public AttributeSetInfo ResolveAttributeSetId(MicroAttributeSetId id) {
			AttributeSetInfo attributeSet = m_AttributeSetsById.GetValue(id);
			if(attributeSet == null) {
				throw new ArgumentException(String.Format("AttributeSet ID '{0}' is not supported by '{1}'", id, m_FullName));
			}
			return attributeSet;
		}

		public RelationInfo ResolveRelationId(MicroRelationId id) {
			RelationInfo relation = m_RelationsById.GetValue(id);
			if(relation == null) {
				throw new ArgumentException(String.Format("Relation ID '{0}' is not supported by '{1}'", id, m_FullName));
			}
			return relation;
		}

		/// <summary>
		/// Adding the same instance twice is ignored, which lets Finish merge one attribute reached
		/// through two bases (A inherited by both B and C, with D : B, C); a different object with
		/// the same ID is a conflict.
		/// </summary>
		public void AddAttribute(AttributeInfo attribute) {
			if(m_AttributesById == null) {
				m_AttributesById = new Dictionary<MicroAttributeId, AttributeInfo>();
				m_AttributesByName = new Dictionary<string, AttributeInfo>();
			}

			AttributeInfo oldAttribute;
			if(m_AttributesById.TryGetValue(attribute.Id, out oldAttribute)) {
				if(oldAttribute == attribute) {
					return;
				}
				ThrowConflictException("Attribute ID", attribute.Id, attribute.ObjectType);
			}
			// The ID entry is stored before the name is checked, so on a name clash the exception
			// leaves the ID entry in place.
			m_AttributesById.Add(attribute.Id, attribute);

			try {
				// Dictionary.Add throws ArgumentException for a duplicate key; it is turned into
				// the conflict XmlException.
				m_AttributesByName.Add(attribute.Name, attribute);
			}
			catch(ArgumentException) {
				ThrowConflictException("Attribute name", attribute.Name, attribute.ObjectType);
			}
		}

		public void AddAttributeSet(AttributeSetInfo attributeSet) {
			if(m_AttributeSetsById == null) {
				m_AttributeSetsById = new Dictionary<MicroAttributeSetId, AttributeSetInfo>();
				m_AttributeSetsByName = new Dictionary<string, AttributeSetInfo>();
			}

			AttributeSetInfo oldAttributeSet;
			if(m_AttributeSetsById.TryGetValue(attributeSet.Id, out oldAttributeSet)) {
				if(oldAttributeSet == attributeSet) {
					return;
				}
				ThrowConflictException("AttributeSet ID", attributeSet.Id, attributeSet.ObjectType);
			}
			m_AttributeSetsById.Add(attributeSet.Id, attributeSet);

			try {
				m_AttributeSetsByName.Add(attributeSet.Name, attributeSet);
			}
			catch(ArgumentException) {
				ThrowConflictException("AttributeSet name", attributeSet.Name, attributeSet.ObjectType);
			}
		}

		public void AddRelation(RelationInfo relation) {
			if(m_RelationsById == null) {
				m_RelationsById = new Dictionary<MicroRelationId, RelationInfo>();
				m_RelationsByName = new Dictionary<string, RelationInfo>();
			}

			RelationInfo oldRelation;
			if(m_RelationsById.TryGetValue(relation.Id, out oldRelation)) {
				if(oldRelation == relation) {
					return;
				}
				// Relations report their SourceType as the defining type, where attributes and
				// attribute sets use ObjectType.
				ThrowConflictException("Relation ID", relation.Id, relation.SourceType);
			}
			m_RelationsById.Add(relation.Id, relation);

			try {
				m_RelationsByName.Add(relation.Name, relation);
			}
			catch(ArgumentException) {
				ThrowConflictException("Relation name", relation.Name, relation.SourceType);
			}
		}

		/// <summary>
		/// Sets up a type without XML: always abstract, bases given directly, and marked finished
		/// so a later Finish does nothing; it registers with a null load context.
		/// </summary>
		public void MakeRootType(string name, MicroTypeId id, TypeInfo[] baseTypes) {
			m_Name = name;
			m_FullName = m_Namespace + "." + name;
			m_Id = id;
			m_Abstract = true;
			m_BaseTypes = baseTypes;
			m_Finished = true;
			m_Meta.AddObjectType(this, null);
		}

		public virtual void Load(MetaInfo.LoadContext context) {
			Util.SimpleXmlReader reader = context.Reader;

			// Name and ID are parsed before the core-name check and AddObjectType, since both rely
			// on m_FullName and m_Id; private defaults to true, obsolete and abstract to false.
			m_Name = context.ParseName(reader.GetRequiredAttribute("name"), "name");
			m_FullName = m_Namespace + "." + m_Name;
			m_Id = new MicroTypeId(context.ParseHexInteger(reader.GetRequiredAttribute("id"), "id"));
			m_Private = context.ParseBoolean(reader.GetAttribute("private"), "private", true);
			m_Obsolete = context.ParseBoolean(reader.GetAttribute("obsolete"), "obsolete", false);

			CheckCoreNameConflict(context);

			m_Meta.AddObjectType(this, context);

			m_Abstract = context.ParseBoolean(reader.GetAttribute("abstract"), "abstract", false);
			m_Instances = LoadInstances(context);
			// Only standard instances are allowed on an abstract type; explicit or virtual on an
			// abstract type throws.
			if((m_Instances != Instances.Standard) && m_Abstract) {
				throw context.Reader.NewException(String.Format("Abstract type '{0}' must have standard instances", m_FullName));
			}

			// Child elements are read between EnterElement and LeaveElement so LoadMicroElements
			// sees only this type's children.
			reader.EnterElement();
			LoadMicroElements(context);
			reader.LeaveElement();
		}

		/// <summary>
		/// Returns null for an unknown name. When the found type belongs to a different, non-null
		/// package, a check is bound that throws unless this type's package references that
		/// package; types without a package skip it.
		/// </summary>
		public TypeInfo GetObjectTypeInScope(MetaInfo.LoadContext context, string fullName) {
			TypeInfo inScope = m_Meta.GetObjectType(fullName);
			if((inScope != null) && (inScope.m_Package != null) && (inScope.m_Package != m_Package)) {
				context.Bind(delegate {
					if(!m_Package.IsPackageReferenced(inScope.m_Package)) {
						throw new XmlException(String.Format("Type '{1}' cannot be used in the context of type '{0}'" +
							" because package '{2}' is not referenced", m_FullName, inScope.FullName, inScope.m_Package.FullName));
					}
				});
			}
			return inScope;
		}

		/// <summary>
		/// Example: C declares B and B declares A. C.Finish calls B.Finish, which yields B's bases
		/// {A, root}; C then merges {B} with {A, root}, and copies the members of B, A and root
		/// into itself.
		/// </summary>
		public void Finish() {
			if(!m_Finished) {
				if(m_Finishing) {
					throw new XmlException(String.Format("Type '{0}': Cyclic base type dependency", m_FullName));
				}
				m_Finishing = true;

				HashSet<TypeInfo> mergedBases = new HashSet<TypeInfo>();

				if(m_BaseTypes != null) {
					mergedBases.UnionWith(m_BaseTypes);
					foreach(TypeInfo baseType in m_BaseTypes) {
						// The base is finished first, so its m_BaseTypes is already transitive
						// before it is merged in.
						baseType.Finish();
						mergedBases.UnionWith(baseType.m_BaseTypes);
					}
				}

				// The root type and its parent relation are added before the merge, so the root's
				// members are merged like those of any other base.
				BeginFinish(mergedBases);

				// HashSet enumeration order is unspecified, so the order of m_BaseTypes after
				// Finish is not the declaration order.
				m_BaseTypes = new TypeInfo[mergedBases.Count];
				mergedBases.CopyTo(m_BaseTypes);

				foreach(TypeInfo baseType in m_BaseTypes) {
					MergeAttributesAndRelations(baseType);
				}

				EndFinish();

				m_Finishing = false;
				m_Finished = true;
			}
		}

		string IMicroTypeInfo.FullName {
			get { return m_FullName; }
		}

		string IMicroTypeInfo.Namespace {
			get { return m_Namespace; }
		}

		string IMicroTypeInfo.Name {
			get { return m_Name; }
		}

		MicroTypeId IMicroTypeInfo.Id {
			get { return m_Id; }
		}

		bool IMicroTypeInfo.IsAbstract {
			get { return m_Abstract; }
		}

		bool IMicroTypeInfo.IsPrivate {
			get { return m_Private; }
		}

		bool IMicroTypeInfo.IsObsolete {
			get { return m_Obsolete; }
		}

		IMicroPackageInfo IMicroTypeInfo.Package {
			get { return m_Package; }
		}

		IMicroMetaInfo IMicroTypeInfo.Meta {
			get { return m_Meta; }
		}

		/// <summary>
		/// The explicit interface members wrap the internal collections in interface-typed views
		/// and mirror the public lookups, including null for unknown keys.
		/// </summary>
		ICollection<IMicroTypeInfo> IMicroTypeInfo.GetBaseTypes() {
			return new InterfaceCollection<IMicroTypeInfo, TypeInfo>(m_BaseTypes);
		}

		ICollection<IMicroAttributeInfo> IMicroTypeInfo.GetAttributes() {
			return new InterfaceCollection<IMicroAttributeInfo, AttributeInfo>(Attributes);
		}

		ICollection<IMicroAttributeSetInfo> IMicroTypeInfo.GetAttributeSets() {
			return new InterfaceCollection<IMicroAttributeSetInfo, AttributeSetInfo>(AttributeSets);
		}

		ICollection<IMicroRelationInfo> IMicroTypeInfo.GetRelations() {
			return new InterfaceCollection<IMicroRelationInfo, RelationInfo>(Relations);
		}

		IMicroAttributeInfo IMicroTypeInfo.GetAttribute(MicroAttributeId id) {
			return m_AttributesById.GetValue(id);
		}

		IMicroAttributeInfo IMicroTypeInfo.GetAttribute(string name) {
			return m_AttributesByName.GetValue(name);
		}

		IMicroAttributeSetInfo IMicroTypeInfo.GetAttributeSet(MicroAttributeSetId id) {
			return m_AttributeSetsById.GetValue(id);
		}

		IMicroAttributeSetInfo IMicroTypeInfo.GetAttributeSet(string name) {
			return m_AttributeSetsByName.GetValue(name);
		}

		IMicroRelationInfo IMicroTypeInfo.GetRelation(MicroRelationId id) {
			return m_RelationsById.GetValue(id);
		}

		IMicroRelationInfo IMicroTypeInfo.GetRelation(string name) {
			return m_RelationsByName.GetValue(name);
		}

		bool IMicroTypeInfo.IsTypeOf(MicroTypeId typeId) {
			return IsTypeOf(typeId);
		}

		/// <summary>
		/// A name already used by a core object type throws, so micro and core type names stay
		/// apart.
		/// </summary>
		protected void CheckCoreNameConflict(MetaInfo.LoadContext context) {
			if(m_Meta.CoreMeta.GetObjectType(m_FullName) != null) {
				throw context.Reader.NewException(String.Format("The name '{0}' has already been used as CoreObject type name", m_FullName));
			}
		}

		/// <summary>
		/// Reads child elements until one has an unknown name; that element is handed back with
		/// RereadLastElement so the caller can read it next.
		/// </summary>
		protected void LoadMicroElements(MetaInfo.LoadContext context) {
			Util.SimpleXmlReader reader = context.Reader;

			List<string> baseNames = new List<string>();
			bool enter = true;

			while(enter && reader.ReadNextElement()) {
				switch(reader.Name) {
				case "Base":
					// Base references are qualified with this type's namespace and only collected
					// here; resolving them is deferred to the bound delegate.
					string baseName = MetaInfo.LoadContext.QualifyName(reader.GetRequiredAttribute("ref"), m_Namespace);
					baseNames.Add(baseName);
					break;
				case "Attribute":
					AttributeInfo attribute = new AttributeInfo(this);
					attribute.Load(context);
					break;
				case "AttributeSet":
					AttributeSetInfo attributeSet = new AttributeSetInfo(this);
					attributeSet.Load(context);
					break;
				case "Relation":
					RelationInfo relation = new RelationInfo(this);
					relation.Load(context);
					break;
				default:
					reader.RereadLastElement();
					enter = false;
					break;
				}
			}

			if(baseNames.Count > 0) {
				// The delegate captures baseNames and replaces m_BaseTypes with one entry per Base
				// element, in declaration order.
				context.Bind(delegate {
					m_BaseTypes = new TypeInfo[baseNames.Count];
					for(int i = 0; i < baseNames.Count; ++i) {
						string name = baseNames[i];
						TypeInfo baseType = GetObjectTypeInScope(context, name);
						if(baseType == null) {
							throw new XmlException(String.Format("Type '{0}': Unknown base type '{1}'", m_FullName, name));
						}
						// HostTypeInfo types are refused as declared bases; the thrown message
						// says such bases come from the CoreObject model.
						if(baseType is HostTypeInfo) {
							throw new XmlException(String.Format("Type '{0}': Type '{1}' cannot be specified " +
								"as base type (CoreObject-related base types are deduced from the CoreObject model)", m_FullName, name));
						}
						m_BaseTypes[i] = baseType;
					}
				});
			}
		}

		protected virtual void BeginFinish(HashSet<TypeInfo> mergedBases) {
			// Fetches the type with ID -1 and its relation with ID -1 and adds them to every
			// finished type loaded this way; subclasses may override this.
			TypeInfo rootType = m_Meta.GetObjectType(new MicroTypeId(-1));
			mergedBases.Add(rootType);
			RelationInfo parentRelation = rootType.GetRelation(new MicroRelationId(-1));
			AddRelation(parentRelation);
		}

		protected virtual void EndFinish() {
		}

		protected void MergeAttributesAndRelations(TypeInfo source) {
			foreach(AttributeInfo attribute in source.Attributes) {
				AddAttribute(attribute);
			}
			foreach(AttributeSetInfo attributeSet in source.AttributeSets) {
				AddAttributeSet(attributeSet);
			}
			foreach(RelationInfo relation in source.Relations) {
				// Parent-kind relations of the bases are skipped, so only the relation added in
				// BeginFinish is inherited here.
				if(relation.Kind != MicroRelationKind.Parent) {
					AddRelation(relation);
				}
			}
		}

		/// <summary>
		/// Always throws; the message names this type, the kind of clash, the key and the type that
		/// first defined the member.
		/// </summary>
		protected void ThrowConflictException(string description, object key, TypeInfo definingType) {
			throw new XmlException(String.Format("Conflicting definitions in type '{0}': {1} '{2}' has already been used by type '{3}'",
				m_FullName, description, key, definingType.m_FullName));
		}

		private static Instances LoadInstances(MetaInfo.LoadContext context) {
			string attributeValue = context.Reader.GetAttribute("instances");
			// A missing "instances" attribute means standard; the accepted values are matched
			// exactly, case included, and any other value throws.
			if(attributeValue == null) {
				return Instances.Standard;
			}
			switch(attributeValue) {
			case "standard":
				return Instances.Standard;
			case "explicit":
				return Instances.Explicit;
			case "virtual":
				return Instances.Virtual;
			}
			throw context.Reader.NewException(String.Format("Invalid instances specification '{0}'", attributeValue));
		}

		protected enum Instances : byte {
			Standard,
			Explicit,
			Virtual
		}
	}
}
