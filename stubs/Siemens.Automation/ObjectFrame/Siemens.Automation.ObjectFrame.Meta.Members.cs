// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.Meta (outside host): ids and meta information, kept in plain in-memory tables.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Siemens.Automation.ObjectFrame.Meta
{
    public partial struct TypeId : IEquatable<TypeId>
    {
        public static readonly TypeId InvalidId = new TypeId(0);
        public TypeId(long id) { Id = id; }
        public long Id { get; }
        public bool IsValid => Id != 0;
        public bool Equals(TypeId other) => Id == other.Id;
        public override bool Equals(object obj) => obj is TypeId other && Equals(other);
        public override int GetHashCode() => Id.GetHashCode();
        public override string ToString() => Id.ToString();
        public static bool operator ==(TypeId left, TypeId right) => left.Equals(right);
        public static bool operator !=(TypeId left, TypeId right) => !left.Equals(right);
        public static explicit operator long(TypeId id) => id.Id;
        public static explicit operator TypeId(long id) => new TypeId(id);
    }

    public partial struct RelationId : IEquatable<RelationId>
    {
        public static readonly RelationId InvalidId = new RelationId(0);
        public RelationId(long id) { Id = id; }
        public long Id { get; }
        public bool Equals(RelationId other) => Id == other.Id;
        public override bool Equals(object obj) => obj is RelationId other && Equals(other);
        public override int GetHashCode() => Id.GetHashCode();
        public override string ToString() => Id.ToString();
        public static bool operator ==(RelationId left, RelationId right) => left.Equals(right);
        public static bool operator !=(RelationId left, RelationId right) => !left.Equals(right);
        public static implicit operator long(RelationId id) => id.Id;
        public static explicit operator RelationId(long id) => new RelationId(id);
    }

    public enum ExpandoType { None }

    public partial interface IMetaInfo
    {
        IObjectTypeInfo GetObjectType(TypeId typeId);
        IObjectTypeInfo GetObjectType(string fullName);
        IRelationInfo GetRelation(RelationId relationId);
        IAttributeSetInfo GetAttributeSet(string fullName);
    }

    public partial interface IObjectTypeInfo
    {
        TypeId Id { get; }
        string Name { get; }
        string FullName { get; }
        bool IsAbstract { get; }
        IEnumerable<IObjectTypeInfo> AllDerivedTypes { get; }
        MetaInfoCollection<IAttributeSetInfo> AttributeSets { get; }
        MetaInfoCollection<IRelationInfo> Relations { get; }
        MetaInfoCollection<object> BusinessLogicInfos { get; }
        bool IsTypeOf(IObjectTypeInfo typeInfo);
        bool IsTypeOf(TypeId typeId);
        bool IsTypeOf(string fullName);
        bool IsTypeOf(Type type);
        ITypeAttribute GetTypeAttribute(string name);
    }

    public partial interface IRelationInfo
    {
        RelationId Id { get; }
        string Name { get; }
        int Cardinality { get; }
        bool IsDeep { get; }
        bool IsParent { get; }
    }

    public partial interface IAttributeSetInfo
    {
        AttributeSetId Id { get; }
        string Name { get; }
        string FullName { get; }
        ExpandoType ExpandoType { get; }
        MetaInfoCollection<global::Siemens.Automation.ObjectFrame.IAttributeInfo> Attributes { get; }
    }

    public static partial class IProgramUnit
    {
        public static readonly Property ProgramNameProperty = new Property(1, "ProgramName");

        public sealed class Property
        {
            public Property(int id, string name) { Id = id; Name = name; }
            public int Id { get; }
            public string Name { get; }
        }
    }

    // Named entries of a meta element (attribute sets, relations, attributes, business logic), looked up by name;
    // a name that is not there gives null.
    public partial class MetaInfoCollection<T> : IEnumerable<T> where T : class
    {
        private readonly List<KeyValuePair<string, T>> m_Items = new List<KeyValuePair<string, T>>();
        public T this[string name] { get { int i = GetIndex(name); return i < 0 ? null : m_Items[i].Value; } }
        public int Count => m_Items.Count;
        public int GetIndex(string name) => m_Items.FindIndex(e => e.Key == name);
        public void Add(string name, T item) => m_Items.Add(new KeyValuePair<string, T>(name, item));
        public IEnumerator<T> GetEnumerator() { foreach (var e in m_Items) yield return e.Value; }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    // In-memory meta information: object types, relations and attribute sets are registered by the host
    // (or made up on first lookup of an id) and kept in tables.
    public partial class CoreMetaInfo : IMetaInfo
    {
        private readonly Dictionary<TypeId, ObjectTypeInfo> m_Types = new Dictionary<TypeId, ObjectTypeInfo>();
        private readonly Dictionary<RelationId, RelationInfo> m_Relations = new Dictionary<RelationId, RelationInfo>();
        private readonly Dictionary<string, AttributeSetInfo> m_AttributeSets = new Dictionary<string, AttributeSetInfo>();

        public ObjectTypeInfo RegisterObjectType(TypeId id, string fullName, ObjectTypeInfo baseType = null)
        {
            var type = new ObjectTypeInfo(id, fullName, baseType);
            m_Types[id] = type;
            return type;
        }

        public RelationInfo RegisterRelation(RelationId id, string name, int cardinality = -1, bool isParent = false)
        {
            var relation = new RelationInfo(id, name, cardinality, isParent);
            m_Relations[id] = relation;
            return relation;
        }

        public AttributeSetInfo RegisterAttributeSet(AttributeSetId id, string fullName)
        {
            var set = new AttributeSetInfo(id, fullName);
            m_AttributeSets[fullName] = set;
            // An attribute set that a loaded interface declares has its properties as attributes.
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.GetType(fullName, false) is Type type && type.IsInterface)
                {
                    foreach (var property in type.GetProperties()) ((global::Siemens.Automation.ObjectFrame.AttributeInfo)set.AddAttribute(property.Name)).DefaultValue = property.PropertyType.IsValueType ? Activator.CreateInstance(property.PropertyType) : null;
                    break;
                }
            }
            return set;
        }

        public IObjectTypeInfo GetObjectType(TypeId typeId)
        {
            if (!m_Types.TryGetValue(typeId, out var type))
            {
                type = RegisterObjectType(typeId, typeId.ToString());
            }
            return type;
        }

        public IObjectTypeInfo GetObjectType(string fullName)
        {
            foreach (var type in m_Types.Values)
            {
                if (type.FullName == fullName) return type;
            }
            return null;
        }

        public IRelationInfo GetRelation(RelationId relationId)
        {
            if (!m_Relations.TryGetValue(relationId, out var relation))
            {
                relation = RegisterRelation(relationId, relationId.ToString());
            }
            return relation;
        }

        public IAttributeSetInfo GetAttributeSet(string fullName) => m_AttributeSets.TryGetValue(fullName, out var set) ? set : RegisterAttributeSet(default(AttributeSetId), fullName);
    }

    public partial class ObjectTypeInfo : IObjectTypeInfo
    {
        private readonly List<ObjectTypeInfo> m_Derived = new List<ObjectTypeInfo>();

        public ObjectTypeInfo(TypeId id, string fullName, ObjectTypeInfo baseType)
        {
            Id = id;
            FullName = fullName;
            BaseType = baseType;
            baseType?.m_Derived.Add(this);
        }

        public TypeId Id { get; }
        public string FullName { get; }
        public string Name { get { int dot = FullName.LastIndexOf('.'); return dot < 0 ? FullName : FullName.Substring(dot + 1); } }
        public ObjectTypeInfo BaseType { get; }
        public bool IsAbstract { get; set; }
        public Dictionary<string, object> TypeAttributes { get; } = new Dictionary<string, object>();
        public ITypeAttribute GetTypeAttribute(string name) => TypeAttributes.TryGetValue(name, out var value) ? new TypeAttribute(name, value) : null;
        public Type ImplementationType { get; set; }
        public MetaInfoCollection<IAttributeSetInfo> AttributeSets { get; } = new MetaInfoCollection<IAttributeSetInfo>();
        public MetaInfoCollection<IRelationInfo> Relations { get; } = new MetaInfoCollection<IRelationInfo>();
        public MetaInfoCollection<object> BusinessLogicInfos { get; } = new MetaInfoCollection<object>();

        public IEnumerable<IObjectTypeInfo> AllDerivedTypes
        {
            get
            {
                foreach (var derived in m_Derived)
                {
                    yield return derived;
                    foreach (var further in derived.AllDerivedTypes) yield return further;
                }
            }
        }

        public bool IsTypeOf(IObjectTypeInfo typeInfo) => typeInfo != null && IsTypeOf(typeInfo.Id);

        public bool IsTypeOf(TypeId typeId)
        {
            for (var type = this; type != null; type = type.BaseType)
            {
                if (type.Id == typeId) return true;
            }
            return false;
        }

        public bool IsTypeOf(string fullName)
        {
            for (var type = this; type != null; type = type.BaseType)
            {
                if (type.FullName == fullName) return true;
            }
            return false;
        }

        public bool IsTypeOf(Type type)
        {
            for (var t = this; t != null; t = t.BaseType)
            {
                if (t.FullName == type.FullName || t.ImplementationType != null && type.IsAssignableFrom(t.ImplementationType)) return true;
            }
            return false;
        }

        public override string ToString() => FullName;
    }

    public partial class RelationInfo : IRelationInfo
    {
        public RelationInfo(RelationId id, string name, int cardinality, bool isParent)
        {
            Id = id;
            Name = name;
            Cardinality = cardinality;
            IsParent = isParent;
        }

        public RelationId Id { get; }
        public string Name { get; }
        public int Cardinality { get; }
        public bool IsDeep { get; set; }
        public bool IsParent { get; }
    }

    public partial class AttributeSetInfo : IAttributeSetInfo
    {
        public AttributeSetInfo(AttributeSetId id, string fullName)
        {
            Id = id;
            FullName = fullName;
        }

        public AttributeSetId Id { get; }
        public string FullName { get; }
        public string Name { get { int dot = FullName.LastIndexOf('.'); return dot < 0 ? FullName : FullName.Substring(dot + 1); } }
        public ExpandoType ExpandoType => ExpandoType.None;
        public MetaInfoCollection<global::Siemens.Automation.ObjectFrame.IAttributeInfo> Attributes { get; } = new MetaInfoCollection<global::Siemens.Automation.ObjectFrame.IAttributeInfo>();

        public global::Siemens.Automation.ObjectFrame.IAttributeInfo AddAttribute(string name)
        {
            var info = new global::Siemens.Automation.ObjectFrame.AttributeInfo(this, Attributes.Count, name);
            Attributes.Add(name, info);
            return info;
        }
    }
}
