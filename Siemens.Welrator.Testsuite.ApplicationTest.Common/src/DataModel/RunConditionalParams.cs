namespace Siemens.Welrator.Testsuite.ApplicationTest.Common.DataModel
{
    using Siemens.Welrator.Testsuite.Common.Resources.DataType;

    /// <summary>
    /// The condition of a run over cycles: the PLC member whose value ends the run, and that value.
    /// </summary>
    public class RunConditionalParams
    {
        public RunConditionalParams(string plcMemberName, DataType plcMemberDataType, string conditionValue)
        {
            this.PlcMemberName = plcMemberName;
            this.PlcMemberDataType = plcMemberDataType;
            this.ConditionValue = conditionValue;
        }

        public string PlcMemberName { get; }

        public DataType PlcMemberDataType { get; }

        public string ConditionValue { get; }
    }
}
