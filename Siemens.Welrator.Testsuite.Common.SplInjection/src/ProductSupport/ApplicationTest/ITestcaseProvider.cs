/*
 * Gives tests access to a target's data: DataBlocks and Tags are filterable sources, navigators
 * resolve a PartList into interface members, and GetTagBrowsable looks up a tag by name. SetTarget
 * takes the browsable that acts as the target.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Data;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Filters;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Intellisense._InterfaceMember;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.Common.Intellisense._Parse;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest
{
    public interface ITestcaseProvider
    {
        IDataSource<IBrowsable> DataBlocks { get; }

        IDataSource<IBrowsable> Tags { get; }

        IInterfaceNavigator GetInterfaceNavigator(PartList parts);

        /// <summary>
        /// Unlike GetInterfaceNavigator, it also hands back an ErrorCodes value through an out
        /// parameter for the semantic check.
        /// </summary>
        IInterfaceNavigator GetInterfaceNavigatorForSemanticCheck(PartList parts, out ErrorCodes errorCode);

        IBrowsable GetTagBrowsable(string name);

        void SetTarget(IBrowsable targetBrowsable);
    }
}
