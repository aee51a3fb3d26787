/*
 * Shared client-side helpers for the simulator, each class working mostly on its own. They read
 * OMS objects under a parent id and test whether a file is locked. They keep editor frames' online
 * state in step with the OMS connection, and save and restore grid layout and selection around
 * undo and redo. They turn command ids into localized descriptions, follow the current project's
 * core context and command processor, refresh the toolbar, and create business-logic objects
 * through the container. Several classes register themselves through UnitySingletonExtension when
 * constructed. GridUndoSession expects the object from CreateSession to be handed back unchanged
 * to RestoreSession.
 */
using Siemens.Automation.OMSPlus.Managed;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.IdleDelayService;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainServices;
using Siemens.Automation.DomainServices.DomainGrid;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.SessionMemory;
using Siemens.Automation.FrameApplication.ViewManager;
using Siemens.Automation.FrameApplication.WindowManager;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.Welrator.PlcSim.Common.Oms;
using Siemens.Welrator.PlcSim.Common.Resources;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Unity;
using Object = Siemens.Automation.OMSPlus.Managed.Object;

namespace Siemens.Welrator.PlcSim.Common
{
    /// <summary>
    /// Reads an OMS object, or the objects beneath it, by its numeric rid through the client
    /// session given at construction.
    /// </summary>
    public class ObjectUploader
    {
        private readonly ClientSession Session;

        public ObjectUploader(ClientSession session)
        {
            Session = session;
        }
        
        /// <summary>
        /// Explores the rid into a fresh Object and returns it filled in, with
        /// OmsErrorChecker.Check handling any error the explore reports. With no session it traces
        /// an error and returns null. The serial starts at -1, and the value written back is
        /// discarded.
        /// </summary>
        public Object Upload(uint parentRid)
        {
            int serial = -1;
            var obj = new Object();
            if (this.Session == null)
            {
                Trace.Error.WriteLine(Resource.ID_Object_upload_was_invoked_on_a_null_client_session);
                return null;
            }

            
            OmsErrorChecker.Check(Session.Explore(new Rid(parentRid), true, obj, ref serial));
            return obj;
        }

        /// <summary>
        /// Same explore as Upload, but the OMS result is written to error for the caller to
        /// inspect, and the object is returned whatever that result is. With a null session, error
        /// is left untouched and null is returned.
        /// </summary>
        public Object UploadWithoutErrorCheck(uint parentRid, ref Error error)
        {
            int serial = -1;
            var obj = new Object();
            
            if (this.Session == null)
            {
                Trace.Error.WriteLine(Resource.ID_Object_upload_was_invoked_on_a_null_client_session);
                return null;
            }

            error = Session.Explore(new Rid(parentRid), true, obj, ref serial);
            
            return obj;
        }
        
        /// <summary>
        /// The list starts empty and is replaced by the explore through ref, so the returned
        /// DisposableEnumerable wraps whatever array OMS produced for the filters.
        /// </summary>
        public DisposableEnumerable<Object> Upload(uint parentRid, Filter[] filters)
        {
            Object[] list = new Object[] { };
            var aids = new Aid(0u);
            int serial = -1;
            OmsErrorChecker.Check(Session.Explore(new Rid(parentRid), aids, true, filters, null, ref list, ref serial));
            
            
            return new DisposableEnumerable<Object>(list);
        }
        
        /// <summary>
        /// Filtered explore whose OMS result goes to error without being checked; the list is
        /// wrapped and returned regardless of that result.
        /// </summary>
        public DisposableEnumerable<Object> UploadWithoutErrorCheck(uint parentRid, Filter[] filters, ref Error error)
        {
            Object[] list = new Object[] { };
            var aids = new Aid(0u);
            int serial = -1;
            error = Session.Explore(new Rid(parentRid), aids, true, filters, null, ref list, ref serial);
            
            return new DisposableEnumerable<Object>(list);
        }

    }
    public static class CommandExtensions
    {
        /// <summary>
        /// Returns the command object at index when it exists and is a T, otherwise defaultValue.
        /// For example, with two command objects index 2 gives defaultValue, and a null entry also
        /// gives defaultValue because null is never T.
        /// </summary>
        public static T GetCommandObject<T>(
            this ICommand command,
            int index,
            T defaultValue = default)
        {
            if (command.CommandObjects.Count <= index) return defaultValue;
            var dependentObject = command.CommandObjects[index];
            return !(dependentObject is T) ? defaultValue : (T)dependentObject;
        }
    }
    public class FileService
    {
        public FileService()
        {

            UnitySingletonExtension.RegisterSingleton(this);
        }

