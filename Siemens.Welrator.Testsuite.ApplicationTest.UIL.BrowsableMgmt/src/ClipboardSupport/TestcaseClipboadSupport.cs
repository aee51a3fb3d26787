/*
 * Adapts one testcase browsable to the platform clipboard, both as a source and as a target. For
 * copy, cut and drag it adds the testcase's storage object to the writable independent formatter.
 * For paste it enables the command only for suitable targets and clipboard contents, then hands
 * the actual paste to the clipboard handler DLC. That DLC is loaded for each call and unloaded
 * once the clipboard has been read. DoPasteUpdateUI records the clipboard object count in
 * m_PasteCounter, and DoPasteExecute pastes only while the current count still matches it.
 * Drag-over shows an effect only outside the editor and navigator views, and drops are always
 * refused.
 */
using Constants = Siemens.Welrator.Testsuite.Common.Resources.Constants;
using System;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Resources;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.ClipboardSupport
{
    /// <summary>
    /// The clipboard facade for testcase browsable
    /// </summary>
    internal class TestcaseClipboadSupport :
        IClipboardSource,
        IClipboardTarget,
        IClipboardFormattable
    {
        /// <summary>
        /// Browsable type name of a testcase. Paste targets must be this type or the application
        /// test folder type, Type reports it, and a testcase target is replaced by its parent when
        /// pasting.
        /// </summary>
        private const string TestcaseTypeName = "ApplicationTest.Browsable.Testcase";

        private const string ApplicationTestFolderTypeName = "Siemens.Automation.DomainModel.FolderData.ApplicationTestFolder";

        private const string ClipboardHandlerDlcName = "Testsuite.ApplicationTest.Clipboard";

        private const string TestcaseEditorViewId = "View.TestcaseEditorView";

        private const string ProjectNavigatorViewId = "Siemens.Automation.FrameApplication.Navigation.Device.Tree";

        /// <summary>
        /// Resolved once from the browsable in the constructor; its Id is read at copy time for the
        /// storage lookup and at render time for the CORef attribute.
        /// </summary>
        private readonly ITestcaseDO m_TestcaseDO;

        private readonly ISessionInformation m_Session;

        /// <summary>
        /// Clipboard object count seen by the last DoPasteUpdateUI that enabled paste.
        /// DoPasteExecute pastes only when the count equals it, then decrements it. Example: update
        /// sees 3 objects and sets 3; execute sees 3, sets 2 and pastes; a second execute that
        /// still sees 3 skips the paste and returns Success.
        /// </summary>
        private int m_PasteCounter;

        internal IBrowsable TestcaseBrowsable { get; }

        #region CTOR

        internal TestcaseClipboadSupport(IBrowsable testcase, ISessionInformation session)
        {
            if (testcase == null)
            {
                throw new ArgumentNullException(nameof(testcase));
            }

            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            TestcaseBrowsable = testcase;
            m_TestcaseDO = testcase.GetService<ITestcaseDO>();
            m_Session = session;
        }

        #endregion CTOR

        /// <summary>
        /// Shared by copy, cut and drag. Looks up the storage object for the testcase id through
        /// the session's working context and adds it with the SourceObject role. The as-cast gives
        /// null when that object isn't IClipboardFormattable, and the null is passed on to Add.
        /// </summary>
        private void ProvideClipboardData(IFormatterCache formatterCache)
        {
            if (formatterCache == null)
            {
                throw new ArgumentNullException(nameof(formatterCache));
            }

            var independentFormatter = (IIndependentFormatter)formatterCache.GetWritableFormatter(typeof(IIndependentFormatter));
            // add DO into ClipboardObjectList
            var storageObjectProvider = m_Session.WorkingContextProvider.WorkingContext.DlcResolver.Get<IStorageObjectProvider>();
            var storageObject = storageObjectProvider.GetStorageObject(m_TestcaseDO.Id) as IClipboardFormattable;
            independentFormatter.Add(storageObject, ClipboardObjectRoles.SourceObject);
        }

        #region IClipboardSource

        /// <summary>
        /// Cut is not offered as a command, yet ProvideCutData still fills the formatter exactly
        /// like a copy.
        /// </summary>
        public bool CanCut => false;

        public bool CanCopy => true;

        /// <summary>
        /// byRef is not read; copy, cut and drag all provide the same data.
        /// </summary>
        public void ProvideCopyData(IFormatterCache formatterCache, bool byRef)
        {
            if (formatterCache == null)
            {
                throw new ArgumentNullException(nameof(formatterCache));
            }

            ProvideClipboardData(formatterCache);
        }

        public void ProvideCutData(IFormatterCache formatterCache, bool byRef)
        {
            if (formatterCache == null)
            {
                throw new ArgumentNullException(nameof(formatterCache));
            }

            ProvideClipboardData(formatterCache);
        }

        public DragDropEffects DoBeginDrag(IFormatterCache formatterCache)
        {
            if (formatterCache == null)
            {
                throw new ArgumentNullException(nameof(formatterCache));
            }

            ProvideClipboardData(formatterCache);

            // The source allows every effect, and DoDragOver and DoDragDrop on the target side
            // narrow it.
            return DragDropEffects.All;
        }

        #endregion IClipboardSource

        #region  IClipboardTarget

        /// <summary>
        /// Enables paste only when every selected object is either a non-read-only testcase or an
        /// application test folder, and the clipboard holds at least one pasteable browsable.
        /// </summary>
        public void DoPasteUpdateUI(ICommand command, ICommandUIUpdate updateUi)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (updateUi == null)
            {
                throw new ArgumentNullException(nameof(updateUi));
            }

            if (command.CommandObjects == null)
            {
                throw new ArgumentException("CommandObjects is NULL");
            }

            var commandObjs = command.CommandObjects;

            // The explicit foreach type casts each command object, so an element that isn't an
            // IBrowsable throws InvalidCastException. An empty selection passes this loop.
            foreach (IBrowsable obj in commandObjs)
            {
                var type = obj.GetBrowsableType().TypeName;
                var isReadOnly = false;
                if (type == TestcaseTypeName)
                {
                    isReadOnly = obj.GetService<ITestcaseDO>().IsReadOnly;
                }
                // A single unsuitable or read-only object disables the command for the whole
                // selection.
                if ((type != TestcaseTypeName && type != ApplicationTestFolderTypeName) || isReadOnly)
                {
                    updateUi.Enabled = false;
                    return;
                }
            }

            // Paste starts disabled, so every early return below leaves it off.
            updateUi.Enabled = false;

            using (var clipboardUtility = ClipboardUtility.CreateDestinationSiteUtility(command.WorkingContext))
            {
                var independentFormatter = (IIndependentFormatter)clipboardUtility.FormatterCache.GetReadOnlyFormatter(typeof(IIndependentFormatter));

                if (independentFormatter == null)
                {
                    updateUi.Enabled = false;
                    return;
                }

                var copyType = Constants.CopySourceType.NONE;
                var handler = (TestcaseClipboardHandler)command.WorkingContext.DlcManager.Load(ClipboardHandlerDlcName); ;
                var clipboardObjects = handler.GetTestcaseClipboardObjects(clipboardUtility.FormatterCache, ref copyType);
                command.WorkingContext.DlcManager.Unload(handler);

                // With no pasteable objects, paste stays disabled and m_PasteCounter keeps its
                // previous value.
                if (clipboardObjects.Count <= 0)
                {
                    return;
                }

                m_PasteCounter = clipboardObjects.Count;
                updateUi.Enabled = true;
            }
        }

        /// <summary>
        /// Pastes into the first command object, or into that object's parent when it is a
        /// testcase, and returns Failure only when the handler's TestcasePaste returns false.
        /// </summary>
        public CommandResult DoPasteExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (command.WorkingContext == null)
            {
                throw new ArgumentException("WorkingContext is NULL");
            }

            if (command.CommandObjects == null)
            {
                throw new ArgumentException("CommandObjects is NULL");
            }

            if (command.CommandObjects.Count == 0)
            {
                throw new ArgumentException("CommandObjects is empty!");
            }

            var parentBrowsable = (IBrowsable)command.CommandObjects[0];

            // A testcase cannot hold other testcases, so the parent from its ParentBrowsable
            // service becomes the paste target.
            if (parentBrowsable.GetBrowsableType().TypeName == TestcaseTypeName)
            {
                parentBrowsable = parentBrowsable.GetService<ParentBrowsable>().Parent;
            }

            using (var clipboardUtility = ClipboardUtility.CreateDestinationSiteUtility(command.WorkingContext))
            {
                var result = true;
                var sourceType = Constants.CopySourceType.NONE;
                var handler = (TestcaseClipboardHandler)command.WorkingContext.DlcManager.Load(ClipboardHandlerDlcName);
                var clipboardObjects = handler.GetTestcaseClipboardObjects(clipboardUtility.FormatterCache, ref sourceType);
                // When the counts differ, nothing is pasted and result stays true, which gives
                // Success.
                if (clipboardObjects.Count == m_PasteCounter)
                {
                    m_PasteCounter--;
                    result = handler.TestcasePaste(clipboardUtility.FormatterCache, parentBrowsable);
                }

                command.WorkingContext.DlcManager.Unload(handler);
                return new CommandResult(result ? CommandReturnCodes.Success : CommandReturnCodes.Failure);
            }
        }

        /// <summary>
        /// Sets the drag effect to All only when the clipboard holds pasteable browsables;
        /// otherwise the incoming Effect is left as it was. Unlike paste, it loads the handler from
        /// the session's view working context.
        /// </summary>
        public void DoDragOver(object targetObject, object alternateTargetObject, DragEventArgs dragEventArgs, IFormatterCache formatterCache, PasteBehaviour pasteBehaviour, MouseButton mouseButton, IViewDescription viewDescription)
        {
            if (dragEventArgs == null)
            {
                throw new ArgumentNullException(nameof(dragEventArgs));
            }

            if (formatterCache == null)
            {
                throw new ArgumentNullException(nameof(formatterCache));
            }

            // A whitespace-only view id is rejected like a null or empty one. An external sender
            // may pass no view description.
            if (viewDescription != null && string.IsNullOrEmpty(viewDescription.ViewId?.Trim()))
            {
                throw new ArgumentException("View ID is either NULL or Empty!");
            }

            // disable dragover effect in testcase editor view and project navigator
            if (viewDescription != null && (viewDescription.ViewId == TestcaseEditorViewId || viewDescription.ViewId == ProjectNavigatorViewId))
            {
                dragEventArgs.Effect = DragDropEffects.None;
                return;
            }

            // Built from the drag's own formatter cache rather than from a working context, so it
            // reads the dragged data.
            using (var clipboardUtility = ClipboardUtility.CreateDestinationSiteUtility(formatterCache))
            {
                var sourceType = Constants.CopySourceType.NONE;
                var handler = (TestcaseClipboardHandler)m_Session.ViewWorkingContext.DlcManager.Load(ClipboardHandlerDlcName);
                var clipboardObjects = handler.GetTestcaseClipboardObjects(clipboardUtility.FormatterCache, ref sourceType);
                if (clipboardObjects.Count > 0)
                {
                    dragEventArgs.Effect = DragDropEffects.All;
                }

                m_Session.ViewWorkingContext.DlcManager.Unload(handler);
            }
        }

        /// <summary>
        /// Refuses every drop by setting the effect to None; nothing is pasted through drag and
        /// drop. A null argument is ignored.
        /// </summary>
        public void DoDragDrop(object targetObject, object alternateTargetObject, DragEventArgs dragEventArgs, IFormatterCache formatterCache, PasteBehaviour pasteBehaviour, MouseButton mouseButton, IViewDescription viewDescription)
        {
            if (dragEventArgs != null)
            {
                dragEventArgs.Effect = DragDropEffects.None;
            }
        }

        #endregion

        #region  IClipboardFormattable

        public string ObjectResolver => "TestcaseBrowsableCommonObjectIdResolver";

        public string Type => TestcaseTypeName;

        /// <summary>
        /// Writes the testcase id as a CORef attribute. As with any XmlWriter attribute write, the
        /// caller must already have an element start open.
        /// </summary>
        public void Render(System.Xml.XmlWriter objectDescription)
        {
            if (objectDescription == null)
            {
                throw new ArgumentNullException(nameof(objectDescription));
            }

            var testcaseID = m_TestcaseDO.Id;
            objectDescription.WriteAttributeString("CORef", testcaseID);
        }
        #endregion
    }
}
