using System.Globalization;
using Siemens.Welrator.Testsuite.ApplicationTest.Interpreter.Public;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Enums;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses;
using System;
using Siemens.Welrator.Testsuite.ApplicationTest.Runtime.Public;
using Siemens.Welrator.Testsuite.Common.Resources.DataType;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Execution.Dependency.Validation
{
    /// <summary>
    /// Checks an assert against exactly one expected value. The PLC value is read once in the
    /// constructor, so CompareValue always compares that snapshot.
    /// </summary>
    class SingleExpectedValueValidator : IAssertValidator
    {
        private readonly SingleExpectedOutputArgs m_SingleExpectedOutputArgs;
        
        public SingleExpectedValueValidator(PlcMemberInformationOutputArgs memberInformationOutputArgs, IPlcRuntime plcRuntime)
        {
            // The runtime is checked first, so a null runtime throws before the arguments are
            // examined.
            if(plcRuntime == null)
            {
                throw new ArgumentNullException("plcRuntime");
            }

            // The `as` cast yields null for any argument that is not SingleExpectedOutputArgs, so
            // a non-null argument of another type also throws ArgumentNullException.
            m_SingleExpectedOutputArgs = memberInformationOutputArgs as SingleExpectedOutputArgs;
            if (m_SingleExpectedOutputArgs == null)
            {
                throw new ArgumentNullException("memberInformationOutputArgs");
            }
            
            // Invariant culture keeps the text independent of the machine's culture, e.g. 1.5
            // stays "1.5" and not "1,5", before it is converted by data type.
            var actualValueString = Convert.ToString(new AssertActualData(m_SingleExpectedOutputArgs, plcRuntime).ActualValue, CultureInfo.InvariantCulture);
            var dataValueConverter = new DataValueConverter();
            // Both sides are converted with the same member data type so the dynamic comparison
            // works on matching types.
            ActualValue = dataValueConverter.GetStandardValue(actualValueString, m_SingleExpectedOutputArgs.PlcMemberDataType);
            object expectedValue = dataValueConverter.GetStandardValue(m_SingleExpectedOutputArgs.PlcMemberExpectedValue, m_SingleExpectedOutputArgs.PlcMemberDataType);
            // A one-element array fits the interface; CompareValue reads only index 0.
            ExpectedValues = new object[] { expectedValue };

            AssertType = memberInformationOutputArgs.OperatorType;
        }

        /// <summary>
        /// Holds the actual value
        /// </summary>
        public dynamic ActualValue { get; }

        /// <summary>
        /// Holds the expected value
        /// </summary>
        public dynamic[] ExpectedValues { get; }

        object IAssertValidator.ActualValue
        {
            get { return ActualValue; }
        }

        object[] IAssertValidator.ExpectedValues
        {
            get { return ExpectedValues; }
        }

        /// <summary>
        /// Calls CompareValue function which compares the actual and expected value.       
        /// </summary>
        /// <returns>
        /// True - comparison operator is able to compare the actual and expected value,
        /// False - comparison operator is not able to compare the actual and expected value.
        /// </returns>
        public bool CompareValue()
        {
            return CompareValue(m_SingleExpectedOutputArgs.OperatorType, ActualValue, ExpectedValues[0]);
        }

        /// <summary>
        /// Assert type (probably expected comparison operator as in SingleExpectedOutputArgs.OperatorType) but may change to Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Enums.AssertTypes in the future.
        /// </summary>
        public AssertTypes AssertType { get; }

        /// <summary>
        /// This method is to compare the actual value and expected value
        /// </summary>
        /// <param name="operation">comparison operator</param>
        /// <param name="actualValue">actualValue</param>
        /// <param name="expectedValue">expectedValue</param>
        /// <returns></returns>
        private bool CompareValue(AssertTypes operation, dynamic actualValue, dynamic expectedValue)
        {
            // Operators bind at runtime through dynamic, so values without a matching operator
            // throw a binder exception rather than returning false.
            switch (operation)
            {
                case AssertTypes.Equal:
                    return actualValue == expectedValue;

                case AssertTypes.NotEqual:
                    return actualValue != expectedValue;

                case AssertTypes.GreaterThan:
                    return actualValue > expectedValue;

                case AssertTypes.GreaterThanOrEqual:
                    return actualValue >= expectedValue;

                case AssertTypes.LessThan:
                    return actualValue < expectedValue;

                case AssertTypes.LessThanOrEqual:
                    return actualValue <= expectedValue;

                // Other assert types throw, because only these six relational operators apply to
                // one expected value.
                default:
                    throw new InvalidOperationException(operation.ToString() + " is not permitted in SingleExpectedValueValidator");
            }
        }
    }
}
