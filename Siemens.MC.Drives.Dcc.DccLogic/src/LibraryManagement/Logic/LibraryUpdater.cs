/*
 * Updates a device's use of a block library from a source version to a target version. The update
 * is refused when any know-how-protected chart of the device depends on the source library, and
 * unless suppressed, the user must confirm it. Then, for each block of the source library that has
 * instances inside the target data, a batch moves those instances to the same block in the target
 * version. If the target version has no such block, the instances are disconnected instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.Library;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.Welrator.ES.ErrorHandling;
using FeedbackService = Siemens.Automation.CommonServices.FeedbackService;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic
{
internal class LibraryUpdater
{
private readonly IWorkingContext m_WorkingContext;

public LibraryUpdater(IWorkingContext workingContext)
{
m_WorkingContext = workingContext;
}

public string GetDeviceName(ICoreObject targetData)
{
// Resolves the main non-programmable target above targetData; its name is shown in the
// confirmation dialog.
var mainNonProgrammableTargetData = DccDeviceNavigation.GetMainNonProgrammableTargetData(targetData);
var oaConfigurationData = new UMainNonProgramableTarget(mainNonProgrammableTargetData);

return oaConfigurationData.Name;
}

internal IEsResult UpdateLibrary(ULibrary sourceLibrary, ULibrary targetLibrary, ICoreObject targetData, bool suppressDialog = false)
{
// Check that library version object is not used by any KHP protected charts
if (IsSourceLibraryUsedInKhpCharts(m_WorkingContext, sourceLibrary, targetData))
{
// The result points at targetData through a location navigator.
return new SinamicsResult(SinamicsResultCode.DccOperationNotSupported, LocationNavigatorCreator.Create(new ArrayList() { targetData }, null), Array.Empty<object>());
}

// Before showing the confirmation dialog, check for existing instances of library version object blocks.
// If are there any then ask for user confirmation.
// otherwise (no instances found) update library version object silently.

if (suppressDialog == false)
{
// The dialog appears whenever suppressDialog is false, whether or not any instances exist. Any
// answer other than OK cancels before anything is changed.
var dialogService = FeedbackDialogServiceFactory.Create();

var paraMessageBox = new MessageCellParameters(null,
GetDeviceName(targetData),
sourceLibrary.OaDescriptor.LibraryName,
LibraryHelpers.GetFormattedVersionString(sourceLibrary.OaDescriptor),
LibraryHelpers.GetFormattedVersionString(targetLibrary.OaDescriptor));

FeedbackService.ConfirmationResult dialogResult =
dialogService.DisplayMessageBox(m_WorkingContext, SinamicsResultCode.Decision_LibraryVersionUpdate, paraMessageBox);
if (dialogResult != FeedbackService.ConfirmationResult.OK)
{
return new SinamicsResult(SinamicsResultCode.SilentOperationCancelled);
}
}

foreach (var blockVersionCoreObject in sourceLibrary.BlockVersionCoreObjects)
{
var blockVersionObject = blockVersionCoreObject.GetLogicObject<IVersionObject>();

IList<IInstanceObject> instancesInside = blockVersionObject.GetInstancesInside((IBrowsable)targetData).ToList();

// Blocks with no instances inside targetData are left unchanged.
if (instancesInside.Any())
{
IVersionObject targetBlockVersionObject;
// The target block is looked up on the block's type by the target library's version number.
if (blockVersionObject.GetTypeObject().TryGetVersionByNumber(targetLibrary.LibraryVersionObject.GetVersionNumber(), out targetBlockVersionObject))
{
// Update block instances to target version
var updateBatch = blockVersionObject.GetUpdateBatch(targetBlockVersionObject, instancesInside);
if (updateBatch.Execute<DcbBatchProgress, DcbBatchLogger>())
{
continue;
}
// Returns at the first failing batch; blocks handled before it stay updated.
return SinamicsResult.OperationNotSupported;
}

// No such block exists in the target library, disconnect all instances
foreach (var instanceObject in instancesInside)
{
instanceObject.Disconnect();
}
}
}

return SinamicsResult.Ok;
}

internal static bool IsSourceLibraryUsedInKhpCharts(IWorkingContext workingContext,
ULibrary sourceLibrary,
ICoreObject targetData)
{
ICoreObject deviceCoreObject = DccDeviceNavigation.GetDevice(targetData);

// Without a device there are no charts to check, so nothing blocks the update.
if (deviceCoreObject == null)
{
return false;
}

UDevice uDevice = new UDevice(deviceCoreObject);

// Only the root know-how-protected charts of all chart containers are checked.
IEnumerable<UChart> uCharts = uDevice.GetChartContainers(workingContext).SelectMany(container => container.RootKhpUCharts);

foreach (UChart chart in uCharts)
{
Dictionary<Guid, DccOaApplicationDescriptor> libraryGuidsAndDescriptorsOrderedByDependency = chart.GetChartsLibrariesInfo(false);
foreach (KeyValuePair<Guid, DccOaApplicationDescriptor> kvp in libraryGuidsAndDescriptorsOrderedByDependency)
{
// A chart uses the library when the source descriptor's Guid appears among its library keys.
if (sourceLibrary.OaDescriptor.Guid.Equals(kvp.Key))
{
return true;
}
}
}

return false;
}
}
}
