namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable.BrowsableSupport
{
    using System;
    using Automation.Basics.Browsing;
    using Automation.Basics.Extensions;
    using Base.BL.DomainLogic.Internal;
    using Base.UIL.Component.Browsable;
    using Automation.CommonServices.CommonObjectIdService;
    using Automation.CommonServices.CommonObjectIdService.Provider;

    /// <summary>
    /// Represents the browsable Id Support for a testcase.
    /// </summary>
    internal class TestcaseBrowsableIdSupport : ICommonObjectIdSupport
    {
        /// <summary>
        /// Gets resolver DLC Id.
        /// </summary>
        public string ResolverDlcId => "TestcaseBrowsableCommonObjectIdResolver";

        /// <summary>
        /// Writes the identifier.
        /// </summary>
        /// <param name="commonObject">The common object.</param>
        /// <param name="format">The format.</param>
        /// <param name="writer">The writer.</param>
        /// <returns>returns Testcase aggregation object</returns>
        public object WriteId(object commonObject,
                              CommonObjectIdFormat format,
                              ICommonObjectIdWriter writer)
        {
            if (commonObject == null)
            {
                throw new ArgumentNullException(nameof(commonObject));
            }

            if (writer == null)
            {
                throw new ArgumentNullException(nameof(writer));
            }

            // The object must be an IBrowsable that serves IDomainObject and ParentBrowsable, as
            // Testcase does. Otherwise the cast or a lookup fails.
            var browsable = (IBrowsable) commonObject;
            var domainObject = browsable.GetService<IDomainObject>();
            // Only the domain object's Id is written. Resolve reads it back and compares it with
            // Id.ToString().
            writer.WriteString(domainObject.Id);

            // The parent folder is returned as the aggregation object. Resolve uses its parent
            // argument as an IBrowsable to find the test folder.
            return browsable.GetService<ParentBrowsable>().Parent;
        }
    }
}
