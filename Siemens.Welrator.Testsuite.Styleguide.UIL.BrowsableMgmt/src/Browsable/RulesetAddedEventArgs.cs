/*
 * Carries the browsable of a newly created ruleset to handlers that react to a ruleset being
 * added.
 */
using System;
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable
{
    internal class RulesetAddedEventArgs : EventArgs
    {
        public IBrowsable Ruleset { get; }

        public RulesetAddedEventArgs(IBrowsable createdRuleset)
        {
            this.Ruleset = createdRuleset;
        }
    }
}
