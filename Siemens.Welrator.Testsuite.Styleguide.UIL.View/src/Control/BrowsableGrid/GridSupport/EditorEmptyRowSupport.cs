/*
 * Supplies the editable empty row at the end of the ruleset grid and turns an edit in that row
 * into a new rule. CreateEmptyBrowsable wraps the given browsable and a property container into an
 * empty-row browsable. BrowsableCreator is its creation callback and this object is its type info.
 * An edit of Name or Type under a ruleset makes BrowsableCreator build a rule with
 * RuleCreateHandler and add it to the ruleset's RuleCollection. Any other edit produces no
 * browsable.
 */
namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.BrowsableGrid.GridSupport {
    using System;
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Automation.FrameApplication.BrowsableGridSupport.EditableEmptyRowSupport;
    using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyContainer;
    using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;
    using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
    using Siemens.Welrator.Testsuite.Styleguide.Common;
    using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
    using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic;
    using Siemens.Automation.Basics.Extensions;
    using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyAdapter;

    internal partial class EditorEmptyRowSupport : IEditableEmptyRowSupport, IBrowsableTypeInfo {

        /// <summary>
        /// The ruleset becomes the root-level context object. The empty row's hint text comes from
        /// the "Ruleset_EmptyRow" resource and is shown in the Name column.
        /// </summary>
        internal EditorEmptyRowSupport(IBrowsable rulesetBrowsable) {
            this.RootLevelContextObject = rulesetBrowsable;
            this.LastEmptyRowDisplayInfo = new LastEmptyRowInfo(new MultiLanguageString("Ruleset_EmptyRow", typeof(EditorResource)), "Name");
        }
        
        public IBrowsable CreateEmptyBrowsable(IBrowsable browsable) {
            if (browsable == null) {
                throw new System.ArgumentNullException("browsable");
            }
            // bParent is true for any browsable whose type name is not exactly
            // "Styleguide.Browsable.Ruleset", for example a rule row. It is passed with two empty
            // strings to build the row's property adapters.
            bool bParent = browsable.GetBrowsableType().TypeName != "Styleguide.Browsable.Ruleset";
            var basePropertyContainer = new BasePropertyContainer(CreateEmptyRowBrowsablePropertyAdapters(browsable, string.Empty, string.Empty, bParent));
            return EditableEmptyRowBrowsableFactory.Create(
                browsable,
                basePropertyContainer,
                BrowsableCreator,
                this);
        }
        private IBrowsable BrowsableCreator(CreateNewBrowsableParams arg) {
            if (arg == null) {
                throw new System.ArgumentNullException("arg");
            }

            // Only an empty row whose context is a ruleset can create anything. Returning null
            // means no new row is added.
            if (arg.ContextBrowsable.GetBrowsableType().TypeName != "Styleguide.Browsable.Ruleset")
                return null;

            IBrowsable contextBrowsable = arg.ContextBrowsable;
            // The ruleset's collection service must be a RuleCollection, because the cast throws
            // otherwise. The new rule is added through it at the end.
            RuleCollection ruleCollection = (RuleCollection)contextBrowsable.GetService<IBrowsableCollection>();

            IRuleDO ruleDO = null;
            // The "RuleTypeDefinition" config object supplies the items and the resource type used
            // below to map an entered type text back to its resource id.
            var configObject = Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess.StyleguideConfig.Instance.ConfigObjects["RuleTypeDefinition"];

            var sessionInformation = StyleguideManager.GetSessionInstance(contextBrowsable.GetService<IWorkingContextProvider>().WorkingContext);
            var ruleCreateHandler = new RuleCreateHandler();
            switch (arg.EditedPropertyName) {
                // Typing a name creates a "NameContainsRule" that carries the typed text as its
                // name.
                case "Name":
                    ruleDO = ruleCreateHandler.CreateRuleBrowsable(arg.EditedPropertyValue.ToString(),
                    "NameContainsRule",
                    contextBrowsable,
                    sessionInformation);
                    break;
                case "Type":
                    // The entered text is looked up among the configured rule types. If
                    // GetResourceId finds no match and returns null, the rule falls back to
                    // "NameContainsRule", and the rule is created with an empty name.
                    string RuleId = MultiLingualStringUtility.GetResourceId(
                        configObject.ConfigItems,
                        configObject.ResourceType,
                        arg.EditedPropertyValue.ToString()) ?? "NameContainsRule";
                    ruleDO = ruleCreateHandler.CreateRuleBrowsable(string.Empty
                    ,
                    RuleId,
                    contextBrowsable,
                    sessionInformation);
                    break;
                // Edits in any other column leave ruleDO null, so the method returns null below.
                default:
                    break;
            }

            if (ruleDO == null) {
                return null;
            }

            // The browsable returned by Add becomes the new row that replaces the edited empty
            // row.
            return ruleCollection.Add(ruleDO, contextBrowsable);
        }

        /// <summary>
        /// Information about the last empty row describing the display text and the column where
        /// the display text should be shown in.
        /// </summary>
        public LastEmptyRowInfo LastEmptyRowDisplayInfo {
            get;
            private set;
        }

        /// <summary>
        /// The root level context object.
        /// </summary>
        public IBrowsable RootLevelContextObject {
            get;
            private set;
        }

        #region IBrowsableTypeInfo Members

        string IBrowsableTypeInfo.TypeName {
            get {
                return "Styleguide.Browsable.EmptyRow";
            }
        }

        /// <summary>
        /// The same Default_Ruleset text is returned for the singular and the plural form.
        /// </summary>
        MultiLanguageString IBrowsableTypeInfo.GetLocalizedTypeName(bool plural) {
            return new MultiLanguageString(Siemens.Welrator.Testsuite.Styleguide.Common.Resources.Default_Ruleset);
        }

        IBrowsableTypeInfo[] IBrowsableTypeInfo.GetBaseTypes() {
            return new IBrowsableTypeInfo[] { };
        }

        string IBrowsableTypeInfo.GetNameOfNameAttribute() {
            return "Name";
        }

        /// <summary>
        /// The attribute name itself is used as its display name, without a lookup.
        /// </summary>
        MultiLanguageString IBrowsableTypeInfo.GetLocalizedAttributeName(string attributeName) {
            return attributeName;
        }

        ImageResource IBrowsableTypeInfo.GetIcon() {
            return null;
        }

        #endregion
    }
}
