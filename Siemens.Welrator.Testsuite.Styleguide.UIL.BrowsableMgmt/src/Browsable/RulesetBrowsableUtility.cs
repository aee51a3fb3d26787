/*
 * Locates ruleset data in the browsing tree. Two overloads get the RulesetCollection from the
 * "RulesetBrowsingExtension" that a working context's DLC manager loads. One reads the extension's
 * collection service directly, and the other asks for the aggregated children of a styleguide
 * folder. The extension method GetRulesetBrowsable climbs ParentBrowsable links from a rule,
 * property or attribute node up to the ruleset that owns it. The browsable type name decides how
 * many levels to climb.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Base.BL.Model;
using Siemens.Welrator.Testsuite.Base.UIL.Component.BrowsingExtension.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable
{
    static class RulesetBrowsableUtility
    {
        internal static RulesetCollection GetRulesetCollection(SessionInformation factoryInstance)
        {
            // The cast throws InvalidCastException if the extension's collection service is not a
            // RulesetCollection.
            return (RulesetCollection)factoryInstance.WorkingContextProvider.WorkingContext.DlcManager.Load("RulesetBrowsingExtension").GetService<IBrowsableCollection>();
        }

        internal static RulesetCollection GetRulesetCollection(ISessionInformation session, IBrowsable styleGuideFolder)
        {
            // Returns null for a null folder or for any type name other than the StyleguideFolder
            // type, so callers must handle null.
            if (styleGuideFolder == null || 
                styleGuideFolder.GetBrowsableType().TypeName != "Siemens.Automation.DomainModel.FolderData.StyleguideFolder")
                return null;

            if (session.WorkingContextProvider == null) // may be null for lazy loaded folders.
            {
                // The provider found on the folder is stored on the session, so later calls on the
                // same session take the earlier branch.
                session.WorkingContextProvider = styleGuideFolder.GetService<IWorkingContextProvider>();
            }

            // Falls back to the session's ViewWorkingContext when there is still no provider or
            // its WorkingContext is null.
            IWorkingContext styleGuideWorkingContext = session.WorkingContextProvider?.WorkingContext ?? session.ViewWorkingContext;

            IGenericBrowserBrowsingExtension extension = (IGenericBrowserBrowsingExtension)styleGuideWorkingContext
                                                                .DlcManager.Load("RulesetBrowsingExtension").GetService<IBaseBrowsingExtension>();

            // Requests only the "AggregatedElements" children of the folder and casts the result
            // to RulesetCollection.
            return (RulesetCollection) extension.GetAdditionalChildren(styleGuideFolder, new[] { "AggregatedElements" }, null, null, null);

        }

        /// <summary>
        /// Maps a node to its ruleset by type name, climbing one level for Rule, two for
        /// RuleProperty and AdditionalProperty, three for AdditionalPropertyAttribute, and none for
        /// Ruleset. It returns null for null input or any other type.
        /// </summary>
        internal static IBrowsable GetRulesetBrowsable(this IBrowsable browsable)
        {
            if (browsable == null)
                return null;

            switch (browsable.GetBrowsableType().TypeName)
            {
                // An empty row is resolved through the owner of its "Name" property. A Rule owner
                // climbs one level and an AdditionalProperty owner climbs two, while any other
                // owner is returned unchanged.
                case "Styleguide.Browsable.EmptyRow":
                    {
                        IBrowsable RuleOrAddProperty = (IBrowsable)browsable.GetService<IPropertyContainer>()["Name"].PropertyOwner;

                        if (RuleOrAddProperty.GetBrowsableType().TypeName == "Styleguide.Browsable.Rule")
                        {
                            RuleOrAddProperty = ((ParentBrowsable)RuleOrAddProperty.GetService<ParentBrowsable>()).Parent;
                        }
                        else
                        {
                            if (RuleOrAddProperty.GetBrowsableType().TypeName == "Styleguide.Browsable.AdditionalProperty")
                            {
                                var additionalPropertiesBrowsable = RuleOrAddProperty.GetService<ParentBrowsable>();
                                var rulePropertyBrowsable = additionalPropertiesBrowsable.Parent.GetService<ParentBrowsable>();
                                RuleOrAddProperty = rulePropertyBrowsable.Parent;
                            }
                        }
                        return RuleOrAddProperty;
                    }
                case "Styleguide.Browsable.Rule":
                    var ruleBrowsable = browsable.GetService<ParentBrowsable>();
                    return ruleBrowsable?.Parent;

                case "Styleguide.Browsable.RuleProperty":
                    var ruleProperty = browsable.GetService<ParentBrowsable>();
                    // Where a level has no ParentBrowsable service, the ?. operator turns the
                    // result into null instead of continuing the climb.
                    var ruleProperties = ruleProperty?.Parent.GetService<ParentBrowsable>();
                    return ruleProperties?.Parent;

                case "Styleguide.Browsable.AdditionalProperty":
                    var additionalProperties = browsable.GetService<ParentBrowsable>();
                    var ruleProperty2 = additionalProperties?.Parent.GetService<ParentBrowsable>();
                    return ruleProperty2?.Parent;
                case "Styleguide.Browsable.AdditionalPropertyAttribute":
                    var additionalPropertyAttribute = browsable.GetService<ParentBrowsable>();
                    var additionalProperties2 = additionalPropertyAttribute?.Parent.GetService<ParentBrowsable>();
                    var ruleProperty3 = additionalProperties2?.Parent.GetService<ParentBrowsable>();
                    return ruleProperty3?.Parent;
                case "Styleguide.Browsable.Ruleset":
                    return browsable;
            }

            // Unrecognised type names, including one that only differs in case, end up here as
            // null.
            return null;
        }

    }
}
