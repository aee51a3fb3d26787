using Siemens.Automation.ObjectFrame;

namespace Siemens.MC.Drives.Dcc.DccLogic.CoreModel
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "18.0.1.0")]
    internal interface IDccChartAdjustmentData : IAttributeSet
    {
        CoreMap DccChartIDMappings
        {
            get;
            set;
        }

        CoreMap DccConnections
        {
            get;
            set;
        }

        CoreMap DccParameterValues
        {
            get;
            set;
        }

    }
}
