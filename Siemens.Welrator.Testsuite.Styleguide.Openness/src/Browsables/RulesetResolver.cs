/*
 * A browsable provider that hands out an OpennessRuleset wrapper for any browsable it is asked
 * about. Cloning returns the same instance, so every working context shares one resolver.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Openness.Mapper;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Dlc;

namespace Siemens.Welrator.Testsuite.Styleguide.Openness.Browsables
{
    /// <summary>
    /// BaseDLC for ruleset.
    /// </summary>
    internal class RulesetResolver : BaseDlc, IBrowsableProvider
    {
        protected override IDlc OnClone(IWorkingContext workingContext)
        {
            return this;
        }

        protected override string GetClassName()
        {
            return GetType().FullName;
        }

        public bool TryGetBrowsable(IBrowsable inputBrowsable, IBrowsableTypeInfo browsableTypeInfo, string browsableTypeHint, out IBrowsable browsable)
        {
            // The type info and type hint are ignored, so this never returns false. A null input
            // still throws from the OpennessRuleset constructor.
            browsable = new OpennessRuleset(inputBrowsable);
            return true;
        }
    }
}
