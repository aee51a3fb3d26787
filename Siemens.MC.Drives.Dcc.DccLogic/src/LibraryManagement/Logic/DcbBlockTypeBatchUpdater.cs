/*
 * Moves DCB block instances in a batch from the Source library version to the Target version given
 * to the base constructor. For each instance, UpdateUsage runs three gate checks in order: the
 * drive's device must be supported by the target library, the user must be allowed to request a
 * change, and the source library must not be used in KHP charts of the drive. A failed check
 * returns null and leaves the instance unchanged. Otherwise the instance is reconnected to Target,
 * the drive's other library types are updated via LibraryUpdater, and every linked block type gets
 * the parameters of its Target type.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.Library;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.Umac;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.CoreModel;
using System.Collections.Generic;
using Utilities = Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;

/// <summary>
/// Per-instance update step of an UpdateUsagesBatch; the base class supplies Source and Target.
/// </summary>
internal class DcbBlockTypeBatchUpdater : UpdateUsagesBatch
{
    /// <summary>
    /// Used for privilege checks, feedback messages, the LibraryUpdater and block type updates.
    /// </summary>
    private readonly IWorkingContext m_WorkingContext;

    public DcbBlockTypeBatchUpdater(IWorkingContext workingContext, IVersionObject source, IVersionObject target, IEnumerable<IInstanceObject> usagesToUpdate, MultilingualText description)
        :base(source, target, usagesToUpdate, description)
    {
        m_WorkingContext = workingContext;
    }

    protected override IInstanceObject UpdateUsage(IInstanceObject instance, IBatchLogger logger)
    {
        Utilities.Argument.VerifyNotNull(instance, nameof(instance));
        ULibrary targetLibrary = new ULibrary(LibraryHelpers.GetDcbLibraryVersionObject(Target.CoreObject));
        // The drive object the instance is linked to; it feeds the device support check, the KHP
        // chart check and the library update.
        ICoreObject driveObject = instance.CoreObject.GetLinkedObject(DcbBlockInstanceObjectData.Target);
        if (!DoesNewInstanceTypeSupportDevice(targetLibrary, driveObject))
        {
            return null;
        }
        // Checked after the device check, so an unsupported device is reported even when the user
        // lacks the privilege.
        if (!DccPrivilegeChecker.MayRequestChange(m_WorkingContext))
        {
            return null;
        }
        ULibrary sourceLibrary = new ULibrary(LibraryHelpers.GetDcbLibraryVersionObject(Source.CoreObject));
        if (LibraryUpdater.IsSourceLibraryUsedInKhpCharts(m_WorkingContext, sourceLibrary, driveObject))
        {
            // The message location points at the drive object so the user can navigate to it.
            FeedbackMessageHandler.ShowSingleMessage(m_WorkingContext, SinamicsResultCode.ChartKhp_Error_RefuseLibraryUpdate, null, LocationNavigatorCreator.Create(new System.Collections.ArrayList { driveObject }, null, ""));
            return null;
        }
        // An instance already connected to Target is returned as is, so the library and type
        // updates below do not run a second time.
        if (instance.TryGetVersion(out var source) && source == Target)
        {
            return instance;
        }
        // The connection is switched before the library and block types are updated.
        instance.ChangeVersionConnection(Target);
        UpdateOtherTypesInLibrary(targetLibrary, driveObject);
        return UpdateBlockTypesAndInstances(instance);
    }

    /// <summary>
    /// Rebuilds the source library from Source and updates the drive's library types to the target
    /// library, with dialogs suppressed while inside a batch.
    /// </summary>
    private void UpdateOtherTypesInLibrary(ULibrary targetLibrary, ICoreObject targetData)
    {
        LibraryUpdater libraryUpdater = new LibraryUpdater(m_WorkingContext);
        ULibrary sourceLibrary = new ULibrary(LibraryHelpers.GetDcbLibraryVersionObject(Source.CoreObject));
        libraryUpdater.UpdateLibrary(sourceLibrary, targetLibrary, targetData, suppressDialog: true);
    }

    /// <summary>
    /// For each object linked to the instance, the type named by Target's DcbName is looked up in
    /// the block's own chart container catalog, restricted to Target's library, and its parameters
    /// are applied. The first failed update stops the loop and returns null. With no linked objects
    /// the instance is returned unchanged.
    /// </summary>
    private IInstanceObject UpdateBlockTypesAndInstances(IInstanceObject instance)
    {
        using ICoreObjectCollection linkedObjects = instance.CoreObject.GetLinkedObjects(DcbBlockInstanceObjectData.LinkableObjects);
        foreach (ICoreObject item in linkedObjects)
        {
            // Read from Target on every pass; the value is the same for each linked object.
            string dcbName = (Target.CoreObject.GetAttributeSet(typeof(Siemens.MC.Drives.Dcc.DccLogic.CoreModel.IDcbBlockAttributeSet)) as Siemens.MC.Drives.Dcc.DccLogic.CoreModel.IDcbBlockAttributeSet).DcbName;
            UBlockType uBlockType = new UBlockType(Siemens.MC.Drives.Dcc.Common.Tools.Utilities.MapToDomainObject(item));
            DcbLibType dcbLibType = uBlockType.UChartContainer.DcbTypeCatalog.GetDcbLibType(dcbName, Target.CoreObject);
            if (!uBlockType.UpdateType(dcbLibType.Params, m_WorkingContext, null))
            {
                return null;
            }
        }
        return instance;
    }

    /// <summary>
    /// On a non-OK result the feedback is shown by casting the result to SinamicsResult, and false
    /// is returned.
    /// </summary>
    private bool DoesNewInstanceTypeSupportDevice(ULibrary targetLibrary, ICoreObject targetData)
    {
        Siemens.Welrator.ES.ErrorHandling.IEsResult eSResult = LibraryHelpers.AssertIsDeviceSupportedByLibrary(m_WorkingContext, new UDevice(DccDeviceNavigation.GetDevice(targetData)), new DcbLibrary(targetLibrary.OaDescriptor));
        if (!eSResult.IsOK)
        {
            FeedbackMessageHandler.ShowSingleMessage(m_WorkingContext, ((SinamicsResult)eSResult).GetFeedbackInfo(m_WorkingContext));
            return false;
        }
        return true;
    }
}
