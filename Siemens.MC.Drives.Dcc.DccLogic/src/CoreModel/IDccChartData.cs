using Siemens.Automation.ObjectFrame;

namespace Siemens.MC.Drives.Dcc.DccLogic.CoreModel
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "18.0.1.0")]
    internal interface IDccChartData : IAttributeSet
    {
        CoreMap CompileResult
        {
            get;
            set;
        }

        CoreMap DcbLibraries
        {
            get;
            set;
        }

        CoreMap DccParameterDescriptions
        {
            get;
            set;
        }

        CoreArrayString NVRamBlockHashes
        {
            get;
            set;
        }

    }
}
