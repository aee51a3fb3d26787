namespace Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.ClipboardSupport
{
    using System;
    using System.Windows.Forms;
    using System.Xml;
    using Siemens.Welrator.Testsuite.Common.Entity.Internal;
    using Automation.Basics;
    using Automation.Basics.Browsing;
    using Automation.Basics.Extensions;
    using Automation.CommonServices;
    using Automation.CommonServices.ClipboardService;
    using BL.Interfaces;
    using UIL.BrowsableMgmt.AppManagement;
    using Base.UIL.Component.Browsable;
    using Constants = Siemens.Welrator.Testsuite.Common.Resources.Constants;

    /// <summary>
    /// The copy/cut/Paste clipboard support for Testcases
    /// </summary>
    internal class SystemTestcaseClipboadSupport : IClipboardSource, IClipboardTarget, IClipboardFormattable
    {
        #region Fields

        /// <summary>
        /// Testcase DO reference
        /// </summary>
        private readonly ISystemTestcaseDO m_TestcaseDO;

        /// <summary>
        /// Session information reference
        /// </summary>
        private readonly ISessionInformation m_Session;

        /// <summary>
        /// Number of testcase objects the clipboard held at the last DoPasteUpdateUI.
        /// DoPasteExecute pastes only while the clipboard count still equals this value, then
        /// decrements it. This makes a multi-selection paste run once. Example: 3 copied testcases
        /// give 3. The first execute sees 3 == 3, drops the value to 2 and pastes. A further
        /// execute sees 3 != 2 and skips.
        /// </summary>
        private int m_PasteCounter;

        #endregion

        #region Properties

        ///<summary>
        /// System Testcase browsable reference
        /// </summary>
        internal IBrowsable TestcaseBrowsable { get; }

        #endregion

        #region Constructor

        ///<summary>
        /// Initializes a new instance of the <see cref="SystemTestcaseClipboadSupport"/> class.
        /// </summary>
        /// <param name="testcase">System Testcase Browsable</param>
        /// <param name="session">Current Session Info that holds info of working context</param>
        internal SystemTestcaseClipboadSupport(IBrowsable testcase, ISessionInformation session)
        {
            if (testcase == null)
            {
                throw new ArgumentNullException(nameof(testcase));
            }

            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            this.TestcaseBrowsable = testcase;
            // Resolved once here and not null-checked. Render and ProvideClipboardData both read
            // its Id, so the browsable must offer ISystemTestcaseDO.
            this.m_TestcaseDO = testcase.GetService<ISystemTestcaseDO>();
            this.m_Session = session;
        }

        #endregion

        #region Implementation of IClipboardSource

        /// <summary>
        /// Gets a value indicating whether command "Cut" is enabled.
        /// </summary>
        public bool CanCut
        {
            // Cut is never offered. ProvideCutData still fills the cache exactly like copy.
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether command "Copy"  is enalbed.
        /// </summary>
        public bool CanCopy
        {
            get { return true; }
        }

        /// <summary>
        /// Provides the requested copy data in the given format
        /// </summary>
        /// <param name="formatterCache">The formatter cache that offers the data format</param>
        /// <param name="byRef">Indicates whether MultiClipboard references should be used or MultiClipboard data should be added directly.</param>
        public void ProvideCopyData(IFormatterCache formatterCache, bool byRef)
        {
            if (formatterCache == null)
            {
                throw new ArgumentNullException(nameof(formatterCache));
            }

            // byRef does not change what is written. Copy, cut and drag all put the same storage
            // object into the cache.
            this.ProvideClipboardData(formatterCache);
        }

        /// <summary>
        /// Provides the requested cut data in the given format
        /// </summary>
        /// <param name="formatterCache">The formatter cache that offers the data format</param>
        /// <param name="byRef">Indicates whether MultiClipboard references should be used or MultiClipboard data should be added directly.</param>
        public void ProvideCutData(IFormatterCache formatterCache, bool byRef)
        {
            if (formatterCache == null)
            {
                throw new ArgumentNullException(nameof(formatterCache));
            }

            this.ProvideClipboardData(formatterCache);
        }

        /// <summary>
        /// Starts dragging the TestCase, provides the dragged data in the given format.
        /// </summary>
        /// <param name="formatterCache">The formatter cache that offers the data format</param>
        /// <returns>
        /// All information about the ok/cancel-status and drag&amp;drop success information
        /// </returns>
        public DragDropEffects DoBeginDrag(IFormatterCache formatterCache)
        {
            if (formatterCache == null)
            {
                throw new ArgumentNullException(nameof(formatterCache));
            }

            this.ProvideClipboardData(formatterCache);
            // The source allows every effect. DoDragOver on the target decides what the drop may
            // actually do.
            return DragDropEffects.All;
        }

        #endregion

        #region Implementation of IClipboardTarget

        /// <summary>
        /// Updates the user interface by enabling/disabling the "paste menu item" according to the given command
        /// </summary>
        /// <param name="command">The command that gets processed</param>
        /// <param name="updateUi">The not null command UI update</param>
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
                throw new System.ArgumentException("CommandObjects is NULL");
            }

            // Every selected object must be a system testcase or a system test folder, and a
            // testcase must not be read-only. One object failing this disables paste for the whole
            // selection. An empty selection passes this loop.
            foreach (IBrowsable browsable in command.CommandObjects)
            {
                var browsableType = browsable.GetBrowsableType().TypeName;
                bool isReadOnlyTestsuite = false;

                if (browsableType == "SystemTest.Browsable.SystemTestcase")
                {
                    // Only testcases carry the read-only check. A system test folder always
                    // passes.
                    isReadOnlyTestsuite = browsable.GetService<ISystemTestcaseDO>().IsReadOnly;
                }

                if ((browsableType != "SystemTest.Browsable.SystemTestcase"
                     && browsableType != "Siemens.Automation.DomainModel.FolderData.SystemTestFolder")
                    || isReadOnlyTestsuite)
                {
                    updateUi.Enabled = false;
                    return;
                }
            }

            // Start disabled. Paste is enabled only after the clipboard yields at least one
            // testcase object.
            updateUi.Enabled = false;

            using (var clipboardUtility = ClipboardUtility.CreateDestinationSiteUtility(command.WorkingContext))
            {
                var independentFormatter = (IIndependentFormatter)clipboardUtility.FormatterCache.GetReadOnlyFormatter(typeof(IIndependentFormatter));

                // Checked before the handler is called, because GetTestcaseClipboardObjects throws
                // InvalidOperationException on a missing formatter instead of returning an empty
                // list.
                if (independentFormatter == null)
                {
                    updateUi.Enabled = false;
                    return;
                }

                var sourceType = Constants.CopySourceType.None;

                // The cast assumes the DLC registered under this name is
                // SystemTestcaseClipboardHandler. It is unloaded right after the single query it
                // is needed for.
                var clipboardHandler = (SystemTestcaseClipboardHandler)command.WorkingContext.DlcManager.Load("Testsuite.SystemTest.UIL.Clipboard");

                var systemTestcaseObjects = clipboardHandler.GetTestcaseClipboardObjects(clipboardUtility.FormatterCache, ref sourceType);
                command.WorkingContext.DlcManager.Unload(clipboardHandler);

                // An empty clipboard leaves paste disabled and keeps the previous m_PasteCounter.
                if (systemTestcaseObjects.Count <= 0)
                {
                    return;
                }

                // Remembered here for the count check in DoPasteExecute on this same instance.
                m_PasteCounter = systemTestcaseObjects.Count;
                updateUi.Enabled = true;
            }
        }

        /// <summary>
        /// Executes paste-specific actions or executes the copy&amp;paste workflow
        ///</summary>
        /// <param name="command">The command that gets processed</param>
        /// <exception cref="ArgumentNullException">Thrown if one of the arguments is null</exception>
        /// <exception cref="ArgumentException">Thrown if WorkingContext or CommandObjects are null or empty</exception>
        /// <returns>Command Result</returns>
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

            // Only the first command object decides the target. A testcase target is replaced by
            // its parent, so pasting onto a testcase adds siblings to it.
            var parentBrowsable = (IBrowsable)command.CommandObjects[0];

            if (parentBrowsable.GetBrowsableType().TypeName == "SystemTest.Browsable.SystemTestcase")
            {
                parentBrowsable = parentBrowsable.GetService<ParentBrowsable>().Parent;
            }

            using (var clipboardUtility = ClipboardUtility.CreateDestinationSiteUtility(command.WorkingContext))
            {
                // When the count check below skips the paste, the command still reports OK.
                bool result = true;
                var sourceType = Constants.CopySourceType.None;

                var clipboardHandler = (SystemTestcaseClipboardHandler)command.WorkingContext.DlcManager.Load("Testsuite.SystemTest.UIL.Clipboard");

                // The clipboard is read again here, and the paste runs only if its count still
                // matches the value recorded by DoPasteUpdateUI.
                if (clipboardHandler.GetTestcaseClipboardObjects(clipboardUtility.FormatterCache, ref sourceType).Count == m_PasteCounter)
                {
                    m_PasteCounter--;

                    result = clipboardHandler.TestcasePaste(clipboardUtility.FormatterCache, parentBrowsable);
                }

                command.WorkingContext.DlcManager.Unload(clipboardHandler);

                // A false result from the handler maps to Unknown, not to an error code.
                return new CommandResult(result ? CommandReturnCodes.OK : CommandReturnCodes.Unknown);
            }
        }

        /// <summary>
        /// Updates the user interface while a drag operation is intercepting this target
        /// </summary>
        /// <param name="targetObject">
        /// Either the target object itself or an object being the target of the mouse (e.g. a list control item)
        /// null if no object is currently model object is found at the current (x,y) coordinates
        /// </param>
        /// <param name="alternateTargetObject">
        /// A working context that should be used to access the target object (c.f. multi screen support in HMI Device Editor) instead of using the
        /// current default working context.
        /// </param>
        /// <param name="dragEventArgs">
        /// The current drag and drop event arguments.
        /// </param>
        /// <param name="formatterCache">A formatter cache for accessing the clipboard objects.</param>
        /// <param name="pasteBehaviour">
        /// The paste behavior defining if an object shall be pasted asynchronously in background (DoPaste)
        /// or synchronously in foreground (DoPasteExecute).
        /// </param>
        /// <param name="mouseButton">The mouse button which triggered this call (used for right vs. left button paste).</param>
        /// <param name="viewDescription">
        /// The view description defining the view where this action was triggered.
        /// May be null if DoPaste or DoDragOver is triggered by an external sender (e.g. Toolbox).
        /// </param>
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

            // A whitespace-only view id counts as empty. An external sender may pass no view description.
            if (viewDescription != null && string.IsNullOrEmpty(viewDescription.ViewId?.Trim()))
            {
                throw new ArgumentException("View ID is either NULL or Empty!");
            }

            // Drops onto the testcase editor or the device tree are always refused, whatever the
            // clipboard holds.
            if (viewDescription != null
                && (viewDescription.ViewId.Equals("TestSuite.SystemTest.UIL.SystemTestcaseEditor")
                    || viewDescription.ViewId.Equals("Siemens.Automation.FrameApplication.Navigation.Device.Tree")))
            {
                dragEventArgs.Effect = DragDropEffects.None;
                return;
            }

            // The effect becomes All only when the clipboard holds at least one testcase object.
            // Otherwise the effect already on the event is left as it is.
            using (var clipboardUtility = ClipboardUtility.CreateDestinationSiteUtility(formatterCache))
            {
                Constants.CopySourceType sourceType = Constants.CopySourceType.None;

                // No command is available during a drag, so the handler is loaded through the
                // session's view working context.
                var clipboardHandler = (SystemTestcaseClipboardHandler)this.m_Session.ViewWorkingContext.DlcManager.Load("Testsuite.SystemTest.UIL.Clipboard");
                var systemTestcaseObjects = clipboardHandler.GetTestcaseClipboardObjects(clipboardUtility.FormatterCache, ref sourceType);

                if (systemTestcaseObjects.Count > 0)
                {
                    dragEventArgs.Effect = DragDropEffects.All;
                }

                this.m_Session.ViewWorkingContext.DlcManager.Unload(clipboardHandler);
            }
        }

        /// <summary>
        /// Ends the drag operation, finishes manipulations that began at DoDragOver()
        /// </summary>
        /// <param name="targetObject">
        /// Either the target object itself or an object being the target of the mouse (e.g. a list control item)
        /// null if no object is currently model object is found at the current (x,y) coordinates
        /// </param>
        /// <param name="alternateTargetObject">
        /// A working context that should be used to access the target object (c.f. multi screen support in HMI Device Editor) instead of using the
        /// current default working context.
        /// </param>
        /// <param name="dragEventArgs">
        /// The current drag and drop event arguments.
        /// </param>
        /// <param name="formatterCache">A formatter cache for accessing the clipboard objects.</param>
        /// <param name="pasteBehaviour">
        /// The paste behavior defining if an object shall be pasted asynchronously in background (DoPaste)
        /// or synchronously in foreground (DoPasteExecute).
        /// </param>
        /// <param name="mouseButton">The mouse button which triggered this call (used for right vs. left button paste).</param>
        /// <param name="viewDescription">
        /// The view description defining the view where this action was triggered.
        /// May be null if DoPaste or DoDragOver is triggered by an external sender (e.g. Toolbox).
        /// </param>
        public void DoDragDrop(object targetObject, object alternateTargetObject, DragEventArgs dragEventArgs, IFormatterCache formatterCache, PasteBehaviour pasteBehaviour, MouseButton mouseButton, IViewDescription viewDescription)
        {
            if (dragEventArgs != null)
            {
                // The drop itself pastes nothing here and always ends with no effect. A null event
                // argument is tolerated.
                dragEventArgs.Effect = DragDropEffects.None;
            }
        }

        #endregion

        #region Implementation of IClipboardFormattable

        /// <summary>
        /// Gets an object resolver Id that is used to resolve the object on deserialization.
        /// </summary>
        public string ObjectResolver
        {
            // Resolver id written with the clipboard data so that the CORef written by Render can
            // be resolved back to the object.
            get { return "TestSuite.SystemTest.UIL.BrowsableCommonObjectIdResolver"; }
        }

        /// <summary>
        /// Gets the type name of the serialized object
        /// </summary>
        public string Type
        {
            // Must match SystemTestcase.TypeName and the type string compared in DoPasteUpdateUI.
            get { return "SystemTest.Browsable.SystemTestcase"; }
        }

        /// <summary>
        /// Serializes the data in XML using the given XmlWriter
        /// </summary>
        /// <param name="objectDescription">The XML writer used for serialization</param>
        /// <exception cref="ArgumentNullException">Thrown if the XML writer is null</exception>
        public void Render(XmlWriter objectDescription)
        {
            if (objectDescription == null)
            {
                throw new ArgumentNullException(nameof(objectDescription));
            }

            // Only the Id is serialized. The object is rebuilt from it through the resolver named
            // by ObjectResolver.
            string coRef = this.m_TestcaseDO.Id;
            // Write CORef = Id of Object to Clipboard
            objectDescription.WriteAttributeString("CORef", coRef);
        }

        #endregion

        /// <summary>
        /// Provides clipboard data to Formatter cache
        /// </summary>
        /// <param name="formatterCache">ClipBoard Formatter cache</param>
        /// <exception cref="ArgumentNullException">Throws if Formatter is null</exception>
        private void ProvideClipboardData(IFormatterCache formatterCache)
        {
            if (formatterCache == null)
            {
                throw new ArgumentNullException(nameof(formatterCache));
            }

            // Writable formatter, unlike the read-only one used on the paste side.
            var independentFormatter = (IIndependentFormatter)formatterCache.GetWritableFormatter(typeof(IIndependentFormatter));

            // Resolved through the session's default working context, not the view working context
            // used in DoDragOver.
            var storeageObjectprovider = this.m_Session.WorkingContextProvider.WorkingContext.DlcResolver.Get<IStorageObjectProvider>();
            // The storage object for this Id goes into the cache, not this support object. It is
            // null when that object is not IClipboardFormattable.
            var testcaseModel = storeageObjectprovider.GetStorageObject(this.m_TestcaseDO.Id) as IClipboardFormattable;

            independentFormatter.Add(testcaseModel);
        }
    }
}
