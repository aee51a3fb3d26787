/*
 * Accepts only one- or two-digit major and minor numbers joined by a dot, e.g. 3.12, not 3.123.
 */
using System.Text.RegularExpressions;

namespace Siemens.Welrator.Testsuite.Common.Validators
{
    public class VersionValidator
    {
        public bool IsValid(string property)
        {
            const string regEx = @"^\d{1,2}\.\d{1,2}$";
            if (!new Regex(regEx).IsMatch(property))
            {
                return false;
            }
            return true;
        }
    }
}
