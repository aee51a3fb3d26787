/*
 * Copies the source row's Format attribute object as is, without conversion, to the fill target
 * through the setAttribute delegate.
 */
using System;
using Siemens.Automation.DomainServices;

namespace Siemens.Welrator.PlcSim.Sequence.BusinessLogic.DomainGrid
{
    class AutoFillDisplayFormat
    {
        readonly Action<string, object> SetAttribute;

        public AutoFillDisplayFormat(Action<string, object> setAttribute) 
        {
            // With a null delegate the field stays null and Fill cannot write.
            if (setAttribute == null)
            {
                return;
            }
            SetAttribute = setAttribute;
        }

        public void Fill(IDomainGridObject source) 
        {
            var format = source.GetAttribute("Format");
            SetAttribute("Format", format);
        }
    }
}
