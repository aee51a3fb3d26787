/*
 * Turns a stored common object id back into a ruleset browsable. It reads the domain object id
 * string and searches the parent's aggregated children, taken from the ruleset browsing extension,
 * for the ruleset with that id. Both clipboard overloads return null, and every clone request
 * returns this same instance.
 */
using System;
using System.Linq;
using System.Xml;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Welrator.Testsuite.Base.UIL.Component.BrowsingExtension.Internal;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Dlc;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable
{
    internal class RulesetBrowsableDlcResolverSupport : BaseDlc, ICommonObjectIdResolver, IObjectResolver
    {
        /// <summary>
        /// The parent must be an IBrowsable. The result is null when no child's domain id matches,
        /// because List.Find returns the default for a miss.
        /// </summary>
        public object Resolve(CommonObjectIdFormat format, ICommonObjectIdReader reader, object parent)
        {
            if (reader == null)
            {
                throw new ArgumentNullException(nameof(reader));
            }

            var baseBrowsingExtension = this.WorkingContext.DlcManager.Load("RulesetBrowsingExtension").GetService<IBaseBrowsingExtension>();
            IBrowsableCollection additionalChildren = baseBrowsingExtension.GetAdditionalChildren((IBrowsable)parent, new[] { "AggregatedElements" }, null, null, null);
            // Reads exactly one string, the domain object id, and compares it with each child's Id
            // converted by ToString.
            string domainObjectId = reader.ReadString();
            return additionalChildren
                .Cast<IBrowsable>()
                .ToList()
                .Find(x => x.GetService<IRulesetDO>().Id.ToString() == domainObjectId);
        }

        public object ResolveObject(IWorkingContext workingContext, IClipboardFormattable sourceObject, IClipboardTypeDescriptor clipboardType)
        {
            return null;
        }

        public object ResolveObject(IWorkingContext workingContext, XmlReader objectDescription, IClipboardTypeDescriptor clipboardType)
        {
            return null;
        }

        /// <summary>
        /// No copy is made; every working context that clones this resolver gets this same object.
        /// </summary>
        protected override IDlc OnClone(IWorkingContext workingContext)
        {
            return this;
        }

        protected override string GetClassName()
        {
            return this.GetType().FullName;
        }
    }
}
