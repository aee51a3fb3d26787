/*
 * Adds or removes one handler on each rule's Type property, so that a type change reaches
 * RuleTypeAdapter_PropertyChanged.
 */
namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.BrowsableGrid
{
    using System.Collections.Generic;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Automation.Basics.Extensions;

    internal partial class RulesetEditorView
    {
        /// <summary>
        /// A rule's type change collapses its row (RuleTypeAdapter_PropertyChanged).
        /// </summary>
        private void RegisterForRulePropertyChangesEvents(List<IBrowsable> ruleList)
        {
            foreach (var rule in ruleList)
            {
                // Each call adds another subscription, so registering the same rule twice makes
                // the handler run twice per change.
                rule.GetService<IPropertyContainer>()["Type"].PropertyChanged += RuleTypeAdapter_PropertyChanged;
            }
        }

        private void UnRegisterForRulePropertyChangesEvents()
        {
            // Removal walks the current Rules of m_RulesetBrowsable, not the list that was passed
            // when registering.
            foreach (IBrowsable rule in m_RulesetBrowsable.Rules)
            {
                rule.GetService<IPropertyContainer>()["Type"].PropertyChanged -= RuleTypeAdapter_PropertyChanged;
            }
        }
    }
}
