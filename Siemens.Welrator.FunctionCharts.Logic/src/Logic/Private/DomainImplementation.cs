/*
 * Builds and caches the attribute and relation implementation objects for one domain object type,
 * and creates new domain objects of the implementing type. On first access it scans the
 * implementing type and its base types for nested classes marked with ImplementsAttribute. It
 * creates one instance for each declared attribute or non-virtual relation id and attaches the
 * data access returned by CreateDataAccess. Attributes are then chained through NextAttribute in
 * dependency order, starting at FirstAttribute. A second lazy table maps the data ids of those
 * data accesses, and of attribute sets, back to domain ids. Subclasses supply deletion, parent,
 * merge and modification-tracking behavior.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Expression;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta;

namespace Siemens.Welrator.FunctionCharts.Logic.Private;

internal abstract class DomainImplementation
{
    private readonly DomainFactory m_Factory;
    private readonly Type m_ImplementingType;
    private readonly DomainObjectType m_DomainType;
    private readonly bool m_SupportsModificationTracking;
    /// <summary>
    /// Keyed by attribute id; stays null until the first lazy build, and
    /// EnsureAttributesAndRelations uses that null as its "not built yet" signal.
    /// </summary>
    private Dictionary<int, DomainAttribute> m_Attributes;
    /// <summary>
    /// Head of the chain that ResolveDependencies links through NextAttribute, in which every
    /// attribute comes after the attributes it depends on.
    /// </summary>
    private DomainAttribute m_FirstAttribute;
    private Dictionary<int, DomainRelation> m_Relations;
    /// <summary>
    /// Reverse lookup from a data id to an attribute, relation or attribute-set id; filled only
    /// after attributes and relations exist.
    /// </summary>
    private Dictionary<object, int> m_DataIdTable;
    /// <summary>
    /// Emitted constructor delegate, created on the first CreateDomainObject call and reused
    /// afterwards.
    /// </summary>
    private Func<DomainObject> m_DomainObjectFactory;

    public DomainFactory Factory => m_Factory;

    public DomainObjectType DomainType => m_DomainType;

    public bool SupportsModificationTracking => m_SupportsModificationTracking;

    public abstract void DeleteInstance(DomainObject obj);

    public abstract bool IsDeleted(DomainObject obj);

    public abstract bool IsReadOnly(DomainObject obj);

    public ICollection<DomainAttribute> Attributes
    {
        get
        {
            EnsureAttributesAndRelations();
            return m_Attributes.Values;
        }
    }

    public DomainAttribute FirstAttribute
    {
        get
        {
            EnsureAttributesAndRelations();
            return m_FirstAttribute;
        }
    }

    public ICollection<DomainRelation> Relations
    {
        get
        {
            EnsureAttributesAndRelations();
            return m_Relations.Values;
        }
    }

    public DomainImplementation(DomainFactory factory, Type implementingType, DomainObjectType domainType, bool supportsModificationTracking)
    {
        m_Factory = factory;
        m_ImplementingType = implementingType;
        m_DomainType = domainType;
        m_SupportsModificationTracking = supportsModificationTracking;
    }

    /// <summary>
    /// With the default null debug tag the result looks like "SomeImpl(SomeType)"; a subclass tag
    /// is appended right after the type name.
    /// </summary>
    public override string ToString()
    {
        return $"{GetType().Name}({m_DomainType.Name}{GetDebugTag()})";
    }

    /// <summary>
    /// Returns null when the id is not an attribute of this type.
    /// </summary>
    public DomainAttribute GetAttribute(int attributeId)
    {
        EnsureAttributesAndRelations();
        DomainAttribute value;
        m_Attributes.TryGetValue(attributeId, out value);
        return value;
    }

    /// <summary>
    /// Returns null for unknown ids and also for virtual relations, because BuildRelations never
    /// adds those.
    /// </summary>
    public DomainRelation GetRelation(int relationId)
    {
        EnsureAttributesAndRelations();
        DomainRelation value;
        m_Relations.TryGetValue(relationId, out value);
        return value;
    }

    /// <summary>
    /// An unknown data id yields 0, the int default that TryGetValue leaves in the out value.
    /// </summary>
    public int MapDataIdToDomainId(object dataId)
    {
        EnsureDataIdTable();
        int value;
        m_DataIdTable.TryGetValue(dataId, out value);
        return value;
    }

    public DomainObject CreateDomainObject()
    {
        if (m_DomainObjectFactory == null)
        {
            m_DomainObjectFactory = CreateDomainObjectFactory();
        }
        return m_DomainObjectFactory();
    }

    public abstract CustomAttributeSet GetAttributeSet(DomainObject obj, int attributeSetId);

    public abstract object GetAttributeSetDataId(int attributeSetId);

    public abstract DomainObject GetParent(DomainObject obj);

    public abstract ICoreObject GetContextCoreObject(DomainObject obj);

    public abstract DataEventSource GetDataEventSource();

    public abstract object GetTypeId();

    public abstract DomainMergeId GetMergeId(DomainObject obj);

    public abstract CoreArrayInt32 ReadModifiedElements(DomainObject obj);

    public abstract void WriteModifiedElements(DomainObject obj, CoreArrayInt32 modifiedElements);

    /// <summary>
    /// By default this hands off to the element's own CreateDataAccess with the factory's working
    /// context; nested element classes override that method to bind to a concrete core or micro
    /// data source.
    /// </summary>
    public virtual AttributeDataAccess CreateDataAccess(DomainIdInfo info, DomainAttribute attribute)
    {
        return attribute.CreateDataAccess(m_Factory.WorkingContext);
    }

    public virtual RelationDataAccess CreateDataAccess(DomainIdInfo info, DomainRelation relation)
    {
        return relation.CreateDataAccess(m_Factory.WorkingContext);
    }

    public virtual string GetDebugTag()
    {
        return null;
    }

    private void EnsureAttributesAndRelations()
    {
        if (m_Attributes == null)
        {
            BuildAttributesAndRelations();
        }
    }

    private void BuildAttributesAndRelations()
    {
        Dictionary<int, Type> elementImplementationTypes = new Dictionary<int, Type>();
        // One map serves both build steps, so attribute and relation implementations are looked up
        // by id in the same table.
        CollectElementImplementationTypes(m_ImplementingType, elementImplementationTypes);
        BuildAttributes(elementImplementationTypes);
        BuildRelations(elementImplementationTypes);
    }

    private void BuildAttributes(Dictionary<int, Type> elementImplementationTypes)
    {
        m_Attributes = new Dictionary<int, DomainAttribute>(m_DomainType.Attributes.Count);
        foreach (DomainAttributeInfo attribute in m_DomainType.Attributes)
        {
            // Every declared attribute must have a nested implementation; a gap is an error rather
            // than being skipped.
            DomainAttribute domainAttribute = (DomainAttribute)CreateElementImplementation(elementImplementationTypes, attribute.Id);
            if (domainAttribute == null)
            {
                throw new FunctionChartException($"Missing implementation for attribute '{m_DomainType.Name}.{attribute.Name}'");
            }
            domainAttribute.Initialize(attribute, CreateDataAccess(attribute, domainAttribute));
            m_Attributes.Add(attribute.Id, domainAttribute);
        }
        // This second pass runs only after every attribute exists, because dependencies are looked
        // up by id in m_Attributes.
        DomainAttribute lastAttribute = null;
        foreach (DomainAttribute value in m_Attributes.Values)
        {
            ResolveDependencies(ref lastAttribute, value);
        }
    }

    /// <summary>
    /// Appends an attribute to the chain after first appending everything it depends on, and
    /// registers it as a dependent of each one. Example: if A depends on B and A is visited first,
    /// the recursion on B sets m_FirstAttribute to B, and then B.NextAttribute becomes A. When B is
    /// visited later, its non-null NextAttribute stops it from being added again.
    /// </summary>
    private void ResolveDependencies(ref DomainAttribute lastAttribute, DomainAttribute attribute)
    {
        int[] array = attribute.DependsOn();
        if (array != null)
        {
            foreach (int id in array)
            {
                // Each id returned by DependsOn must be an attribute of this type; otherwise the
                // indexer throws.
                DomainAttribute domainAttribute = m_Attributes[id];
                ResolveDependencies(ref lastAttribute, domainAttribute);
                domainAttribute.AddDependent(attribute);
            }
        }
        // An attribute with a successor, or one that is the current tail, is already in the chain;
        // together these two checks cover every linked attribute.
        if (attribute.NextAttribute != null || attribute == lastAttribute)
        {
            return;
        }
        if (lastAttribute == null)
        {
            m_FirstAttribute = attribute;
        }
        else
        {
            lastAttribute.NextAttribute = attribute;
        }
        lastAttribute = attribute;
    }

    private void BuildRelations(Dictionary<int, Type> elementImplementationTypes)
    {
        m_Relations = new Dictionary<int, DomainRelation>(m_DomainType.Relations.Count);
        foreach (DomainRelationInfo relation in m_DomainType.Relations)
        {
            // Virtual relations get no implementation object, so no data access and no data id
            // either.
            if (relation.Kind == DomainIdKind.Virtual)
            {
                continue;
            }
            DomainRelation domainRelation = (DomainRelation)CreateElementImplementation(elementImplementationTypes, relation.Id);
            if (domainRelation == null)
            {
                throw new FunctionChartException($"Missing implementation for relation '{m_DomainType.Name}.{relation.Name}'");
            }
            domainRelation.Initialize(relation, CreateDataAccess(relation, domainRelation));
            m_Relations.Add(relation.Id, domainRelation);
        }
    }

    private static void CollectElementImplementationTypes(Type implementingType, Dictionary<int, Type> elementImplementationTypes)
    {
        // Base types are collected first, so an id that a derived class implements again
        // overwrites the base class entry.
        Type baseType = implementingType.BaseType;
        if (baseType != null)
        {
            CollectElementImplementationTypes(baseType, elementImplementationTypes);
        }
        // GetNestedTypes returns only the types declared on this exact type, which is why the base
        // chain is walked explicitly above.
        Type[] nestedTypes = implementingType.GetNestedTypes(BindingFlags.Public | BindingFlags.NonPublic);
        foreach (Type type in nestedTypes)
        {
            if (type.GetCustomAttributes(typeof(ImplementsAttribute), inherit: false) is ImplementsAttribute[] array)
            {
                foreach (ImplementsAttribute implementsAttribute in array)
                {
                    // A nested class with several Implements attributes serves several ids, each
                    // of which gets its own instance later.
                    elementImplementationTypes[implementsAttribute.Id] = type;
                }
            }
        }
    }

    private static object CreateElementImplementation(Dictionary<int, Type> elementImplementationTypes, int id)
    {
        if (!elementImplementationTypes.TryGetValue(id, out var value))
        {
            return null;
        }
        // Creates a fresh instance on every call, so each implementation owns separate element
        // objects; the nested type needs a public parameterless constructor.
        return Activator.CreateInstance(value);
    }

    private void EnsureDataIdTable()
    {
        if (m_DataIdTable == null)
        {
            BuildDataIdTable();
        }
    }

    private void BuildDataIdTable()
    {
        EnsureAttributesAndRelations();
        m_DataIdTable = new Dictionary<object, int>(m_Attributes.Count + m_Relations.Count + 1);
        foreach (DomainAttribute value in m_Attributes.Values)
        {
            if (value.DataAccess != null)
            {
                m_DataIdTable.Add(value.DataAccess.GetDataId(), value.Id);
            }
        }
        foreach (DomainRelation value2 in m_Relations.Values)
        {
            // An alias relation is skipped so that only the relation it aliases holds that data
            // id; Dictionary.Add throws on a duplicate key.
            if (value2.IsAliasOf == 0 && value2.DataAccess != null)
            {
                m_DataIdTable.Add(value2.DataAccess.GetDataId(), value2.Id);
            }
        }
        int[] attributeSets = m_DomainType.AttributeSets;
        foreach (int attributeSetId in attributeSets)
        {
            // Attribute sets for which the subclass returns null have no data id and are left out
            // of the table.
            object attributeSetDataId = GetAttributeSetDataId(attributeSetId);
            if (attributeSetDataId != null)
            {
                m_DataIdTable.Add(attributeSetDataId, attributeSetId);
            }
        }
    }

    private Func<DomainObject> CreateDomainObjectFactory()
    {
        // The emitted method runs "new" on the implementing type's parameterless constructor.
        // restrictedSkipVisibility allows that constructor to be non-public, but the type must
        // have one and must derive from DomainObject.
        DynamicMethod dynamicMethod = new DynamicMethod(string.Empty, typeof(DomainObject), null, restrictedSkipVisibility: true);
        ILGenerator iLGenerator = dynamicMethod.GetILGenerator();
        iLGenerator.Emit(OpCodes.Newobj, m_ImplementingType.GetConstructor(Type.EmptyTypes));
        iLGenerator.Emit(OpCodes.Ret);
        return (Func<DomainObject>)dynamicMethod.CreateDelegate(typeof(Func<DomainObject>));
    }
}
