using Siemens.Automation.ObjectFrame;

namespace Siemens.MC.Drives.Dcc.DccLogic.CoreModel
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "18.0.1.0")]
    internal interface IDccChartSourceData : IAttributeSet
    {
        CoreBlob AuthenticationTag
        {
            get;
            set;
        }

        CoreBlob Data
        {
            get;
            set;
        }

        string EncryptionID
        {
            get;
            set;
        }

        CoreBlob InitializationVector
        {
            get;
            set;
        }

        CoreBlob Salt
        {
            get;
            set;
        }

    }
}
