using System;
using System.Globalization;
using Siemens.Welrator.Testsuite.ApplicationTest.Runtime.Public;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Enums;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses;
using Siemens.Welrator.Testsuite.ApplicationTest.Interpreter.Public;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Execution.Dependency.Validation
{
    /// <summary>
    ///  It is the class to evaluate multiple expected values assertion.
    /// </summary>
    internal class MultipleExpectedValueValidator : IAssertValidator
    {
        /// <summary>
        /// Contains the multiple expected values assert
        /// </summary>
        private readonly MultipleExpectedOutputArgs m_MultipleExpectedOutputArgs;

        /// <summary>
        /// Constructor for the class
        /// </summary>
        /// <param name="memberInformationOutputArgs">Contains the actual value, the expected values and the operator(must be like to) of the assert</param>
        /// <param name="plcRuntime">The plc runtime whose data has to be validated</param>
        /// <exception cref="ArgumentNullException">If any parameter is null</exception>
        public MultipleExpectedValueValidator(PlcMemberInformationOutputArgs memberInformationOutputArgs, IPlcRuntime plcRuntime)
        {
            // plcRuntime is checked before the cast, so a null runtime is reported even when the
            // arguments are also invalid.
            if (plcRuntime == null)
            {
                throw new ArgumentNullException("plcRuntime");
            }
            // Because of the 'as' cast, a null argument and an argument of any other output type
            // both end up in the same ArgumentNullException.
            m_MultipleExpectedOutputArgs = memberInformationOutputArgs as MultipleExpectedOutputArgs;
            if (m_MultipleExpectedOutputArgs == null)
            {
                throw new ArgumentNullException("memberInformationOutputArgs");
            }

            // The tag is read once, here in the constructor, so CompareValue works on that
            // snapshot. The value is turned into an invariant-culture string first, so a value
            // like 1.5 is written "1.5" under any locale.
            dynamic actualValue = ((dynamic)new AssertActualData(m_MultipleExpectedOutputArgs, plcRuntime).ActualValue).ToString(CultureInfo.InvariantCulture);
            var dataValueConverter = new DataValueConverter();
            // The actual value, minimum and maximum are all converted with the same member data
            // type, so the dynamic comparison works on matching types.
            ActualValue = dataValueConverter.GetStandardValue(actualValue, m_MultipleExpectedOutputArgs.PlcMemberDataType);

            object minExpectedValue = dataValueConverter.GetStandardValue(m_MultipleExpectedOutputArgs.PlcMemberMinimumExpectedValue, m_MultipleExpectedOutputArgs.PlcMemberDataType);
            object maxExpectedValue = dataValueConverter.GetStandardValue(m_MultipleExpectedOutputArgs.PlcMemberMaximumExpectedValue, m_MultipleExpectedOutputArgs.PlcMemberDataType);
            // Index 0 holds the minimum and index 1 the maximum. CompareValue and the logger's
            // parameter order depend on this.
            ExpectedValues = new object[] { minExpectedValue, maxExpectedValue };

            this.AssertType = memberInformationOutputArgs.OperatorType;
        }

        /// <summary>
        /// Action value
        /// </summary>
        public object ActualValue { get; }

        /// <summary>
        /// Expected values
        /// </summary>
        public object[] ExpectedValues { get; }

        /// <summary>
        /// Validates the multiple expected values assert
        /// </summary>
        /// <returns>true if the assert comparison succeeds</returns>
        public bool CompareValue()
        {
            // Only the like operator is accepted. Any other operator throws here, at compare time,
            // not at construction.
            if (m_MultipleExpectedOutputArgs.OperatorType != AssertTypes.like)
            {
                throw new InvalidOperationException(m_MultipleExpectedOutputArgs.OperatorType + " is not permitted in MultipleExpectedValueValidator");
            }

            // Both bounds are inclusive: with a minimum of 0 and a maximum of 10, the values 0 and
            // 10 pass and 11 fails. A minimum greater than the maximum never passes.
            return ((dynamic)ActualValue >= (dynamic)ExpectedValues[0]) && ((dynamic)ActualValue <= (dynamic)ExpectedValues[1]);
        }

        /// <summary>
        /// Enumeration for various Assert Types
        /// </summary>
        public AssertTypes AssertType { get; }
    }
}
