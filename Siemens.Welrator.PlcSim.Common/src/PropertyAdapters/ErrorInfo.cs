using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.PlcSim.Common.PropertyAdapters
{
    /// <summary>
    /// The error a value validator fills in.
    /// </summary>
    public class ErrorInfo : IErrorInfo
    {
        public string ErrorDescription { get; set; }
        public ErrorState ErrorState { get; set; }
    }
}
