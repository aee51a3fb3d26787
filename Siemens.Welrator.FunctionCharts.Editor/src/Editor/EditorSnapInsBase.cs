/*
 * Provides shared plumbing for editor command targets. It routes the edit-object command to a
 * derived class's OpenEditor, keeps a list of open editors ordered by recent use, and caches view
 * layouts read from a target's Views XML files. A derived class typically reads its layout through
 * GetViewInfo, looks for an existing editor with FindOpenEditor, and otherwise creates a frame
 * group and an instance ID before calling RegisterEditor to record the new editor. PostAttach must
 * run before GetViewInfo or RegisterEditor, because both use the target broker it loads.
 * Registered frames raise Closed and Enter events that remove or reorder entries in the shared
 * list, and the Closed hook lets derived classes react.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.Multiuser.UI.EditorUtilities;
using Siemens.Welrator.FunctionCharts.Editor.Customization;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Editor
{
    /// <summary>
    /// Derived classes supply IsResponsible and OpenEditor. IsResponsible decides whether
    /// UpdateCommandUI enables a command, and Execute calls OpenEditor with the first command
    /// object and the command arguments.
    /// </summary>
    internal abstract class EditorSnapInsBase : AbstractDlcBase, ICommandTarget
    {
        public abstract bool IsResponsible(ICommand command);

        protected abstract CommandResult OpenEditor(object commandObject, NameObjectCollection args);

        public EditorSnapInsBase()
        {
            m_OpenEditorInfos = new List<OpenEditorInfo>();
            m_CachedViewInfos = new Dictionary<string, ViewInfo>();
        }

        public override void PostAttach()
        {
            // The broker is kept for the lifetime of the snap-in. GetViewInfo and RegisterEditor
            // dereference it, so neither may run before PostAttach.
            m_TargetBroker = Tools.LoadTargetBroker(WorkingContext);
        }

        public virtual CommandResult Execute(ICommand command)
        {
            // Any command other than the edit-object command, or one with no command objects, is
            // reported as handled without doing anything. Only the edit-object path takes its
            // result from OpenEditor.
            CommandResult result = new CommandResult(CommandReturnCodes.Handled);
            string commandID = command.CommandID;
            if (commandID == "Application.EditObject" && command.CommandObjects.Count > 0)
            {
                // Only the first command object is opened, and any further objects in the command
                // are not used.
                result = OpenEditor(command.CommandObjects[0], command.Arguments);
            }
            return result;
        }

        public virtual bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            // Enabled mirrors IsResponsible, and the return value reports the same decision, so a
            // command this target is not responsible for is both disabled and declined.
            if (IsResponsible(command))
            {
                updateUi.Enabled = true;
                return true;
            }
            else
            {
                updateUi.Enabled = false;
                return false;
            }
        }

        public string CreateMacro(ICommand command)
        {
            // Returning null means no macro text is produced for any command.
            return null;
        }

        /// <summary>
        /// Gets the undo behavior.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns></returns>
        public TargetUndoBehavior GetUndoBehavior(ICommand command)
        {
            // Only the optimize-sequence dialog gets its own undo transaction. Opening an editor
            // and every other command run without undo.
            switch (command.CommandID)
            {
                case "Application.EditObject":
                    return TargetUndoBehavior.NoUndo;
                case "FunctionCharts.OptimizeSequenceDialog":
                    return TargetUndoBehavior.CreateTransaction;
                default:
                    return TargetUndoBehavior.NoUndo;
            }
        }

        /// <summary>
        /// Gets the undo text for commands which create undo objects.
        /// </summary>
        /// <param name="command">the command being executed or updated.</param>
        /// <param name="simpleDescription">outputs simple name description such as "Move", relating to specific engineering object. For custom object it should be null.</param>
        /// <param name="detailedDescription">outputs one line description such as "Move IDB_1" for engineering object, "ReportReading" for custom object.</param>
        /// <param name="tooltipText">outputs tooltip text for the command naming the object to be changed, e.g. for the move command for an engineering object: "Move IDB_1".</param>
        public void GetDescription(
            ICommand command,
            out MultiLanguageString simpleDescription,
            out MultiLanguageString detailedDescription,
            out MultiLanguageString tooltipText)
        {
            switch (command.CommandID)
            {
                case "FunctionCharts.OptimizeSequenceDialog":
                    // The localized undo text is used for all three outputs, so the undo list, the
                    // history line and the tooltip show the same wording.
                    simpleDescription = UndoText.GetString("UndoOptimizeChart");
                    detailedDescription = simpleDescription;
                    tooltipText = simpleDescription;
                    break;
                default:
                    simpleDescription = "ToDo_UndoText " + command.CommandID;
                    detailedDescription = simpleDescription;
                    tooltipText = simpleDescription;
                    break;
            }
        }

        /// <summary>
        /// Called from EditorFrame_Closed after the frame's event handlers are detached and the
        /// custom editor object is disposed, but before the entry leaves the open-editor list. The
        /// base implementation does nothing.
        /// </summary>
        protected virtual void Closed(object editedObject)
        {
        }

        /// <summary>
        /// Immutable layout description of one editor type. It holds the view IDs in file order, a
        /// parallel array of hide options, the index of the main view, and the top palette ID,
        /// which may be null.
        /// </summary>
        protected sealed class ViewInfo
        {
            public readonly string[] ViewIds;
            public readonly string[] HideOptions;
            public readonly int MainViewIndex;
            public readonly string TopPaletteId;

            public ViewInfo(string[] viewIds, string[] hideOptions, int mainViewIndex, string topPaletteId)
            {
                ViewIds = viewIds;
                HideOptions = hideOptions;
                MainViewIndex = mainViewIndex;
                TopPaletteId = topPaletteId;
            }

            public string MainViewId
            {
                get
                {
                    // An index outside the array yields "?" rather than throwing, and so does any
                    // index when no views were read. For example, with three views an index of 3
                    // gives "?".
                    if (MainViewIndex < 0 || MainViewIndex >= ViewIds.Length)
                    {
                        return "?";
                    }
                    return ViewIds[MainViewIndex];
                }
            }
        }

        /// <summary>
        /// Gets the view infos for the type, based on the views defined in the target meta.
        /// </summary>
        /// <param name="type">The name of the XML tag with the view infos in the views.xml contained in the target meta.</param>
        /// <param name="contextObject">A context-sensitive object to get its target meta.</param>
        /// <returns>the view infos</returns>
        protected ViewInfo GetViewInfo(string type, object contextObject)
        {
            ITargetMeta targetMeta = m_TargetBroker.GetTargetMeta(contextObject);
            // Without target meta nothing is read or cached, and ReadViewInfo returns an empty
            // layout with zero views.
            if (targetMeta == null)
            {
                return ReadViewInfo(type, null);
            }
            // The key pairs the target name with the element name, so a target named "T1" and type
            // "Chart" give "T1:Chart", and different targets keep separate entries.
            string key = targetMeta.Name + ":" + type;
            ViewInfo viewInfo;
            // Results are cached even when no matching element was found, so a missing definition
            // is not searched for again under the same key.
            if (!m_CachedViewInfos.TryGetValue(key, out viewInfo))
            {
                viewInfo = ReadViewInfo(type, targetMeta);
                m_CachedViewInfos[key] = viewInfo;
            }
            return viewInfo;
        }

        /// <summary>
        /// Scans the XML files in the target's Views file set and uses the first element named
        /// after type that sits directly under an EditorViews root.
        /// </summary>
        private static ViewInfo ReadViewInfo(string type, ITargetMeta targetMeta)
        {
            int viewCount = 0;
            string[] viewIds = null;
            string[] hideOptions = null;
            int mainViewIndex = 0;
            string topPaletteId = null;
            if (targetMeta != null)
            {
                using (ITargetFileSet fileSet = targetMeta.GetFileSet("Views", "*.xml"))
                {
                    foreach (string viewFilePath in fileSet)
                    {
                        using (Stream stream = fileSet.Open(viewFilePath))
                        {
                            XmlDocument doc = Tools.OpenSafeXmlDocument(stream);
                            // Files whose root element is not EditorViews are skipped entirely.
                            if (doc.DocumentElement.Name != "EditorViews")
                            {
                                continue;
                            }
                            // The method returns from inside this loop, so only the first matching
                            // element in the first file that contains one is used.
                            foreach (XmlNode viewsNode in doc.DocumentElement.ChildNodes)
                            {
                                if (viewsNode.Name != type)
                                {
                                    continue;
                                }
                                // This first pass only counts ViewId children so the two arrays
                                // can be sized exactly. viewCount is then reset and reused as the
                                // write index in the second pass.
                                foreach (XmlNode node in viewsNode.ChildNodes)
                                {
                                    switch (node.Name)
                                    {
                                        case "ViewId":
                                            ++viewCount;
                                            break;
                                    }
                                }
                                viewIds = new string[viewCount];
                                hideOptions = new string[viewCount];
                                viewCount = 0;
                                foreach (XmlNode viewIdNode in viewsNode.ChildNodes)
                                {
                                    switch (viewIdNode.Name)
                                    {
                                        case "ViewId":
                                            // A view without a Hide attribute gets an empty hide
                                            // option, so hideOptions never holds null for a view
                                            // that was read.
                                            string mainView = string.Empty;
                                            if (viewIdNode.Attributes != null)
                                            {
                                                XmlNode attribute =
                                                    viewIdNode.Attributes.GetNamedItem("MainView");
                                                // Only the exact text "true" marks the main view. If
                                                // several views carry it, the last one wins, and if
                                                // none does the index stays 0. For example, A, B
                                                // (MainView="true"), C gives index 1.
                                                if (attribute != null && attribute.Value == "true")
                                                {
                                                    mainViewIndex = viewCount;
                                                }
                                                attribute = viewIdNode.Attributes.GetNamedItem("Hide");
                                                if (attribute != null)
                                                {
                                                    mainView = attribute.Value;
                                                }
                                            }
                                            hideOptions[viewCount] = mainView;
                                            // The view ID is the value of the element's first
                                            // child node, so each ViewId element must contain
                                            // text.
                                            viewIds[viewCount] = viewIdNode.FirstChild.Value;
                                            ++viewCount;
                                            break;
                                        case "TopPaletteId":
                                            // Only the first non-empty TopPaletteId is kept, and
                                            // later ones are ignored.
                                            if (string.IsNullOrEmpty(topPaletteId))
                                            {
                                                topPaletteId = viewIdNode.FirstChild.Value;
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                //no cross-content checks here
                                return new ViewInfo(viewIds, hideOptions, mainViewIndex, topPaletteId);
                            }
                        }
                    }
                }
            }
            // Reached only when no file had a matching element. Null arrays become empty arrays,
            // so MainViewId yields "?" and callers can iterate without null checks.
            return new ViewInfo(viewIds ?? new string[0], hideOptions ?? new string[0], mainViewIndex, topPaletteId);
        }

        /// <summary>
        /// One record per registered editor frame. FrameControl is kept so the Enter handler can be
        /// detached on close, and CustomEditorObject is disposed at that point.
        /// </summary>
        protected sealed class OpenEditorInfo
        {
            public readonly object EditedObject;
            public readonly string EditorInstanceId;
            public readonly IEditorFrameGroup FrameGroup;
            public readonly IEditorFrame EditorFrame;
            public readonly Control FrameControl;
            public readonly IDisposable CustomEditorObject;

            public OpenEditorInfo(
                object editedObject,
                string editorInstanceId,
                IEditorFrameGroup frameGroup,
                IEditorFrame editorFrame,
                Control frameControl,
                IDisposable customEditorObject)
            {
                EditedObject = editedObject;
                EditorInstanceId = editorInstanceId;
                FrameGroup = frameGroup;
                EditorFrame = editorFrame;
                FrameControl = frameControl;
                CustomEditorObject = customEditorObject;
            }
        }

        /// <summary>
        /// Counts the editors currently registered; entries leave the list when their frame closes.
        /// </summary>
        protected int OpenEditorCount
        {
            get { return m_OpenEditorInfos.Count; }
        }

        /// <summary>
        /// Search order is as follows. A RequiredEditor argument wins outright and is returned
        /// whatever object it edits, or null if no editor has that ID. A PreferredEditor is used
        /// only if it edits the same object. Otherwise the most recently used editor of the object
        /// whose ID differs from ExcludedEditor is returned.
        /// </summary>
        protected OpenEditorInfo FindOpenEditor(object editedObject, NameObjectCollection args)
        {
            // args may be null, in which case all three lookups yield null and only the plain
            // search by edited object remains.
            string reqEditorInstanceId = args?["RequiredEditor"] as string;
            if (reqEditorInstanceId != null)
            {
                return FindOpenEditor(reqEditorInstanceId);
            }
            string prefEditorInstanceId = args?["PreferredEditor"] as string;
            if (prefEditorInstanceId != null)
            {
                OpenEditorInfo openEditorInfo = FindOpenEditor(prefEditorInstanceId);
                if (openEditorInfo != null && object.Equals(editedObject, openEditorInfo.EditedObject))
                {
                    return openEditorInfo;
                }
            }
            string excludedEditorInstanceId = args?["ExcludedEditor"] as string;
            // last is most recently used
            for (int i = m_OpenEditorInfos.Count - 1; 0 <= i; --i)
            {
                OpenEditorInfo openEditorInfo = m_OpenEditorInfos[i];
                // Without an ExcludedEditor argument the comparison is against null, so every
                // editor with a non-null instance ID passes this check.
                if (openEditorInfo.EditorInstanceId != excludedEditorInstanceId && object.Equals(editedObject, openEditorInfo.EditedObject))
                {
                    return openEditorInfo;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches by instance ID only, searching from the most recently used entry backwards.
        /// </summary>
        private OpenEditorInfo FindOpenEditor(string editorInstanceId)
        {
            // last is most recently used
            for (int i = m_OpenEditorInfos.Count - 1; 0 <= i; --i)
            {
                OpenEditorInfo openEditorInfo = m_OpenEditorInfos[i];
                if (openEditorInfo.EditorInstanceId == editorInstanceId)
                {
                    return openEditorInfo;
                }
            }
            return null;
        }

        protected IEditorFrameGroup CreateEditorFrameGroup()
        {
            // Each call creates a new frame group, and RegisterEditor records nothing unless that
            // group then contains an IEditorFrame.
            IViewManager viewManager = Tools.LoadDlc<IViewManager>(WorkingContext, "Siemens.Automation.FrameApplication.ViewManager");
            viewManager = viewManager.GetViewManagerForOnlineReadonlyAwareEditorsV14Hack();
            return viewManager.CreateEditorFrameGroup();
        }

        protected string CreateEditorInstanceId(object editedObject, NameObjectCollection args)
        {
            // A RequiredEditor argument is returned unchanged, even if an editor with that ID is
            // already open.
            string reqEditorInstanceId = args?["RequiredEditor"] as string;
            if (reqEditorInstanceId == null)
            {
                Siemens.Automation.CommonServices.CommonObjectIdService.ICommonObjectIdService commonObjectIdService
                    = Tools.LoadCommonObjectIdService(WorkingContext);
                string commonObjectId =
                    commonObjectIdService.GetCommonObjectId(editedObject, Siemens.Automation.CommonServices.CommonObjectIdService.CommonObjectIdFormat.URN).ToString();
                // The base ID is the concrete class name followed by the object's common object ID
                // in URN format.
                string baseEditorInstanceId = GetType().Name + commonObjectId;
                reqEditorInstanceId = baseEditorInstanceId;
                // prevent conflict with XRef editors with instance id equal to name
                for (int i = 1; FindOpenEditor(reqEditorInstanceId) != null;)
                {
                    // The counter starts at 1 and is pre-incremented. After the unsuffixed base
                    // ID, the retries append "2", then "3", and so on until no open editor has the
                    // ID.
                    reqEditorInstanceId = baseEditorInstanceId + (++i).ToString(CultureInfo.InvariantCulture);
                }
            }
            return reqEditorInstanceId;
        }

        /// <summary>
        /// Does nothing unless the frame group holds an IEditorFrame. Otherwise it sets up the
        /// caption or path navigator, close and focus tracking, undo support and the multiuser
        /// banner, and appends the editor as the most recently used.
        /// </summary>
        protected void RegisterEditor(
            object editedObject,
            IEditorFrameGroup frameGroup,
            IViewFrame mainView,
            MultiLanguageString editorNameForUndo,
            object commandObject,
            string editorInstanceId,
            object multiuserBannerObject)
        {
            IEditorFrame editorFrame = frameGroup.GetFrames<IEditorFrame>().FirstOrDefault();
            if (editorFrame != null)
            {
                IDisposable customEditorObject = null;
                IBrowsable editedObjectBrowsable = Tools.GetService<IBrowsable>(commandObject);
                // For core objects, customization uses the browsable of the mapped domain object,
                // while the path navigator still uses the command object's own browsable. Both
                // must be present for either step to run.
                IBrowsable editedObjectBrowsableFromDomainObject =
                    (commandObject is ICoreObject) ? Tools.GetService<IBrowsable>(Tools.MapToDomainObject(commandObject)) : editedObjectBrowsable;
                if (editedObjectBrowsable != null && editedObjectBrowsableFromDomainObject != null)
                {
                    // The editor extension is looked up as a service of the edited object's target
                    // system and may be absent, in which case no custom editor object is created.
                    TargetSystem targetSystem = m_TargetBroker.GetTargetSystem(editedObject);
                    IEditorExtension customization = Tools.GetService<IEditorExtension>(targetSystem);
                    if (mainView != null)
                    {
                        // activate state machine
                        customEditorObject = customization?.Initialize(editedObjectBrowsableFromDomainObject, mainView);
                    }
                    // The default path navigator is set unless an extension exists and reports
                    // that it supplies its own caption.
                    if (customization == null || !customization.UseCustomCaption(editedObjectBrowsableFromDomainObject, editorFrame))
                    {
                        SetPathNavigator(editorFrame, editedObjectBrowsable);
                    }
                }
                // Both subscriptions are removed in EditorFrame_Closed. Enter moves the editor to
                // the end of the list, which FindOpenEditor reads as the most recent.
                editorFrame.Closed += EditorFrame_Closed;
                Control editorFrameControl = editorFrame.FrameControl;
                if (editorFrameControl != null)
                {
                    editorFrameControl.Enter += FrameControl_Enter;
                }
                m_OpenEditorInfos.Add(new OpenEditorInfo(editedObject, editorInstanceId, frameGroup, editorFrame, editorFrameControl, customEditorObject));
                // Undo re-runs the edit-object command on the command object with RequiredEditor
                // set to this instance ID, so FindOpenEditor routes back to this same editor.
                Dictionary<string, string> args = new Dictionary<string, string> { ["RequiredEditor"] = editorInstanceId };
                frameGroup.RegisterUndoSupport(
                    editorInstanceId,
                    editorNameForUndo ?? editorFrame.ShortCaption ?? String.Empty,
                    "Application.EditObject",
                    new object[] { commandObject },
                    args);
                SetMultiuserBanner(editorFrame, multiuserBannerObject);
            }
        }

        private static void SetPathNavigator(IEditorFrame editorFrame, IBrowsable browsable)
        {
            // An AutomationException from getting or creating the navigator is swallowed, leaving
            // the frame without a path navigator. Other exceptions propagate.
            try
            {
                //does not work for custom object
                IPathNavigator pathNavigator = Tools.GetService<IPathNavigator>(editorFrame);
                if (pathNavigator != null)
                {
                    pathNavigator.Create(browsable);
                }
            }
            catch (AutomationException)
            {
            }
        }

        private static void SetMultiuserBanner(IEditorFrame editorFrame, object multiuserBannerObject)
        {
            // An object that offers no IBrowsable service gets its banner page removed instead of
            // set.
            IBrowsable browsable = Tools.GetService<IBrowsable>(multiuserBannerObject);
            if (browsable != null)
            {
                EditorUtilitiesFactory.SetPredefinedMultiuserBanner(editorFrame, browsable);
            }
            else
            {
                EditorUtilitiesFactory.RemoveMultiuserBannerPage(editorFrame);
            }
        }

        /// <summary>
        /// Finds the entry by frame reference, tears it down and removes it. A frame that is not in
        /// the list is ignored.
        /// </summary>
        private void EditorFrame_Closed(object sender, EventArgs e)
        {
            IEditorFrame editorFrame = (IEditorFrame)sender;
            for (int i = 0; i < m_OpenEditorInfos.Count; i++)
            {
                OpenEditorInfo editorInfo = m_OpenEditorInfos[i];
                if (editorFrame == editorInfo.EditorFrame)
                {
                    editorFrame.Closed -= EditorFrame_Closed;
                    if (editorInfo.FrameControl != null)
                    {
                        editorInfo.FrameControl.Enter -= FrameControl_Enter;
                    }
                    editorInfo.CustomEditorObject?.Dispose();
                    // call Closed() only after calling editorFrame.Closed -=
                    Closed(editorInfo.EditedObject);
                    // Removing and then breaking keeps the loop index valid, and only the first
                    // matching entry is removed.
                    m_OpenEditorInfos.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Moves the focused editor to the end of the list, making it the most recently used for
        /// FindOpenEditor. An unknown sender leaves the order unchanged.
        /// </summary>
        private void FrameControl_Enter(object sender, EventArgs e)
        {
            for (int i = 0; i < m_OpenEditorInfos.Count; i++)
            {
                OpenEditorInfo editorInfo = m_OpenEditorInfos[i];
                if (sender == editorInfo.EditorFrame.FrameControl)
                {
                    m_OpenEditorInfos.RemoveAt(i);
                    m_OpenEditorInfos.Add(editorInfo);
                    break;
                }
            }
        }

        /// <summary>
        /// Ordered from least to most recently used. Entries are appended on register, moved to the
        /// end on focus, and removed on close.
        /// </summary>
        private readonly List<OpenEditorInfo> m_OpenEditorInfos;
        /// <summary>
        /// Keyed by "targetName:type" and never cleared by this class, so a layout is read at most
        /// once per key.
        /// </summary>
        private readonly Dictionary<string, ViewInfo> m_CachedViewInfos;
        private ITargetBroker m_TargetBroker;
    }
}
