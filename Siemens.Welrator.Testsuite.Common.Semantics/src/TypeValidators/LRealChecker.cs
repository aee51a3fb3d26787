/*
 * Validates a long-real literal. After underscore removal, the text must match a plain decimal or
 * exponent pattern. It is then parsed as a double with the invariant culture, with zero accepted
 * separately, and checked against the normal double ranges.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;

namespace Siemens.Welrator.Testsuite.Common.Semantics.TypeValidators
{
    public class LRealChecker : ITypeChecker
    {
        private const double NegativeScaleMin = -1.7976931348623157E+308;
        private const double NegativeScaleMax = -2.2250738585072014E-308;
        private const double PositiveScaleMin = 2.2250738585072014E-308;
        private const double PositiveScaleMax = 1.7976931348623157E+308;

        public ErrorCodes ValidateType(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return ErrorCodes.EmptyValue;
            }

            value = value.Replace("_", "");
            if (string.IsNullOrWhiteSpace(value))
            {
                return ErrorCodes.EmptyValue;
            }

            // The pattern allows an optional sign, digits with at most one dot, at least one digit
            // after the dot and an optional exponent. So 1.5, .5 and -3e10 match, while 1., inf
            // and NaN give Invalid.
            var regexMatch = Regex.IsMatch(value, @"^[-+]?[0-9]*\.?[0-9]+([eE][-+]?[0-9]+)?$");
            if (!regexMatch)
            {
                return ErrorCodes.Invalid;
            }

            if (double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out var dblValue))
            {
                // Zero lies in the gap between the two ranges, so it is accepted before the range
                // tests; -0.0 also parses to zero.
                if (dblValue.Equals(0))
                {
                    return ErrorCodes.NoError;
                }

                // The branch is chosen by the text's first character, not the parsed sign. A
                // positive value below the smallest normal double, such as 1e-310, gives
                // OutOfRange, and so does an overflowing 1e400: infinity fails the range test, and
                // a failed parse reaches the final return.
                if (value[0].Equals('-'))
                {
                    return dblValue >= NegativeScaleMin && dblValue <= NegativeScaleMax
                                ? ErrorCodes.NoError
                                : ErrorCodes.OutOfRange;
                }

                return dblValue >= PositiveScaleMin && dblValue <= PositiveScaleMax
                        ? ErrorCodes.NoError
                        : ErrorCodes.OutOfRange;
            }

            return ErrorCodes.OutOfRange;
        }

        public bool CompareValues(string value1, string value2)
        {
            var helper = new SemanticHelper();
            return helper.CompareFloatBasedValues(value1, value2);
        }
    }
}
