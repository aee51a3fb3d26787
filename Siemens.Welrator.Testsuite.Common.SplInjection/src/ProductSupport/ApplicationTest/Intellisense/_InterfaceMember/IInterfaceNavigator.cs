/*
 * Walks a PartList through interface members: Navigate reports the scope it reached along with an
 * error code, while Member, MemberName and Children describe the current member.
 */
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.Common.Intellisense._Parse;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Intellisense._InterfaceMember
{
    public enum NavigatorScope
    {
        Invalid, DataBlock, StructuredTag,
        /// <summary>
        /// NotFound aliases Invalid, so a failed lookup and an invalid scope share the value 0 and
        /// cannot be told apart.
        /// </summary>
        NotFound = Invalid
    }

    public interface IInterfaceNavigator
    {
        ITiaObject Member { get; }

        string MemberName { get; }

        IEnumerable<ITiaObject> Children { get; }

        NavigatorScope Navigate(PartList Parts, out ErrorCodes errorCodes);
    }
}
