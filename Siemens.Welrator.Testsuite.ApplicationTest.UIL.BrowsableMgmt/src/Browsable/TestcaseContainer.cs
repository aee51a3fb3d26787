namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Automation.Basics;
    using Automation.Basics.DataBinding;
    using Automation.Basics.Browsing;

    using BL.DomainLogic.Internal;
    using Validator;
    using Siemens.Welrator.Testsuite.Common.Resources.Resources;
    using Base.UIL.Component.PropertyContainer;
    using Base.UIL.Component.PropertyAdapter;
    using AppManagement;
    using Base.BL.DomainLogic.Internal;

    /// <summary>
    /// Represents the container which holds the information required for the
    /// presentation of a ITestcaseDO object in TestSuite.
    /// </summary>
    internal class TestcaseContainer
    {
        #region Members
        /// <summary>
        /// Holds ITestcaseDO object passed as parameter.
        /// </summary>
        private readonly ITestcaseDO                m_TestcaseDO;
        #endregion
        
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the TestcaseContainer class.
        /// </summary>
        /// <param name="testcaseDo">Holds the Testcase object.</param>
        /// <param name="parentBrowsable">Holds the ParentBrowsable object.</param>
        /// <param name="session">Holds the TestSuite session instance.</param>
        internal TestcaseContainer(ITestcaseDO testcaseDo,
                   IBrowsable parentBrowsable,
                   ISessionInformation session)
        {
            if (testcaseDo == null)
            {
                throw new ArgumentNullException(nameof(testcaseDo));
            }
            
            if (parentBrowsable == null)
            {
                throw new ArgumentNullException(nameof(parentBrowsable));
            }
        
            // This is the owning Testcase browsable, not the folder, so name edits are validated
            // and bound against the testcase.
            if (parentBrowsable.GetBrowsableType().TypeName !=
                "ApplicationTest.Browsable.Testcase")
            {
                throw new ArgumentException("parentBrowsable is not of type: ApplicationTest.Browsable.Testcase");
            }
           
            m_TestcaseDO    = testcaseDo;

            //Create the property set and Add the collection to the BasePropertyContainer.

            // Name property
            var nameProperty = new BasePropertyAdapter<string>(
                "Name",
                testcaseDo.Name,
                null,
                null,
                new TestcaseNameValidator(testcaseDo,session),
                parentBrowsable,
                "Name");

            // Icon Property
            var iconAdapter = new BasePropertyAdapter<ImageResource>(
                "Icon",
                Icon(),
                null,
                null,
                null,
                parentBrowsable,
                "Icon");

            // Icon comes first, then Name, then Author, Version and Comment in that order.
            var propertyList = new List<IPropertyAdapter>
            {
                iconAdapter, nameProperty
            };

            var propertyAdapters = propertyList.Concat(GenerateMetaPropertyAdapters());
            Container = new BasePropertyContainer(propertyAdapters);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the container which holds the properties of the testcase object.
        /// </summary>
        public IPropertyContainer Container { get; }
        #endregion

        #region Methods
        /// <summary>
        /// Gets the icon dimensions required by the TestSuite.
        /// </summary>
        /// <returns>Returns the icon resource.</returns>
        private ImageResource Icon()
        {
            return new ImageResource(typeof(IconResources),
                "ICO_ApplicationTest");
        }

        /// <summary>
        /// Gets the propertyadapters for the attributes to be displayed
        /// in the detailInfo.
        /// </summary>
        /// <returns>Returns the property adapters of the meta attributes.</returns>
        private IEnumerable<IPropertyAdapter> GenerateMetaPropertyAdapters()
        {
            // Each name is both the adapter name and the key into MetaInfoAttributes.
            var metaAttribute = new[]
            {
                "Author",
                "Version",
                "Comment"
            };

            List<IPropertyAdapter> propertyAdapterList = new List<IPropertyAdapter>();
            foreach (var attributeName in metaAttribute)
            {
                // These adapters get no browsable. Their values are read from MetaInfoAttributes
                // once, here.
                var metaAttributeAdapter = new BasePropertyAdapter<string>(
                       attributeName,
                       m_TestcaseDO.MetaInfoAttributes[attributeName],                       
                       null,
                       null,
                       new AttributeValidator(attributeName),
                       null,
                       attributeName);

                // The read-only state is taken from the domain object when the container is built.
                // It is not re-read afterwards.
                metaAttributeAdapter.SetReadOnly(m_TestcaseDO.IsReadOnly);
                propertyAdapterList.Add(metaAttributeAdapter);
            }

            return propertyAdapterList;
        }
        #endregion
    }
}
