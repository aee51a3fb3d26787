/*
 * Implements domain objects on top of core objects: deletion, deleted state, parent, merge id and
 * the stored list of modified elements all go through the object's CoreObject. An object without a
 * core object reports not deleted, no parent, no merge id and no modified elements. Attribute sets
 * 701 and 702 are served by CoreCustomAttributeSet over an interface type; for 701 that type
 * depends on whether the core type id is TypeId.InvalidId. GetAttributeSet and
 * GetAttributeSetDataId use the same choice, so the set and its data id agree.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using System;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  internal sealed class CoreImplementation : DomainImplementation
  {
    public CoreImplementation(DomainFactory factory, Type implementingType, DomainObjectType domainType,
                              TypeId coreTypeId, bool supportsModificationTracking)
      : base(factory, implementingType, domainType, supportsModificationTracking)
    {
      m_CoreTypeId = coreTypeId;
    }


    public override void DeleteInstance(DomainObject obj)
    {
      ICoreObject coreObject = obj.CoreObject;
      coreObject.Delete();
    }


    public override bool IsDeleted(DomainObject obj)
    {
      ICoreObject coreObject = obj.CoreObject;

      if (coreObject == null)
        return false;

      return coreObject.IsDeleted;
    }


    /// <summary>
    /// Objects of this implementation are always reported as writable.
    /// </summary>
    public override bool IsReadOnly(DomainObject obj)
    {
      return false;
    }


    /// <summary>
    /// Any set id other than 701 and 702 gives null.
    /// </summary>
    public override CustomAttributeSet GetAttributeSet(DomainObject obj, int attributeSetId)
    {
      switch (attributeSetId)
      {
        case 701:
          return new CoreCustomAttributeSet(obj, attributeSetId, HasExtraAttributes() ?
            typeof(IExtraAttributes) : typeof(ITargetAttributes));

        case 702:
          return new CoreCustomAttributeSet(obj, attributeSetId, typeof(IExtraAttributes));

        default:
          return null;
      }
    }


    /// <summary>
    /// Returns the full name of the interface used by GetAttributeSet for the same id.
    /// </summary>
    public override Object GetAttributeSetDataId(int attributeSetId)
    {
      switch (attributeSetId)
      {
        case 701:
          return HasExtraAttributes() ? typeof(IExtraAttributes).FullName : typeof(ITargetAttributes).FullName;

        case 702:
          return typeof(IExtraAttributes).FullName;

        default:
          return null;
      }
    }


    public override DomainObject GetParent(DomainObject obj)
    {
      ICoreObject coreObject = obj.CoreObject;

      if (coreObject == null)
        return null;

      // Maps the core parent to its domain object with the same false flag used by
      // MergeId.Resolve.
      return DomainFactory.Map<DomainObject>(coreObject.GetParent(), false);
    }


    public override ICoreObject GetContextCoreObject(DomainObject obj)
    {
      return obj.CoreObject;
    }


    public override DataEventSource GetDataEventSource()
    {
      return new CoreEventSource();
    }


    public override Object GetTypeId()
    {
      return m_CoreTypeId;
    }


    public override DomainMergeId GetMergeId(DomainObject obj)
    {
      ICoreObject coreObject = obj.CoreObject;

      if (coreObject == null)
        return null;

      // The core object's Guid becomes the merge identity, so two objects with the same Guid merge
      // as one.
      return new MergeId(coreObject.Guid);
    }


    public override CoreArrayInt32 ReadModifiedElements(DomainObject obj)
    {
      ICoreObject coreObject = obj.CoreObject;

      if (coreObject == null)
        return null;

      // The modified elements are kept in the core object's local storage under the key ".";
      // WriteModifiedElements uses the same key.
      return (CoreArrayInt32)DataHelper.ReadFromLocalStorage(coreObject, ".");
    }


    public override void WriteModifiedElements(DomainObject obj, CoreArrayInt32 modifiedElements)
    {
      // Unlike the read path, the core object here comes from the object's data obtained with
      // GetData(true).
      ICoreObject coreObject = DataHelper.ToCoreObject(obj.GetData(true));
      DataHelper.WriteToLocalStorage(coreObject, ".", modifiedElements);
    }


    /// <summary>
    /// True when no core type id was given; such types use the extra attributes interface for set
    /// 701.
    /// </summary>
    private Boolean HasExtraAttributes()
    {
      return m_CoreTypeId == TypeId.InvalidId;
    }


    private readonly TypeId m_CoreTypeId;


    #region Nested Types

    /// <summary>
    /// Merge identity made only of a Guid; ToString, Equals and GetHashCode all use it.
    /// </summary>
    public sealed class MergeId : DomainMergeId
    {
      public MergeId(Guid guid)
      {
        m_Guid = guid;
      }


      public override String ToString()
      {
        return m_Guid.ToString();
      }


      public override Boolean Equals(Object obj)
      {
        // A null or non-MergeId argument yields a null Guid on the right side, so the comparison
        // is false.
        return m_Guid == (obj as MergeId)?.m_Guid;
      }


      public override Int32 GetHashCode()
      {
        return m_Guid.GetHashCode();
      }


      /// <summary>
      /// Finds the instance with this Guid in the given persistence and maps it to a domain object.
      /// </summary>
      public override DomainObject Resolve(ICorePersistence persistence)
      {
        return DomainFactory.Map<DomainObject>(Common.Tools.LookupInstanceByGuid(persistence, m_Guid), false);
      }


      private readonly Guid m_Guid;
    }

    #endregion
  }
}
