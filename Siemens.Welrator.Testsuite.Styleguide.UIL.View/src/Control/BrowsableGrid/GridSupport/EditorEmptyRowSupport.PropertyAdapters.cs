namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.BrowsableGrid.GridSupport
{
    using System.Collections.Generic;
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Welrator.Testsuite.Base.UIL.Component.Intellisense;
    using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyAdapter;
    using Siemens.Welrator.Testsuite.Base.UIL.Component.TypeConverter;
    using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
    using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.PropertyValidator;

    internal partial class EditorEmptyRowSupport
    {
        /// <summary>
        /// The empty row's Name and Type cells, checked like a rule's (BrowsableCreator makes the rule from the
        /// one edited). Only a ruleset's empty row creates rules, so under any other parent both are read-only.
        /// </summary>
        private IEnumerable<IPropertyAdapter> CreateEmptyRowBrowsablePropertyAdapters(IBrowsable browsable, string name, string type, bool bParent)
        {
            var typeConfig = StyleguideConfig.Instance.ConfigObjects["RuleTypeDefinition"];
            var nameAdapter = new MultiLanguagePropertyAdapter("Name", new MultiLanguageString(name), null, null, new RuleNameValidator(), browsable, "Name", null, null);
            var typeAdapter = new MultiLanguagePropertyAdapter("Type", new MultiLanguageString(type), new MultiLanguageConverter(),
                new TestsuiteSolutionProvider(typeConfig.ConfigItems, typeConfig.ResourceType), new ListValidator(false, false, false),
                browsable, "Type", typeConfig.ConfigItems, typeConfig.ResourceType);
            nameAdapter.SetReadOnly(bParent);
            typeAdapter.SetReadOnly(bParent);
            return new IPropertyAdapter[] { nameAdapter, typeAdapter };
        }
    }
}
