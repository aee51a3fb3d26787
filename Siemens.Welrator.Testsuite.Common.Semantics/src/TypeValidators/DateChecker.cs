/*
 * Checks a date constant written as date# or d# in either case. It returns empty for blank input,
 * unknown for another prefix or unparseable text, and exceeds-limit for dates outside 1990-01-01
 * to 2169-06-06 inclusive.
 */
using System;
using System.Globalization;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;
namespace Siemens.Welrator.Testsuite.Common.Semantics.TypeValidators
{
    class DateChecker : ITypeChecker {
        private readonly DateTime m_minLimit;
        private readonly DateTime m_maxlimit;

        /// <summary>
        /// Both limits fall at midnight, so the upper bound is the very start of 2169-06-06.
        /// </summary>
        public DateChecker() {
                m_minLimit = new DateTime(1990, 1, 1);
                m_maxlimit = new DateTime(2169, 6, 6);
            }
        /// <summary>
        /// Always returns false, whatever the inputs.
        /// </summary>
        public bool CompareValues(string value1, string value2) {
            return false;
        }

        public ErrorCodes ValidateType(string value) {
            if (string.IsNullOrWhiteSpace(value)) {
                return ErrorCodes.PIN_CONNECTION_CONST_VALUE_IS_EMPTY;
            }

            string dateTimeValue;
            if (value.ToLower(CultureInfo.InvariantCulture).StartsWith("date#")) {
                dateTimeValue = value.Substring("date#".Length, value.Length - "date#".Length);
            } else if (value.ToLower(CultureInfo.InvariantCulture).StartsWith("d#")) {
                dateTimeValue = value.Substring("d#".Length, value.Length - "d#".Length);
            } else {
                return ErrorCodes.SEMANTIC_UNKNOWN_ERROR;
            }

            DateTime userProvidedValue;
            // Parsing follows the current culture and accepts a time part, so d#2169-06-06 10:00
            // falls after the upper bound and gets exceeds-limit.
            if (DateTime.TryParse(dateTimeValue, out userProvidedValue)) {
                // maxlimit holds the comparison with the lower bound and minlimit the one with the
                // upper bound; both ends are inclusive.
                var maxlimit = DateTime.Compare(userProvidedValue, m_minLimit);
                var minlimit = DateTime.Compare(userProvidedValue, m_maxlimit);
                if (maxlimit >= 0 && minlimit <= 0) {
                    return ErrorCodes.SEMANTIC_SUCCESS;
                } else {
                    return ErrorCodes.PIN_CONNECTION_CONST_VALUE_EXCEEDS_LIMIT;
                }
            } else {
                return ErrorCodes.SEMANTIC_UNKNOWN_ERROR;
            }
        }
    }
}
