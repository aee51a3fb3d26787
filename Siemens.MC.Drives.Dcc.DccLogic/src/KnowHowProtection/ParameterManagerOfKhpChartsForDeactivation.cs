/*
 * Saves and restores parameter values around the deactivation of know-how protection for a group
 * of protected charts on one drive object. The constructor takes the chart container, the drive
 * object and the working context from the first chart, so at least one persistency service must be
 * passed. PrepareKhpChartGroupForDeactivation snapshots the DCC parameter values of the drive
 * object and gathers the charts' parameter descriptions. It then finds external variables of
 * unprotected charts that reference those parameters, records the input values to restore, and
 * deletes the charts' DCC parameters and those external variables. RestoreParameterAndBico later
 * writes the recorded values back and refreshes the device's Bico connections.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.Bico;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter.Bico;
using Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement;
using Siemens.MC.Drives.Dcc.DccLogic.Tools;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.KnowHowProtection
{
internal class ParameterManagerOfKhpChartsForDeactivation
{
/// <summary>
/// Class id checked with IsTypeOf to recognise connection partners that are block pins.
/// </summary>
private const int BlockPinClassId = 27;
/// <summary>
/// Start of the parameter number range read into the drive object snapshot; the range runs up to
/// ushort.MaxValue.
/// </summary>
private const ushort FirstBicoParameterNumber = 21499;

private readonly IEnumerable<ChartKhpPersistencyService> m_KhpChartsPersistencyForDeactivation;
/// <summary>
/// Identifier-to-value pairs saved before deletion and written back by RestoreParameterAndBico; the
/// first value saved for an identifier is kept.
/// </summary>
private readonly Dictionary<DccParameterIdentifier, object> m_KhpChartParameterIdsAndValuesForRestoration = new Dictionary<DccParameterIdentifier, object>();
private readonly IDictionary<ushort, DccParameterDescriptionHolder> m_KhpChartsParameterNumberToDescriptionHolders = new Dictionary<ushort, DccParameterDescriptionHolder>();
private readonly HashSet<UExternalVariable> m_KhpConnectedExternalVariables = new HashSet<UExternalVariable>();
private readonly UChartContainer m_UChartContainer;
private readonly IWorkingContext m_WorkingContext;
private readonly ParameterManager m_ParameterManager;
private readonly UDriveObject m_UDriveObject;
/// <summary>
/// Snapshot of the drive object's DCC parameter values, filled by the first prepare call and reused
/// after that.
/// </summary>
private IDictionary<DccParameterIdentifier, object> m_ParameterIdsAndValues;

internal ParameterManagerOfKhpChartsForDeactivation(IEnumerable<ChartKhpPersistencyService> khpChartsPersistencyForDeactivation)
{
m_KhpChartsPersistencyForDeactivation = khpChartsPersistencyForDeactivation;

var firstUChart = UChartsForDeactivation.FirstOrDefault();
m_UChartContainer = firstUChart.UChartContainer;
m_UDriveObject = firstUChart.DriveObject;
m_WorkingContext = firstUChart.Program.GetWorkingContext();

ParameterHandler parameterHandler = ParameterHandler.GetInstance(m_WorkingContext, m_UDriveObject.CoreObject, false);
m_ParameterManager = parameterHandler.GetParameterManager();
}

internal void PrepareKhpChartGroupForDeactivation()
{
// The snapshot is taken only once per instance, so a second prepare call works from the values
// read by the first. The steps below depend on their order: descriptions must be gathered before
// external variables can be matched by parameter number, and values must be saved before deletion
// removes the parameters.
if (m_ParameterIdsAndValues == null)
{
// Collect current value of all parameters of drive object
CollectParametersAndValuesOfDriveObject();
}

// Collect parameter numbers & description holders
CollectKhpChartsParameterNumberToDescriptionHolders();

// Collect external variables which are connected to unprotected chart
CollectExternalVariableConnectedToPlainChart();

// Collect & store current value of parameters which are affected after deactivation of KHP
CollectParametersAndValuesForRestoration();

// Delete parameters of KHP chart (CI and local)
DeleteParametersOfKhpCharts();

// Delete external variables of unprotected charts
DeleteExternalVariablesOfUnprotectedCharts();
}

internal void RestoreParameterAndBico()
{
// Writes each saved value back through the parameter manager, then rebuilds all Bico connections
// of the device, which were affected by the deleted parameters and external variables.
foreach (var parameterIdAndValue in m_KhpChartParameterIdsAndValuesForRestoration)
{
m_ParameterManager.ChangeParameterValue(parameterIdAndValue.Key, parameterIdAndValue.Value);
}

var bicoConnectionRefresher = new BicoConnectionRefresher(m_WorkingContext, m_UDriveObject.UDevice) as IBicoConnectionRefresher;
bicoConnectionRefresher.RefreshAllBicoConnections();
}

internal void DeleteExternalVariablesOfUnprotectedCharts()
{
// Due to deletion of parameter all Bico connection must be recreated (done by CFC engine during F_INSTANCE_INIT)
foreach (UExternalVariable khpConnectedExternalVariable in m_KhpConnectedExternalVariables)
{
khpConnectedExternalVariable.DomainObject.Delete();
}
}

/// <summary>
/// Re-evaluated on each enumeration, mapping each persistency service to its chart.
/// </summary>
private IEnumerable<UChart> UChartsForDeactivation => m_KhpChartsPersistencyForDeactivation.Select(p => p.UChart);

private void CollectParametersAndValuesForRestoration()
{
CollectInputParametersAndValuesOfKhpCharts();
CollectInputParametersAndValuesConnectedToOutputExternalVariables();
}

private void CollectInputParametersAndValuesConnectedToOutputExternalVariables()
{
// Only output external variables count. For each output that references, on this drive object, a
// DCC parameter of the protected charts, the inputs wired to it are saved.
foreach (UExternalVariable externalVariable in m_KhpConnectedExternalVariables)
{
if (externalVariable.IsInput)
{
continue;
}

ICollection<ushort> khpChartParameterNumbers = m_KhpChartsParameterNumberToDescriptionHolders.Keys;
BicoParameterReference bico = externalVariable.ReferencedParameter;
var bicoParameterNumber = bico.ParameterIdentifier.ParameterNumber;

if (bico.DriveObjectId == m_UChartContainer.DriveObject.DriveObjectId &&
khpChartParameterNumbers.Contains(bicoParameterNumber) &&
ParameterHandler.IsDccParameterNumber(bicoParameterNumber))
{
CollectInputParametersAndValuesConnectedToOutputExternalVariable(externalVariable);
}
}
}

private void DeleteParametersOfKhpCharts()
{
// Descriptions are fetched per chart by name. Each deletion is silent, so a single
// structure-change notification is fired after all charts are done.
foreach (UChart khpUChart in UChartsForDeactivation)
{
var descriptionProvider = new ParameterDescriptionProvider(m_UDriveObject.CoreObject, khpUChart.Name, m_WorkingContext) as IDccParameterDescriptionProvider;
var parameterDescriptions = descriptionProvider.GetDescriptions();

DeleteParametersOfKhpChartSilently(parameterDescriptions, khpUChart);
}

NotificationPublisher.FireParameterStructureChangeNotification(m_WorkingContext, m_UDriveObject.CoreObject);
}

private void DeleteParametersOfKhpChartSilently(SortedDictionary<ushort, DccParameterDescriptionHolder> parameterDescriptions, UChart uChart)
{
foreach (var descriptionsForKhpChart in parameterDescriptions)
{
// Description keys outside the DCC parameter number range are not deleted.
if (ParameterHandler.IsDccParameterNumber(descriptionsForKhpChart.Key))
{
m_ParameterManager.DeleteDccParameter(uChart.Name, descriptionsForKhpChart.Key, NotificationMode.Silent);
}
}
}

private void CollectKhpChartsParameterNumberToDescriptionHolders()
{
foreach (UChart khpUChart in UChartsForDeactivation)
{
var descriptionProvider = new ParameterDescriptionProvider(m_UDriveObject.CoreObject, khpUChart.Name, m_WorkingContext) as IDccParameterDescriptionProvider;
var parameterDescriptions = descriptionProvider.GetDescriptions();

foreach (var keyValuePair in parameterDescriptions)
{
// Contains on the pair compares both the number and the holder, so a pair reported by several
// charts is added only once.
if(m_KhpChartsParameterNumberToDescriptionHolders.Contains(keyValuePair) == false)
{
m_KhpChartsParameterNumberToDescriptionHolders.Add(keyValuePair);
}
}
}
}

private void CollectExternalVariableConnectedToPlainChart()
{
ICollection<ushort> khpChartParameterNumbers = m_KhpChartsParameterNumberToDescriptionHolders.Keys;

// Scans every external variable of the root unprotected charts, nested ones included. A match must
// be on this drive object, use a number owned by a protected chart, and be a DCC Bico parameter.
foreach (UChart plainUChart in m_UChartContainer.RootPlainUCharts)
{
foreach (UExternalVariable externalVariable in plainUChart.ExternalVariablesRecursive)
{
BicoParameterReference bico = externalVariable.ReferencedParameter;
var bicoParameterNumber = bico.ParameterIdentifier.ParameterNumber;

if (bico.DriveObjectId == m_UChartContainer.DriveObject.DriveObjectId &&
khpChartParameterNumbers.Contains(bicoParameterNumber) &&
bico.IsDccBicoParameter)
{
m_KhpConnectedExternalVariables.Add(externalVariable);
}
}
}
}

private void CollectInputParametersAndValuesConnectedToOutputExternalVariable(UExternalVariable outputExternalVariable)
{
foreach (IConnectableObject outputConnectionPartner in outputExternalVariable.GetConnectionPartners())
{
// Only block pin partners are mapped to a parameter. The value comes from the snapshot, not from a
// fresh read, and is saved only when the snapshot holds it and no value has been saved for it yet.
if (outputConnectionPartner.DomainObject.IsTypeOf(BlockPinClassId))
{
var inputParameterIdentifierAsNullable = ParameterHandler.GetParameterIdentifier(new UBlockPin(outputConnectionPartner.DomainObject));
var inputParameterIdentifier = inputParameterIdentifierAsNullable.Value;

var isInputParameterAvailable = m_ParameterIdsAndValues.ContainsKey(inputParameterIdentifier);
if (isInputParameterAvailable && m_KhpChartParameterIdsAndValuesForRestoration.ContainsKey(inputParameterIdentifier) == false)
{
m_KhpChartParameterIdsAndValuesForRestoration.Add(inputParameterIdentifier, m_ParameterIdsAndValues[inputParameterIdentifier]);
}
}
}
}

private void CollectInputParametersAndValuesOfKhpCharts()
{
foreach (var descriptionHolderForKhpChart in m_KhpChartsParameterNumberToDescriptionHolders)
{
DccParameterDescriptionHolder dccParameterDescriptionHolder = descriptionHolderForKhpChart.Value;

if (dccParameterDescriptionHolder.IsInput == false)
{
continue;
}

// Get all parameter identifiers for parameter number in description
var parameterIdentifiers = DccParameterIdentifierHelper.BuildParameterIdentifiersForDccParameter(dccParameterDescriptionHolder);
foreach (var parameterIdentifier in parameterIdentifiers)
{
// Array headers carry no value of their own; only the element identifiers are saved.
// Identifiers saved by an earlier call keep their first value.
if (parameterIdentifier.IsArrayHeader || m_KhpChartParameterIdsAndValuesForRestoration.ContainsKey(parameterIdentifier))
{
continue;
}

// Unlike the output-variable path, this value is read live from the parameter manager. Example: if
// input X is saved here with 5, and the output path later meets X with snapshot value 7, the saved
// 5 stays.
IDccParameter inputParameter = m_ParameterManager.GetParameter(parameterIdentifier);
m_KhpChartParameterIdsAndValuesForRestoration.Add(parameterIdentifier, inputParameter.Value);
}
}
}

private void CollectParametersAndValuesOfDriveObject()
{
var jobProvider = Utilities.LoadService<IDriveObjectServiceResolver>(m_WorkingContext)
.GetDriveObjectAs<IDccParameterJobProvider>(m_UDriveObject.CoreObject);

var getParameterIdentifier = new DccParameterIdentifier(FirstBicoParameterNumber, DccParameterIdentifier.HeaderType.PreferBase);
var syncJob = jobProvider.GetParametersSync(new DccParameterPredicateFilter(getParameterIdentifier, ushort.MaxValue, pd => ParameterHandler.IsDccParameterNumber(pd.ParameterNumber)));

m_ParameterIdsAndValues = syncJob.Result.ToDictionary(p => p.DccParameterIdentifier, p => p.Value);
}
}
}
