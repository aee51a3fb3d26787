using System;
using Siemens.Welrator.Testsuite.ApplicationTest.Runtime;
using Siemens.Welrator.Testsuite.ApplicationTest.Runtime.Public;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Enums;
using Siemens.Welrator.Testsuite.ApplicationTest.Interpreter.Public;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Execution.Dependency.Validation
{
    /// <summary>
    /// Contains the actual data of the assert
    /// </summary>
    internal class AssertActualData
    {
        /// <summary>
        /// Action value
        /// </summary>
        public object ActualValue { get; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="plcMemberInformationOutputArgs">The output data of the assert</param>
        /// <param name="plcRuntime">The plc runtime whose data has to be validated</param>
        public AssertActualData(PlcMemberInformationOutputArgs plcMemberInformationOutputArgs, IPlcRuntime plcRuntime)
        {
            if (plcMemberInformationOutputArgs == null)
            {
                throw new ArgumentNullException("plcMemberInformationOutputArgs");
            }
            if (plcRuntime == null)
            {
                throw new ArgumentNullException("plcRuntime");
            }
            // The value starts as null with only the declared data type set; ReadTag fills it
            // through the ref parameter.
            var memberInfo = new MemberInformation()
                           {
                               Name = plcMemberInformationOutputArgs.PlcMemberName,
                               Value = new MemberValue(plcMemberInformationOutputArgs.PlcMemberDataType, null)
                           };

            // If the read fails, ActualValue stays null and no exception is raised here.
            if (plcRuntime.ReadTag(ref memberInfo) == false)
            {
                return;
            }
            ActualValue = memberInfo.Value.Value;
        }
    }
}