        /// <summary>
        /// Throws ArgumentException for a null or empty path. A file that does not exist, or sits
        /// in a missing directory, is reported as not in use.
        /// </summary>
        public bool IsFileInUse(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentException("path cannot be null or empty.", nameof(path));
            }

            try
            {
                // The file is opened and closed again at once; only an IOException other than a
                // missing file or directory counts as in use, while other exceptions such as
                // UnauthorizedAccessException propagate.
                using (new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                }
            }
            catch (FileNotFoundException)
            {
                return false;
            }
            catch (DirectoryNotFoundException)
            {
                return false;
            }
            catch (IOException)
            {
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// Sets each open editor frame's EditorState to Online or Offline, following the OMS session's
    /// connection events.
    /// </summary>
    internal class FrameOnlineStateUpdater
    {
        private readonly OmsSession Oms;
        private readonly ViewFrameTracker Views;

        public FrameOnlineStateUpdater(
            ViewFrameTracker views,
            PersistenceDlcs dlc,
            OmsSession oms)
        {
            UnitySingletonExtension.RegisterSingleton(this);

            this.Views = views;
            this.Oms = oms;

            // Frames become Offline on Disconnecting, that is before the disconnect, and Online
            // once Connected fires.
            this.Oms.Connected += OnOmsConnected;
            this.Oms.Disconnecting += OnOmsDisconnected;
        }

        private void OnOmsConnected() => UpdateAllFrames(EditorState.Online);
        private void OnOmsDisconnected() => UpdateAllFrames(EditorState.Offline);

        private void UpdateAllFrames(EditorState newState)
        {
            // Each frame listed by the tracker at the time of the event is updated; frames opened
            // later need Update.
            foreach (var f in from f in Views.OpenedFrames
                              select f.Frame.GetService<IEditorFrame>()) {
                f.EditorState = newState;
            }
        }

        /// <summary>
        /// Sets a single frame, for example one just opened, from the session's current IsConnected
        /// state instead of waiting for the next event.
        /// </summary>
        public void Update(IFrame frame) => frame.GetService<IEditorFrame>().EditorState = this.Oms.IsConnected() ? EditorState.Online : EditorState.Offline;
    }
    /// <summary>
    /// Captures grid layout and selected row as a session object, and puts them back when the
    /// grid's session is restored.
    /// </summary>
    public class GridUndoSession
    {
        private readonly ICommandProcessor CommandProcessor;
        private readonly ISelectionProvider SelectionProvider;

        public GridUndoSession(IDlcManager appContextDlcManager)
        {
            UnitySingletonExtension.RegisterSingleton(this);

            this.CommandProcessor = appContextDlcManager.Get<ICommandProcessor>();
            this.SelectionProvider = appContextDlcManager.Get<ISelectionProvider>();
        }

        /// <summary>
        /// The layout comes from SessionMemoryHelper. The selection is stored as a row index. When
        /// the primary selection is a CoreObjectSelection, its object id is first looked up in the
        /// grid rows, so the index refers to the matching row. A selection absent from the rows
        /// gives IList.IndexOf's -1.
        /// </summary>
        public object CreateSession(Context context)
        {
            var layout = SessionMemoryHelper.CreateLayoutSessionState(context.GridControl);

            object selectedRow = this.SelectionProvider.PrimarySelection;
            if (selectedRow is CoreObjectSelection curCoreObjInGrid)
            {
                ObjectId selectedId = curCoreObjInGrid.SelectedObject.Id;
                selectedRow = context.Rows.Lookup(selectedId);
            }

            var state = new UiState(((IList)context.Rows).IndexOf(selectedRow), layout);

            return state;
        }

        /// <summary>
        /// The layout is applied for every reason. Activation, refresh and reselection happen only
        /// for undo/redo, and only when the view frame exists and is open. The data is refreshed
        /// before reselecting, so the stored index picks whatever row sits at that position after
        /// the refresh. An index of -1 selects nothing.
        /// </summary>
        public void RestoreSession(
            Context context,
            object session,
            SessionReason sessionReason,
            IViewFrame viewFrame)
        {
            var state = (UiState)session;
            SessionMemoryHelper.ApplyLayoutSessionState(state.Layout, context.GridControl);

            if (sessionReason != SessionReason.UndoRedo)
            {
                return;
            }

            var grid = context.DomainGrid;
            if (viewFrame is null || viewFrame.IsClosed)
            {
                return;
            }

            if (viewFrame.CanActivate)
            {
                viewFrame.Activate(true);
            }

            grid.RefreshData();

            int r = state.SelectedRowIndex;
            if (r >= 0)
            {
                SelectRow(context.Rows[r]);
            }
        }

        /// <summary>
        /// Uses the DomainGrid.ScrollToGridItem command to scroll to the row and select it.
        /// SetSelection is passed as the string "true", not a bool.
        /// </summary>
        private void SelectRow(IDomainGridObject row)
        {
            var cmd = this.CommandProcessor.CreateCommand("DomainGrid.ScrollToGridItem");
            cmd.Arguments = new NameObjectCollection {
                { "GridItem", row }, {"SetSelection", "true"}
            };
            this.CommandProcessor.Execute(cmd);
        }

        /// <summary>
        /// Groups the grid control, its row collection and the domain grid that CreateSession and
        /// RestoreSession both work on.
        /// </summary>
        public class Context
        {
            public readonly DomainGrid DomainGrid;
            public readonly IGrid GridControl;
            public readonly IDomainGridObjectCollection Rows;

            public Context(
                IGrid gridControl,
                IDomainGridObjectCollection rows,
                DomainGrid domainGrid)
            {
                this.GridControl = gridControl;
                this.Rows = rows;
                this.DomainGrid = domainGrid;
            }
        }

        /// <summary>
        /// Serializing a UiState also serializes Layout, so the object stored there must itself be
        /// of a serializable type.
        /// </summary>
        [Serializable]
        public class UiState
        {
            public readonly object Layout;
            public readonly int SelectedRowIndex;

            public UiState(int selectedRowIndex, object layout)
            {
                this.SelectedRowIndex = selectedRowIndex;
                this.Layout = layout;
            }
        }
    }
    public static class IServiceProviderExtension
    {
        /// <summary>
        /// Typed form of IServiceProvider.GetService: the "as" cast yields null both when no
        /// service is registered and when the service is not a T.
        /// </summary>
        public static T GetService<T>(this IServiceProvider sp)
            where T : class
        {
            return sp.GetService(typeof(T)) as T;
        }
    }
    public static class MultiLingual
    {
        /// <summary>
        /// Reads only the name and declaring type of the member in the lambda, without running it.
        /// For example, () =&gt; Resource.ID_X gives "ID_X" on type Resource, passed with
        /// formatParams to the resource-based factory. A null expression gives an empty
        /// string-based text, and any body other than a member access, such as a literal, throws.
        /// </summary>
        public static MultilingualText Load(Expression<Func<string>> exp, params MultilingualText[] formatParams)
        {
            if (exp == null)
            {
                return MultilingualTextFactory.CreateStringBased(string.Empty);
            }

            var propertyAccess = exp.Body as MemberExpression;
            if (propertyAccess == null)
            {
                throw new Exception("Parameter must be a member expression like 'MyResourceClass.MyResourceName'");
            }

            var member = propertyAccess.Member;
            return MultilingualTextFactory.CreateResourceBased(member.Name, member.DeclaringType, formatParams);
        }
    }
    /// <summary>
    /// Holds the open project's core context and command processor. Both are null before a project
    /// opens and after it closes.
    /// </summary>
    public class PersistenceDlcs
        : INotifyPropertyChanged
    {
        private readonly CurrentProject Project;
        private ICoreContext coreContext;
        private ICommandProcessor commandProcessor;

        public PersistenceDlcs(CurrentProject project) 
        {
            this.Project = project;
            this.Project.Opened += OnProjectOpened;
            this.Project.Closed += OnProjectClosed;

            UnitySingletonExtension.RegisterSingleton(this);
        }

        public ICoreContext CoreContext
        {
            get => coreContext;
            private set {
                // The equality check means PropertyChanged fires only on a real change; setting
                // null twice on close raises a single notification.
                if (object.Equals(coreContext, value)) return;
                coreContext = value;
                OnPropertyChanged();
            }
        }

        public ICommandProcessor CommandProcessor
        {
            get => commandProcessor;
            private set {
                if (object.Equals(commandProcessor, value)) return;
                commandProcessor = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Clears both values on close so listeners see null, not the closed project's objects.
        /// </summary>
        private void OnProjectClosed()
        {
            CoreContext = null;
            CommandProcessor = null;
        }

        private void OnProjectOpened()
        {
            CoreContext = this.Project.GetDlcFromProjectContext<ICoreContext>();
            CommandProcessor = this.Project.GetDlcFromProjectContext<ICommandProcessor>();
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name, for example "CoreContext" from
        /// that setter, so setters need not pass it.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }
    /// <summary>
    /// Refreshes the application toolbar on the synchronizer's thread through the idle-delay
    /// service.
    /// </summary>
    public class ApplicationToolbar
    {
        private readonly ApplicationBlock ApplicationBlock;
        private readonly IIdleDelayService IdleService;
        private readonly ISynchronizeInvoke Sychronizer;

        public ApplicationToolbar(UiContext uiContext, IIdleDelayService idleService, ISynchronizeInvoke sychronizer)
        {
            this.IdleService = idleService;
            this.Sychronizer = sychronizer;

            UnitySingletonExtension.RegisterSingleton(this);

            this.ApplicationBlock = new ApplicationBlock(uiContext.Context);
        }

        /// <summary>
        /// BeginInvoke queues RefreshCore and returns without waiting, so Refresh can be called
        /// from any thread and the update runs later.
        /// </summary>
        public void Refresh()
        {
            Action handler = RefreshCore;
            this.Sychronizer.BeginInvoke(handler, null);
        }

        private void RefreshCore()
        {
            this.IdleService.Invoke(this.ApplicationBlock.UpdateToolbar, 0);
        }
    }
}
namespace Siemens.Welrator.PlcSim.Common
{
    /// <summary>
    /// Ignores the core object and resolves T from the container. The base class then sets
    /// CoreObject and connects the instance.
    /// </summary>
    public class SimpleBlFactory<T> : BusinessLogicFactory where T : IBusinessLogicObject
    {
        protected override IBusinessLogicObject CreateBusinessLogicObject(ICoreObject coreObject)
        {
            return Ioc.Container.Resolve<T>();
        }
    }
}

namespace Siemens.Welrator.PlcSim.Common
{
    /// <summary>
    /// Template for business-logic factories: subclasses create the instance, and this class
    /// attaches it to its core object.
    /// </summary>
    public abstract class BusinessLogicFactory : IBusinessLogicObjectFactory, IDlc
    {
        protected abstract IBusinessLogicObject CreateBusinessLogicObject(ICoreObject coreObject);

        /// <summary>
        /// The instance gets its CoreObject before Connect. The value returned is whatever Connect
        /// returns for the cookie, not necessarily the new instance itself.
        /// </summary>
        public IBusinessLogicObject CreateBusinessLogicObject(
            ICoreObject coreObject,
            int serviceCookie)
        {
            var instance = CreateBusinessLogicObject(coreObject);
            instance.CoreObject = coreObject;
            return coreObject.Connect(serviceCookie, instance);
        }

        #region IDlc members
        /// <summary>
        /// Keeps the working context and always reports a successful attach; the other lifecycle
        /// hooks do nothing.
        /// </summary>
        public bool Attach(IWorkingContext workingContext)
        {
            this.WorkingContext = workingContext;
            return true;
        }

        public void PostAttach()
        {
        }

        public void PreDetach()
        {
        }

        public void Detach()
        {
        }

        /// <summary>
        /// Returns null, so no copy is made for another working context.
        /// </summary>
        public IDlc Clone(IWorkingContext workingContext)
        {
            return null;
        }

        public PreDetachResults CanUnload => PreDetachResults.Ok;
        /// <summary>
        /// ClassName is the runtime type's full name, so each subclass reports its own type.
        /// </summary>
        public string ClassName => this.GetType().ToString(); public IWorkingContext WorkingContext { get; private set; }

        #endregion
    }
}

namespace Siemens.Welrator.PlcSim.Common
{
    [Obsolete("Resources should be loaded by the individual command handlers instead of in a central location. --Morgan")]
    public static class CommonCommandDescriptions
    {
        /// <summary>
        /// found is set first and cleared only when no case matches, and then an empty string is
        /// returned. Three sequence command ids have fixed texts.
        /// </summary>
        private static MultiLanguageString SequenceTableDesctiptions(string commandID, out bool found)
        {
            found = true;

            switch (commandID)
            {
                case "Sequence.RepeatModeChanged":
                    return MultiLanguage.Load(() => Resource.ID_Repeat_Mode_Changed);

                case "Sequence.TriggerChanged":
                    return MultiLanguage.Load(() => Resource.ID_Trigger_has_changed);

                case "PlcSim.Sequence.DelayStep":
                    return MultiLanguage.Load(() => Resource.ID_Change_DelayTime);
            }
            found = false;
            return "";
        }

        /// <summary>
        /// Handles two fixed row commands and the value-setting command, whose text depends on its
        /// arguments; any other id returns "" with found false.
        /// </summary>
        private static MultiLanguageString SimTableDesctiptions(string commandID, NameObjectCollection arguments, out bool found)
        {
            found = false;

            if (commandID == "SimTable.AddNewRow")
            {
                found = true;
                return MultiLanguage.Load(() => Resource.ID_Add_row);
            }

            if (commandID == "SimTable.InsertNewRow")
            {
                found = true;
                return MultiLanguage.Load(() => Resource.ID_Insert_row);
            }

            if (commandID == "SimTable.CreateRowAndSetValue")
            {
                // First determine value of "StringValue"
                if (!(arguments["StringValue"] is string value))
                {
                    return MultiLanguage.Load(() => Resource.ID_Missing_description);
                }

                // Then determine value of "AttributeId"
                if (!(arguments["AttributeId"] is string attrubuteId))
                {
                    return MultiLanguage.Load(() => Resource.ID_Missing_description);
                }

                var propertyId = attrubuteId;

                // Any attribute other than "Address" takes the tag-name text. For example,
                // AttributeId "Address" with StringValue "Q1" gives the change-address text, a
                // space and "Q1".
                var resourceKeyName = propertyId == "Address" ? "Address" : "TagName";

                var res = SimTableCommandResources[resourceKeyName] + " " + value;

                found = true;
                return res;
            }

            return "";
        }

        [Obsolete("Prefer loading resources in the command handlers, rather than in a central location.")]
        public static MultiLanguageString EvaluateDescriptionString(ICommand command)
        {
            if (command?.Arguments == null)
            {
                return null;
            }

            var res = SimTableDesctiptions(command.CommandID, command.Arguments, out var found);
            if (found)
            {
                return res;
            }

            var res2 = SequenceTableDesctiptions(command.CommandID, out found);
            if (found)
            {
                return res2;
            }

            var theRescourceName = FindCommonResource(command.CommandID, out found);
            if (!found)
            {
                return null;
            }

            return theRescourceName;
        }

        /// <summary>
        /// Returns the table entry when the id is a key. Otherwise containsResource becomes false
        /// and the missing-description text comes back, which EvaluateDescriptionString turns into
        /// null.
        /// </summary>
        private static MultiLanguageString FindCommonResource(string commandID, out bool containsResource)
        {
            containsResource = true;
            if (!CommonCommandResources.ContainsKey(commandID))
            {
                containsResource = false;
            }
            else
            {
                return CommonCommandResources[commandID];
            }

            //Did not find any description. program error.
            return MultiLanguage.Load(() => Resource.ID_Missing_description);
        }

        /// <summary>
        /// Texts for value changes, looked up by attribute name when a description is built for the
        /// value-setting command.
        /// </summary>
        private static readonly Dictionary<string, MultiLanguageString> SimTableCommandResources =
            new Dictionary<string, MultiLanguageString> {
                {"TagName", MultiLanguage.Load(() => Resource.ID_Change_name_for_entry)},
                {"Address", MultiLanguage.Load(() => Resource.ID_Change_address_for_entry)},
                {
                    "ModifyConsistent",
                    MultiLanguage.Load(() => Resource.ID_Change_consistent_modify_for_entry)
                },
                {
                    "Format", MultiLanguage.Load(() => Resource.ID_Change_display_format_for_entry)
                },
                {
                    "ModifyEnable",
                    MultiLanguage.Load(() => Resource.ID_Change_consistent_modify_checkbox_for_entry)
                },
            };

        /// <summary>
        /// Fallback texts for command ids not matched by the sim-table or sequence lookups; several
        /// ids share one text, such as both paste commands.
        /// </summary>
        private static readonly Dictionary<string, MultiLanguageString> CommonCommandResources =
            new Dictionary<string, MultiLanguageString> {
                {"Sequence.InsertNewRow", MultiLanguage.Load(() => Resource.ID_Insert_row)},
                {
                    "Sequence.EnsureEmptyRowExists",
                    MultiLanguage.Load(() => Resource.ID_Add_row)
                },
                {
                    "Sequence.UpdateEndRowTimeAndEnsureEmptyRowExists",
                    MultiLanguage.Load(() => Resource.ID_AutoFill_update_endrow_time_and_create_and_emtpty_row)
                },
                {"Sequence.AddNewRow", MultiLanguage.Load(() => Resource.ID_Add_row)},
                {
                    "Sequence.DefaultInterval",
                    MultiLanguage.Load(() => Resource.ID_change_default_interval)
                },
                {
                    "UI.PlcSim.Sequence.StateColumnCondition",
                    MultiLanguage.Load(() => Resource.ID_Change_enable_rows)
                },
                {
                    "UI.PlcSim.Sequence.TimeFormatSettings",
                    MultiLanguage.Load(() => Resource.ID_Change_time_format)
                },
                {
                    "PlcSim.Sequence.ImportExcelIntoExistingSequence",
                    MultiLanguage.Load(() => Resource.ID_Import_Tags)
                },
                {
                    "UI.PlcSim.Sequence.ImportTrace",
                    MultiLanguage.Load(() => Resource.ID_Import_Trace)
                },
                {"Sequence.ImportTrace", MultiLanguage.Load(() => Resource.ID_Import_Trace)},
                {"Sequence.CreateSequenceFromRecording", MultiLanguage.Load(() => Resource.ID_SequenceFromRecording)},
                {
                    "PlcSim.SimTable.ShowImportDialog",
                    MultiLanguage.Load(() => Resource.ID_Import_Tags)
                },
                {"Common.Delete", MultiLanguage.Load(() => Resource.ID_Delete_rows)},
                {"Common.Paste", MultiLanguage.Load(() => Resource.ID_Paste_rows)},
                {"Common.SubPaste", MultiLanguage.Load(() => Resource.ID_Paste_rows)},
                {
                    "SimTable.CreateRowAndSetValue",
                    MultiLanguage.Load(() => Resource.ID_Change_address_for_entry)
                }
            };
    }
}
namespace Siemens.Welrator.PlcSim.Common
{
    public static class CommandProcessorExtension
    {
        /// <summary>
        /// Runs act inside an ObjectFrameTransaction resolved on each call, passing the undo
        /// behavior, id, object list, arguments and undo-text delegate on. The id defaults to a
        /// single space.
        /// </summary>
        public static void InTransaction(
            this ICommandProcessor cp,
            Action act,
            TargetUndoBehavior undoBehavior = TargetUndoBehavior.Execute, List<IPropertyContainer> obj = null,
            NameObjectCollection arg = null,
            string id = " ",
            Func<ICommand, MultiLanguageString> undoText = null)
        {
            Ioc.Resolve<ObjectFrameTransaction>().Execute(cp, undoBehavior, id, act, obj, arg, undoText);
        }
    }
}
