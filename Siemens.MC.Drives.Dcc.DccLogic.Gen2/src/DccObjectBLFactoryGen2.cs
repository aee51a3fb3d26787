/*
 * Creates Gen2 business-logic objects by wrapping each parameter in UParameterGen2 together with
 * the pin comparer given at construction. Each wrapper uses that comparer to look up its input
 * BICO value.
 */
using System;
using System.Collections.Generic;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.CommonGen;
using Siemens.MC.Drives.Dcc.DccLogic.Common;

namespace Siemens.MC.Drives.Dcc.DccLogic.Gen2
{
    public class DccObjectBLFactoryGen2 : DccObjectBLFactory
    {
        private readonly IComparer<IComparable> m_PinComparer;

        public DccObjectBLFactoryGen2(IComparer<IComparable> pinComparer)
        {
            m_PinComparer = pinComparer;
        }

        public override IParameter DecorateParameter(IParameter decorandumParameter)
        {
            // An already wrapped parameter is returned unchanged, so decorating twice never nests
            // wrappers.
            if (decorandumParameter is UParameterGen2)
            {
                return decorandumParameter;
            }
            else
            {
                return new UParameterGen2(decorandumParameter, this, m_PinComparer);
            }
        }
    }
}
