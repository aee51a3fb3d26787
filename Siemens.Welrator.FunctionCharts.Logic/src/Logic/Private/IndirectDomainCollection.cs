/*
 * Exposes the objects linked to the anchor through one relation, replacing each linked core object
 * with the object it links to through a second relation. Conversion and index lookup both follow
 * this redirection, so the base class works only with the underlying core collection.
 */
using System;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  internal sealed class IndirectDomainCollection : CoreDomainCollection
  {
    private readonly RelationId m_RedirectionId;
    
    public IndirectDomainCollection(DomainObject anchor, RelationId relationId, RelationId redirectionId, DomainCollectionKind kind) :
      base(anchor, anchor.CoreObject.GetLinkedObjects(relationId, kind == DomainCollectionKind.Auto ? GetLinkedObjectsFlags.Default : GetLinkedObjectsFlags.KeyValue), kind, 0)
    {
      m_RedirectionId = redirectionId;
    }

    protected override IDomainObject ToDomainObject(ICoreObject coreObject, bool throwOnError)
    {
      // The domain object shown is the redirect target, not the core object stored in the
      // collection.
      coreObject = coreObject.GetLinkedObject(m_RedirectionId, GetLinkedObjectsFlags.Default);
      return base.ToDomainObject(coreObject, throwOnError);
    }

    protected override Int32 ToSourceIndex(DomainObject domainObject)
    {
      ICoreObject llcCore = domainObject.CoreObject;
      Int32 sourceIndex = 0;
      // Linear scan that redirects each stored entry and compares it with the object's core;
      // returns the position of the first match, or -1 when no entry redirects to it.
      foreach (ICoreObject coreObject in m_CoreCollection)
      {
        if (coreObject.GetLinkedObject(m_RedirectionId, GetLinkedObjectsFlags.Default) == llcCore)
        {
          return sourceIndex;
        }
        sourceIndex++;
      }
      return -1;
    }
  }
}
