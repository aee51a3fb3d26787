/*
 * Evaluates an assertion operator between an actual runtime value and one or two expected values.
 * CompareValues sends DATE_AND_TIME, DTL and LDT to a type-specific comparator looked up in a
 * table, and sends every other type to C# operators bound at run time. For InRange,
 * expectedValue[0] is the lower bound and expectedValue[1] the upper bound, both inclusive.
 * Exceptions raised inside either switch are rethrown as InvalidOperationException naming the
 * assert type.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Enums;
using Siemens.Welrator.Testsuite.Common.Resources.DataType;
using Siemens.Renrebex.Testsuite.Runtime.Comparators;
using Siemens.Renrebex.Testsuite.Runtime.Interfaces;

namespace Siemens.Welrator.Testsuite.SystemTest.Interpreter.Utility
{
    internal class AssertComparator
    {
        /// <summary>
        /// Whether a data type appears as a key here decides which comparison path CompareValues
        /// takes.
        /// </summary>
        private Dictionary<DataType, IDataTypeComparators> m_StructedDatatypes = new Dictionary<DataType, IDataTypeComparators>()
        {
            { DataType.DATE_AND_TIME, new DateTimeComparators() },
            { DataType.DTL, new DTLComparator() },
            {DataType.LDT,new LDTComparator()},

        };
        internal bool CompareValues(AssertTypes assertType, dynamic actualValue, object[] expectedValue, DataType dataType)
        {
            if (m_StructedDatatypes.ContainsKey(dataType))
            {
                return StructuredDataTypeComparators(assertType, actualValue, expectedValue, dataType);
            }
            else
            {
                return DefaultComparators(assertType, actualValue, expectedValue);
            }
        }

        private bool DefaultComparators(AssertTypes assertType, dynamic actualValue, dynamic[] expectedValue)
        {
            try
            {
                switch (assertType)
                {
                    case AssertTypes.Equal:
                        // With dynamic operands the operator is chosen from the runtime types, so
                        // unsupported operand pairs fail here and are caught below.
                        return actualValue == expectedValue[0];
                    case AssertTypes.NotEqual:
                        return actualValue != expectedValue[0];
                    case AssertTypes.GreaterThan:
                        return actualValue > expectedValue[0];
                    case AssertTypes.GreaterThanOrEqual:
                        return actualValue >= expectedValue[0];
                    case AssertTypes.LessThan:
                        return actualValue < expectedValue[0];
                    case AssertTypes.LessThanOrEqual:
                        return actualValue <= expectedValue[0];
                    case AssertTypes.InRange:
                        // Inclusive at both ends: actual 5 with expected {1, 5} gives true. A
                        // single expected value throws on index 1, which is reported as
                        // unsupported.
                        return (actualValue >= expectedValue[0] && actualValue <= expectedValue[1]);
                    default:
                        throw new InvalidOperationException(assertType.ToString() + " is not Supported");
                }
            }
            catch (Exception)
            {
                // Type mismatches and a missing upper bound end up with the same message as an
                // unknown assert type.
                throw new InvalidOperationException(assertType.ToString() + " is not Supported");
            }

        }

        private bool StructuredDataTypeComparators(AssertTypes assertType, dynamic actualValue, dynamic[] expectedValue, DataType dataType)
        {
            IDataTypeComparators valueComparator = m_StructedDatatypes[dataType];
            // This call sits outside the try, so comparator exceptions propagate unchanged. It
            // runs before the assert type is examined and always needs expectedValue[0].
            dynamic compareValue = valueComparator.CompareValues(actualValue, expectedValue[0]);
            try
            {
                switch (assertType)
                {
                    case AssertTypes.Equal:
                        return compareValue == 0;
                    case AssertTypes.NotEqual:
                        return compareValue != 0;
                    case AssertTypes.GreaterThan:
                        // Strict tests match exactly 1 or -1, while the non-strict ones test only
                        // the sign. A comparator returning 2 would make GreaterThan false but
                        // GreaterThanOrEqual true.
                        return compareValue == 1;
                    case AssertTypes.GreaterThanOrEqual:
                        return compareValue >= 0;
                    case AssertTypes.LessThan:
                        return compareValue == -1;
                    case AssertTypes.LessThanOrEqual:
                        return compareValue <= 0;
                    case AssertTypes.InRange:
                        return AsserInRangeCheck(actualValue, expectedValue, valueComparator, compareValue);
                    default:
                        throw new InvalidOperationException(assertType.ToString() + " is not Supported");
                }
            }
            catch (Exception)
            {
                throw new InvalidOperationException(assertType.ToString() + " is not Supported");
            }
        }

        private bool AsserInRangeCheck(dynamic actualValue, dynamic[] expectedValue, IDataTypeComparators valueComparator, dynamic minRangeComparision)
        {
            // The result passed in is reused as the lower-bound check, so only the upper bound is
            // compared here. For example, a lower result of 1 and an upper result of -1 gives
            // true.
            dynamic maxRangeCompare = valueComparator.CompareValues(actualValue, expectedValue[1]);
            return (minRangeComparision >= 0 && (maxRangeCompare <= 0));//true or false
        }
    }
}
