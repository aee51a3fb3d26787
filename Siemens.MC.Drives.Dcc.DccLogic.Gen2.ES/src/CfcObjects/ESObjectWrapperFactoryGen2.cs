/*
 * Declares a Gen2 subtype of ESObjectWrapperFactory with only an empty constructor, so all its
 * behaviour comes from the base class.
 */
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.ESAdapter;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.Gen2.ESAdapter.CfcObjects
{
    internal class ESObjectWrapperFactoryGen2 : ESObjectWrapperFactory
    {
        public ESObjectWrapperFactoryGen2()
        {
        }

    }
}
