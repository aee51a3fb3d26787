/*
 * String property adapter for a global operand. It shows the text from the object info when there
 * is one and otherwise attribute 1 of the domain object. Validation reports results already stored
 * in object infos. It also listens to changes on the domain object itself, in addition to the base
 * class events.
 */
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  internal sealed class PropertyAdapterGlobalOperand : PropertyAdapterObjectInfo
  {
    public PropertyAdapterGlobalOperand(string name, IDomainObject extVariable)
      : base(name, extVariable, 1, typeof(string), null)
    {
    }

    public override object PropertyValue
    {
      get
      {
        // Prefers property 801 of the object info, converted to text. No object info, or a null or
        // empty text, falls back to attribute 1.
        var objectInfo = GetObjectInfo();
        if (objectInfo != null)
        {
          var value = Tools.ConvertToString(objectInfo.GetPropertyValue(801));
          if (!string.IsNullOrEmpty(value))
          {
            return value;
          }
        }

        return m_DomainObject.GetAttribute(1);
      }
    }

    public override bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
    {
      // The input value is never inspected. The stored result in property 803 is applied, with
      // null passed on when there is no object info. If that passes and the edited instance is of
      // type 30, the result in that instance's target-system object info is applied as well and
      // decides the outcome; when none is found, the first result stands.
      IEsResult result = null;
      IObjectInfo objectInfo = GetObjectInfo();
      if (objectInfo != null)
      {
        result = objectInfo.GetPropertyValue(803) as IEsResult;
      }

      var result2 = ApplyValidationResult(result, errorInfo);
      if (result2)
      {
        IDomainObject domainObject = (typeContext != null ? typeContext.Instance : null) as IDomainObject;
        if (domainObject.IsTypeOf(30))
        {
          var service = domainObject.GetService<TargetSystem>();
          var objectInfo2 = service?.GetObjectInfo(domainObject);
          var result3 = objectInfo2?.GetPropertyValue(803) as IEsResult;
          if (result3 != null)
          {
            result2 = ApplyValidationResult(result3, errorInfo);
          }
        }
      }

      return result2;
    }

    protected override void EnableEvent()
    {
      base.EnableEvent();
      // The extra handler is added after the base events and removed before them, so the two
      // subscriptions unwind in reverse order.
      m_DomainObject.ObjectChangedEvent += ObjectInfo_ObjectChangedEvent;
    }

    protected override void DisableEvent()
    {
      m_DomainObject.ObjectChangedEvent -= ObjectInfo_ObjectChangedEvent;
      base.DisableEvent();
    }
  }
}
