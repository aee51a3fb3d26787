/*
 * Accepts drops onto the run-sequence main view and turns them into moves of function-chart
 * programs. DoDragOver offers only the Move effect, and only when every dragged source passes
 * CheckIfMoveSupported against an offline target of type code 6. DoDragDrop packs the drop
 * settings into an argument collection and runs a SubPaste command, with this object as its last
 * argument, inside a multi-command that carries the undo text. Execute then reads the formatter
 * cache and target back from the command, works out the parent and index to insert at, and asks
 * the function-charts frame to move the objects. Direct pasting throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.OnlineChange;
using Siemens.MC.Drives.Dcc.DccLogic.UI;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Automation.ObjectFrame;
using System.Collections;
using ClipboardTypeDescriptorUse = Siemens.Automation.CommonServices.ClipboardService.ClipboardTypeDescriptorDisposition;

namespace Siemens.MC.Drives.Dcc.DccLogic.RunSequence.Logic
{
    /// <summary>
    /// This class handles drag and drop operations for the sequence view defined by SequenceView.MainView. 
    /// </summary>
    internal class SequenceClipboardTarget : AbstractCommandTargetBase, IClipboardTarget
    {
        #region IclipboardTarget
        /// <summary>
        /// This method recognizes the drop of an object.
        /// </summary>
        public void DoDragDrop(object targetObject, object alternateTargetObject, DragEventArgs dragEventArgs, IFormatterCache formatterCache, PasteBehaviour pasteBehaviour, MouseButton mouseButton, IViewDescription viewDescription)
        {
            Argument.VerifyNotNull(viewDescription, "viewDescription");
            Argument.VerifyNotNull(dragEventArgs, "dragEventArgs");

            // Drops from any other view are ignored silently; the id must match exactly, case
            // included.
            if (viewDescription.ViewId != "Siemens.MC.Drives.Dcc.DccLogic.RunSequence.SequenceView.MainView")
                return;

            // The target must expose an IDomainObject service; otherwise nothing happens.
            var domainObject = targetObject.GetService<IDomainObject>() as IDomainObject;
            if (domainObject == null)
                return;

            // The window under the drop point is brought to the front before the command runs.
            SetForegroundWindow(dragEventArgs);
            // Six slots fit every key set below: DropViewId, FormatterCache, PasteBehaviour,
            // IsDrop, SourceOperation and, for link drops only, IsLink.
            var commandArgs = CreateArguments(6, null);
            commandArgs["DropViewId"] = viewDescription.ViewId;
            commandArgs["FormatterCache"] = formatterCache;
            commandArgs["PasteBehaviour"] = pasteBehaviour;
            commandArgs["IsDrop"] = true;
            // These are equality tests: Move maps to SourceOperation Move, and Link maps to Copy
            // plus IsLink. Every other effect, including None or a combination such as Copy|Move,
            // becomes plain Copy.
            if (dragEventArgs.Effect == DragDropEffects.Move)
            {
                commandArgs["SourceOperation"] = "Move";
            }
            else if (dragEventArgs.Effect == DragDropEffects.Link)
            {
                commandArgs["SourceOperation"] = "Copy";
                commandArgs["IsLink"] = true;
            }
            else
            {
                commandArgs["SourceOperation"] = "Copy";
            }
            IClipboardUtility utility = ClipboardUtility.CreateDestinationSiteUtility(formatterCache);
            var clipboardObjects = GetSelectedClipboardObjects<object>(utility, IsKnownType, null);
            // The undo text is built from the same filtered clipboard objects that Execute will
            // later move.
            var undoText = GetUndoText(clipboardObjects);
            
            ICommandProcessor commandProcessor = Utilities.LoadCommandProcessor(WorkingContext);
            ICommand multiCmd = commandProcessor.CreateCommand("Siemens.MC.Drives.Dcc.DccLogic.SequenceViewMultiCommand");
            // Start and End bracket the SubPaste, so it runs inside one multi-command that carries
            // the undo text.
            commandProcessor.StartMultiCommand(multiCmd, undoText);
            // The dropped-on domain object becomes CommandObjects[0], which Execute reads as the
            // move target, and commandArgs supplies the FormatterCache that Execute reads back.
            ICommand command = commandProcessor.CreateCommand("Common.SubPaste", new object[] { domainObject }, commandArgs, this);
            commandProcessor.Execute(command);
            commandProcessor.EndMultiCommand(multiCmd);

        }

        /// <summary>
        /// This method determines whether the dragged objects may be dropped.
        /// </summary>
        public void DoDragOver(object targetObject, object alternateTargetObject, DragEventArgs dragEventArgs, IFormatterCache formatterCache, PasteBehaviour pasteBehaviour, MouseButton mouseButton, IViewDescription viewDescription)
        {
            Argument.VerifyNotNull(viewDescription, "viewDescription");
            Argument.VerifyNotNull(dragEventArgs, "dragEventArgs");
            // Resetting the effect first means that every early return below rejects the drop.
            dragEventArgs.Effect = DragDropEffects.None;
            if (viewDescription.ViewId != "Siemens.MC.Drives.Dcc.DccLogic.RunSequence.SequenceView.MainView")
                return;
            
            IClipboardUtility utility = ClipboardUtility.CreateDestinationSiteUtility(formatterCache);
            var clipboardObjects = GetSelectedClipboardObjects<object>(utility, IsKnownType, null);
            var domainObject = targetObject.GetService<IDomainObject>() as IDomainObject;
            // With nothing to drop or no domain object under the cursor, the drop is rejected.
            if ((domainObject == null) || clipboardObjects.Count == 0)
            {
                return;
            }
            // No move is offered while the target's device is online.
            if (OnlineChangeGatekeeper.IsDeviceOnline(domainObject, WorkingContext))
            {
                return;
            }
            // Only targets of type code 6 accept drops, and a single source that fails the checks
            // rejects the whole set.
            if (DomainObjectTools.IsTypeOf(domainObject, 6))
            {
                foreach (var sourceObject in clipboardObjects)
                {
                    if (!CheckIfMoveSupported(sourceObject, domainObject))
                        return;
                }

                // Move is the only effect this method ever offers, although DoDragDrop also maps
                // Copy and Link effects.
                dragEventArgs.Effect = DragDropEffects.Move;
            }
        }

        /// <summary>
        /// Pasting is not supported by this target.
        /// </summary>
        public CommandResult DoPasteExecute(ICommand command)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Pasting is not supported by this target.
        /// </summary>
        public void DoPasteUpdateUI(ICommand command, ICommandUIUpdate updateUi)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Indicates whether this object is processed in <see cref="CommandProcessor.Execute"/> 
        /// and <see cref="CommandProcessor.UpdateCommandUI"/>.
        /// </summary>
        /// <param name="command">The given command</param>
        /// <returns><code>true</code></returns>
        public override bool IsResponsible(ICommand command)
        {
            return true;
        }

        /// <summary>
        /// This method contains all actions for the updating of the command for moving objects in the <see cref="IBrowsable"/> context 
        /// </summary>
        public override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            // The command is always enabled; the checks in DoDragOver are the only gate on a move.
            updateUi.Enabled = true;
            return true;
        }

        /// <summary>
        /// This method contains all actions for the moving of the objects in the <see cref="IBrowsable"/> context 
        /// </summary>
        public override CommandResult Execute(ICommand command)
        {
            Argument.VerifyNotNull(command, "command");
            // FormatterCache and CommandObjects[0] come from the SubPaste command built in
            // DoDragDrop.
            var formatterCache = command.Arguments["FormatterCache"] as IFormatterCache;
            var targetObject = command.CommandObjects[0] as IDomainObject;
            IClipboardUtility utility = ClipboardUtility.CreateDestinationSiteUtility(formatterCache);
            var clipboardObjects = GetSelectedClipboardObjects<object>(utility, IsKnownType, null);
            var domainObjectList = new List<IDomainObject>();
            // Clipboard objects that do not map to a domain object are left out of the move
            // without an error.
            foreach (var clipboardObject in clipboardObjects)
            {
                var domainObject = Utilities.MapToDomainObject((IBrowsable)clipboardObject);
                if (domainObject != null)
                    domainObjectList.Add(domainObject);
            }
            int insertIndex;
            // For a target of type code 6 this yields its container and the target's position
            // among the container's programs; for any other target it yields a null parent and -1.
            IDomainObject parentToInsert = GetInsertPosition(targetObject, out insertIndex);

            IFunctionChartsFrame frame = Utilities.LoadFunctionChartsFrame(WorkingContext);
            var movingParams = new CopyMoveParams(domainObjectList, parentToInsert, insertIndex);
            // A failed move is reported as SecurityError and carries the frame's result; the
            // reason for the failure is not inspected here.
            IEsResult result = frame.Move(movingParams);
            if (!result.IsOK)
            {
                return new CommandResult(CommandReturnCodes.SecurityError, result);
            }
            return new CommandResult(CommandReturnCodes.Success);
        }
        #endregion
        #region internal
        /// <summary>
        /// Keeps only objects whose role is exactly Source, converted by converter or else taken as
        /// RealObject cast to T, and skips any that end up null. Without a formatter it returns an
        /// empty array, so Count is 0 and the list cannot be added to.
        /// </summary>
        private IList<T> GetSelectedClipboardObjects<T>(IClipboardUtility utility, ClipboardTypeDescriptorFilterCallback typeFilter, Converter<ITargetClipboardObject, T> converter) where T : class
        {
            IIndependentFormatter formatter = utility?.Formatter;
            if (formatter != null)
            {
                ITargetClipboardObjectList objectList = typeFilter != null ? formatter.GetClipboardObjects(typeFilter) : formatter.GetClipboardObjects();
                List<T> result = new List<T>(objectList.Count);
                foreach (ITargetClipboardObject clipboardObject in objectList)
                {
                    // This is an equality check, not a flag test, so an object that carries Source
                    // together with another role is left out.
                    if (clipboardObject.Roles == ClipboardObjectRoles.Source)
                    {
                        T targetObject = converter != null ? converter(clipboardObject) : clipboardObject.RealObject as T;
                        if (targetObject != null)
                            result.Add(targetObject);
                    }
                }
                return result;
            }
            return new T[] { };
        }
        private bool IsKnownType(IClipboardTypeDescriptor typeDescriptor)
        {
            // Accepts a descriptor only if its use includes the ObjectType flag and its type name
            // starts with the function-charts namespace prefix.
            return (typeDescriptor.DescriptorUse & ClipboardTypeDescriptorUse.ObjectType) != 0 &&
                   typeDescriptor.Type.StartsWith("Siemens.Welrator.FunctionCharts.");
        }
        private NameObjectCollection CreateArguments(int capacity, NameObjectCollection sourceArguments)
        {
            // The capacity is the copied count plus the extra room, so no source and 6 gives 6; it
            // only presizes the collection.
            NameObjectCollection result = new NameObjectCollection(((sourceArguments != null) ? sourceArguments.Count : 0) + capacity);
            if (sourceArguments != null)
            {
                foreach (string key in sourceArguments.AllKeys)
                {
                    result[key] = sourceArguments[key];
                }
            }
            return result;
        }

        private void SetForegroundWindow(DragEventArgs dragEventArgs)
        {
            // DragEventArgs X and Y are screen coordinates, which is what WindowFromPoint takes; a
            // zero handle means there is no window at that point.
            IntPtr hwnd = NativeMethods.WindowFromPoint(new Point(dragEventArgs.X, dragEventArgs.Y));
            if (hwnd != IntPtr.Zero)
            {
                NativeMethods.SetForegroundWindow(hwnd);
            }
        }

        /// <summary>
        /// For example, if the target is the third program in its container, insertIndex is 2 and
        /// the container's domain object is returned. IndexOf gives -1 if the target is not among
        /// the listed programs.
        /// </summary>
        private IDomainObject GetInsertPosition(IDomainObject domainObject, out int insertIndex)
        {
            insertIndex = -1;
            IDomainObject result = domainObject;
            if (DomainObjectTools.IsTypeOf(result, 6))
            {
                UChart uChart = new UChart(domainObject);
                UChartContainer container = uChart.UChartContainer;
                IList<IDomainObject> siblings = container.Programs.ToList();
                insertIndex = siblings.IndexOf(result);
                return container.DomainObject;
            }
            // A target of any other type yields a null parent with index -1, and Execute passes
            // both to the move unchanged.
            return null;
        }

        private MultiLanguageString GetUndoText(IList<object> clipboardObjects)
        {
            // A single object is named in the undo text. Any other count, zero included, uses the
            // multiple-move text with the count, so three objects give 3.
            if (clipboardObjects.Count == 1)
            {
                IDomainObject domainObject = Utilities.MapToDomainObject(clipboardObjects[0]);
                return new MultiLanguageString(Resources.UndoText_MoveObject, (object)domainObject.Name);
            }
            return new MultiLanguageString(Resources.UndoText_MoveMultiple, (object)clipboardObjects.Count);
        }
        private bool CheckIfMoveSupported(object clipboardSourceObject, IDomainObject targetDomainObject)
        {
            var browsableClipboardSourceObject = clipboardSourceObject as ICoreObject;
            IDomainObject source = null;
            if (browsableClipboardSourceObject != null)
            {
                source = Utilities.MapToDomainObject(browsableClipboardSourceObject);
            }

            if (source == null)
                return false;

            // browsableClipboardSourceObject is non-null here, because source is only set when the
            // cast succeeded.
            if (browsableClipboardSourceObject.Context.IsReadOnly)
                return false;

            // The checks run in order and all must pass: writable context, type code 6, under the
            // drive's target system, same drive object as the target, and a root chart.
            if (!DomainObjectTools.IsTypeOf(source, 6))
                return false;

            if (!TargetSystemResolver.IsDomainObjectUnderSinamics(source))
                return false;

            var sourceChart = new UChart(source);
            var targetChart = new UChart(targetDomainObject);
            // Moves are only allowed between charts whose drive objects have the same core object.
            if (sourceChart.DriveObject.CoreObject != targetChart.DriveObject.CoreObject)
                return false;

            if (!sourceChart.IsRootChart)
                return false;

            return true;
        }
        #endregion
    }
}
