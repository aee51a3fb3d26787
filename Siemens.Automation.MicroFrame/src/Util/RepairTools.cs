/*
 * Repairs links between hosts after a copy. For each host linked to the source host, it finds the
 * copied counterpart, links it to the target host under the same property, and on the counterpart
 * restores the handle pointing back. The two entry points differ only in lookup: a shell-object
 * copy uses the copy context's GetCopy, and a merge copy finds objects by GUID in the target
 * parent's context.
 */
using System;
using ObjectFrame = Siemens.Automation.ObjectFrame;

namespace Siemens.Automation.MicroFrame.Util
{
    /// <summary>
    /// Provides methods to repair copy operations.
    /// </summary>
    public static class RepairTools
    {
        /// <summary>
        /// Repairs the CopyShellObject operation.
        /// </summary>
        /// <param name="sourceHost">Source CoreObject.</param>
        /// <param name="copyContext">Current copy context.</param>
        public static void FixMasterCopyShellObject(ObjectFrame.ICoreObject sourceHost, ObjectFrame.ICopyContext copyContext)
        {
            Tools.CheckNonNull(sourceHost, nameof(sourceHost));
            Tools.CheckNonNull(copyContext, nameof(copyContext));
            // Repair runs only when a copy exists and the copy context reports it as a shell
            // object.
            var targetHost = copyContext.GetCopy(sourceHost);
            if (targetHost != null && copyContext.IsShellObject(targetHost))
            {
                RestoreLinkedHosts(sourceHost, targetHost,
                    sourceObject => copyContext.GetCopy(sourceObject));
            }
        }

        /// <summary>
        /// Repairs the <see cref="IMicroContext.AcquireCopy"/> operation.
        /// </summary>
        /// <param name="sourceHost">Source CoreObject.</param>
        /// <param name="copyContext">Current copy context.</param>
        public static void FixObjectAfterMergeCopy(ObjectFrame.ICoreObject sourceHost, ObjectFrame.ICopyContext copyContext)
        {
            Tools.CheckNonNull(sourceHost, nameof(sourceHost));
            Tools.CheckNonNull(copyContext, nameof(copyContext));
            // Only merge actions are repaired; other actions return at once.
            if (copyContext.Action != ObjectFrame.Meta.Action.Merge)
                return;

            var targetHost = copyContext.GetCopy(sourceHost);
            if (targetHost == null)
                return;

            // Linked objects are looked up by GUID in the context of the copy's target parent.
            var targetContext = copyContext.TargetParent.Context;

            RestoreLinkedHosts(sourceHost, targetHost,
                sourceObject => LookupInstanceByGuid(targetContext, sourceObject.Guid));
        }

        private static void RestoreLinkedHosts(ObjectFrame.ICoreObject sourceCoreObject, ObjectFrame.ICoreObject targetCoreObject,
                Func<ObjectFrame.ICoreObject, ObjectFrame.ICoreObject> targetLookup)
        {
            var sourceContext = GetMicroContext(sourceCoreObject);
            var targetContext = GetMicroContext(targetCoreObject);
            var sourceHost = sourceContext.GetHost(sourceCoreObject, true);
            var targetHost = targetContext.GetHost(targetCoreObject, true);

            // Both contexts stay open for the whole loop and are disposed after it.
            using (var sourceHostContext = new HostContext(sourceHost))
            using (var targetHostContext = new HostContext(targetHost))
            {
                foreach (var pair in sourceHostContext.EnumerateLinkedHosts())
                {
                    var propertyId = pair.Key;
                    var sourceLinkedHost = pair.Value;
                    // A linked host with no counterpart in the target is skipped, so only
                    // resolvable links are restored.
                    var targetLinkedCoreObject = targetLookup(sourceLinkedHost.CoreObject);
                    if (targetLinkedCoreObject == null)
                        continue;

                    var targetLinkedHost = targetContext.GetHost(targetLinkedCoreObject, true);
                    targetHostContext.RestoreLinkedHost(propertyId, targetLinkedHost);

                    using (var sourceLinkedHostContext = new HostContext(sourceLinkedHost))
                    using (var targetLinkedHostContext = new HostContext(targetLinkedHost))
                    {
                        // The handle under which the linked host refers back to the source host. A
                        // value of zero or less means no back reference, so only the forward link
                        // is restored.
                        var handle = sourceLinkedHostContext.GetHostHandle(sourceHost);
                        if (handle <= 0)
                            continue;

                        // The back link reuses the source handle but points at the target host.
                        targetLinkedHostContext.RestoreLinkedHost(handle, targetHost);
                    }
                }
            }
        }

        private static MicroContext GetMicroContext(ObjectFrame.ICoreObject contextObject)
        {
            // The MicroContext is loaded by its type's full name from the working context of the
            // object's persistence.
            var workingContext = ((Basics.IDlc)contextObject.Persistence).WorkingContext;
            return (MicroContext)workingContext.DlcManager.Load(typeof(MicroContext).FullName, true);
        }

        private static ObjectFrame.ICoreObject LookupInstanceByGuid(ObjectFrame.ICoreContext context, Guid guid)
        {
            var result = context.LookupInstanceByGuid(guid);
            // Zero matches give null, so the caller skips that link. More than one throws with the
            // GUID and project path.
            switch (result.Length)
            {
                case 0:
                    return null;
                case 1:
                    return result[0];
                default:
                    throw new InvalidOperationException(
                        $"Ambiguous CoreObject GUID '{guid}' in persistence '{context.Persistence.ProjectPath}'");
            }
        }
    }
}
