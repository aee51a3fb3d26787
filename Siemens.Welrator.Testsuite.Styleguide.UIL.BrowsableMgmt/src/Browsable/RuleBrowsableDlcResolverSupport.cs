/*
 * Turns a serialized rule reference back into the rule browsable. Resolve reads one string from
 * the reader, splits it on ';' into a ruleset id and a rule id, finds the ruleset among the root
 * browsables of the "RulesetBrowsingExtension" DLC, then looks for the rule among that ruleset's
 * children. Clipboard resolution returns an in-memory source object as is and gives null for an
 * XML description.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Dlc;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Automation.Basics.Extensions;
using System.Linq;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable
{
    internal class RuleBrowsableDlcResolverSupport : BaseDlc, Siemens.Automation.CommonServices.CommonObjectIdService.Provider.ICommonObjectIdResolver, Siemens.Automation.CommonServices.ClipboardService.IObjectResolver
    {
        public object Resolve(Siemens.Automation.CommonServices.CommonObjectIdService.CommonObjectIdFormat format, Siemens.Automation.CommonServices.CommonObjectIdService.Provider.ICommonObjectIdReader reader, object parent)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }
            // The root collection is loaded before the id string is read, so it is fetched even
            // when the string turns out to be malformed.
            IBrowsableCollection rootCollection = WorkingContext.DlcManager.Load("RulesetBrowsingExtension").GetService<IBrowsableCollection>();
            var ids = reader.ReadString().Split(';');
            // Any other count of parts, e.g. "a;b;c" (three) or "a" (one), gives null instead of
            // an exception.
            if (ids.Length != 2)
            {
                return null;
            }

            string rulesetId = ids[0];
            string ruleId = ids[1];
            // Ids are compared as strings via ToString; Find yields null when no ruleset matches.
            var rulesetBrowsable = rootCollection.Cast<IBrowsable>().ToList().Find(x => x.GetService<IRulesetDO>().Id.ToString() == rulesetId);
            var rulesCollection = rulesetBrowsable?.GetService<IBrowsableCollection>();
            // A missing ruleset and a ruleset without a child collection both end here as null.
            if (rulesCollection == null)
            {
                return null;
            }

            // Null when no rule in the found ruleset has a matching id.
            return rulesCollection.Cast<IBrowsable>().ToList().Find(x => x.GetService<IRuleDO>().Id.ToString() == ruleId);
        }
        public object ResolveObject(IWorkingContext workingContext, Siemens.Automation.CommonServices.ClipboardService.IClipboardFormattable sourceObject, Siemens.Automation.CommonServices.ClipboardService.IClipboardTypeDescriptor clipboardType)
        {
            return sourceObject;
        }

        public object ResolveObject(IWorkingContext workingContext, System.Xml.XmlReader objectDescription, Siemens.Automation.CommonServices.ClipboardService.IClipboardTypeDescriptor clipboardType)
        {
            return null;
        }
        /// <summary>
        /// Cloning hands back this same instance rather than a new one.
        /// </summary>
        protected override IDlc OnClone(IWorkingContext workingContext)
        {
            return this;
        }

        protected override string GetClassName()
        {
            return GetType().FullName;
        }
    }
}
