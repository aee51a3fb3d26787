using System;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.BrowsableSupport
{
    /// <summary>
    /// SystemTestcaseIdSupport implements de interface
    /// Siemens.Automation.CommonServices.CommonObjectIdService.Provider.ICommonObjectIDSupport.
    /// The SystemTestcaseIdSupport converts the SystemTestcaseBrowsables to its Id and write this Id into 
    /// the writer to serialize the SystemTestcaseBrowsables to enable their resolving 
    /// later on with the SystemTestcaseResolver.
    /// </summary>
    internal class SystemTestcaseBrowsableIdSupport : ICommonObjectIdSupport
    {
        /// <summary>
        /// Names the resolver used to read back ids written by WriteId; it has to match that
        /// resolver's registered id.
        /// </summary>
        public string ResolverDlcId { get { return "TestSuite.SystemTest.UIL.BrowsableCommonObjectIdResolver"; } }

        /// <summary>
        /// Converts the passed SystemTestcaseBrowsable to its Id. This Id is serialized using the provided writer to enable a later
        /// resolving of the SystemTestcaseBrowsablebrought with the SystemTestcaseResolver
        /// </summary>
        /// <param name="commonObject">The SystemTestcaseBrowsablesInformation whish shall be serialized.</param>
        /// <param name="format">The format of the common object id.</param>
        /// <param name="writer">The writer providing the functions to serialize the SystemTestcaseBrowsables Id.</param>
        public object WriteId(object commonObject, CommonObjectIdFormat format, ICommonObjectIdWriter writer)
        {
            if (commonObject == null)
            {
                throw new ArgumentNullException(nameof(commonObject));
            }

            if (writer == null)
            {
                throw new ArgumentNullException(nameof(writer));
            }

            // Any object that is not an IBrowsable throws InvalidCastException here.
            IBrowsable systemTestcaseBrowsable = (IBrowsable)commonObject;
            IDomainObject systemTestcase = systemTestcaseBrowsable.GetService<IDomainObject>();
            // Resolve compares each entry's Id.ToString() with this string, so both sides must
            // format the Id the same way.
            writer.WriteString(systemTestcase.Id);
            // Returns the parent browsable, not the written id.
            return systemTestcaseBrowsable.GetService<ParentBrowsable>().Parent;
        }
    }
}
