/*
 * Contract for types that build the attribute rows shown for a rule.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable
{
    internal interface IRuleAttributeRowCreator
    {
        IBrowsableCollection GetRuleAttributeRows();
    }
}
