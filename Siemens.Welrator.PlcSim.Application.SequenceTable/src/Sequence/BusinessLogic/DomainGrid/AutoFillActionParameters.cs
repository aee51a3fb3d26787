/*
 * Copies the ActionParameter text from a source grid row to the fill target through the
 * setAttribute delegate.
 */
using System;
using Siemens.Automation.DomainServices;

namespace Siemens.Welrator.PlcSim.Sequence.BusinessLogic.DomainGrid
{
    public class AutoFillActionParameters
    {
        private readonly Action<string, object> SetAttribute;

        public AutoFillActionParameters(Action<string, object> setAttribute)
        {
            // A null delegate leaves the field null, so Fill needs a non-null delegate to write.
            if (setAttribute == null)
            {
                return;
            }
            SetAttribute = setAttribute;
        }

        public void Fill(IDomainGridObject source)
        {
            var actionParameter = source.GetStringAttribute("ActionParameter");
            SetAttribute("ActionParameter", actionParameter);
        }
    }
}
