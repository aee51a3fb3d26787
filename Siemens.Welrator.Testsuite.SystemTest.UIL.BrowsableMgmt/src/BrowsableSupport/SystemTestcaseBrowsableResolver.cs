using System;
using System.Xml;
using System.Linq;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Browsables;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Dlc;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Utility;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.BrowsableSupport
{
    /// <summary>
    /// The SystemTestcaseIdResolver resolves the SystemTestcaseBrowsables stored in the clipboard.
    /// The SystemTestcaseBrowsables are identified by their DomainObject's Id.
    /// </summary>
    internal class SystemTestcaseBrowsableResolver : BaseDlc, ICommonObjectIdResolver, IObjectResolver
    {
        /// <summary>
        /// Resolves the SystemTestcaseBrowsable. The SystemTestcaseBrowsables are searched
        /// and returned using the DomainObject's Id available in the passed reader.
        /// </summary>
        /// <param name="format">The format of the common object id.</param>
        /// <param name="reader">The reader providing the SystemTestcaseBrowsables Id.</param>
        /// <param name="parent">The expected parent of the SystemTestcaseBrowsables.</param>
        /// <returns>The resolved SystemTestcaseBrowsables.</returns>
        public object Resolve(CommonObjectIdFormat format, ICommonObjectIdReader reader, Object parent)
        {
            if (reader == null)
            {
                throw new ArgumentNullException(nameof(reader));
            }

            TestcaseBrowsableUtility testcaseBrowsableUtility = new TestcaseBrowsableUtility();
            // Creates a session for this working context if none exists yet.
            var session = SessionManager.GetSessionMangerInstance.GetSessionInstance(WorkingContext);
            IBrowsable systemTestGroup = testcaseBrowsableUtility.GetSystemTestFolder((IBrowsable)parent);
            SystemTestcaseCollection testcaseCollection = testcaseBrowsableUtility.GetTestcaseCollection(session, systemTestGroup);

            // With no collection found, the parent itself is returned instead of null.
            if (testcaseCollection == null)
            {
                return parent;
            }

            // This is the string that WriteId wrote for the DO's Id.
            String domainObjectId = reader.ReadString();
            // Matches by Id.ToString(). The first match wins, and null is returned when nothing
            // matches.
            return testcaseCollection.Cast<IBrowsable>().ToList().Find(x => x.GetService<IDomainObject>().Id.ToString() == domainObjectId);
        }


        /// <summary>
        /// Always null; only the common object id path resolves test cases.
        /// </summary>
        public object ResolveObject(IWorkingContext workingContext, IClipboardFormattable sourceObject, IClipboardTypeDescriptor clipboardType)
        {
            return null;
        }

        /// <summary>
        /// Always null, like the overload above.
        /// </summary>
        public object ResolveObject(IWorkingContext workingContext, XmlReader objectDescription, IClipboardTypeDescriptor clipboardType)
        {
            return null;
        }

        protected override IDlc OnClone(IWorkingContext workingContext)
        {
            // Hands back this same instance rather than a copy.
            return this;
        }

        protected override string GetClassName()
        {
            return GetType().FullName;
        }
    }

}
