using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.Diagnostics.Client;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System.Windows.Forms;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Represents a base class for clipboard (and drag and drop) targets.
    /// </summary>
    internal abstract class ClipboardTargetBase :
        Common.FunctionChartsCommandTarget, IClipboardTarget
    {
        #region Fields

        /// <summary>
        /// These names are the argument keys shared between this target and the sub paste command.
        /// </summary>
        private const string FormatterCacheArgument = "FormatterCache";
        private const string PasteBehaviourArgument = "PasteBehaviour";
        private const string SourceOperationArgument = "SourceOperation";
        private const string IsDropArgument = "IsDrop";
        private const string IsLinkArgument = "IsLink";
        private const string ViewIdArgument = "ViewId";
        private const string DropViewIdArgument = "DropViewId";
        private const string SubPasteCommand = "Common.SubPaste";

        /// <summary>
        /// These are the bit values of DragEventArgs.KeyState for Shift (4), Ctrl (8) and Alt (32).
        /// Other bits, such as mouse buttons, are masked off before use.
        /// </summary>
        private const int ShiftKeyState = 4;
        private const int ControlKeyState = 8;
        private const int AltKeyState = 32;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="ClipboardTargetBase"/>
        /// </summary>
        protected ClipboardTargetBase() { }

        /// <summary>
        /// Initializes a new instance of <see cref="ClipboardTargetBase"/>.
        /// </summary>
        /// <param name="workingContext">Current working context</param>
        protected ClipboardTargetBase(IWorkingContext workingContext) : base(workingContext)
        {
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Determines whether a command is supported by this command target.
        /// </summary>
        /// <param name="command">Command to be checked.</param>
        /// <returns>Signals support by $true.</returns>
        public override bool IsResponsible(ICommand command)
        {
            // Every command is accepted here. Whether it can run is decided by CanExecute through
            // UpdateCommandUI.
            return true;
        }

        /// <summary>
        /// Launches updating of the UI. Per default the UI update is carried out through the execution of the
        /// operation but is determined by <see cref="ICommandTarget.ShortCircuited"/>.
        /// </summary>
        /// <param name="command">Command which requests the UI update.</param>
        /// <param name="updateUi">UI command updater, which allows updates (e.g. checked, enable state).</param>
        /// <returns>true when a result code was set.</returns>
        public override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            // The command is disabled by default, so a command without a command object is never
            // enabled.
            updateUi.Enabled = false;

            object commandObject = GetCommandObject(command);
            if (commandObject != null)
            {
                using (var utility = ClipboardUtility.CreateDestinationSiteUtility(command))
                {
                    PasteBehaviour behaviour;
                    string viewId;
                    bool isDrop;
                    GetArguments(command, out behaviour, out viewId, out isDrop);
                    var targetOperation = GetTargetOperation(command, utility);
                    var effect = CanExecute(utility, command, commandObject, behaviour, viewId, isDrop, targetOperation);
                    // The command is enabled only for a non-None effect that equals the operation
                    // the clipboard asks for, or for any non-None effect when none is asked for.
                    // Example: the clipboard holds a cut (Move) but CanExecute offers Copy, so the
                    // command stays disabled.
                    if (effect != DragDropEffects.None && (effect == targetOperation || targetOperation == DragDropEffects.None))
                    {
                        updateUi.Enabled = true;
                    }
                }
            }

            // This always returns true, whether or not the command ended up enabled.
            return true;
        }

        /// <summary>
        /// Gets a value indicating whether a command can be executed at the moment. The base class flow is
        /// implemented in this method. Also outputs from intermediate calls (e.g <see cref="ICommandProcessor.Execute"/>)
        /// should be checked by sub classes. This is necessary to ensure that a nested command from the parent command target
        /// (e. g. <see cref="Common.DefaultHandler"/>) of the <see cref="ICommandTarget.OriginalCommandTarget"/>
        /// of the command doesn't fail.
        /// </summary>
        /// <param name="command">Command to be executed.</param>
        /// <returns>Command result of the operation.</returns>
        protected override CommandResult ExecuteProtected(ICommand command)
        {
            object commandObject = GetCommandObject(command);
            if (commandObject != null)
            {
                CommandResult result;
                using (var utility = ClipboardUtility.CreateDestinationSiteUtility(command))
                {
                    PasteBehaviour behaviour;
                    string viewId;
                    bool isDrop;
                    GetArguments(command, out behaviour, out viewId, out isDrop);
                    var targetOperation = GetTargetOperation(command, utility);
                    // The target operation is derived exactly as in UpdateCommandUI, so execution
                    // uses the operation the UI was enabled for.
                    result = Execute(utility, command, commandObject, behaviour, viewId, isDrop, targetOperation);
                }

                return result;
            }

            // Without a command object there is nothing to paste onto.
            return new CommandResult(CommandReturnCodes.Failure);
        }

        /// <summary>
        /// Returns the undo behavior of a command defined by this target.
        /// </summary>
        /// <param name="command">Command</param>
        /// <returns>The undo behavior.</returns>
        public override TargetUndoBehavior GetUndoBehavior(ICommand command)
        {
            return TargetUndoBehavior.OnChain;
        }

        /// <summary>
        /// Performs an input clipboard by update the UI
        /// </summary>
        /// <param name="command">command to handle</param>
        /// <param name="updateUi">UI command updater</param>
        public void DoPasteUpdateUI(ICommand command, ICommandUIUpdate updateUi)
        {
            object commandObject = GetCommandObject(command);
            if (commandObject == null)
            {
                return;
            }

            using (var utility = ClipboardUtility.CreateDestinationSiteUtility(WorkingContext))
            {
                // The caller's arguments are copied into a new collection so the formatter cache
                // can be added without changing command.Arguments.
                var arguments = CreateArguments(2, command.Arguments);
                arguments[FormatterCacheArgument] = utility.FormatterCache;

                var processor = Tools.LoadCommandProcessor(WorkingContext);
                var subCommand = processor.CreateCommand(SubPasteCommand, new object[] { commandObject }, arguments, this);
                processor.UpdateUI(updateUi, subCommand);
            }
        }

        /// <summary>
        /// Performs the input clipboard operation by execution of a sub command
        /// </summary>
        /// <param name="command">command to handle</param>
        /// <returns><see cref="CommandResult"/> CommandResult of the clipboard operation</returns>
        public CommandResult DoPasteExecute(ICommand command)
        {
            object commandObject = GetCommandObject(command);
            if (commandObject == null)
            {
                return new CommandResult(CommandReturnCodes.Failure);
            }

            using (var utility = ClipboardUtility.CreateDestinationSiteUtility(WorkingContext))
            {
                var arguments = CreateArguments(2, command.Arguments);
                arguments[FormatterCacheArgument] = utility.FormatterCache;

                var processor = Tools.LoadCommandProcessor(WorkingContext);
                command = processor.CreateCommand(SubPasteCommand, new object[] { commandObject }, arguments, this);
                command = processor.Execute(command);
                var result = command.CommandResult;
                // GetTargetOperation runs on the executed sub command. A true IsLink argument
                // copied from the caller wins and the clipboard is kept. Otherwise a successful
                // paste of cut or moved content empties the clipboard.
                if (result.ReturnCode == CommandReturnCodes.Success && GetTargetOperation(command, utility) == DragDropEffects.Move)
                {
                    utility.ClipboardService.ClearClipboard();
                }

                result = command.CommandResult;
                return result;
            }
        }

        /// <summary>
        /// Processes the input Paste on drag over
        /// </summary>
        /// <param name="targetObject"> target object</param>
        /// <param name="alternateTargetObject">alternate target</param>
        /// <param name="dragEventArgs">drag drop event arguments</param>
        /// <param name="formatterCache">current formatter cache</param>
        /// <param name="pasteBehaviour">input paste behaviour</param>
        /// <param name="mouseButton">mouse key</param>
        /// <param name="viewDescription">current view description (could be <see langword="null"/>)</param>
        public void DoDragOver(object targetObject, object alternateTargetObject, DragEventArgs dragEventArgs, IFormatterCache formatterCache, PasteBehaviour pasteBehaviour, MouseButton mouseButton, IViewDescription viewDescription)
        {
            // Without a target or formatter cache nothing can be dropped.
            if (targetObject == null || formatterCache == null)
            {
                dragEventArgs.Effect = DragDropEffects.None;
                return;
            }

            try
            {
                using (var utility = ClipboardUtility.CreateDestinationSiteUtility(formatterCache))
                {
                    // Figure out wanted operation
                    DragDropEffects wantedOperation = DragDropEffects.None;
                    // Only a single modifier selects an operation. No modifier, or a combination
                    // such as Ctrl+Shift (8 | 4 = 12), matches no case and leaves None, which lets
                    // CanExecute propose its own effect.
                    switch (dragEventArgs.KeyState & (ShiftKeyState | ControlKeyState | AltKeyState))
                    {
                        case ShiftKeyState:
                            wantedOperation = DragDropEffects.Move;
                            break;
                        case ControlKeyState:
                            wantedOperation = DragDropEffects.Copy;
                            break;
                        case AltKeyState:
                            wantedOperation = DragDropEffects.Link;
                            break;
                    }

                    // Check availability
                    string viewId = viewDescription != null ? viewDescription.ViewId : null;
                    // No command exists during drag-over, so command is null and isDrop is always
                    // true here.
                    DragDropEffects effect = CanExecute(utility, null, targetObject, pasteBehaviour, viewId, true, wantedOperation);
                    // If the target cannot perform the requested operation, None is shown instead
                    // of falling back to another effect. With no request, CanExecute's answer is
                    // shown as is.
                    dragEventArgs.Effect = (wantedOperation == DragDropEffects.None || effect == wantedOperation) ? effect : DragDropEffects.None;
                }
            }
            catch (Exception ex)
            {
                // The crash report is written and the exception is rethrown unchanged, so the
                // caller still sees it.
                GenerateDiagnosticsReport(ex);
                throw;
            }
        }

        /// <summary>
        /// Processes the input Paste on drag drop
        /// </summary>
        /// <param name="targetObject">target object</param>
        /// <param name="alternateTargetObject">alternate target</param>
        /// <param name="dragEventArgs">drag drop event arguments</param>
        /// <param name="formatterCache">current formatter cache</param>
        /// <param name="pasteBehaviour">input paste behaviour</param>
        /// <param name="mouseButton">mouse key</param>
        /// <param name="viewDescription">current view description (could be <see langword="null"/>)</param>
        public void DoDragDrop(object targetObject, object alternateTargetObject, DragEventArgs dragEventArgs, IFormatterCache formatterCache, PasteBehaviour pasteBehaviour, MouseButton mouseButton, IViewDescription viewDescription)
        {
            if (targetObject == null || formatterCache == null)
            {
                dragEventArgs.Effect = DragDropEffects.None;
                return;
            }

            try
            {
                // Paste
                var arguments = CreateArguments(6, alternateTargetObject as NameObjectCollection);
                arguments[FormatterCacheArgument] = formatterCache;
                arguments[PasteBehaviourArgument] = pasteBehaviour;
                arguments[IsDropArgument] = true;
                // The effect chosen during drag-over decides the source operation. Link is sent as
                // Copy plus IsLink, and GetTargetOperation checks IsLink first, so the sub command
                // still sees Link.
                switch (dragEventArgs.Effect)
                {
                    case DragDropEffects.Copy:
                        arguments[SourceOperationArgument] = "Copy";
                        break;
                    case DragDropEffects.Move:
                        arguments[SourceOperationArgument] = "Move";
                        break;
                    case DragDropEffects.Link:
                        arguments[SourceOperationArgument] = "Copy";
                        arguments[IsLinkArgument] = true;
                        break;
                    default:
                        // Any other or combined effect cancels the drop without running the paste.
                        dragEventArgs.Effect = DragDropEffects.None;
                        return;
                }

                if (viewDescription != null)
                {
                    // The id is stored under DropViewId, which GetArguments prefers over ViewId.
                    arguments[DropViewIdArgument] = viewDescription.ViewId;
                }

                var processor = Tools.LoadCommandProcessor(WorkingContext);
                var subCommand = processor.CreateCommand(SubPasteCommand, new object[] { targetObject }, arguments, this);
                subCommand = processor.Execute(subCommand);
                // On failure the effect returned to the drag source is None.
                if (subCommand.CommandResult.ReturnCode != CommandReturnCodes.Success)
                {
                    dragEventArgs.Effect = DragDropEffects.None;
                }
            }
            catch (Exception ex)
            {
                GenerateDiagnosticsReport(ex);
                throw;
            }
        }

        #endregion

        /// <summary>
        /// Determines if and how an operation can be performed. Unless <see cref="DragDropEffects.None"/>
        /// is returned either <see cref="Execute"/> will be called (if no alternate target present) or it will be passed to
        /// <see cref="ICommandTarget.OriginalCommandTarget"/>.
        /// </summary>
        /// <param name="utility">Clipboard Utility</param>
        /// <param name="command">Command to get a command argument from or <see langword="null"/></param>
        /// <param name="targetObject">Tentative target object</param>
        /// <param name="behaviour">Behavior of the paste operation</param>
        /// <param name="viewId">Current view id or <see langword="null"/></param>
        /// <param name="isDrop">Flag indicating whether this is a drag'n drop operation or not</param>
        /// <param name="operation">Possible <see cref="DragDropEffects"/></param>
        /// <returns>An aggregated value of <see cref="DragDropEffects"/>.</returns>
        protected abstract DragDropEffects CanExecute(IClipboardUtility utility, ICommand command, object targetObject, PasteBehaviour behaviour, string viewId, bool isDrop, DragDropEffects operation);

        /// <summary>
        /// Performs an operation.
        /// </summary>
        /// <param name="utility">Clipboard Utility</param>
        /// <param name="command">Command to get a command argument from or <see langword="null"/></param>
        /// <param name="targetObject">Target object</param>
        /// <param name="behaviour">Behavior of the paste operation</param>
        /// <param name="viewId">Current view id or <see langword="null"/></param>
        /// <param name="isDrop">Flag indicating whether this is a drag'n drop operation or not</param>
        /// <param name="operation">Selected <see cref="DragDropEffects"/></param>
        protected abstract CommandResult Execute(IClipboardUtility utility, ICommand command, object targetObject, PasteBehaviour behaviour, string viewId, bool isDrop, DragDropEffects operation);

        protected override MultiLanguageString GetDefaultUndoText(ICommand command)
        {
            return UndoText.GetString("UndoPaste");
        }


        /// <summary>
        /// Order matters: a true IsLink argument overrides the clipboard's own operation. Cut and
        /// Move map to Move, every other clipboard operation maps to Copy, and without a utility
        /// the result is None.
        /// </summary>
        protected static DragDropEffects GetTargetOperation(ICommand command, IClipboardUtility utility)
        {
            // When we have / need to override, is given as command argument
            if (command != null && command.Arguments != null)
            {
                object value = command.Arguments[IsLinkArgument];
                // Only a boxed true counts. False, null or any other type falls through.
                if (value is bool && (bool)value)
                {
                    return DragDropEffects.Link;
                }
            }

            if (utility != null)
            {
                switch (utility.TargetOperation)
                {
                    case Operation.Cut:
                    case Operation.Move:
                        return DragDropEffects.Move;
                    default:
                        return DragDropEffects.Copy;
                }
            }

            return DragDropEffects.None;
        }

        protected static IList<T> GetSelectedClipboardObjects<T>(IClipboardUtility utility, ClipboardTypeDescriptorFilterCallback typeFilter, Converter<ITargetClipboardObject, T> converter = null)
            where T : class
        {
            if (utility != null)
            {
                var indepentFormatter = utility.Formatter;
                if (indepentFormatter != null)
                {
                    var clipboardObjects = typeFilter != null
                                         ? indepentFormatter.GetClipboardObjects(typeFilter)
                                         : indepentFormatter.GetClipboardObjects();
                    var result = new List<T>(clipboardObjects.Count);
                    foreach (var clipboardObject in clipboardObjects)
                    {
                        // Roles must equal Selected exactly. An object that carries further roles
                        // is skipped.
                        if (clipboardObject.Roles == ClipboardObjectRoles.Selected)
                        {
                            // Without a converter, objects whose RealObject is not a T are
                            // dropped. Null conversion results are dropped too.
                            T pasteObject = converter != null ? converter(clipboardObject) : (clipboardObject.RealObject as T);
                            if (pasteObject != null)
                            {
                                result.Add(pasteObject);
                            }
                        }
                    }
                    return result;
                }
            }
            // No utility or formatter yields an empty list rather than null.
            return Array.Empty<T>();
        }

        protected static bool ContainsTypes(IClipboardUtility utility, ClipboardTypeDescriptorFilterCallback filter)
        {
            // A null utility, filter or formatter always gives false. Otherwise the result is true
            // at the first descriptor the filter accepts.
            if (utility != null && filter != null)
            {
                var indepentFormatter = utility.Formatter;
                if (indepentFormatter != null)
                {
                    foreach (var clipboardTypeDescriptor in indepentFormatter.ClipboardTypeDescriptors)
                    {
                        if (filter(clipboardTypeDescriptor))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }


        protected static void SetUndoText(ICommand command, DragDropEffects operation, UndoText.Collector undoCollector)
        {
            // Copy and Move get their own undo texts, while Link and everything else fall back to
            // the paste texts. The collector chooses between the single-object and multiple-object
            // text.
            switch (operation)
            {
                case DragDropEffects.Copy:
                    SetUndoText(command, undoCollector.GetText("UndoCopyObject", "UndoCopyMultiple"));
                    break;
                case DragDropEffects.Move:
                    SetUndoText(command, undoCollector.GetText("UndoMoveObject", "UndoMoveMultiple"));
                    break;
                default:
                    SetUndoText(command, undoCollector.GetText("UndoPasteObject", "UndoPasteMultiple"));
                    break;
            }
        }


        private static object GetCommandObject(ICommand command)
        {
            // Input object...
            var commands = command.CommandObjects;
            // Only the first command object is used; any further objects are ignored.
            if (commands == null || commands.Count <= 0)
            {
                return null;
            }

            return commands[0];
        }

        private static NameObjectCollection CreateArguments(int capacity, NameObjectCollection sourceArguments)
        {
            int sourceCapacity = sourceArguments != null ? sourceArguments.Count : 0;
            // The collection is sized for the copied entries plus the requested extra ones.
            // Entries are copied into it, so additions do not touch the source collection.
            var arguments = new NameObjectCollection(sourceCapacity + capacity);
            if (sourceArguments != null)
            {
                foreach (string key in sourceArguments.AllKeys)
                {
                    arguments[key] = sourceArguments[key];
                }
            }

            return arguments;
        }

        private static void GetArguments(ICommand command, out PasteBehaviour behaviour, out string viewId, out bool isDrop)
        {
            // These defaults apply when arguments are missing or carry a value of the wrong type.
            behaviour = PasteBehaviour.Default;
            viewId = null;
            isDrop = false;
            var arguments = command.Arguments;
            if (arguments != null)
            {
                var value = arguments[PasteBehaviourArgument];
                if (value is PasteBehaviour )
                {
                    behaviour = (PasteBehaviour)value;
                }

                // A drop view id takes precedence over the ordinary view id.
                viewId = arguments[DropViewIdArgument] as string;
                if (viewId == null)
                {
                    viewId = arguments[ViewIdArgument] as string;
                }

                value = arguments[IsDropArgument];
                if (value is bool)
                {
                    isDrop = (bool)value;
                }
            }
        }

        private static void GenerateDiagnosticsReport(Exception exception)
        {
            DiagnosticServices.GenerateCrashReport(exception);
        }
    }
}
