using System.Globalization;
using System.Numerics;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;
using System;

namespace Siemens.Welrator.Testsuite.Common.Semantics.TypeValidators
{
    /// <summary>
    /// This class is used to check LDT type.
    /// </summary>
    public class LDTChecker : ITypeChecker
    {
        /// <summary>
        /// minimum limit of the LDT,
        /// equals to 1970-01-01-00:00:00.000000000(LDT#1970-01-01-00:00:00.000000000) in nanoseconds
        /// </summary>
        private readonly BigInteger m_minDateTime; 

        /// <summary>
        /// maximum limit of LDT,
        /// equals to 2262-04-11-23:47:16.854775807(LDT#2262-04-11-23:47:16.854775807) in nanoseconds
        /// </summary>
        private readonly BigInteger m_maxDateTime; 

        /// <summary>
        /// This extractor is created by the field initializer before the constructor body runs and
        /// is used to build the limits.
        /// </summary>
        private DataExtractor dataExtractor = new DataExtractor();

        /// <summary>
        /// Initializes a new instance of the <see cref="LDTChecker" /> class.
        /// calculate the minmum and maximum limit of the LDT in NanoSeconds
        /// </summary>
        public LDTChecker()
        {
            // The lower limit is the first instant of the first day, with zero nanoseconds.
            m_minDateTime = dataExtractor.ConvertDateTimeInNanoSeconds(1970, 01, 01, 00, 00, 00, 00000000);
            // The upper limit includes the fraction 854775807 ns, so the check is exact to the
            // nanosecond.
            m_maxDateTime = dataExtractor.ConvertDateTimeInNanoSeconds(2262, 04, 11, 23, 47, 16, 854775807);
        } 

        /// <summary>
        /// Validate type value.
        /// </summary>
        /// <param name="value">Type Value</param>
        /// <returns>ErrorCodes.</returns>
        public ErrorCodes ValidateType(string value)
        {
            // Empty strings are not valid.
            if (string.IsNullOrWhiteSpace(value))
            {
                return ErrorCodes.PIN_CONNECTION_CONST_VALUE_IS_EMPTY;
            }

            string dateTimevalue;
            //Check whether conventional notation is getting used or not
            if (value.ToLower(CultureInfo.InvariantCulture).StartsWith("ldt#"))
            {
                //Skip the prefix 'ldt#' to separate the actual value and removed the prefix coming from user input
                var PrefixLength = "ldt#".Length;
                // The prefix is cut by length from the original text, whatever its case.
                dateTimevalue = value.Substring(PrefixLength, value.Length - PrefixLength);

                // The position of the third hyphen ends the date. For example,
                // "2000-01-02-03:04:05.1" gives the date "2000-01-02" and the time "03:04:05.1".
                var dateEndIndexPosition = dataExtractor.GetNthIndex(dateTimevalue, '-', 3);
                var dateTime = dateTimevalue.Substring(0, dateEndIndexPosition);
                var ltod = dateTimevalue.Substring(dateEndIndexPosition + 1);
                // The nanoseconds of the time part are computed before the syntax check below
                // runs.
                var nanoSecInLTOD = dataExtractor.GetTotalNanoSecondsForLtod(ltod);

                DateTime temp;
                // The replaced text is used only to decide whether the value parses. The date and
                // time parts above stay as the user wrote them.
                if (DateTime.TryParse(dateTimevalue.Replace('-', ' ').Replace("_", ""), out temp))
                {
                    // The time portion of the final value comes only from nanoSecInLTOD, added
                    // during the conversion.
                    var parsedDateTime = DateTime.Parse(dateTime);
                    var valueForDateTime = dataExtractor.ConvertDateTimeInNanoSeconds(parsedDateTime, new BigInteger(nanoSecInLTOD));

                    //if the user provided value is in the range then return true else false
                    if (m_minDateTime <= valueForDateTime && valueForDateTime <= m_maxDateTime)
                    {
                        return ErrorCodes.SEMANTIC_SUCCESS;
                    }
                    else
                    {
                        return ErrorCodes.PIN_CONNECTION_CONST_VALUE_EXCEEDS_LIMIT;
                    }
                }
            }
            // Covers both a missing LDT# prefix and unparsable text.
            return ErrorCodes.SEMANTIC_UNKNOWN_ERROR;
        }
        /// <summary>
        /// This is not required for LDT type. Hence kept it as a dummy.
        /// </summary>
        /// <param name="value1">First value to be checked</param>
        /// <param name="value2">second value to be checked</param>
        /// <returns>returns Equal always.</returns>
        public bool CompareValues(string value1, string value2)
        {
            return false;
        }
    }
}
