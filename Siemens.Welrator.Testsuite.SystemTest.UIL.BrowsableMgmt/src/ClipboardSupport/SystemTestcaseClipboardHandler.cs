namespace Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.ClipboardSupport
{
    using System.Collections.Generic;
    using System;
    using System.Linq;
    using Siemens.Welrator.Testsuite.Common.PlatformEntity.Dlc;
    using Automation.Basics;
    using Automation.Basics.Browsing;
    using Automation.Basics.Extensions;
    using Automation.CommonServices.ClipboardService;
    using Automation.DomainServices.FolderService;
    using Siemens.Welrator.Testsuite.Common.Entity.Internal;
    using UIL.BrowsableMgmt.AppManagement;
    using UIL.BrowsableMgmt.Browsables;
    using UIL.BrowsableMgmt.Utility;
    using UIL.BrowsableMgmt.Workflow;
    using Base.UIL.Component.Browsable;
    using SystemTest.BL.Interfaces;
    using Constants = Siemens.Welrator.Testsuite.Common.Resources.Constants;

    /// <summary>
    ///  This class contains methods for handling of clipboard handling.
    /// </summary>
    internal class SystemTestcaseClipboardHandler : BaseDlc
    {
        /// <summary>
        /// Created once per handler. Because OnClone returns the same instance, every working
        /// context shares it.
        /// </summary>
        private readonly TestcaseBrowsableUtility m_TestcaseUtility;
        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="SystemTestcaseClipboardHandler" /> class.
        /// </summary>
        internal SystemTestcaseClipboardHandler()
        {
            this.m_TestcaseUtility = new TestcaseBrowsableUtility();
        }

        #endregion

        #region internal methods

        /// <summary>
        /// Get list of browsables that are in the clipboard
        /// </summary>
        /// <param name="formatterCache">Contains the project and sourceProject</param>
        /// <param name="sourceType">source from where object are copied</param>
        /// <returns>TestCase containing copied object</returns>
        /// <exception cref="ArgumentNullException">Thrown if one of the arguments is null</exception>
        /// <exception cref="InvalidOperationException">Thrown if IIndependentFormatter is null</exception>
        internal List<IBrowsable> GetTestcaseClipboardObjects(IFormatterCache formatterCache, ref Constants.CopySourceType sourceType)
        {
            if (formatterCache == null)
            {
                throw new ArgumentNullException(nameof(formatterCache));
            }

            // A missing formatter is an error here rather than an empty result.
            var independentFormatter = (IIndependentFormatter)formatterCache.GetReadOnlyFormatter(typeof(IIndependentFormatter));
            if (independentFormatter == null)
            {
                throw new InvalidOperationException("Formatter cannot be null");
            }

            // Only selected clipboard objects whose RealObject is an IBrowsable are kept. Anything
            // else is dropped silently.
            var clipboardBrowsable = independentFormatter.GetClipboardObjects(ClipboardObjectRoleFilter.MatchSelected)
                .Where(clipboardObject => clipboardObject.RealObject is IBrowsable)
                .Select(clipboardObject => clipboardObject.RealObject)
                .Cast<IBrowsable>()
                .ToList();

            IStorageObjectProvider storageObjectProvider = this.WorkingContext.DlcResolver.Get<IStorageObjectProvider>();

            List<IBrowsable> validClipboardObjects = new List<IBrowsable>();

            // Order is kept. Each entry may add zero, one or several objects.
            foreach (var copiedBrowsable in clipboardBrowsable)
            {
                this.AddBrowsablesToClipboard(copiedBrowsable, validClipboardObjects, storageObjectProvider);
            }

            // Set after the list is built. It depends only on the formatter's source scope path,
            // not on the objects found.
            this.SetSourceType(ref sourceType, formatterCache);
            return validClipboardObjects;
        }

        /// <summary>
        /// This method is called on paste of Testcase Browsable
        /// </summary>
        /// <param name="formatterCache">Logical representation of the clipboard data</param>
        /// <param name="parentBrowsable">Selected Node</param>
        /// <returns>True if paste completed successfully else false</returns>
        /// <exception cref="ArgumentNullException">Thrown if one of the arguments is null</exception>
        internal bool TestcasePaste(IFormatterCache formatterCache, IBrowsable parentBrowsable)
        {
            if (formatterCache == null)
            {
                throw new ArgumentNullException(nameof(formatterCache));
            }

            if (parentBrowsable == null)
            {
                throw new ArgumentNullException(nameof(parentBrowsable));
            }

            var sourceType = Constants.CopySourceType.None;
            // Reads the clipboard again rather than trusting the caller's earlier query, and also
            // obtains the source type.
            var testcaseBrowsablesCopied = this.GetTestcaseClipboardObjects(formatterCache, ref sourceType);

            // get the current project's SystemTestcaseCollection
            IWorkingContext workingContext = parentBrowsable.GetService<IWorkingContextProvider>().WorkingContext;
            ISessionInformation sessionInformation = SessionManager.GetSessionMangerInstance.GetSessionInstance(workingContext);
            // Captured before parentBrowsable may be swapped for its system test folder below.
            bool isVirtualFolder = parentBrowsable is IVirtualFolder;
            var testcaseCollection = this.m_TestcaseUtility.GetTestcaseCollection(sessionInformation, parentBrowsable);

            var pasteResult = new List<ISystemTestcaseDO>();

            // Only the WorkflowData source type pastes here. For every other source type
            // pasteResult stays empty and nothing is added.
            if (sourceType == Constants.CopySourceType.WorkflowData)
            {
                WfPasteTestcase pasteTestcase = new WfPasteTestcase(sessionInformation);
                // A null result from the workflow leaves pasteResult null, which the count check
                // below treats like an empty list.
                pasteResult = (List<ISystemTestcaseDO>)pasteTestcase.PasteTestcase(testcaseBrowsablesCopied, parentBrowsable)?.Result;
            }

            // do nothing if testsuite data is null or not of type TestcaseModel
            if (pasteResult?.Count > 0)
            {
                // If the parent is group virtual folder, first get system test folder
                if (isVirtualFolder)
                {
                    // A group virtual folder cannot take the testcases itself. Its system test
                    // folder becomes the parent, and the collection is fetched again for that
                    // folder.
                    parentBrowsable = this.m_TestcaseUtility.GetSystemTestFolder(parentBrowsable);
                    testcaseCollection = this.m_TestcaseUtility.GetTestcaseCollection(sessionInformation, parentBrowsable);
                }

                testcaseCollection.Add(pasteResult, parentBrowsable, false);
            }

            return true;
        }

        #endregion

        #region private methods
        /// <summary>
        /// Utility method to add testcase data to clipboard
        /// </summary>
        /// <param name="copiedBrowsable">Browsable from which the copy action triggered</param>
        /// <param name="validClipboardObject">List of testcase which has to be added to clipboard</param>
        /// <param name="storageObjectProvider">To get testcase is not deleted</param>
        private void AddBrowsablesToClipboard(IBrowsable copiedBrowsable, List<IBrowsable> validClipboardObject, IStorageObjectProvider storageObjectProvider)
        {
            // Deleted browsables are skipped. SystemTestcase reports deleted once it has been
            // disposed.
            if (copiedBrowsable.IsDeleted)
            {
                return;
            }

            // Testsuite data objects are taken as they are.
            if (copiedBrowsable.GetBrowsableType().TypeName == $"Siemens.Welrator.Testsuite.Model.TestsuiteData.{Constants.ApplicationContext.MultiTestingSystem}")
            {
                validClipboardObject.Add(copiedBrowsable);
                return;
            }

            if (copiedBrowsable.GetBrowsableType().TypeName == $"Siemens.Automation.DomainModel.LibraryMasterCopyData.{Constants.ApplicationContext.MultiTestingSystem}")
            {
                // A library master copy is expanded into the testsuite data read from it. The cast
                // assumes the provider returns a List of browsables. Any other type adds nothing.
                validClipboardObject.AddRange(storageObjectProvider.ReadTestsuiteDataFromLibraryObject(copiedBrowsable).Cast<IBrowsable>().ToList());
            }
        }

        /// <summary>
        /// This method sets the type of data copied. It can be either within project, Between Project or from CP
        /// </summary>
        /// <param name="sourceType">The source type from where the data has been copied</param>
        /// <param name="formatterCache">Logical representation of the clipboard data</param>
        private void SetSourceType(ref Constants.CopySourceType sourceType, IFormatterCache formatterCache)
        {
            // Callers have already ensured the formatter exists.
            IIndependentFormatter independentFormatter = (IIndependentFormatter)formatterCache.GetReadOnlyFormatter(typeof(IIndependentFormatter));
            // With no source scope path the caller's value is kept, which is None for every caller
            // shown.
            if (independentFormatter.SourceScopePath == null)
            {
                return;
            }

            // These checks are not exclusive. Each later match overwrites the earlier one, so a
            // Project match always has the last word.
            if (independentFormatter.SourceScopePath.EndsWithScopeType("LibraryElement"))
            {
                sourceType = Constants.CopySourceType.LibraryToPc;
            }

            if (independentFormatter.SourceScopePath.EndsWithScopeType("Library"))
            {
                sourceType = Constants.CopySourceType.LibraryZoomInToPc;
            }

            if (independentFormatter.SourceScopePath.EndsWithScopeType("Project"))
            {
                // A project source splits into remote data, which is RemoteProjectToPc, and local
                // data, which is WorkflowData. Only WorkflowData is pasted by TestcasePaste.
                sourceType = IsCopiedDataFromRemote(formatterCache)
                    ? Constants.CopySourceType.RemoteProjectToPc
                    : Constants.CopySourceType.WorkflowData;
            }
        }

        /// <summary>
        /// Identifies the source type of New/Old critical section test case copy
        /// </summary>
        /// <param name="formatterCache">Formatter cache for accessing the clipboard objects</param>
        /// <returns>True if the data is copied from hipers , false if the data is copied on PC</returns>
        private static bool IsCopiedDataFromRemote(IFormatterCache formatterCache)
        {
            //Check if data is copied from CP(hipers) - Shared data object.
            // This is check on clipboarhandler for paste testcase - true for hipers selected device
            // false for pc selected device
            return formatterCache.ClipboardService.IsRemoteDataObject(formatterCache.SharedDataObject);
        }
        #endregion

        #region Methods

        /// <summary>
        /// This method implements the clone behavior of DLC.
        /// </summary>
        /// <param name="workingContext">The working context.</param>
        /// <returns>Returns cloned instance</returns>
        protected override IDlc OnClone(IWorkingContext workingContext)
        {
            // No copy is made. All working contexts share this instance and its utility.
            return this;
        }

        /// <summary>
        /// Gets the class name of the dlc.
        /// </summary>
        /// <returns>Return name of the class of DLC.</returns>
        protected override string GetClassName()
        {
            return this.GetType().FullName;
        }

        #endregion
    }
}
