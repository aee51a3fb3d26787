using System;
using System.Collections.Generic;
using System.Reflection;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  /// <summary>
  /// DLC to manage <see cref="IDomainObject"/> meta information.
  /// </summary>
  internal sealed class DomainMetaService : AbstractDlcBase
  {
    /// <summary>
    /// The id is looked up once and shared by all working contexts; -1 means it has not been looked
    /// up yet.
    /// </summary>
    private static int s_DlcId = -1;
    private Dictionary<int, DomainObjectType> m_TypeTable;

    private DomainMetaService()
    {
    }

    /// <summary>
    /// Looks up a domain type by its id. Returns null if the id is invalid.
    /// </summary>
    /// <param name="domainTypeId">Domain type id.</param>
    /// <returns>Domain type or null.</returns>
    public DomainObjectType LookupObjectType(int domainTypeId)
    {
      DomainObjectType result;
      m_TypeTable.TryGetValue(domainTypeId, out result);

      return result;
    }

    /// <summary>
    /// Linear scan that returns null if no name matches. When names repeat, the result depends on
    /// dictionary enumeration order.
    /// </summary>
    public DomainObjectType LookupObjectType(string name)
    {
      foreach (KeyValuePair<int, DomainObjectType> pair in m_TypeTable)
      {
        if (pair.Value.Name == name)
        {
          return pair.Value;
        }
      }

      return null;
    }

    /// <summary>
    /// Returns a domain type by its unique id.
    /// </summary>
    /// <param name="domainTypeId">Domain object type id.</param>
    /// <returns>Domain object type object.</returns>
    public DomainObjectType GetObjectType(int domainTypeId)
    {
      DomainObjectType type = LookupObjectType(domainTypeId);
      if (type == null)
      {
        throw new ArgumentException(string.Format("Invalid IDomainObject type ID '{0}'", domainTypeId));
      }

      return type;
    }

    public static DomainMetaService Load(IWorkingContext workingContext)
    {
      if (s_DlcId == -1)
      {
        s_DlcId = workingContext.DlcManager.LookupDlcTemporaryId("Siemens.Welrator.FunctionCharts.Logic.DomainMetaService");
      }

      return Tools.LoadDlcId<DomainMetaService>(workingContext, s_DlcId);
    }

    /// <summary>
    /// After Attach: Initialize type table.
    /// </summary>
    protected override void DlcPostAttach()
    {
      InitTypeTable();
    }

    private void InitTypeTable()
    {
      // Only public nested types are returned. Types that are not classes, or that lack a literal
      // Type field, are skipped.
      Type[] nestedTypes = typeof(DomainObjectIds).GetNestedTypes();

      m_TypeTable = new Dictionary<int, DomainObjectType>(nestedTypes.Length);

      foreach (Type nestedType in nestedTypes)
      {
        InitOrGetType(nestedType);
      }
    }

    /// <summary>
    /// Retrieves (or inits) the DomainObjectType for one class in the DomainTypes meta data tree.
    /// </summary>
    private DomainObjectType InitOrGetType(Type classType)
    {
      if (!classType.IsClass)
      {
        return null;
      }

      // fetch "Type" constant member of this nested type
      FieldInfo field = classType.GetField("Type");
      if (field == null || !field.IsLiteral)
      {
        return null;
      }

      // The literal must be an int, because unboxing any other type throws.
      int id = (int)field.GetValue(null);

      DomainObjectType type;
      // A null entry marks a type that is still being built higher up the recursion, so reaching
      // it again means a cycle. For example, if A names B as its base and B names A, then A is
      // marked null, B is marked null, and the recursion back into A throws.
      if (m_TypeTable.TryGetValue(id, out type))
      {
        if (type == null)
        {
          throw new FunctionChartException("Cyclic base type dependencies in DomainObjectIds");
        }
      }
      else
      {
        m_TypeTable[id] = null; // cycle detection

        DomainObjectType baseType = null;
        bool stable = true;
        // Attributes on base classes are ignored and only the first MetaAttribute counts. Without
        // one, the type has no base type and stable stays true.
        object[] attrs = classType.GetCustomAttributes(typeof(MetaAttribute), false);
        if (attrs.Length > 0)
        {
          // fetch associated MetaAttribute
          MetaAttribute metaAttr = (MetaAttribute)attrs[0];
          // init base type recursively
          baseType = InitOrGetType(metaAttr.Type);
          stable = metaAttr.Stable;
        }

        // create new meta type and set type
        type = new DomainObjectType(this, id, classType.Name, baseType, stable);
        if (baseType != null)
        {
          baseType.AddDirectDerivedType(type);
        }

        // Replaces the cycle marker; after this the id is treated as finished.
        m_TypeTable[id] = type;
      }

      return type;
    }
  }
}
