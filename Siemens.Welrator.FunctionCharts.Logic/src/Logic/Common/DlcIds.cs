/*
 * Collects the aspect id strings used to look up services. The public ids name platform services
 * and two services of this component, while the internal ids are reachable only inside this
 * assembly. Because they are const strings, their values are copied into each calling assembly at
 * compile time, so a changed value takes effect there only after that caller is rebuilt.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
  /// <summary>The DLC IDs, which are used for FindContractAccessPoint</summary>
  public static class DlcIds
  {
    // External DLC AspectIds.
    public const string AddressService = "Siemens.Automation.DomainServices.AddressService";
    /// <summary>
    /// Each value is the full dotted id; a misspelled value still compiles, so the mistake only
    /// shows up when the lookup runs.
    /// </summary>
    public const string ConnectionService = "Siemens.Automation.DomainServices.ConnectionService";
    public const string CoreFrame = "Siemens.Automation.ObjectFrame.CoreFrame";
    public const string CorePersistence = "Siemens.Automation.ObjectFrame.CorePersistence";
    public const string CoreContext = "Siemens.Automation.ObjectFrame.CoreContext";
    public const string CommandProcessor = "Siemens.Automation.CommonServices.CommandProcessor";
    public const string CommonObjectIdService = "Siemens.Automation.CommonServices.CommonObjectIdService";
    public const string ConvertStates = "Siemens.Automation.ObjectFrame.ConvertStates";
    /// <summary>
    /// Unlike its neighbours, this id carries an extra Clipboard segment after the service name.
    /// </summary>
    public const string ClipboardService = "Siemens.Automation.CommonServices.ClipboardService.Clipboard";
    public const string DataTypeService = "Siemens.Automation.DomainServices.DataTypeService";
    public const string GenericBrowser = "Siemens.Automation.CommonServices.GenericBrowser";
    public const string IconPropertyAdapterProvider = "Siemens.Automation.CommonServices.IconPropertyAdapterProvider";
    public const string FeedbackService = "Siemens.Automation.CommonServices.FeedbackService";
    public const string FolderService = "Siemens.Automation.DomainServices.FolderService";
    public const string LibraryService = "Siemens.Automation.DomainServices.LibraryService";
    public const string MicroContext = "Siemens.Automation.MicroFrame.MicroContext";
    public const string NameService = "Siemens.Automation.ObjectFrame.NameService";
    public const string OnlineService = "Siemens.Automation.DomainServices.OnlineService";
    public const string PackageContainerService = "Siemens.Automation.CommonServices.ReleaseManagement.PackageContainerService";
    public const string SettingsService = "Siemens.Automation.CommonServices.SettingsService";
    public const string TagService = "Siemens.Automation.DomainServices.TagService";
    /// <summary>
    /// This id sits under Basics rather than CommonServices or DomainServices, so its prefix
    /// differs from the others.
    /// </summary>
    public const string ThreadSynchronizer = "Siemens.Automation.Basics.Synchronizer.ThreadSynchronizer";
    public const string UndoManager = "Siemens.Automation.CommonServices.UndoManager";
    /// <summary>
    /// These two ids lie in this component's own namespace yet are public, so other assemblies can
    /// reference them.
    /// </summary>
    public const string TargetBroker = "Siemens.Welrator.FunctionCharts.Logic.TargetBroker";
    public const string FunctionChartsFrame = "Siemens.Welrator.FunctionCharts.Logic.FunctionChartsFrame";

    // Interal DLC AspectIds, only FC logic.
    internal const string OperationMonitor = "Siemens.Welrator.FunctionCharts.Logic.OperationMonitor";
    /// <summary>
    /// Being internal, these ids are not part of this assembly's public surface.
    /// </summary>
    internal const string DomainFactory = "Siemens.Welrator.FunctionCharts.Logic.DomainFactory";
    internal const string DomainMetaService = "Siemens.Welrator.FunctionCharts.Logic.DomainMetaService";
    internal const string TargetRegistry = "Siemens.Welrator.FunctionCharts.Logic.TargetRegistry";
    internal const string DefaultClipboardTarget = "Siemens.Welrator.FunctionCharts.Logic.DefaultClipboardTarget";
    internal const string FolderSnapInFactory = "Siemens.Welrator.FunctionCharts.Logic.FolderSnapInFactory";
  }
}
