/*
 * Resolves a common object ID into an additional-property browsable by walking the browsable tree
 * from ruleset to rule to additional property. The reader's string holds three semicolon-separated
 * ids, and each id selects one level of that tree. Clipboard resolution returns the source object
 * unchanged, or null when it is given XML. Cloning returns the same instance, so every working
 * context that clones this DLC shares one object.
 */
namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable
{
    using System;
    using Automation.Basics;
    using Automation.Basics.Browsing;
    using Automation.Basics.Extensions;
    using Automation.CommonServices.ClipboardService;
    using Automation.CommonServices.CommonObjectIdService;
    using Automation.CommonServices.CommonObjectIdService.Provider;
    using Siemens.Welrator.Testsuite.Common.PlatformEntity.Dlc;
    using BL;
    using BL.DomainLogic.Internal;
    using System.Linq;
    using System.Xml;
    #region Portable Class
    internal class AdditionalPropertyBrowsableDlcResolverSupport :
        BaseDlc,
        ICommonObjectIdResolver,
        IObjectResolver
    {

        public object Resolve(CommonObjectIdFormat format, ICommonObjectIdReader reader, object parent)
        {
            if (reader == null)
            {
                throw new ArgumentNullException(nameof(reader));
            }
            var rulesetBrowsedCollection = WorkingContext.DlcManager.Load("RulesetBrowsingExtension").GetService<IBrowsableCollection>();
            // Example: "r1;r2;p3" splits into three ids and the walk goes on, while "r1;r2" or
            // "r1;r2;p3;x" gives null right away.
            string[] parameters = reader.ReadString().Split(';');
            if (parameters.Length != 3)
                return null;
            string rulesetId = parameters[0];
            string ruleId = parameters[1];
            string additionalPropertyId = parameters[2];
            // Ids are compared as strings, and Find returns null when nothing matches. The
            // null-conditional chain below then passes that null through to the result instead of
            // throwing.
            var specificRuleset = rulesetBrowsedCollection.Cast<IBrowsable>().ToList().Find(x => x.GetService<IRulesetDO>().Id.ToString() == rulesetId);
            var specificRule = specificRuleset?.GetService<IBrowsableCollection>()?.Cast<IBrowsable>().ToList().Find(x => x.GetService<IRuleDO>().Id.ToString() == ruleId);
            var additionalPropertyCollection = specificRule?.GetService<AdditionalPropertyCollection>();
            // The third id is matched against each entry's IRuleDO Id string, and the first match
            // is returned.
            return additionalPropertyCollection?.Cast<IBrowsable>().ToList().Find(x => x.GetService<IRuleDO>().Id.ToString() == additionalPropertyId);
        }

        public object ResolveObject(IWorkingContext workingContext, XmlReader objectDescription, IClipboardTypeDescriptor clipboardType)
        {
            // XML object descriptions are not resolved here, so callers get null.
            return null;
        }

        public object ResolveObject(IWorkingContext workingContext, IClipboardFormattable sourceObject, IClipboardTypeDescriptor clipboardType)
        {
            return sourceObject;
        }

        protected override IDlc OnClone(IWorkingContext workingContext)
        {
            return this;
        }

        protected override string GetClassName()
        {
            return this.GetType().FullName;
        }

    }
    #endregion
}
