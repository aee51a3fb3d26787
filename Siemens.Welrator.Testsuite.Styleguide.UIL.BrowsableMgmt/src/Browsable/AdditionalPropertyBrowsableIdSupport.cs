/*
 * Writes the common object id for an additional-property row and returns that row's ruleset
 * browsable. The row's parent rule browsable comes from its ParentBrowsable service. The rule's
 * ParentId and Id are joined with the property's own Id, separated by semicolons, and written as
 * one string.
 */
using System;

using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable
{
  internal class AdditionalPropertyBrowsableIdSupport : ICommonObjectIdSupport
  {
    public string ResolverDlcId
    {
      get
      {
        return "AdditionalPropertyBrowsableCommonObjectIDResolver";
      }
    }

    public object WriteId(
      object commonObject,
      CommonObjectIdFormat format,
      ICommonObjectIdWriter writer)
    {
      if (commonObject == null)
        throw new ArgumentNullException(nameof (commonObject));
      if (writer == null)
        throw new ArgumentNullException(nameof (writer));
      // A commonObject that is not an IBrowsable fails here with an InvalidCastException. It does
      // not get an argument exception.
      IBrowsable additionalPropertyRow = (IBrowsable) commonObject;
      // The row must expose a ParentBrowsable service, and its Parent must expose the rule's
      // IDomainObject.
      IBrowsable parent = additionalPropertyRow.GetService<ParentBrowsable>().Parent;
      IDomainObject additionalPropertyObject = additionalPropertyRow.GetService<IDomainObject>();
      IDomainObject ruleObject = parent.GetService<IDomainObject>();
      // Example: rule parent id 5, rule id 7 and property id 9 give "5;7;9". Any reader of the id
      // has to split on the semicolons in this order.
      string data = ruleObject.ParentId + ";" + ruleObject.Id + ";" + additionalPropertyObject.Id;
      writer.WriteString(data);
      return RulesetBrowsableUtility.GetRulesetBrowsable(additionalPropertyRow);
    }
  }
}
