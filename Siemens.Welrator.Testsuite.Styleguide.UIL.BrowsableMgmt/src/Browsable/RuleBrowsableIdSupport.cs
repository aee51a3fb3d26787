/*
 * Writes a rule browsable's identity for the common object id service. WriteId formats the rule's
 * parent id and its own id with a resource format string, writes that one string, and returns the
 * owning ruleset browsable.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable
{
    internal class RuleBrowsableIdSupport : ICommonObjectIdSupport
    {
        #region ICommonObjectIdSupport Members

        /// <summary>
        /// The same text is returned by RuleAttributeRow.ObjectResolver, so both paths name one
        /// resolver.
        /// </summary>
        public string ResolverDlcId
        {
            get
            {
                return "RuleBrowsableCommonObjectIDResolver";
            }
        }

        public object WriteId(object commonObject, CommonObjectIdFormat format, ICommonObjectIdWriter writer)
        {
            if (commonObject == null)
            {
                throw new ArgumentNullException("commonObject");
            }

            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            // The cast throws InvalidCastException if commonObject is not a browsable.
            IBrowsable ruleBrowsable = (IBrowsable)commonObject;
            IDomainObject ruleDomainObject = ruleBrowsable.GetService<IDomainObject>();

            var stringToWrite = string.Format(EditorResource.Clipboard_IdGenerator,
                ruleDomainObject.ParentId,
                ruleDomainObject.Id);

            writer.WriteString(stringToWrite);
            // The return value is the ruleset browsable, not the written string.
            return RulesetBrowsableUtility.GetRulesetBrowsable(ruleBrowsable);
        }
        #endregion
    }
}
