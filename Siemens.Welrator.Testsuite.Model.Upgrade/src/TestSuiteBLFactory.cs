namespace Siemens.Welrator.Testsuite.Model.Upgrade
{
    using System;
    using Siemens.Automation.Basics;
    using Siemens.Automation.ObjectFrame;
    using Siemens.Automation.ObjectFrame.BusinessLogic;
    using Siemens.Automation.ObjectFrame.Conversion;
    using Siemens.Welrator.Testsuite.Base.CoreStorage.Upgrade.Internal;
    using Siemens.Welrator.Testsuite.Common.PlatformEntity.Dlc;
    using Siemens.Welrator.Testsuite.Common.Resources;
    using Siemens.Welrator.Testsuite.Common.Resources.Constants;

    /// <summary>
    /// Is called at the end of a conversion.
    /// </summary>
    internal class TestSuiteBLFactory : BaseDlc, IConvertInstanceHook, ICoreHook, IBusinessLogicObjectFactory
    {
        /// <summary>
        /// The DLC entry for setting the way the new / existing objects should be handled
        /// in the transfer project.
        /// </summary>
#pragma warning disable
        private const string Styleguide = "Ruleset.ConvertInstance";
#pragma warning restore

        /// <summary>
        /// Clones the DLC instance.
        /// </summary>
        /// <param name="workingContext">The working context.</param>
        /// <returns>Reference to cloned DLC</returns>
        protected override IDlc OnClone(IWorkingContext workingContext)
        {
            // No copy is made, so every clone is this same instance and keeps its working context.
            return this;
        }

        /// <summary>
        /// Called after the upgrade completion
        /// </summary>
        /// <param name="objectToConvert">The converted object</param>
        /// <param name="conversionInfo">Conversion information</param>
        /// <returns>True if upgrade was successful</returns>
        public bool OnConvert(ICoreObject objectToConvert, IConvertInfo conversionInfo)
        {
            if (objectToConvert == null)
            {
                throw new ArgumentNullException(nameof(objectToConvert));
            }

            if (conversionInfo == null)
            {
                throw new ArgumentNullException(nameof(conversionInfo));
            }

            // Any subtype other than the configuration and test suite ones keeps this false, so
            // such objects are reported as not converted.
            var valResult = false;
            var destinationObjAttr = (ICoreAttributes)objectToConvert.GetAttributeSet(typeof(ICoreAttributes));

            // Configuration objects need no further check and always pass.
            if (destinationObjAttr.Subtype == ApplicationContext.TSVSConfig.ToString())
            {
                valResult = true;
            }

            if (destinationObjAttr.Subtype == ApplicationContext.Testsuite.ToString())
            {
                // Test suite objects count as converted only if the rule set registered under the
                // Styleguide key confirms it, and its answer is returned unchanged. The rule set
                // is looked up through the DLC manager on every call.
                valResult = (this.WorkingContext.DlcManager.Load(Styleguide) as IConvertHook).IsConvertedTestsuiteInstance(objectToConvert, conversionInfo);
            }

            return valResult;
        }

        /// <summary>
        /// From IBusinessLogicObjectFactory
        /// </summary>
        /// <param name="coreObject">The core object.</param>
        /// <param name="serviceCookie">The service cookie.</param>
        /// <returns>IBusinessLogicObject.</returns>
        /// <exception cref="NotSupportedException">Always thrown.</exception>
        public IBusinessLogicObject CreateBusinessLogicObject(ICoreObject coreObject, int serviceCookie)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns the class name of the dlc hook.
        /// </summary>
        /// <returns>
        /// The class name of the dlc hook.
        /// </returns>
        protected override string GetClassName()
        {
            // The full name includes the namespace.
            return this.GetType().FullName;
        }

        /// <summary>
        /// Returns the requested service by it's type.
        /// </summary>
        /// <param name="serviceType">Type of the requested service.</param>
        /// <returns>
        /// The requested service implementation, null if service is not implemented in this DLC.
        /// </returns>
        public object GetService(Type serviceType)
        {
            // Only the business-logic object factory is offered; every other service type gets
            // null.
            if (serviceType == typeof(IBusinessLogicObjectFactory))
            {
                return this;
            }

            return null;
        }
    }
}
