/*
 * Maintains three DCC parameters for each root chart's runtime group: time slice configuration,
 * actual sampling time and computing load. Their numbers are 21100, 21101 and 21102 plus an offset
 * of s_StepSizeForRtgConfigParam times (RootChartId − 1). Chart events (create, copy, rename,
 * sequence change, parameter value change) keep the runtime group's assigned configuration
 * parameter number and time slice in step with the parameters held by the drive object's
 * ParameterManager. Every handler ignores non-root charts. Because every number depends on
 * RootChartId, a sequence change deletes the parameters under the old ids, reassigns the ids,
 * recreates the parameters and only then notifies and refreshes the chart GUIDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;

using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement;
using Siemens.MC.Drives.Dcc.DccLogic.SdrServices;
using Siemens.MC.Drives.Dcc.DccLogic.UI;

using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;


namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
  class RtgTimeSliceSettings
  {
    /// <summary>
    /// Fallback time slice written back when a stored time slice cannot be applied. It is also the
    /// default value of the configuration parameter.
    /// </summary>
    public const short s_SwTimeSliceId = 1001;
    public const short s_DefaultTimeSliceId = s_SwTimeSliceId;

    // the maximum number of RTGs that are supported per chart has to be reviewed if:
    //  - Programmer is used (once supported)
    //  - Multi runtime group support is extended
    //  - Additional runtime group specific S7 blocks are introduced
    //  - e.g. Multiaxis with DE version
    const int s_NumberOfSupportedRuntimeGroupsPerChart = 1;

    private readonly Siemens.Automation.ObjectFrame.ICoreObject m_DriveObjectComposite;
    private readonly Siemens.Automation.Basics.IWorkingContext m_WorkingContext;
    private readonly IParameterDescriptionFactory m_ParameterDescriptionFactory;


    private RtgTimeSliceSettings(Siemens.Automation.ObjectFrame.ICoreObject driveObjectComposite, Siemens.Automation.Basics.IWorkingContext workingContext, IParameterDescriptionFactory parameterDescriptionFactory)
    {
      m_DriveObjectComposite = driveObjectComposite;
      m_WorkingContext = workingContext;
      m_ParameterDescriptionFactory = parameterDescriptionFactory;
    }


    /// <summary>
    /// Each call builds a new instance with a freshly created parameter description factory;
    /// nothing is cached here.
    /// </summary>
    public static RtgTimeSliceSettings GetOrCreate(Siemens.Automation.ObjectFrame.ICoreObject driveObjectComposite, Siemens.Automation.Basics.IWorkingContext workingContext)
    {
      IParameterDescriptionFactory parameterDescriptionFactory = new ParameterDescriptionFactoryWrapper(((ISdrComponentFactory)ESAdapterUtility.LoadResponsibleBoundaryComponentFactoryDlc(workingContext, driveObjectComposite)).CreateParameterDescriptionFactory());

      RtgTimeSliceSettings rtgSettings = new RtgTimeSliceSettings(driveObjectComposite, workingContext, parameterDescriptionFactory);

      return rtgSettings;
    }


    public void OnChartCreated(IDomainObject program)
    {
      UChart changedChart = new Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.UChart(program);

      if (!changedChart.IsRootChart)
      {
        return; // nothing to do
      }

      URuntimeGroup runtimeGroup = FindRuntimeGroupAssociatedWithRtgCfgParam(changedChart.Name);
      // Index 0 is the only runtime group slot, matching the one-element arrays built for these
      // parameters.
      runtimeGroup.AssignedSinamicsTsgCfgParamNum = new Tuple<int, int>(RtgConfigParamNumFor(changedChart), 0);


      changedChart.UpdateParameterGuid();
    }


    public void OnChartCopyCreated(Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.UChart newChart, Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.UChart sourceChart, Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.ParameterChangeNotifier parameterChangeNotifier)
    {
      if (!newChart.IsRootChart)
      {
        return; // nothing to do
      }

      // as we have to pass the PLC instance UID, we have to create new objects each time
      URuntimeGroup newRuntimeGroup = new URuntimeGroup(newChart.DefaultRuntimeGroup);
      URuntimeGroup sourceRuntimeGroup = new URuntimeGroup(sourceChart.DefaultRuntimeGroup);

      // The copy gets a configuration number computed from its own root chart id but inherits the
      // source chart's time slice.
      newRuntimeGroup.AssignedSinamicsTsgCfgParamNum = new Tuple<int, int>(RtgConfigParamNumFor(newChart), 0);
      newRuntimeGroup.AssignedSinamicsTimeSliceId = sourceRuntimeGroup.AssignedSinamicsTimeSliceId;

      ParameterManager pm = GetParameterManager();
      // Parameters are created silently, and a single notification follows for the whole copy.
      SilentCreateChartRtgTimeSliceParam(newChart, pm);

      parameterChangeNotifier.ParametersHaveBeenChangedSilently();

      newChart.UpdateParameterGuid();
    }


    public void OnChartRenamed(IDomainObject program)
    {
      UChart renamedChart = new UChart(program);

      if (!renamedChart.IsRootChart)
      {
        return; // nothing to do
      }

      // UpdateForRenamedChart repeats the root check and rebuilds all three parameters, whose
      // texts contain the chart name.
      UpdateForRenamedChart(program);


      renamedChart.UpdateParameterGuid();
    }


    public void OnChartSequenceChanged()
    {
      // Deletion must run before the ids change, because the numbers to delete are computed from
      // each chart's current RootChartId. With step S, a chart moving from root id 2 to 3 still
      // owns 21100+S, not 21100+2S.
      SilentDeleteAllRtgParametersInDrvObjParts();
      ActualizeChartIdsAccordingToNewChartSequence(); // update chart ids
      // Recreation reads the time slice from each runtime group, so the values set before the
      // resequencing carry over.
      SilentCreateAllRtgParametersInDrvObjParts();

      NotificationPublisher.FireParameterStructureChangeNotification(m_WorkingContext, m_DriveObjectComposite);     // to refresh dcc parameters
      foreach (var chart in GetCharts())    // to refresh s_DriveToolLocalParam in DccParameter
      {
        chart.UpdateParameterGuid();
      }
    }


    public void OnDriveObjectParameterValueChanged(string chartName, DccParameterHolder dccParameter)
    {
      // Only configuration numbers (21100 plus a multiple of the step) affect the stored time
      // slice. Sampling time and load changes are ignored here.
      if (IsRtgGroupCfgParam(dccParameter))
      {
        StoreTimeSliceValue(chartName, dccParameter);
      }
    }


    public System.Collections.Generic.SortedDictionary<ushort, DccParameterDescriptionHolder> GetChartLocalParameters(UChart chart)
    {
      // Parameters always belong to the root chart, so a subchart gets its root chart's three
      // parameters.
      UChart rootChart = chart.URootChart;
      var ps = new System.Collections.Generic.SortedDictionary<ushort, DccParameterDescriptionHolder>();
      AddChartSpecificRuntimeGroupConfigParameters(rootChart, ps);

      return ps;
    }


    public bool SetExecutionTimeSliceOfRuntimeGroup(IDomainObject program, short timeSliceValue)
    {
      UChart chart = new UChart(program);

      if (!chart.IsRootChart)
      {
        // Non-root charts report success without touching any parameter.
        return true; // nothing to do
      }

      URuntimeGroup runtimeGroup = new URuntimeGroup(chart.DefaultRuntimeGroup);
      // The runtime group is updated before the parameter write, so it keeps the new value even
      // when ChangeParameterValue returns false.
      runtimeGroup.AssignedSinamicsTimeSliceId = timeSliceValue;

      ParameterManager pm = GetParameterManager();
      return pm.ChangeParameterValue(new DccParameterIdentifier(RtgConfigParamNumFor(chart), 0, DccParameterIdentifier.HeaderType.No_Header), timeSliceValue);
    }


    public static void UpdateTimeSliceValuesAndTexts(ParameterManager pm, UChartContainer chartContainer)
    {
      // Parameter 21000's enumeration strings supply the time slice value-to-text map used by
      // BuildChartRtgTimeSliceCfgParam.
      IDccParameterDescription desc = pm.GetParameterDescription(new DccParameterIdentifier(21000, 0, DccParameterIdentifier.HeaderType.No_Header));
      chartContainer.TimeSliceValuesAndTexts = desc.EnumValueStrings;
    }


    private void UpdateForRenamedChart(IDomainObject program)
    {
      UChart renamedChart = new UChart(program);

      if (!renamedChart.IsRootChart)
      {
        return; // nothing to do
      }

      ParameterManager pm = GetParameterManager();

      URuntimeGroup runtimeGroup = FindRuntimeGroupAssociatedWithRtgCfgParam(renamedChart.Name);
      // The group's int time slice is narrowed to short to match the INT configuration parameter.
      short chartCurrentRtgTs = (short)runtimeGroup.AssignedSinamicsTimeSliceId;

      DccParameterDescriptionHolder oldParamDesc = BuildChartRtgTimeSliceCfgParam(renamedChart);
      ParameterDefinition oldParamDef = new ParameterDefinition(oldParamDesc);
      // Old and new definition are the same object. The description is rebuilt with texts
      // formatted from the chart's current name, and the current time slice is kept as the value.
      pm.ModifyDccParameter(renamedChart.Name, oldParamDef, oldParamDef, chartCurrentRtgTs);


      DccParameterDescriptionHolder oldSampleTimeParamDesc = BuildActualSamplingTimeParam(renamedChart);
      ParameterDefinition oldSampleTimeParamDef = new ParameterDefinition(oldSampleTimeParamDesc);
      // Sampling time and computing load are reset to their default 0.0 when rebuilt.
      pm.ModifyDccParameter(renamedChart.Name, oldSampleTimeParamDef, oldSampleTimeParamDef, oldSampleTimeParamDesc.DefaultValue);

      // create the new load parameter with different text in the drive object of the instance
      DccParameterDescriptionHolder oldLoadParamDesc = BuildRtgComputingLoadParam(renamedChart);
      ParameterDefinition oldLoadParamDef = new ParameterDefinition(oldLoadParamDesc);
      pm.ModifyDccParameter(renamedChart.Name, oldLoadParamDef, oldLoadParamDef, oldLoadParamDesc.DefaultValue);
    }


    private ParameterManager GetParameterManager()
    {
      return ParameterHandler.GetInstance(m_WorkingContext, m_DriveObjectComposite, false).GetParameterManager();
    }


    private DccChartDoPartManager GetChartDoPartManager()
    {
      return new DccChartDoPartManager(m_WorkingContext, m_DriveObjectComposite);
    }


    private void SilentDeleteAllRtgParametersInDrvObjParts()
    {
      ParameterManager pm = GetParameterManager();
      foreach (var chart in GetCharts())
      {
        pm.DeleteDccParameter(chart.Name, RtgConfigParamNumFor(chart), NotificationMode.SilentMode);
        pm.DeleteDccParameter(chart.Name, RtgSampleTimeParamNumFor(chart), NotificationMode.SilentMode);
        pm.DeleteDccParameter(chart.Name, RtgComputingLoadParamNumFor(chart), NotificationMode.SilentMode);
      }
    }


    private IEnumerable<UChart> GetCharts()
    {
      UDriveObject chartContainer = new UDriveObject(m_DriveObjectComposite);
      return chartContainer.GetUCharts(m_WorkingContext);
    }


    private void ActualizeChartIdsAccordingToNewChartSequence()
    {
      DccChartDoPartManager doPartManager = GetChartDoPartManager();
      UDriveObject driveObject = new UDriveObject(m_DriveObjectComposite);
      // Materialized once so that both passes below see the same charts in the same order.
      var charts = driveObject.GetUCharts(m_WorkingContext).ToList(); // copy so that we can modify it
      ChartIdHandler chartIdHandler = new ChartIdHandler(driveObject.GetResourceData(m_WorkingContext));

      // All ids are released in a first pass and only then set again in chart order in a second
      // pass.
      foreach (var chart in charts)
      {
        chartIdHandler.FreeChartId(chart.Program);
      }

      foreach (var chart in charts)
      {
        UpdateChartIdInChartAndDriveObjectPart(chartIdHandler, chart, doPartManager);

        // re-assign timeslice
        URuntimeGroup runtimeGroup = FindRuntimeGroupAssociatedWithRtgCfgParam(chart.Name);
        // The configuration number is recomputed from the chart's new RootChartId.
        runtimeGroup.AssignedSinamicsTsgCfgParamNum = new Tuple<int, int>(RtgConfigParamNumFor(chart), 0);
      }
    }


    private static void UpdateChartIdInChartAndDriveObjectPart(ChartIdHandler chartIdHandler, UChart chart, DccChartDoPartManager doPartManager)
    {
      chartIdHandler.SetChartId(chart.Program);
      // Keeps the drive object part for this chart on the same RootChartId as the chart itself.
      doPartManager.UpdateChartIdInDccChartPart(chart.ChartGuid, chart.RootChartId);
    }


    private void SilentCreateAllRtgParametersInDrvObjParts()
    {
      ParameterManager pm = GetParameterManager();
      foreach (var chart in GetCharts())
      {
        SilentCreateChartRtgTimeSliceParam(chart, pm);
      }
    }


    /// <summary>
    /// Creates all three parameters without notifications. Callers are responsible for announcing
    /// the change afterwards.
    /// </summary>
    private void SilentCreateChartRtgTimeSliceParam(UChart chart, ParameterManager paramManager)
    {
      if (!chart.IsRootChart)
      {
        return; // nothing to do
      }

      // time slice
      {
        URuntimeGroup runtimeGroup = FindRuntimeGroupAssociatedWithRtgCfgParam(chart.Name);
        short timeSlice = (short)runtimeGroup.AssignedSinamicsTimeSliceId;
        DccParameterDescriptionHolder descHldr = BuildChartRtgTimeSliceCfgParam(chart);
        ParameterDefinition pd = new ParameterDefinition(descHldr);
        paramManager.CreateDccParameter(chart.Name, pd, timeSlice, NotificationMode.SilentMode);
        // A failed write of the stored time slice rolls the group back to s_DefaultTimeSliceId.
        // The message reports the rejected value, drive object, chart and fallback value.
        if (!SetExecutionTimeSliceOfRuntimeGroup(chart.Program, timeSlice)) // for respective group
        {
          SetExecutionTimeSliceOfRuntimeGroup(chart.Program, RtgTimeSliceSettings.s_DefaultTimeSliceId);
          FeedbackMessageHandler.ShowSingleMessage(
                  m_WorkingContext,
                  SinamicsResultCode.Error_RtgSettingsRestoredFromSwTimeslice,
                  new string[] {
                      timeSlice.ToString(DccConstants.DccCultureInfo),
                      chart.DriveObject.Name, chart.Name,
                      RtgTimeSliceSettings.s_DefaultTimeSliceId.ToString(DccConstants.DccCultureInfo)
                  });
        }
      }
      // sample time
      {
        DccParameterDescriptionHolder descHldr = BuildActualSamplingTimeParam(chart);
        ParameterDefinition pd = new ParameterDefinition(descHldr);
        paramManager.CreateDccParameter(chart.Name, pd, pd.DccParameter.DefaultValue, NotificationMode.SilentMode);
      }
      // computing load
      {
        DccParameterDescriptionHolder descHldr = BuildRtgComputingLoadParam(chart);
        ParameterDefinition pd = new ParameterDefinition(descHldr);
        paramManager.CreateDccParameter(chart.Name, pd, pd.DccParameter.DefaultValue, NotificationMode.SilentMode);
      }
    }


    private void AddChartSpecificRuntimeGroupConfigParameters(UChart chart, SortedDictionary<ushort, DccParameterDescriptionHolder> parameterSet)
    {
      if (!chart.IsRootChart)
      {
        return; // nothing to do
      }

      {
        DccParameterDescriptionHolder descHldr = BuildChartRtgTimeSliceCfgParam(chart);
        // SortedDictionary.Add throws on a duplicate key, so the three numbers of a chart must
        // stay distinct.
        parameterSet.Add(descHldr.ParameterNumber, descHldr);
      }
      {
        DccParameterDescriptionHolder descHldr = BuildActualSamplingTimeParam(chart);
        parameterSet.Add(descHldr.ParameterNumber, descHldr);
      }
      {
        DccParameterDescriptionHolder descHldr = BuildRtgComputingLoadParam(chart);
        parameterSet.Add(descHldr.ParameterNumber, descHldr);
      }
    }


    private DccParameterDescriptionHolder BuildChartRtgTimeSliceCfgParam(UChart chart)
    {
      UChart rootChart = chart.URootChart;
      Dictionary<int, string> mapValueToText = rootChart.UChartContainer.TimeSliceValuesAndTexts;
      string chartName = rootChart.Name;
      ushort paramNum = RtgConfigParamNumFor(rootChart);
      string paramName = GetTimeSliceCfgParamName(chartName);
      // Integer parameter holding a time slice id, with default s_DefaultTimeSliceId, the full
      // short range and enumeration texts from the chart container.
      var paramDescHldr = m_ParameterDescriptionFactory.CreateDccParameterDescriptionHolder(paramNum, paramName,
          acxdatatype.ACX_INT,
          acxdisplaytype.ACX_DEC,
          0,
          true,
          BicoInputType.OnlyCtrlWordBitsStatusWordBits,
          BicoOutputFlags.None,
          s_DefaultTimeSliceId, short.MinValue, short.MaxValue, null, mapValueToText);
      paramDescHldr.Tracable = false;

      // set array properties
      {
        List<string> texts = new List<string>();
        // One index text per supported runtime group. With one group, the array has a single
        // element named like the parameter.
        for (int i = 0; i < s_NumberOfSupportedRuntimeGroupsPerChart; ++i)
        {
          texts.Add(paramName);
        }
        List<object> defaultValues = new List<object>() { s_DefaultTimeSliceId };
        DccArrayParamProperties arrProps = new DccArrayParamProperties(texts, defaultValues);
        paramDescHldr.ArrayProperties = arrProps;
      }

      return paramDescHldr;
    }


    internal static ushort RtgConfigParamNumFor(UChart chart)
    {
      ushort paramNumOffset = CalcChartRtgCfgParamOffset(chart.URootChart);
      // Root chart id 1 gives offset 0 and number 21100. With step S, root id 3 gives 21100+2S.
      return (ushort)(21100 + paramNumOffset);
    }


    private static ushort RtgSampleTimeParamNumFor(UChart chart)
    {
      ushort paramNumOffset = CalcChartRtgCfgParamOffset(chart.URootChart);
      return (ushort)(21101 + paramNumOffset);
    }


    private static ushort RtgComputingLoadParamNumFor(UChart chart)
    {
      ushort paramNumOffset = CalcChartRtgCfgParamOffset(chart.URootChart);
      return (ushort)(21102 + paramNumOffset);
    }


    private static string GetTimeSliceCfgParamName(string chartName)
    {
      // The resource text takes the chart name as placeholder {0}, so renaming a chart changes the
      // parameter text.
      return string.Format(DccConstants.DccCultureInfo, Resources.ParameterText_21100_Timeslice, /*{0}*/chartName);
    }


    private static ushort CalcChartRtgCfgParamOffset(UChart chart)
    {
      return CalcChartRtgCfgParamOffset(chart.URootChart.RootChartId);
    }


    private static ushort CalcChartRtgCfgParamOffset(byte rootChartId)
    {
      // Root chart ids start at 1, so the first root chart sits at the base numbers.
      return (ushort)(DccDomainConstants.s_StepSizeForRtgConfigParam * (rootChartId - 1));
    }


    private DccParameterDescriptionHolder BuildActualSamplingTimeParam(UChart chart)
    {
      UChart rootChart = chart.URootChart;
      string chartName = rootChart.Name;
      ushort paramNum = RtgSampleTimeParamNumFor(rootChart);
      string paramName = GetRtgSamplingTimeParamText(chartName);

      List<string> texts = new List<string>();
      for (int i = 0; i < s_NumberOfSupportedRuntimeGroupsPerChart; ++i)
      {
        texts.Add(paramName);
      }

      return BuildActualSamplingTimeParam(paramNum, paramName, texts);
    }


    private DccParameterDescriptionHolder BuildActualSamplingTimeParam(
        ushort pnum,
        string desc,
        List<string> idxTxt)
    {
      // Real-valued parameter in milliseconds with default 0.0, built as a one-element array like
      // the configuration parameter.
      DccParameterDescriptionHolder paramDescHldr = m_ParameterDescriptionFactory.CreateDccParameterDescriptionHolder(pnum, desc,
          acxdatatype.ACX_REAL,
          acxdisplaytype.ACX_DEC,
          5,
          false,
          BicoInputType.OnlyCtrlWordBitsStatusWordBits,
          BicoOutputFlags.None,
          0.0f, float.MinValue, float.MaxValue, null, null);
      paramDescHldr.UnitText = "ms";
      paramDescHldr.Tracable = false;

      // set array properties
      {
        List<object> defaultValues = new List<object>() { 0.0f };
        DccArrayParamProperties arrProps = new DccArrayParamProperties(idxTxt, defaultValues);
        paramDescHldr.ArrayProperties = arrProps;
      }

      return paramDescHldr;
    }


    private static string GetRtgSamplingTimeParamText(string chartName)
    {
      return string.Format(DccConstants.DccCultureInfo, Resources.ParameterText_21101_SamplingTime, /*{0}*/chartName);
    }


    private DccParameterDescriptionHolder BuildRtgComputingLoadParam(UChart chart)
    {
      UChart rootChart = chart.URootChart;
      string chartName = rootChart.Name;
      string paramName = GetRtgComputingLoadParamText(chartName);

      // Same shape as the sampling time parameter, but in percent and at the base number plus 2.
      var paramDescHldr = m_ParameterDescriptionFactory.CreateDccParameterDescriptionHolder(RtgComputingLoadParamNumFor(rootChart), paramName,
          acxdatatype.ACX_REAL,
          acxdisplaytype.ACX_DEC,
          1,
          false,
          BicoInputType.OnlyCtrlWordBitsStatusWordBits,
          BicoOutputFlags.None,
          0.0f, float.MinValue, float.MaxValue, null, null);

      paramDescHldr.UnitText = "%";
      paramDescHldr.Tracable = false;

      // set array properties
      {
        List<string> texts = new List<string>();
        for (int i = 0; i < s_NumberOfSupportedRuntimeGroupsPerChart; ++i)
        {
          texts.Add(paramName);
        }
        List<object> defaultValues = new List<object>() { 0.0f };
        DccArrayParamProperties arrProps = new DccArrayParamProperties(texts, defaultValues);
        paramDescHldr.ArrayProperties = arrProps;
      }

      return paramDescHldr;
    }


    private static string GetRtgComputingLoadParamText(string chartName)
    {
      return string.Format(DccConstants.DccCultureInfo, Resources.ParameterText_21102_ComputingTimeLoad, /*{0}*/chartName);
    }


    private void StoreTimeSliceValue(string chartName, DccParameterHolder dccParameter)
    {
      // The configuration parameter is created as an array, so a scalar holder with a matching
      // number is not treated as a time slice.
      if (!dccParameter.IsIndexed)
      {
        return; // only arrays are currently supported
      }

      if (dccParameter.Index != 0)
      {
        return; // only first index is currently supported
      }

      URuntimeGroup runtimeGroup = FindRuntimeGroupAssociatedWithRtgCfgParam(chartName);
      // The value is converted with the DCC culture; a value Convert cannot turn into an int
      // throws here.
      int timeSlice = System.Convert.ToInt32(dccParameter.Value, DccConstants.DccCultureInfo);
      runtimeGroup.AssignedSinamicsTimeSliceId = timeSlice;
    }


    private URuntimeGroup FindRuntimeGroupAssociatedWithRtgCfgParam(string chartName)
    {
      UDriveObject driveObject = new UDriveObject(m_DriveObjectComposite);
      UChartContainer chartContainer = new UChartContainer(driveObject.GetResourceData(m_WorkingContext));

      // The runtime group is located by matching the task name to the chart name, taking the first
      // match.
      var task = chartContainer.Tasks.FirstOrDefault(t => t.Name == chartName);

      return new URuntimeGroup(task);
    }


    private static bool IsRtgGroupCfgParam(DccParameterHolder dccParameter)
    {
      // Accepts 21100 plus any non-negative multiple of the step. For example, with step S,
      // 21100+2S matches, while 21101 and 21102 do not when S is larger than 2.
      return dccParameter.ParameterNumber >= 21100 && (dccParameter.ParameterNumber - 21100) % DccDomainConstants.s_StepSizeForRtgConfigParam == 0;
    }
  }
}
