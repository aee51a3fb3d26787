/*
 * Finds the PLCs that the target provider supports for a test case's parent and saves one of them
 * as the test case's execution scope through a workflow. Lookups by name compare lower-cased core
 * Name properties, and each lookup queries the provider afresh through GetSupportedPlcCollection.
 * UpdateScope resolves a name to a browsable, wraps it, or nothing, in a device list, and runs the
 * "Testsuite.AppliationTest.SaveScopeSelector" workflow. It returns true only on a successful
 * status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.Extensions;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic
{
    /// <summary>
    ///  Contains Helper Class
    /// </summary>
    class TestcaseScopeLogic
    {
        #region Private Members
        private readonly Automation.Basics.Browsing.IBrowsable m_TestcaseBrowsable;
        private Siemens.Welrator.Testsuite.Common.Services.TargetProvider.UI.ITargetUiDataProvider m_TargetUiDataProvider;

        #endregion
        #region Constructors
        /// <param name="targetUiDataProvider">Target data provider</param>
        public TestcaseScopeLogic(Automation.Basics.Browsing.IBrowsable testcaseBrowsable,
            Welrator.Testsuite.Common.Services.TargetProvider.UI.ITargetUiDataProvider targetUiDataProvider)
        {
            // Both dependencies are required; the parent of the test case browsable is read from
            // it on every lookup and save.
            this.m_TestcaseBrowsable = testcaseBrowsable ?? throw new ArgumentNullException("testcaseBrowsable");
            this.m_TargetUiDataProvider = targetUiDataProvider ?? throw new ArgumentNullException("Target configuration not available");
        }
        #endregion
        #region Internal Methods
        /// <summary>
        /// Find PLC is supported or not
        /// </summary>
        /// <param name="plcBrowsable">Plc Browsable</param>
        /// <returns>True : If PLC is supported, else false</returns>
        internal bool IsPlcSupported(Automation.Basics.Browsing.IBrowsable plcBrowsable)
        {
            if (plcBrowsable == null)
            {
                throw new ArgumentNullException("plcBrowsable");
            }
            // List.Contains uses the default equality of the browsable objects, not a name
            // comparison.
            return GetSupportedPlcCollection().Contains(plcBrowsable);
        }
        /// <summary>
        /// Find PLC is supported or not
        /// </summary>
        /// <param name="plcName">Name of PLC</param>
        /// <returns>True : If PLC is supported, else false</returns>
        internal bool IsPlcSupported(string plcName)
        {
            // Null, empty or whitespace-only names are never supported, so no provider query is
            // made for them.
            if (String.IsNullOrEmpty(plcName?.Trim()))
            {
                return false;
            }
            plcName = plcName.ToLower();
            // Matching ignores case, so "PLC_1" matches a supported PLC named "plc_1".
            return GetSupportedPlcCollection().Exists(x => x.GetService<Automation.Basics.DataBinding.IPropertyContainer>()["Siemens.Automation.ObjectFrame.ICoreAttributes.Name"].PropertyValue.ToString().ToLower() == plcName);
        }
        /// <summary>
        /// Get collection of supported PLC
        /// </summary>
        /// <returns>List of supported PLC</returns>
        internal List<Automation.Basics.Browsing.IBrowsable> GetSupportedPlcCollection()
        {
            // Supported PLCs are requested for the parent of the test case browsable, read through
            // its ParentBrowsable service.
            Automation.Basics.Browsing.IBrowsableCollection  supportedPlcCollection = m_TargetUiDataProvider.GetAllSupportedPlc(this.m_TestcaseBrowsable.GetService<Welrator.Testsuite.Base.UIL.Component.Browsable.ParentBrowsable>().Parent);
            // The collection is copied into a list before it is disposed on the next line, so the
            // returned items stay usable; a null collection gives an empty list.
            List<Automation.Basics.Browsing.IBrowsable> supportedPlcBrowsables = supportedPlcCollection?.Cast<Automation.Basics.Browsing.IBrowsable>().ToList();
            supportedPlcCollection?.Dispose();
            return supportedPlcBrowsables ?? new List<Automation.Basics.Browsing.IBrowsable>();
        }
        /// <summary>
        /// Get scope browsable of PLC into observation
        /// </summary>
        /// <param name="plcName">Name of PLC</param>
        internal Automation.Basics.Browsing.IBrowsable GetScopeBrowsable(string plcName)
        {
            if (String.IsNullOrEmpty(plcName?.Trim()))
            {
                return null;
            }
            plcName = plcName.ToLower();
            // Returns the first supported PLC whose lower-cased name matches, or null for blank or
            // unknown names.
            return GetSupportedPlcCollection().FirstOrDefault(x => x.GetService<Automation.Basics.DataBinding.IPropertyContainer>()["Siemens.Automation.ObjectFrame.ICoreAttributes.Name"].PropertyValue.ToString().ToLower() == plcName);
        }
        /// <summary>
        /// Updating scope to Testcase
        /// </summary>
        /// <param name="plcName">Name of PLC</param>
        /// <returns>True: If Operation passed, else false</returns>
        internal bool UpdateScope(string plcName)
        {
            // An unknown or blank name gives null here, which the overload below saves as an empty
            // scope list.
            var scopebrowsable = GetScopeBrowsable(plcName);
            return UpdateScope(scopebrowsable);
        }
        /// <summary>
        /// Updating scope to Testcase
        /// </summary>
        /// <param name="scopePlc">PLC Browsable</param>
        /// <returns>True: If Operation passed, else false</returns>
        internal bool UpdateScope(Automation.Basics.Browsing.IBrowsable scopePlc)
        {
            #region Getting Browsable As Connected Device List

            // The device list holds at most one PLC and is left empty when scopePlc is null.
            List<object> deviceCollection = new List<object>();
            if (scopePlc != null)
            {
                deviceCollection.Add(scopePlc);

            }
            Welrator.Testsuite.Common.Entity.Internal.ISplWrapper deviceListWrapper =
                new Welrator.Testsuite.Common.Entity.SplWrapper(deviceCollection);
            // The workflow runs against the parent of the test case, not against the test case
            // itself.
            Welrator.Testsuite.Common.Entity.Internal.IPlatformWrapper platform =
                new Welrator.Testsuite.Common.Entity.PlatformWrapper(this.m_TestcaseBrowsable.GetService<Welrator.Testsuite.Base.UIL.Component.Browsable.ParentBrowsable>().Parent);

            #endregion

            #region Calling Workflow: Testsuite.AppliationTest.SaveScopeSelector

            // The workflow manager comes from the session instance tied to the test case's working
            // context.
            var index = BrowsableMgmt.AppManagement.ApplicationTestManager.GetSessionInstance(m_TestcaseBrowsable.GetService<Automation.Basics.IWorkingContext>()).WorkflowManager;
            Welrator.Testsuite.Base.BL.Workflow.Internal.IWorkflow workFlow =
                            index.GetWorkflow("Testsuite.AppliationTest.SaveScopeSelector");

            // The test case is identified by its domain object Id, and the wrapped device list is
            // passed under "Scope" with a property-modified undo description.
            Welrator.Testsuite.Common.Entity.TestsuiteInformation testsuiteInfo = new Welrator.Testsuite.Common.Entity.TestsuiteInformation()
            {
                Id = this.m_TestcaseBrowsable.GetService<Welrator.Testsuite.Base.BL.DomainLogic.Internal.IDomainObject>().Id,
                Data = new Dictionary<string, object>()
                    {
                        {"Scope", deviceListWrapper.SplObjects}
                    },
                UndoDescription = new Welrator.Testsuite.Common.Entity.UndoDescription
                {
                    ResourceId = "UndoRedo_PropertyModified",
                    ResourceAssembly = typeof(ApplicationTest.Common.Resources.Editor).Assembly.ManifestModule.Name,
                    TypeName = typeof(ApplicationTest.Common.Resources.Editor).FullName,
                    SupportedValues = new object[] { },
                },
                CommandId = "Testsuite.Update"
            };

            // True only when the save workflow reports Status.Sucess; any other status gives
            // false.
            return workFlow.Execute(platform, new List<Welrator.Testsuite.Common.Entity.TestsuiteInformation> { testsuiteInfo }, false).Status == Welrator.Testsuite.Base.BL.Workflow.Internal.Status.Sucess;

            #endregion Calling Workflow: Testsuite.AppliationTest.SaveScopeSelector
        }
        #endregion
    }
}
