using System.Globalization;
using System.Numerics;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;
using System;

namespace Siemens.Welrator.Testsuite.Common.Semantics.TypeValidators
{
    /// <summary>
    /// This class include validation of DTL type value.
    /// </summary>
    public class DTLChecker : ITypeChecker
    {
        /// <summary>
        /// minimum limit of the DTL,
        /// equals to 1970-01-01-00:00:00.0000000(DTL#1970-01-01-00:00:00.0000000) in nanoseconds
        /// </summary>
        private readonly BigInteger m_minDateTime;

        /// <summary>
        /// maximum limit of DTL,
        /// equals to 2262-04-11-23:47:16.854775807(DTL#2262-04-11-23:47:16.854775807) in nanoseconds
        /// </summary>
        private readonly BigInteger m_maxDateTime;

        /// <summary>
        /// Field initializers run before the constructor body, so the extractor is ready for the
        /// limit conversions.
        /// </summary>
        private DataExtractor dataExtractor = new DataExtractor();

        /// <summary>
        /// Initializes a new instance of the <see cref="DTLChecker" /> class.
        /// calculate the minmum and maximum limit of the DTL in NanoSeconds
        /// </summary>
        public DTLChecker()
        {
            // The lower limit is midnight at the start of the first day, with zero nanoseconds.
            m_minDateTime = dataExtractor.ConvertDateTimeInNanoSeconds(1970, 01, 01, 00, 00, 00, 0000000);
            // The upper limit carries a fraction of 854775807 ns, so it is exact to the
            // nanosecond.
            m_maxDateTime = dataExtractor.ConvertDateTimeInNanoSeconds(2262, 04, 11, 23, 47, 16, 854775807);
        }

        /// <summary>
        /// Validate type value.
        /// </summary>
        /// <param name="value">Type Value</param>
        /// <returns>ErrorCodes after Comparison.</returns>

        public ErrorCodes ValidateType(string value)
        {
            // Empty strings are not valid.
            if (string.IsNullOrWhiteSpace(value))
            {
                return ErrorCodes.PIN_CONNECTION_CONST_VALUE_IS_EMPTY;
            }

            string dateTimevalue;
            //Check whether conventional notation is getting used or not
            if (value.ToLower(CultureInfo.InvariantCulture).StartsWith("dtl#"))
            {
                //Skip the prefix 'dtl#' to separate the actual value and removed the prefix coming from user input
                var PrefixLength = "dtl#".Length;
                // The prefix is matched case-insensitively but cut by length from the original
                // text.
                dateTimevalue = value.Substring(PrefixLength, value.Length - PrefixLength);

                // The third hyphen separates the date from the time of day. For example,
                // "2000-01-02-03:04:05.1" splits into "2000-01-02" and "03:04:05.1".
                var dateEndIndexPosition = dataExtractor.GetNthIndex(dateTimevalue, '-', 3);
                var dateTime = dateTimevalue.Substring(0, dateEndIndexPosition);
                var ltod = dateTimevalue.Substring(dateEndIndexPosition + 1);
                // The nanoseconds of the time part are computed here, before the syntax check
                // below.
                var nanoSecInLTOD = dataExtractor.GetTotalNanoSecondsForLtod(ltod);

                DateTime temp;
                // Hyphens and underscores are adjusted only for this syntax check. The parts used
                // below keep their original text.
                if (DateTime.TryParse(dateTimevalue.Replace('-', ' ').Replace("_", ""), out temp))
                {
                    // Only the date part is parsed here. The whole time of day, down to the
                    // nanosecond, comes from nanoSecInLTOD.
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
            // Reached when the DTL# prefix is missing or the whole value does not parse.
            return ErrorCodes.SEMANTIC_UNKNOWN_ERROR;
        }

        /// <summary>
        /// This is not required for DTL type. Hence kept it as a dummy.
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
