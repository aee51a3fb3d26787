/*
 * Describes one domain object type by reflecting over the constant fields nested under its name in
 * DomainObjectIds. Id, name, base type and stable flag are fixed at construction, and derived
 * types are attached later through AddDirectDerivedType. Attribute and attribute set tables are
 * built together on first access, while relation tables are built separately and resolve
 * referenced types by name through DomainMetaService. Localized names are found by trying several
 * resource keys in turn, with "Object" as the last fallback. The same object serves as
 * IBrowsableTypeInfo for browsing.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;


namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  //+----------------------------------------------------------------------------
  //
  //  Private Class:  DomainObjectType
  //
  //  Description:  Reflected(metadata based) object type.
  //
  //-----------------------------------------------------------------------------

  internal sealed class DomainObjectType : IDomainObjectType, IBrowsableTypeInfo
  {
    private readonly DomainMetaService  m_Meta;
    private readonly int                m_Id;
    private readonly string             m_Name;
    private readonly DomainObjectType   m_BaseType;
    private readonly bool               m_Stable;
    /// <summary>
    /// Stays null until the first AddDirectDerivedType, and DirectDerivedTypes returns it as is, so
    /// callers can get null for a type that has no derived types.
    /// </summary>
    private DomainObjectType[]          m_DirectDerivedTypes;
    /// <summary>
    /// Null until BuildAttributes runs; that one call fills both this table and m_AttributeSets.
    /// </summary>
    private Dictionary<int, DomainAttributeInfo>  m_Attributes;
    /// <summary>
    /// Null until BuildRelations runs on the first relation access.
    /// </summary>
    private Dictionary<int, DomainRelationInfo>   m_Relations;
    private int[]                       m_AttributeSets;
    /// <summary>
    /// Held weakly, so the cached browsable type can be collected; the getter then returns null, as
    /// it does when nothing was ever set.
    /// </summary>
    private WeakReference<IBrowsableTypeInfo>     m_CachedBrowsableType;

    public DomainObjectType(DomainMetaService meta, int id, string name, DomainObjectType baseType, bool stable)
    {
      m_Meta         = meta;
      m_Id           = id;
      m_Name         = name;
      m_BaseType     = baseType;
      m_Stable       = stable;
    }

    public void  AddDirectDerivedType(DomainObjectType directDerivedType)
    {
      Tools.AddToArray(ref m_DirectDerivedTypes, directDerivedType);
    }

    #region System.Object

    public override string  ToString()
    {
      return string.Format("{0}({1})", GetType().Name, m_Name);
    }

    #endregion // System.Object

    #region

    public DomainMetaService  Meta
    {
      get
      {
        return m_Meta;
      }
    }

    public DomainObjectType  BaseType
    {
      get
      {
        return m_BaseType;
      }
    }

    public ICollection<DomainAttributeInfo>  Attributes
    {
      get
      {
        EnsureAttributes();
        return m_Attributes.Values;
      }
    }

    public ICollection<DomainRelationInfo>  Relations
    {
      get
      {
        EnsureRelations();
        return m_Relations.Values;
      }
    }

    public int[]  AttributeSets
    {
      get
      {
        EnsureAttributes();
        return m_AttributeSets;
      }
    }

    /// <summary>
    /// Linear scan over the set ids; it builds the attribute tables first if they are missing.
    /// </summary>
    public bool  SupportsAttributeSet(int attributeSetId)
    {
      EnsureAttributes();
      foreach (int aSetId in m_AttributeSets)
      {
        if (aSetId == attributeSetId)
        {
          return true;
        }
      }
      return false;
    }

    public DomainObjectType[]  DirectDerivedTypes
    {
      get
      {
        return m_DirectDerivedTypes;
      }
    }

    public bool  Stable
    {
      get
      {
        return m_Stable;
      }
    }

    public IBrowsableTypeInfo  CachedBrowsableType
    {
      get
      {
        IBrowsableTypeInfo  result = null;
        m_CachedBrowsableType?.TryGetTarget(out result);
        
        return  result;
      }

      // Once the WeakReference exists it is retargeted instead of being replaced.
      set
      {
        if (m_CachedBrowsableType == null)
        {
          m_CachedBrowsableType = new WeakReference<IBrowsableTypeInfo>(value);
        }
        else
        {
          m_CachedBrowsableType.SetTarget(value);
        }
      }
    }

    #endregion // Properties

    #region

    /// <summary>
    /// Tries keys in order and returns the first one whose ForceValidation succeeds. For a type
    /// named Step with plural true it tries "Step_Plural", then "Step", then reads the text of
    /// "NT_Step"; if that text starts with '=', the rest is used as a further key. If none of these
    /// succeed, it returns "Object".
    /// </summary>
    public MultiLanguageString  GetLocalizedTypeName(bool plural)
    {
      // Look for an explicit plural text.
      if (plural)
      {
        MultiLanguageString  pluralName = new MultiLanguageString(m_Name + "_Plural", typeof(DomainObjectType));
        if (pluralName.ForceValidation())
        {
          return  pluralName;
        }
      }

      // Look for a text with the non-localized type name.
      MultiLanguageString  onlyTypename = new MultiLanguageString(m_Name, typeof(DomainObjectType));
      if (onlyTypename.ForceValidation())
      {
        return  onlyTypename;
      }

      // Look for a text with a tag for the name in @TextDefinitions.
      string  forceResult = new MultiLanguageString("NT_" + m_Name, typeof(DomainObjectType)).ToString();
      // The Length > 1 test rejects a lone "=", and Substring(1) drops the '=', so a text "=Other"
      // leads to a lookup of key "Other".
      if (forceResult != null && forceResult.Length > 1 && forceResult[0] == '=')
      {
        MultiLanguageString  forcedName = new MultiLanguageString(forceResult.Substring(1), typeof(DomainObjectType));
        if (forcedName.ForceValidation())
        {
          return  forcedName;
        }
      }

      // Default to root type.
      return  new MultiLanguageString("Object", typeof(DomainObjectType));
    }

    /// <summary>
    /// Unknown type ids fall back to "Object"; known types always get the singular name.
    /// </summary>
    public static MultiLanguageString  GetLocalizedTypeName(DomainMetaService meta, int typeId)
    {
      DomainObjectType  type = meta.LookupObjectType(typeId);
      if (type == null)
      {
        // Default to root type.
        return  new MultiLanguageString("Object", typeof(DomainObjectType));
      }
      return  type.GetLocalizedTypeName(false);
    }

    #endregion // Public

    #region Manipulation

    #endregion // Manipulation

    #region IDomainObjectType
    #region Properties

    public int  Id
    {
      get
      {
        return m_Id;
      }
    }

    public string  Name
    {
      get
      {
        return m_Name;
      }
    }

    /// <summary>
    /// The same fixed-namespace name is returned as IBrowsableTypeInfo.TypeName.
    /// </summary>
    public string  FullName
    {
      get
      {
        return "Siemens.Welrator.FunctionCharts.DomainModel." + m_Name;
      }
    }

    #endregion // Properties

    #region

    /// <summary>
    /// Recurses up the base chain, so it returns true for this type's own id and for the id of
    /// every ancestor.
    /// </summary>
    public bool  IsTypeOf(int typeId)
    {
      return typeId == m_Id || (m_BaseType != null && m_BaseType.IsTypeOf(typeId));
    }

    public ICollection<DomainAttributeInfo>  GetAttributes()
    {
      EnsureAttributes();
      return m_Attributes.Values;
    }

    public ICollection<DomainRelationInfo>  GetRelations()
    {
      EnsureRelations();
      return m_Relations.Values;
    }

    /// <summary>
    /// Returns the default value for an unknown id instead of throwing; GetRelation behaves the
    /// same way.
    /// </summary>
    public DomainAttributeInfo  GetAttribute(int attributeId)
    {
      EnsureAttributes();
      DomainAttributeInfo result;
      m_Attributes.TryGetValue(attributeId, out result);
      return  result;
    }

    public DomainRelationInfo  GetRelation(int relationId)
    {
      EnsureRelations();
      DomainRelationInfo result;
      m_Relations.TryGetValue(relationId, out result);
      return  result;
    }

    #endregion // Public
    #endregion // IDomainObjectType

    #region IBrowsableTypeInfo
    #region
    
    /// <summary>
    /// Reports only the direct base type, or an empty array for a root type.
    /// </summary>
    IBrowsableTypeInfo[]  IBrowsableTypeInfo.GetBaseTypes()
    {
      if (m_BaseType == null)
      {
        return  new IBrowsableTypeInfo[0];
      }
      return  new IBrowsableTypeInfo[] { m_BaseType };
    }

    ImageResource  IBrowsableTypeInfo.GetIcon()
    {
      return null;
    }

    /// <summary>
    /// When the resource key does not validate, the plain attribute name is cast to
    /// MultiLanguageString and returned.
    /// </summary>
    MultiLanguageString  IBrowsableTypeInfo.GetLocalizedAttributeName(string attributeName)
    {
      MultiLanguageString  forcedName = new MultiLanguageString(attributeName, typeof(DomainAttribute));
      if (!forcedName.ForceValidation())
      {
        return  (MultiLanguageString) attributeName;
      }
      return forcedName;
    }

    MultiLanguageString  IBrowsableTypeInfo.GetLocalizedTypeName(bool plural)
    {
      return  GetLocalizedTypeName(plural);
    }

    /// <summary>
    /// Uses a per-type entry from DomainImplementationTable when one exists, otherwise
    /// "FunctionCharts.Name".
    /// </summary>
    string  IBrowsableTypeInfo.GetNameOfNameAttribute()
    {
      string  result;
      if (!DomainImplementationTable.BrowsableNameAttribute.TryGetValue(m_Id, out result))
      {
        return  "FunctionCharts.Name";
      }
      return  result;
    }

    string  IBrowsableTypeInfo.TypeName
    {
      get
      {
        return  FullName;
      }
    }

    #endregion
    #endregion // IBrowsableTypeInfo

    #region Helpers

    private void  EnsureAttributes()
    {
      if (m_Attributes == null)
      {
        BuildAttributes();
      }
    }

    private void  EnsureRelations()
    {
      if (m_Relations == null)
      {
        BuildRelations();
      }
    }

    /// <summary>
    /// Each constant field's value becomes the attribute id and its field name becomes the
    /// attribute name; Dictionary.Add throws on a duplicate id. Attribute set ids go into an array
    /// that starts empty, so SupportsAttributeSet gets an empty array when the category is absent.
    /// </summary>
    private void  BuildAttributes()
    {
      FieldInfo[]  fields = GetFields("Attributes");
      m_Attributes = new Dictionary<int, DomainAttributeInfo>(fields.Length);
      foreach (FieldInfo field in fields)
      {
        MetaAttribute  meta;
        int  attrId = ReadField(field, out meta);
        m_Attributes.Add(attrId, new DomainAttributeInfo(attrId, field.Name, meta.Type));
      }

      fields = GetFields("AttributeSets");
      m_AttributeSets = new int[0];
      foreach (FieldInfo field in fields)
      {
        MetaAttribute  meta;
        int  attrSetId = ReadField(field, out meta);
        Tools.AddToArray(ref m_AttributeSets, attrSetId);
      }
    }

    private void  BuildRelations()
    {
      FieldInfo[]  fields = GetFields("Relations");
      m_Relations = new Dictionary<int, DomainRelationInfo>(fields.Length);
      foreach (FieldInfo field in fields)
      {
        MetaAttribute  meta;
        int  relationId = ReadField(field, out meta);
        // The referenced type id is 0 when the field has no MetaAttribute type or the lookup by
        // name fails, and a kind of None becomes LocalReference.
        DomainObjectType  referencedType = meta.Type != null ? m_Meta.LookupObjectType(meta.Type.Name) : null;
        m_Relations.Add(relationId, new DomainRelationInfo(meta.Kind != DomainIdKind.None ? meta.Kind : DomainIdKind.LocalReference,
            relationId, field.Name, meta.Cardinality, referencedType != null ? referencedType.Id : 0, meta.Stable));
      }
    }

    /// <summary>
    /// A type name missing from DomainObjectIds throws FunctionChartException, but a missing
    /// category only yields an empty field array, so a type may have no Relations or AttributeSets
    /// class.
    /// </summary>
    private FieldInfo[]  GetFields(string categoryName)
    {
      Type  result = typeof(DomainObjectIds).GetNestedType(m_Name);
      if (result == null)
      {
        throw new FunctionChartException(string.Format("Type '{0}' not found in DomainObjectIds", m_Name));
      }
      Type  cat = result.GetNestedType(categoryName);
      return (cat != null) ? cat.GetFields() : new FieldInfo[0];
    }

    /// <summary>
    /// Only const fields are accepted. A field without MetaAttribute gets new MetaAttribute(null),
    /// and a constant whose value is not an int makes the unboxing cast throw InvalidCastException.
    /// </summary>
    private int  ReadField(FieldInfo field, out MetaAttribute meta)
    {
      if (!field.IsLiteral)
      {
        throw new FunctionChartException(string.Format("Invalid field '{0}' in type '{1}'", field.Name, m_Name));
      }
      object[]  attribs = field.GetCustomAttributes(typeof(MetaAttribute), false);
      meta = (attribs.Length > 0) ? (MetaAttribute) attribs[0] : new MetaAttribute(null);
      return (int) field.GetValue(null);
    }

    #endregion // Helpers
  }
}
