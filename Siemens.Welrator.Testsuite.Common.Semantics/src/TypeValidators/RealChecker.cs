/*
 * Validates a real literal in the same steps as a long real, but against single-precision ranges.
 * The text must match a decimal or exponent pattern and is parsed as a double. Zero is accepted
 * directly. Any other value must fall in the negative or positive float range, chosen by the
 * text's leading character.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;

namespace Siemens.Welrator.Testsuite.Common.Semantics.TypeValidators
{
    public class RealChecker : ITypeChecker
    {
        private const float NegativeScaleMin = -3.402823E+38f;
        private const float NegativeScaleMax = -1.175495E-39f;
        private const float PositiveScaleMin = 1.175495E-39f;
        private const float PositiveScaleMax = 3.402823E+38f;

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

            var regexMatch = Regex.IsMatch(value, @"^[-+]?[0-9]*\.?[0-9]+([eE][-+]?[0-9]+)?$");
            if (!regexMatch)
            {
                return ErrorCodes.Invalid;
            }

            // Parsing as double lets values beyond the float range, such as 3.5e38 or 1e-40, be
            // compared with the float limits and reported as OutOfRange.
            if (double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out var dblValue))
            {
                if (dblValue.Equals(0))
                {
                    return ErrorCodes.NoError;
                }

                if (value[0].Equals('-'))
                {
                    // Here the small-magnitude limit is exclusive and the large one inclusive; the
                    // positive test below splits its bounds the same way.
                    return dblValue >= NegativeScaleMin && dblValue < NegativeScaleMax
                                ? ErrorCodes.NoError
                                : ErrorCodes.OutOfRange;
                }

                return dblValue > PositiveScaleMin && dblValue <= PositiveScaleMax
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
