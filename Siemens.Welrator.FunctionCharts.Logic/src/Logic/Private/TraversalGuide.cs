using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  /// <summary>
  /// Collects selected types first, then reports which relations of a type lead to a selected type.
  /// Results are cached per type id.
  /// </summary>
  internal sealed class TraversalGuide
  {
    #region Fields

    private readonly Dictionary<int, List<DomainRelationInfo>> m_RelationsByType;
    private BitSet m_SelectedTypes;

    #endregion

    #region Methods

    //Note: there is intentionally no ReleaseObjects method, because TraversalGuides are created as needed,
    //      consumed and disposed as soon as possible. So there is no need to release associated objects.

    public TraversalGuide()
    {
      this.m_RelationsByType = new Dictionary<int, List<DomainRelationInfo>>();
    }

    /// <summary>
    /// Maintains a bit set of selected types.
    /// Is intended to be called for selected types and their derived types.
    /// </summary>
    /// <exception cref="InvalidOperationException">If GetTraversedRelations was already called.</exception>
    public void AddSelectedType(DomainObjectType type)
    {
      // Selection is frozen once any result is cached, because cached relation lists would not
      // reflect later additions.
      if (m_RelationsByType.Count > 0) throw new InvalidOperationException();
      this.m_SelectedTypes = this.m_SelectedTypes + GetTypeAndDerivedTypes(type);
    }

    /// <summary>
    /// Ascertains whether typeId is marked as selected, notably.
    /// </summary>
    public bool IsSelectedType(int typeId) { return m_SelectedTypes.Contains(typeId); }

    /// <summary>
    /// Ascertains whether type is marked as selected, notably.
    /// </summary>
    public bool IsSelectedType(DomainObjectType type) { return m_SelectedTypes.Contains(type.Id); }

    /// <summary>
    /// Gets all relations from type or its direct or indirect derived types
    /// that references a target type that is type or its direct or indirect derived types,
    /// where at least one such relation of the given are of a selected type.
    /// </summary>
    public List<DomainRelationInfo> GetTraversedRelations(DomainObjectType type)
    {
      List<DomainRelationInfo> traversedRelations;
      // A type that leads to no selected type is cached as null, so later calls return null
      // without recomputing.
      if (!m_RelationsByType.TryGetValue(type.Id, out traversedRelations))
      {
        var usedTypes = new BitSet();
        if (AggregatesSelectedType(type, usedTypes))
        {
          traversedRelations = new List<DomainRelationInfo>();
          foreach (var relInfo in type.Relations)
          {
            if (relInfo.Kind == DomainIdKind.Relation)
            {
              var targetType = type.Meta.LookupObjectType(relInfo.TargetTypeId);
              // Each target gets a fresh visited set, so one relation's search does not hide types
              // from the next.
              if (targetType != null && IsOrAggregatesSelectedType(targetType, new BitSet()))
              {
                traversedRelations.Add(relInfo);
              }
            }
          }
        }
        this.m_RelationsByType[type.Id] = traversedRelations;
      }
      return traversedRelations;
    }

    private bool IsOrAggregatesSelectedType(DomainObjectType type, BitSet usedTypes)
    {
      // True when the type or any type derived from it is selected, or when it reaches one through
      // relations.
      return m_SelectedTypes.Intersects(GetTypeAndDerivedTypes(type)) || AggregatesSelectedType(type, usedTypes);
    }

    private bool AggregatesSelectedType(DomainObjectType type, BitSet usedTypes)
    {
      // A type already visited counts as not aggregating, which stops cycles in the relation
      // graph.
      if (!usedTypes.Contains(type.Id))
      {
        usedTypes += (BitSet)type.Id;
        var directDerivedTypes = type.DirectDerivedTypes;
        // Only types without derived types have their relations followed. Other types answer
        // through their derived types.
        if (directDerivedTypes == null)
        {
          foreach (var relInfo in type.Relations)
          {
            if (relInfo.Kind == DomainIdKind.Relation)
            {
              var targetType = type.Meta.GetObjectType(relInfo.TargetTypeId);
              if (targetType != null && IsOrAggregatesSelectedType(targetType, usedTypes))
              {
                return true;
              }
            }
          }
        }
        else
        {
          foreach (var directDerivedType in directDerivedTypes)
          {
            if (AggregatesSelectedType(directDerivedType, usedTypes))
            {
              return true;
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Recursive union of the type id with all direct and indirect derived type ids.
    /// </summary>
    private static BitSet GetTypeAndDerivedTypes(DomainObjectType type)
    {
      var result = (BitSet)type.Id;
      var directDerivedTypes = type.DirectDerivedTypes;
      if (directDerivedTypes != null)
      {
        foreach (var directDerivedType in directDerivedTypes)
        {
          result += GetTypeAndDerivedTypes(directDerivedType);
        }
      }
      return result;
    }

    #endregion // Methods
  }
} // namespace Siemens.Welrator.FunctionCharts.Logic.Private
