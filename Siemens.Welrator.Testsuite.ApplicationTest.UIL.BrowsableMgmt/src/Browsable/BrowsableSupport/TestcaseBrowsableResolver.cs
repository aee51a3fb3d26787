namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable.BrowsableSupport
{
    using System;
    using System.Linq;
    using Automation.Basics.Browsing;
    using Automation.Basics.Extensions;   
    using Automation.CommonServices.ClipboardService;
    using Automation.CommonServices.CommonObjectIdService;
    using Automation.CommonServices.CommonObjectIdService.Provider;
    using Base.BL.DomainLogic.Internal;
    using AppManagement;
    using Utility;
    using Base.UIL.Component.Browsable;
    using Siemens.Welrator.Testsuite.Common.PlatformEntity.Dlc;    
    using Automation.Basics;

    /// <summary>
    /// Represents the CommonObjectId/clipboard based resolver for Tetcase.
    /// </summary>
    internal class TestcaseBrowsableResolver : BaseDlc,ICommonObjectIdResolver, IObjectResolver
    {
        /// <summary>
        /// Resolves the browsable for a ITestcaseDO.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="reader">The reader.</param>
        /// <param name="parent">Aggregated object.</param>
        /// <returns>Returns ITestcaseDO browsable.</returns>
        public object Resolve(CommonObjectIdFormat format,
                              ICommonObjectIdReader reader, object parent)
        {
            if (reader == null)
            {
                throw new ArgumentNullException(nameof(reader));
            }

            // Create object of TestcaseBrowsableUtility
            var testcaseBrowsableUtility = new TestcaseBrowsableUtility();
            // WorkingContext comes from BaseDlc. Since OnClone returns this, it is the same
            // instance in every context.
            var session = ApplicationTestManager.GetSessionInstance(WorkingContext);

            // The parent is cast to IBrowsable, so any other non-null type throws
            // InvalidCastException.
            var testcaseFolder = testcaseBrowsableUtility.GetApplicationTestFolder((IBrowsable)parent);
            var testcaseColl = testcaseBrowsableUtility.GetTestcaseCollection(session, testcaseFolder);
            // With no testcase collection the parent itself is returned, and the id is left unread
            // in the reader.
            if (testcaseColl == null)
            {
                return parent;
            }

            // Find the browsable for given Id
            var domainObjectId = reader.ReadString();
            // This matches the string WriteId stored against each item's Id.ToString(). ToList
            // takes a snapshot, and when nothing matches, Find returns null.
            return testcaseColl.Cast<IBrowsable>().ToList().Find(
                x => x.GetService<IDomainObject>().Id.ToString() == domainObjectId);
        }

        /// <summary>
        ///   <para>Gets the object from an object that can be sent through the clipboard.</para>
        /// </summary>
        ///
        /// <param name="workingContext"> The working context to perform operations in. </param>
        /// <param name="clipboardType"> The type of data to resolve. </param>
        /// <param name="sourceObject"> The object to retrieve the info from. </param>
        ///
        /// <returns>
        ///   <para> The clipboard object obtained from using the given clipboard object. </para>
        /// </returns>
        public object ResolveObject(
                IWorkingContext workingContext,
                IClipboardFormattable sourceObject,
                IClipboardTypeDescriptor clipboardType)
        {
            // Clipboard objects are never resolved here; this always returns null.
            return null;
        }

        /// <summary>
        ///   <para>Resolves the clipboard object from a xml data.</para>
        /// </summary>
        ///
        /// <param name="workingContext"> The working context to perform operations in. </param>
        /// <param name="objectDescription"> The xml blob to extract the info from. </param>
        /// <param name="clipboardType"> The type of data to resolve. </param>
        ///
        /// <returns>
        ///   <para> The clipboard object obtained from using the xml blob. </para>
        /// </returns>
        public object ResolveObject(
                IWorkingContext workingContext,
                System.Xml.XmlReader objectDescription,
                IClipboardTypeDescriptor clipboardType)
        {
            // Xml clipboard data is never resolved here; this always returns null.
            return null;
        }

        /// <summary>
        /// Clones this DLC for the given working context.
        /// </summary>
        /// <param name="workingContext"> The working context to perform operations in. </param>
        /// <returns>Returns this instance as the clone</returns>
        protected override IDlc OnClone(IWorkingContext workingContext)
        {
            // No per-context copy is made; every working context shares this instance.
            return this;
        }
        /// <summary>
        /// Gets the name of the class
        /// </summary>
        /// <returns> Returns the name of the class</returns>
        protected override string GetClassName()
        {
            return GetType().FullName;
        }
    }
}
