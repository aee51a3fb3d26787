/*
 * Base for paste handlers that holds paste services taken from a destination-site clipboard
 * utility, plus the shared clipboard service. It offers helpers that read the selected clipboard
 * objects, build copy parameters, detect a cut and remove cut sources. Subclasses implement Paste.
 * CanPaste accepts a command if either paste service accepts it, or if the clipboard holds rows
 * whose parent is the command's object. Dispose releases the paste services before the utility
 * they came from, and only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.BL.BusinessLogic.Clipboard
{
    public abstract class ClipboardBase : IDisposable
    {
        #region Fields
        protected readonly IClipboardService ClipboardService;
        protected readonly ICommonPaste CommonPaste;
        private readonly ICoreObjectPaste CoreObjectPaste;
        private readonly IClipboardUtility TargetClipboardUtility;
        private bool IsDisposed;
        #endregion

        #region Constructor, Destructor
        protected ClipboardBase(IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }
            
            // Both paste services are obtained from this utility, so it has to be created first
            // and must outlive them.
            TargetClipboardUtility = ClipboardUtility.CreateDestinationSiteUtility(workingContext);
            CoreObjectPaste = TargetClipboardUtility.GetService<ICoreObjectPaste>();
            CommonPaste = TargetClipboardUtility.GetService<ICommonPaste>();
            ClipboardService = workingContext.GetDlc<IClipboardService>("Siemens.Automation.CommonServices.ClipboardService.Clipboard");
        }

        public void Dispose()
        {
            // A second call returns at once, so each service is disposed a single time;
            // ClipboardService comes from the working context and is left alone here.
            if (IsDisposed)
            {
                return;
            }
            IsDisposed = true;
            CommonPaste.Dispose();
            CoreObjectPaste.Dispose();
            TargetClipboardUtility.Dispose();
        }
        #endregion

        #region Public API

        public bool CanPaste(ICommand command)
        {
            if (command == null) {
                throw new ArgumentNullException(nameof(command));
            }

            // Checks run in this order and stop at the first that accepts; the same-table check is
            // reached only when neither paste service can handle the command.
            return CommonPaste.CanPaste(command) || CoreObjectPaste.CanPaste(command) || IsPastingWithinSameTable(command);
        }

        private bool IsPastingWithinSameTable(ICommand command)
        {
            // A missing argument, or one that is not a formatter cache, gives null, which
            // GetObjectsOnClipboard turns into a false result below.
            var fc = command.Arguments["FormatterCache"] as IFormatterCache;

            var objectsOnClipboard = GetObjectsOnClipboard(fc);
            if (objectsOnClipboard == null || objectsOnClipboard.Count == 0)
            {
                return false;
            }
            var sourceObject = (ICoreObject) command.CommandObjects[0];
            // Clipboard entries whose real object is not a core object are dropped, and only the
            // first remaining one is checked, so a mixed selection is judged by its first row's
            // parent.
            var objectsOnClipboardAsRowList = objectsOnClipboard.Select(o => o.RealObject).ToList().OfType<ICoreObject>().ToList();
            if (objectsOnClipboardAsRowList.Count == 0) return false;
            return objectsOnClipboardAsRowList.First().GetParent() == sourceObject;
        }
        #endregion

        #region Protected methods shared by subclasses

        protected ITargetClipboardObjectList GetObjectsOnClipboard(IFormatterCache formatterCache)
        {
            var strategy = formatterCache?.GetReadOnlyFormatter(typeof(IIndependentFormatter)) as IIndependentFormatter;
            // No formatter cache, no independent formatter, or no clipboard type descriptors all
            // yield null rather than an empty list.
            if (strategy?.ClipboardTypeDescriptors == null || strategy.ClipboardTypeDescriptors.Count <= 0) {
                return null;
            }

            return strategy.GetClipboardObjects(ClipboardObjectRoleFilter.MatchSelected);
        }

        protected bool IsCutOperation(object sourceOperation)
        {
            // Non-string values never count as a cut, while "cut" and "CUT" both do.
            return sourceOperation is string source && source.Equals("Cut", StringComparison.OrdinalIgnoreCase);
        }

        protected ICopyParams CreateCopyParams(ICoreObject targetParent)
        {
            if(targetParent == null) { throw new ArgumentNullException(nameof(targetParent)); }
            // Copies include transient objects, and a name clash at the target is resolved by
            // making a copy of the source object.
            return new CopyParams(targetParent)
            {
                Action = Siemens.Automation.ObjectFrame.Meta.Action.Copy,
                CopyTransientObjects = true,
                ConflictResolver = new CopyMoveConflictResolver(targetParent.Context, ConflictResolution.MakeCopyOfSourceObject)
            };
        }

        protected void DeleteSourceObjects(IEnumerable<ICoreObject> coreObjectsToPaste)
        {
            foreach (var coreObject in coreObjectsToPaste)
            {
                // Read-only sources stay in place without error.
                if (coreObject.IsReadOnly) {
                    continue;
                }
                coreObject.Delete();
            }

            // The clipboard is cleared after the loop even when every object was read-only, so the
            // cut content is no longer on the clipboard afterwards.
            TargetClipboardUtility.ClipboardService.ClearClipboard();
        }

        public abstract bool Paste(ICommand command, ILocalSelectionProvider selectionProvider);

        #endregion
    }
}
