/*
 * Writes the common object id of a ruleset browsable as the single string of its domain object id,
 * and names the resolver id used to read it back. The commonObject must be an IBrowsable that
 * serves IDomainObject and ParentBrowsable, as Ruleset does. Null arguments throw
 * ArgumentNullException, and the parent browsable is returned as the call's result.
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
    internal class RulesetBrowsableIdSupport : ICommonObjectIdSupport
    {
        public string ResolverDlcId => "RulesetBrowsableCommonObjectIDResolver";

        public object WriteId(object commonObject, CommonObjectIdFormat format, ICommonObjectIdWriter writer)
        {
            if (commonObject == null)
            {
                throw new ArgumentNullException(nameof(commonObject));
            }

            if (writer == null)
            {
                throw new ArgumentNullException(nameof(writer));
            }

            var browsable = (IBrowsable)commonObject;
            var domainObject = browsable.GetService<IDomainObject>();
            writer.WriteString(domainObject.Id);
            return browsable.GetService<ParentBrowsable>().Parent;
        }
    }
}
