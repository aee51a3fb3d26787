/*
 * Builds the property container shown for one system test case from its domain object. The
 * constructor checks its arguments and keeps the domain object. It then creates five property
 * adapters in a fixed order: icon, name, and the Author, Version and Comment meta attributes. The
 * name adapter is checked by a validator that receives the domain object and session, and each
 * meta adapter by an attribute validator. The meta adapters follow the domain object's read-only
 * flag.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Collections.Generic;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.Testsuite.Common.PlatformEntity;
using Siemens.Welrator.Testsuite.Common.Resources;
using Resources = Siemens.Welrator.Testsuite.Common.Resources.Resources;
using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;
using Siemens.Welrator.Testsuite.Base.UIL.Component;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyAdapter;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyContainer;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Validator;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Browsables
{
    /// <summary>
    /// A PropertyContainer holding several properties representing a SystemTestcase.
    /// </summary>
    internal class SystemTestcaseContainer
    {
        /// <summary>
        /// The property container <see cref="BasePropertyContainer"/> 
        /// that contains all properties for the SystemTestcase instance
        /// </summary>
        public IPropertyContainer Container { get; private set; }

        /// <summary>
        /// Holds a reference to the DomainObject being bound to the this instance
        /// </summary>
        private readonly ISystemTestcaseDO m_SystemTestcaseDO;


        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="testcaseDo">SystemTestcaseDO being bound to this instance</param>
        /// <param name="parentBrowsable">Parent browsable</param>
        /// <exception cref="ArgumentNullException">
        /// parentBrowsable or testcaseDo is null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Argument parentBrowsable is not of type: SystemTest.Browsable.SystemTestcase.
        /// </exception>
        internal SystemTestcaseContainer(ISystemTestcaseDO testcaseDo, IBrowsable parentBrowsable, ISessionInformation session)
        {
            if (testcaseDo == null)
            {
                throw new ArgumentNullException(nameof(testcaseDo));
            }

            if (parentBrowsable == null)
            {
                throw new ArgumentNullException(nameof(parentBrowsable));
            }

            // The browsable passed must be the system test case browsable itself, compared by its
            // type name string; any other type throws.
            if (parentBrowsable.GetBrowsableType().TypeName != "SystemTest.Browsable.SystemTestcase")
            {
                throw new ArgumentException($"{nameof(parentBrowsable)} is not of type: SystemTest.Browsable.SystemTestcase");
            }

            // Must be stored before the meta adapters are generated below, since they read their
            // attributes from this field.
            m_SystemTestcaseDO = testcaseDo;

            // The name adapter is bound to parentBrowsable's "Name" and is not made read-only,
            // unlike the meta adapters.
            BasePropertyAdapter<string> nameProperty = new BasePropertyAdapter<string>("Name", testcaseDo.Name, null, null,
              new SystemTestcaseNameValidator(testcaseDo, session), parentBrowsable, "Name");

            BasePropertyAdapter<ImageResource> iconProperty = new BasePropertyAdapter<ImageResource>("Icon", Icon(), null, null,
                    null, parentBrowsable, "Icon");

            // GenerateMetaPropertyAdapters is called here as the Concat argument, so the meta
            // adapters are built once during construction, not on each enumeration.
            IEnumerable<IPropertyAdapter> properties = new List<IPropertyAdapter>{iconProperty, nameProperty}
                .Concat(GenerateMetaPropertyAdapters());
            Container = new BasePropertyContainer(properties);
        }

        #region private methods

        private ImageResource Icon()
        {
            // Every container gets the same system-test icon; nothing in the domain object changes
            // it.
            return new ImageResource(typeof(Resources.IconResources), "ICO_SystemTest");
        }

        private IEnumerable<IPropertyAdapter> GenerateMetaPropertyAdapters()
        {
            var metaPropertyNames = new[] { "Author", "Version", "Comment" };
            var properties = new List<IPropertyAdapter>();

            foreach (var propertyName in metaPropertyNames)
            {
                // Each value is read from MetaInfoAttributes under the same name used for the
                // property, and no browsable is passed, unlike the icon and name adapters.
                var propertyAdapter = new BasePropertyAdapter<string>(propertyName, m_SystemTestcaseDO.MetaInfoAttributes[propertyName], null, null,
                    new AttributeValidator(propertyName), null, propertyName);

                // A read-only domain object makes all three meta fields read-only; the name and
                // icon adapters do not get this call.
                propertyAdapter.SetReadOnly(m_SystemTestcaseDO.IsReadOnly);

                properties.Add(propertyAdapter);
            }

            return properties;
        }

        #endregion
    }
}
