/*
 * Buffers the attributes of a domain object being created. ValidateParams checks the ObjectParams
 * against the object's domain type, keeps the target attributes, writes back TypeId and
 * CreatedObject and then validates the plain attributes through the base buffer.
 * CommitCustomValues later writes the kept target attributes into attribute set 701, so it must
 * follow ValidateParams to see them.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  internal sealed class DomainInitializer : AttributeBuffer
  {
    public DomainInitializer(DomainObject obj, AttributeMode mode, Int32 capacity = 0)
      : base(obj, mode, false, capacity)
    {
    }


    public IDictionary<String, Object> TargetAttributes
    {
      get { return m_TargetAttributes; }
    }


    public IEsResult ValidateParams(ObjectParams objectParams)
    {
      DomainObjectType expectedType = this.DomainObject.DomainType;

      // A TypeId of 0 skips the type check; any other id must pass IsTypeOf for the expected type.
      if (objectParams.TypeId != 0 && !expectedType.IsTypeOf(objectParams.TypeId))
      {
        String msg = String.Format("ObjectParams: Incompatible TypeId '{0}' (expected '{1}' / '{2}')",
                                   objectParams.TypeId, expectedType.Id, expectedType.Name);
        return EsResult.InvalidArgument(msg);
      }

      m_TargetAttributes = objectParams.TargetAttributes;

      // A null or empty dictionary needs no support for set 701, so it passes for any type.
      if (m_TargetAttributes != null && m_TargetAttributes.Count > 0)
      {
        if (!expectedType.SupportsAttributeSet(701))
        {
          String msg = String.Format("Object type '{0}' does not support TargetAttributes", expectedType.Name);
          return EsResult.InvalidArgument(msg);
        }
      }

      // The caller's params are changed: TypeId becomes the exact expected type id even when 0 or
      // another accepted id was passed.
      objectParams.TypeId = expectedType.Id;
      objectParams.CreatedObject = this.DomainObject;

      return base.ValidateValues(objectParams.Attributes);
    }


    /// <summary>
    /// With clear false and no target attributes nothing is written; with clear true the set is
    /// initialised even when the dictionary is null.
    /// </summary>
    public void CommitCustomValues(Boolean clear)
    {
      if (clear || m_TargetAttributes != null)
      {
        CustomAttributeSet customSet = this.DomainObject.Implementation.GetAttributeSet(this.DomainObject, 701);
        customSet.InitAttributes(clear, m_TargetAttributes);
      }
    }


    private IDictionary<String, Object> m_TargetAttributes;
  }
}
