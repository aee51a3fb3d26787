/*
 * Data source over a browsable that keeps only objects of the tag data type; AtfProvider builds
 * one for each Tags read.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.DomainModel;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Filters;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest
{
    internal class TagSource : BrowsableSourceBase
    {
        public TagSource(IBrowsable browsable) : base(browsable)
        {}

        protected override AutoCompletionFilter GetFilter()
        {
            return Filters.Filters.TargetType(EAMTZTagData.FullName);
        }
    }
}
