/*
 * Default values for rule data, the meta-info XML, application info and a version number, held as
 * constants in a class that cannot be instantiated.
 */
namespace Siemens.Welrator.Testsuite.Styleguide.Common.Constants
{
    public class DefaultValue
    {
        public const string RuleData = @"";
        public const string MetaInfoSchema = @"<MetaInfo><Attribute key = ""SchemaVersion"" value=""18.1.1"" /><Attribute key = ""Author"" value=""" + @""" /><Attribute key = ""Version"" value=""0.1"" /><Attribute key = ""Comment"" value=""" + @""" /></MetaInfo>";
        public const string ApplicationInternalInfo = @"";
        /// <summary>
        /// Same number as the Version attribute written into MetaInfoSchema.
        /// </summary>
        public const double DefaultVersion = 0.1;

        private DefaultValue()
        {
        }
    }
}
