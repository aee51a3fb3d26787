using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JetBrains.Annotations;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.ModelAccess;
using Siemens.Automation.Basics.Modeling.SHub;
using Siemens.Automation.BasicUI;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.CommonServices.ClipboardService.CfcFileExtensions;
using Siemens.Automation.DomainServices;
using Siemens.Automation.FrameApplication.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Navigation;
using Siemens.MC.Drives.Dcc.DccLogic.HookHandlers;
using Siemens.MC.Drives.Dcc.DccLogic.LicenseManagement;
using Siemens.MC.Drives.Dcc.DccLogic.OnlineChange;
using Siemens.MC.Drives.Dcc.DccLogic.OnlineTreeIntegration;
using Siemens.MC.Drives.Dcc.DccLogic.PropertyAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.UI;
using Siemens.Welrator.Gridview;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.Library;
using Siemens.Welrator.FunctionCharts.Editor.Customization;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Targets;
using Siemens.Welrator.Hwcn.Itf;
using Siemens.Welrator.W7.Sinamics.Fw;
using Siemens.Welrator.W7.Sinamics.Fw.Encoder;

namespace Siemens.MC.Drives.Dcc.DccLogic
{
  /// <summary>
  /// Base implementation of the generic TargetSystem interface.
  /// Provides methods to connect the CFC editor with the internals of the DCC SINAMICS CFC support.
  /// </summary>
  public abstract class SinamicsTarget : TargetSystem
  {
    #region Constructor

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="targetMeta">ITargetMeta object of the TargetSystem.</param>
    /// <param name="workingContext">The working context (Client side object)</param>
    /// <param name="targetObject">The work object (target object) on which the editing is done.</param>
    /// <param name="objectBLFactory"><see cref="IDccObjectBLFactory"/></param>
    protected SinamicsTarget(ITargetMeta targetMeta, IWorkingContext workingContext, ICoreObject targetObject, [NotNull] IDccObjectBLFactory objectBLFactory)
    {
      m_WorkingContext = workingContext;
      m_TargetObject = targetObject;
      m_DccHookContext = new DccHookContext();

      IUndoBreaker undoHelper = new NestedCommandUndoBreaker(); // shared amongst hooks

      // All four hook handlers share one hook context and one undo breaker, so state recorded in
      // one callback is visible to the next. Giving a handler its own instance would split that
      // state.
      m_OnChangeSequenceHookHandler = new OnChangeSequenceHook(m_DccHookContext, undoHelper);
      m_OnDeleteHookHandler = new OnDeleteHook(m_DccHookContext, objectBLFactory, undoHelper);
      m_OnChangeAttributeHookHandler = new OnChangeAttributeHook(m_DccHookContext, undoHelper, objectBLFactory);
      m_OnCreateHookHandler = new OnCreateHook(m_DccHookContext, undoHelper);
    }

    #endregion // Constructor

    #region Public API

    /// <summary>
    /// Checks for chart know-how-protection (KHP) and DCC license steps.
    /// Shows an error message when trying to open a know-how protected chart.
    /// </summary>
    /// <param name="obj">Chart domain object to be opened</param>
    /// <param name="context">Must not be null.</param>
    /// <returns>True if the chart is not KHP protected and a DCC license is granted, otherwise false.</returns>
    public override bool ValidateSystem(IDomainObject obj, [AssumeNotNull] ValidationCallContext context)
    {
      // The protection check runs before the license check, so a protected chart is refused with a
      // message and no license is requested for it.
      if (IsChartKnowHowProtected(obj))
      {
        var workingContext = m_WorkingContext;
        FeedbackMessageHandler.ShowSingleMessage(workingContext, SinamicsResultCode.ChartKhp_Error_ProtectedChartsCannotBeOpened);
        return false;
      }
      // If no license manager factory can be resolved, opening is refused silently. It returns
      // false with no message, unlike the protected-chart case.
      m_WorkingContext.DlcResolver.TryGet(out IDccLicenseManagerFactory dccLicenseManagerFactory);
      if (dccLicenseManagerFactory != null)
      {
        // The license is requested for the device of the drive that owns the chart, not for the
        // chart itself.
        var drive = new UDriveObject(m_WorkingContext.LoadFunctionChartsFrame().GetTarget(obj));
        return dccLicenseManagerFactory.GetDccLicenseManager(drive.Device).GrantLicense(false);
      }
      return false;
    }

    #region Online

    /// <summary>
    /// Create a new instance of a OnlineTarget.
    /// </summary>
    /// <param name="target">instance of the target DomainObject</param>
    /// <param name="resource">instance of the Resource DomainObject on which the CFC is assigned to</param>
    /// <returns></returns>
    public override OnlineTarget  CreateOnlineTarget(ICoreObject target, IDomainObject resource)
    {
      // Without an online service the online target is still created, holding a null online
      // object.
      var persistence = m_WorkingContext.CheckAndGetProjectContextFromPersistence();
      var onlineService = persistence.LoadService<IOnlineService>(DlcServiceIds.s_OnlineService);
      var onlineObj = onlineService?.FindOnlineObject(target);
      return new SinamicsOnlineTarget(m_WorkingContext, onlineObj);
    }

    #endregion Online

    #region Resolution

    /// <summary>
    /// Resolves the block types by means of the input organization unit.
    /// </summary>
    /// <param name="mode">The resolution mode</param>
    /// <param name="context">The block type resolution context</param>
    /// <returns>IEsResult</returns>
    public override IEsResult ResolveBlockTypes(ResolutionMode mode, IBlockTypeResolutionContext context)
    {
      ArgumentForSQ.VerifyNotNull(context, "context");
      return OrgUnitResolver.ResolveInputOrgUnit(m_WorkingContext, mode, context);
    }

    /// <summary>
    /// Resolves operands that are assigned to CFC pins or placeholders, e.g. external variables.
    /// </summary>
    /// <param name="mode">The resolution mode</param>
    /// <param name="context">The operand resolution context</param>
    /// <returns>IEsResult</returns>
    public override IEsResult ResolveOperand(ResolutionMode mode, IOperandResolutionContext context)
    {
      ArgumentForSQ.VerifyNotNull(context, "context");
      // Only pins and placeholders are handled. Any other assignment type returns Ok without
      // setting IsProcessed.
      int assignmentTypeId = context.AssignmentContext.GetObjectType().Id;
      if (assignmentTypeId == DomainObjectIds.VariableMember.Type || assignmentTypeId == DomainObjectIds.IOVariable.Type)
      {
        // In Check mode, a non-null operand is accepted and marked processed unless it is
        // clipboard content or plain text. It returns early, so nothing is resolved during a
        // check.
        if (mode == ResolutionMode.Check && context.Operand != null)
        {
          if (context.Operand is IClipboardUtility || context.Operand is string)
          {
            return SinamicsResult.OperationNotSupported;
          }
          context.IsProcessed = true;
          return SinamicsResult.Ok;
        }

        // The tuple carries the name, the parameter text and the referenced parameter, in that
        // order, matching how a variable-list object is unpacked further down.
        var extVarData = context.Operand as Tuple<string, string, BicoParameterReference>;
        if (extVarData != null)
        {
          // A tuple operand is resolved only on a pin. On a placeholder it is ignored, and Ok is
          // returned without marking it processed.
          if (assignmentTypeId == DomainObjectIds.VariableMember.Type)
          {
            ResolveExternalVariable(context, extVarData);
          }
        }
        else
        {
          var operandObject = context.Operand as IDomainObject;
          // A variable-list object is an external variable. It is repacked into the same tuple
          // shape so both paths share ResolveExternalVariable.
          if (operandObject != null && operandObject.IsTypeOf(DomainObjectIds.ExternalVariable.Type))
          {
            var externalVariable = new UExternalVariable(operandObject);
            ResolveExternalVariable(context, new Tuple<string, string, BicoParameterReference>(externalVariable.Name, externalVariable.ParameterText, externalVariable.ReferencedParameter));
          }
          else if (context.Operand is string)
          {
            // Plain text is rejected outside Check mode too. Any other unrecognised operand
            // returns Ok and stays unprocessed.
            return new SinamicsResult(SinamicsResultCode.OperationNotSupported);
          }
        }
      }
      return SinamicsResult.Ok;
    }

    #endregion Resolution

    #region DataType

    /// <summary>
    /// Called by the framework to query the Datatypes supported by DCC
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="section">The name of the section</param>
    /// <returns>Display items for all standard data types</returns>
    public override IDisplayItemCollection GetStandardDataTypes(IDomainObject obj, SectionType section)
    {
      // Data types are offered only for a variable directly under a non-root chart, and only in
      // the LocalVariables or Blank section. Every other case supplies no list.
      if (obj == null)
        return null;

      // Offer only for CFC variables and Imports allowed DataTypes
      if (!obj.IsTypeOf(DomainObjectIds.Variable.Type))
        return null;

      IDomainObject parent = obj.GetParent();
      if (!parent.IsTypeOf(DomainObjectIds.Program.Type))
        return null;

      var parentChart = new UChart(parent);
      if (parentChart.IsRootChart)
        return null;

      // Return supported datatypes only when some section of Inputs, Outputs or Local Variables is selected. Valid section are "Data types" and ""(Blank).
      if (!(SectionType.LocalVariables.Equals(section)) && !(SectionType.Blank.Equals(section)))
        return null;

      return new StaticDisplayItemCollection(Siemens.MC.Drives.Dcc.Common.DataType.DataTypeHelper.GetAllSupportedDataType());
    }

    #endregion DataType

    #region Replace Command Object

    /// <summary>
    /// Returns replaced object for specified commandObject and commandId.
    /// CFC-Editor facilitates SinamicsTarget to by-pass or play with commands invoked via User-Interface(UI).
    /// Context passed-on is command information in form of command arguments or command owner object.
    /// It depends what and where is the command invoked from.
    /// eg. Command to connect pin by dragging from tree-view to table-view, command to toggle pin monitoring or to change pin value.
    /// </summary>
    /// <param name="commandObject"> The owner of the command or current focus of Graphical user-interface(GUI).</param>
    /// <param name="commandId">The unique command identifier.</param>
    /// <param name="arguments">List of arguments sent with command.</param>
    /// <returns>CFC object of kind <see cref="IDomainObject"/> or parent chart object.</returns>
    public override object ReplaceCommandObject(object commandObject, string commandId, NameObjectCollection arguments)
    {
      bool commandObjectReplaced = false;

      switch (commandId)
      {
        case ("FunctionCharts.Editor.ConnectToOperand"):
          commandObjectReplaced = ReplaceCommandObjectForConnectToOperand(ref commandObject);
          break;
        case ("FunctionCharts.ToggleOnline"):
          commandObjectReplaced = ReplaceCommandObjectForCfcTogglePinMonitoringCommand(ref commandObject);
          break;
        case ("Application.Download"): // Programer will click on "Download" in file menu
          commandObjectReplaced = ReplaceCommandObjectForCfcApplicationDownloadAndExtendedUploadCommands(ref commandObject);
          break;
        default:
          // Required if some other command is getting invoked (outside CFC commands) by CfcDlc which results getting True from "MayBeTarget" method.
          break;
      }

      // A handler that returns true bypasses the base implementation. Unhandled commands and
      // failed replacements both go to the base class.
      return commandObjectReplaced ? commandObject : base.ReplaceCommandObject(commandObject, commandId, arguments);
    }

    /// <summary>
    /// Try to connect TIA project object to CFC pin. Handle pin-connection via drag from Project-Tree(project navigator) to Graphical user-interface(GUI) Table.
    /// </summary>
    /// <param name="originalCommandObject">The owner of the command or current focus of Graphical user-interface(GUI).</param>
    /// <returns>True if parent-object got changed; else False.</returns>
    private bool ReplaceCommandObjectForConnectToOperand(ref object originalCommandObject)
    {
      // CFC monitoring is un-defined if cfc is connected to tag from project-navigator
      IDomainObject domainObject = m_WorkingContext.LoadFunctionChartsFrame().MapToDomainObject(originalCommandObject);
      if (domainObject != null)
      {
        // Only pins and placeholders are redirected to their domain object. Other targets keep the
        // UI object for the base class.
        if (domainObject.GetObjectType().Id == DomainObjectIds.VariableMember.Type ||
            domainObject.GetObjectType().Id == DomainObjectIds.IOVariable.Type)
        {
          originalCommandObject = domainObject;
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Return actual owner of CFC pin, when CFC monitoring is toggled via Graphical user-interface(GUI)'s  Table-view.
    /// </summary>
    /// <param name="originalCommandObject">The owner of the command or current focus of Graphical user-interface(GUI).</param>
    /// <returns>True if parent-object got changed; else False.</returns>
    private bool ReplaceCommandObjectForCfcTogglePinMonitoringCommand(ref object originalCommandObject)
    {
      // originalCommandObject is cfc pin
      if (originalCommandObject is IDomainContext)
      {
        // Monitoring is toggled on the pin's owner. A domain context gives its model parent, and a
        // domain object gives its parent.
        var contextObject = originalCommandObject as IDomainContext;
        originalCommandObject = contextObject.ModelParent;
        return true;
      }
      else if (originalCommandObject is IDomainObject)
      {
        var domainObject = originalCommandObject as IDomainObject;
        originalCommandObject = domainObject.GetParent();
        return true;
      }
      return false;
    }

    /// <summary>
    /// Return actual Domain-object from serviceProvider object in GUI Table-view.
    /// </summary>
    /// <param name="originalCommandObject">The owner of the command or current focus of Graphical user-interface(GUI).</param>
    /// <returns>True if parent-object got changed; else False.</returns>
    private bool ReplaceCommandObjectForCfcApplicationDownloadAndExtendedUploadCommands(ref object originalCommandObject)
    {
      // Download is aimed at the device containing the selected object, not at the object itself.
      IDomainObject domainObject = ((IServiceProvider)originalCommandObject).GetService(typeof(IDomainObject)) as IDomainObject;
      if (domainObject != null)
      {
        originalCommandObject = NavigationHelper.GetDevice(m_WorkingContext, domainObject);
        return true;
      }
      return false;
    }

    #endregion // Replace Command Object

    #region Display-Iec values

    /// <summary>
    /// Phase-3 Hack for providing correct value w.r.t external variable connections.
    /// For example, convert "108:24" display-value (which may/maynot be connetced to external variable) to
    /// "p108[24]" iec-value(input to fw its internal value for display-value "108:24" for connected/unconnected SWWR pin).
    /// Note : sometimes accessing property as "pin.Value" is not required as iec string is internally converted to expected-datatype of parameter.
    /// eg. string "103[0]:100.000000" with BOOL return-value; as each bit in parameter 103 indexed 0 position are back-to-back adjusted in leads of 4 bit
    /// wheareas each bit in PIN are allocated for each instances of structured pins(SWWR).
    /// </summary>
    /// <param name="displayValue">The pin value to convert.</param>
    /// <param name="iecValue">out An instance of IIecTypeInfo</param>
    /// <param name="typeInfo">The CFC interface.</param>
    /// <returns>On success: Some default value; On Fail:"null".</returns>
    public override IEsResult ConvertDisplayToIecValue(IIecTypeInfo typeInfo, string displayValue, out string iecValue)
    {
      // This is the four-character text "null", not a null reference, and the result is Ok.
      if (displayValue == null)
      {
        iecValue = "null";
        return new SinamicsResult(SinamicsResultCode.Ok); // The CFC Editor actually requires such strange default for initialization.
      }

      IDomainObject typeInfoObject = typeInfo as IDomainObject;
      if (typeInfoObject != null && typeInfoObject.IsTypeOf(DomainObjectIds.VariableMember.Type))
      {
        var uBlockPin = new UBlockPin(typeInfoObject);
        if (uBlockPin.DisplayDataType != null)
        {
          // BICO input pins skip ValidateValue entirely. Their text is converted by the derived
          // class and never reaches the base conversion.
          if (uBlockPin.IsBico && uBlockPin.IsInput)
          {
            // For Empty represtation (" ") Datatype returned is null instead of speeciif type.
            if (displayValue.EndsWith(" "))
            {
              // A value ending in a space is the empty representation. The stored value is taken
              // from the pin's current value, not parsed from the display text.
              iecValue = Siemens.MC.Drives.Dcc.Common.DataType.DataTypeHelper.GetCFCStringStorageFormat(uBlockPin.GetValue());
              return new SinamicsResult(SinamicsResultCode.Ok);
            }
            return ConvertDisplayValueToBicoValue(displayValue, out iecValue, uBlockPin);
          }

          // Other typed parameter pins are validated first. On failure iecValue is null and the
          // base conversion is not run. On success the value falls through to the base class.
          var validateResult = uBlockPin.ValidateValue(m_WorkingContext, displayValue);
          if (!validateResult.IsOK)
          {
            iecValue = null;
            return validateResult;
          }
        }
      }
      // In  any other case we let the base class handle it
      return base.ConvertDisplayToIecValue(typeInfo, displayValue, out iecValue);
    }

    /// <summary>
    /// Phase-3 Hack for converting "iec value" into proper "display value" for a BICO parameter w.r.t. external variable 
    /// connections of the corresponding input CFC Pin.
    /// For example, convert "p108[24]" iec-value to "108:24" display-value (which may/maynot be connetced to external variable).
    /// </summary>
    /// <param name="iecValue">The pin value to convert.</param>
    /// <param name="displayValue">An instance of IIecTypeInfo</param>
    /// <param name="typeInfo">The CFC interface.</param>
    /// <returns>Value to return.</returns>
    public override IEsResult ConvertIecToDisplayValue(IIecTypeInfo typeInfo, string iecValue, out string displayValue)
    {
      IDomainObject typeInfoObject = typeInfo as IDomainObject;
      if (typeInfoObject != null && typeInfoObject.IsTypeOf(DomainObjectIds.VariableMember.Type))
      {
        var uBlockPin = new UBlockPin(typeInfoObject);
        if (uBlockPin.DisplayDataType != null && uBlockPin.IsBico && uBlockPin.IsInput)
        {
          // A null iec value is rejected only for BICO input pins. Every other pin passes it to
          // the base class.
          ArgumentForSQ.VerifyNotNull(iecValue, "iecValue");
          // For Empty represtation (" ") Datatype returned is null instead of speeciif type.
          if (iecValue.EndsWith(" "))
          {
            // The empty representation passes through unchanged, mirroring the space check in
            // ConvertDisplayToIecValue.
            displayValue = iecValue;
            return new SinamicsResult(SinamicsResultCode.Ok);
          }

          return ConvertBicoValueToDisplayValue(iecValue, out displayValue, uBlockPin);
        }
      }
      // In  any other case we let the base class handle it
      return base.ConvertIecToDisplayValue(typeInfo, iecValue, out displayValue);
    }
    #endregion // Display-CFC values

    #endregion // Public API

    #region Protected Members

    #region Hook Handling

    /// <summary>
    /// The OnChangeAttribute Hook
    /// </summary>
    /// <param name="mode">The Hook execution mode</param>
    /// <param name="context">The context depending on the Hook execution mode</param>
    /// <returns>IEsResult</returns>
      public override IEsResult OnChangeAttribute(HookMode mode, IAttributeHookContext context)
    {
      // No semaphore or null check here. The context goes straight to the handler.
      return m_OnChangeAttributeHookHandler.HandleHook(m_WorkingContext, mode, new OnChangeAttributeHookParameter(context));
    }

    /// <summary>
    /// The OnCreate Hook
    /// </summary>
    /// <param name="mode">The Hook execution mode</param>
    /// <param name="context">The context depending on the Hook execution mode</param>
    /// <returns>IEsResult</returns>
      public override IEsResult OnCreate(HookMode mode, ICreateHookContext context)
    {
      // Only OnCreate and OnCopy skip all work while this semaphore category is locked. OnDelete,
      // OnChangeAttribute and OnChangeSequence do not check it.
      if (HookSemaphore.Instance.IsLocked(HookSemaphoreCategory.EschewCompletely))
      {
        return SinamicsResult.Ok;
      }
      // The context is checked for null only when the handler executes. In other modes it is
      // wrapped as given, possibly null.
      if (mode == HookMode.ExecuteHandler)
      {
        ArgumentForSQ.VerifyNotNull(context, "context");
      }

      return m_OnCreateHookHandler.HandleHook(m_WorkingContext, mode, new OnCreateHookParameter(context));
    }

    /// <summary>
    /// The OnDelete Hook
    /// </summary>
    /// <param name="mode">The Hook execution mode</param>
    /// <param name="context">The context depending on the Hook execution mode</param>
    /// <returns>IEsResult</returns>
      public override IEsResult OnDelete(HookMode mode, IDeleteHookContext context)
    {
      if (mode == HookMode.ExecuteHandler)
      {
        ArgumentForSQ.VerifyNotNull(context, "context");
      }

      return m_OnDeleteHookHandler.HandleHook(m_WorkingContext, mode, new OnDeleteHookParameter(context));
    }

    /// <summary>
    /// The On Copy hook
    /// </summary>
    /// <param name="mode">The Hook execution mode</param>
    /// <param name="context">The context depending on the Hook execution mode</param>
    /// <returns>IEsResult</returns>
      public override IEsResult OnCopy(HookMode mode, ICopyHookContext context)
    {
      if (HookSemaphore.Instance.IsLocked(HookSemaphoreCategory.EschewCompletely))
      {
        return SinamicsResult.Ok;
      }
      if (mode == HookMode.ExecuteHandler)
      {
        ArgumentForSQ.VerifyNotNull(context, "context");
        // Only the device of the first copied object is checked. Copying is refused while that
        // device is online.
        if (OnlineChangeGatekeeper.IsDeviceOnline(context.Copies[0], m_WorkingContext))
        {
          return SinamicsResult.ErrorOnlineEditingIsNotSupported;
        }
      }
      return OnCopyHook.OnCopy(mode, context, m_WorkingContext);
    }

    /// <summary>
    /// The OnChangeSequence Hook
    /// </summary>
    /// <param name="mode">The Hook execution mode</param>
    /// <param name="context">The context depending on the Hook execution mode</param>
    /// <returns>IEsResult</returns>
      public override IEsResult OnChangeSequence(HookMode mode, ISequenceHookContext context)
    {
      // The DCC handler runs first. If it fails, the base sequence handling is not called at all.
      IEsResult esResult = m_OnChangeSequenceHookHandler.HandleHook(m_WorkingContext, mode, new OnChangeSequenceHookParameter(context));
      if (!esResult.IsOK)
      {
        return esResult;
      }
      return base.OnChangeSequence(mode, context);
    }
    #endregion Hook Handling

    #region Property container

    /// <summary>
    /// The GetPropertyContainer implementation of the generic TargetSystem Interface
    /// </summary>
    /// <param name="obj">Any CFC domain object</param>
    public override IPropertyContainer GetPropertyContainer(IDomainObject obj)
    {
      ArgumentForSQ.VerifyNotNull(obj, "obj");
      switch (obj.GetObjectType().Id)
      {
        case DomainObjectIds.VariableRoot.Type:
          return new BlockPropertyContainer(obj);
        case DomainObjectIds.Program.Type:
          {
            var chart = new UChart(obj);
            // Only qualifying root charts get the consistency container. Any other chart breaks
            // out to the base container.
            var propertyContainer = ExtendRootChartPropertyContainerWithOnlineConsistency(chart);
            if (propertyContainer != null)
              return propertyContainer;
            break;
          }
        case DomainObjectIds.InputAssignment.Type:
        // Normal and feedback connections share one property container type.
        case DomainObjectIds.OutputAssignment.Type:
          return new ConnectionPropertyContainer(obj);
      }
      return base.GetPropertyContainer(obj);
    }

    /// <summary>
    /// Only root chart resource should return a property container when calling this 
    /// </summary>
    /// <param name="chart"></param>
    /// <returns></returns>
    private IPropertyContainer ExtendRootChartPropertyContainerWithOnlineConsistency(UChart chart)
    {
      // Each guard returns null, which makes GetPropertyContainer fall back to the base container.
      if (!chart.IsRootChart)
      {
        return null;
      }

      if (!chart.HasChartId)
      {
        return null;
      }

      ICoreObject device = chart.DriveObject.Device;
      if (!DoesSinamicsSupportDccFingerprintStorage(device))
      {
        return null;
      }

      // The container built below wraps the base container of the chart's program, not of the
      // chart, together with this online service.
      IOnlineService onlineService = TiaOnlineServiceLoader.GetOnlineService(device);
      if (onlineService == null)
      {
        return null;
      }

      // This property container provides access to the extra tree data for rendering the 4 fields that 
      // serve as a filter indicator for online editing. 
      // The 4 are HWConsistencyState, OnlineChangesOnMARPending, ParameterConsistencyState, LeadingAndFollowerConsistency
      // Additionally, it provides access to the data that control the visibility of this indicator in
      // the UI (table and tree).
      return new OnlineConsistencyStatePropertyContainer(chart, base.GetPropertyContainer(chart.Program), onlineService);
    }

    /// <summary>
    /// A non-null device is the only criterion checked.
    /// </summary>
    private static bool DoesSinamicsSupportDccFingerprintStorage(ICoreObject device)
    {
      return device != null; // so far all sinamics S120 drives do 
    }
    #endregion Property-Container

    #region Tasks

    /// <summary>
    /// The GetTasks implementation of the generic TargetSystem Interface
    /// </summary>
    /// <param name="obj">CFC domain object</param>
    public override IDisplayItemCollection GetTasks(IDomainObject obj)
    {
      // For MC-Chart root objects, just return the children since there is no ambiguity what
      // tasks they reference. 
      if (obj.IsTypeOf(DomainObjectIds.Program.Type))
      {
        // Root charts supply their own task list. Non-root charts return null rather than asking
        // the base class.
        UChart chart = new UChart(obj);
        if (chart.IsRootChart)
        {
          return chart.GetTasks();
        }
        return null;
      }
      // Don't return any tasks if we stand on LibTypes because there is no asssociation to a specific MC-Chart
      if (obj.IsTypeOf(DomainObjectIds.FunctionBlock.Type))
      {
        return null;
      }
      return base.GetTasks(obj);
    }
    #endregion Tasks

    #region Object infos
    /// <summary>
    /// The GetObjectInfo implementation of the generic TargetSystem Interface
    /// </summary>
    /// <remarks>
    /// The ObjectInfo service provides information for object-based properties in the editor.
    /// It can be used to custom editors in monitoring mode. Please note that properties that deal with types rely on ObjectInfo
    /// to determine settability behavior as well.
    /// </remarks>
    /// <param name="obj">CFC domain object</param>
    /// <returns>An interface implementing IObjectInfo interface</returns>
    public override IObjectInfo GetObjectInfo(IDomainObject obj)
    {
      // Every type other than macro lists and variable lists yields null.
      IObjectInfo info = null;

      //object can be null due to signature of IObjectInfo and it can be null due to mapping AbsoluteAddress to IDomainObject
      if (obj == null)  { return info; }

      switch (obj.GetObjectType().Id)
      {
        case DomainObjectIds.FunctionBlock.Type:
          {
            // The DCB library type is looked up by the object's name in the type catalog of the
            // chart container.
            info = UChartContainer.GetUChartContainer(obj).DcbTypeCatalog.GetDcbLibType(obj.Name);
            break;
          }
        case DomainObjectIds.ExternalVariable.Type:
          {
            info = new UExternalVariable(obj); // external variable is not MacroList but VariableList, still treat it like a MacroList
            break;
          }
      }
      return info;
    }
    #endregion // Object infos

    /// <summary>
    /// Override to intercept calls to GetService that may come from the clipboard to copy paste DCB.
    /// </summary>
    /// <param name="serviceType">The type to match.</param>
    /// <returns>What the base implementation returns or an Sinamics-specific type.</returns>
    public override object GetService(Type serviceType)
    {
      // TargetSystemResolver.GetSinamicsTargetSystem depends on this branch. Without it, the
      // lookup yields null and IsDomainObjectUnderSinamics is false for every object.
      if(serviceType == typeof(SinamicsTarget))
      {
        // Return after IsTypeOf check to enable SS&S to execute the OnPasting hook with its default source and target address extraction
        return this;
      }

      // Context menus are served by the DCC editor extension service loaded from the working
      // context, not by the base class.
      if (serviceType == typeof(IEditorExtension))
      {
        // Return IEditorExtension service to enable context menus in ECE
        return m_WorkingContext.LoadService<IDccEditorExtensionService>();
      }
      return base.GetService(serviceType);
    }
    #endregion // Protected Members

    #region Private Members

    #region Online Change

    private bool IsChartKnowHowProtected(IDomainObject obj)
    {
      // Non-chart objects are never treated as protected, so ValidateSystem blocks only charts.
      if (UChart.IsChart(obj))
      {
        var uChart = new UChart(obj);
        return uChart.IsChartKnowHowProtected;
      }
      return false;
    }

    #endregion // Online Change

    #region Object info

    private void ResolveExternalVariable(IOperandResolutionContext context, Tuple<string, string, BicoParameterReference> extVarData)
    {
      // The assignment context is the pin itself. The BICO handler of the pin's drive device
      // builds the connection, and its result becomes the resolved expression.
      var uPin = new UBlockPin(context.AssignmentContext);
      var bicoHandler = Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.BicoHandler.GetHandler(m_WorkingContext, uPin.UChart.DriveObject.Device);
      var variable = bicoHandler.ResolveExternalConnection(uPin, extVarData.Item1, extVarData.Item2, extVarData.Item3);
      context.ResolvedExpression = variable;
      context.IsProcessed = true;
    }
    #endregion // Object info

    #endregion // Private Members

    #region Fields

    /// <summary>
    /// The default working contet for this targetsystem.
    /// </summary>
    protected readonly IWorkingContext m_WorkingContext;
    /// <summary>
    /// The default targetobject for this targetsystem.
    /// </summary>
    protected readonly ICoreObject m_TargetObject;

    /// <summary>
    /// DccHookContext. Plain CFC hooks sometimes require state across multiple callbacks, the right place to keep track of that is in this context.
    /// </summary>
    private readonly DccHookContext m_DccHookContext;

    /// <summary>
    /// Handles all OnChangeSequence hooks
    /// </summary>
    private readonly OnChangeSequenceHook m_OnChangeSequenceHookHandler;
    /// <summary>
    /// Handles all OnDelete hooks
    /// </summary>
    private readonly OnDeleteHook m_OnDeleteHookHandler;
    /// <summary>
    /// Handles all OnChangeAttribute hooks
    /// </summary>
    private readonly OnChangeAttributeHook m_OnChangeAttributeHookHandler;
    /// <summary>
    /// Handles all OnCreate hooks
    /// </summary>
    private readonly OnCreateHook m_OnCreateHookHandler;

    #endregion // Fields

    #region Generic implementation
    /// <summary>
    /// Converts a CFC display-value to an iec formatted value. Therefore try to perform formatting using CFC's type-information.
    /// This method will first execute a consistency check and if performed successfully, will call
    /// the actual generic conversion method with the generic TypeInfo instead of a domain object.
    /// </summary>
    /// <param name="displayValue">The textual representation in the CFC table.</param>
    /// <param name="iecValue">The internal representation of the value in the CFC table.</param>
    /// <param name="pin">An instance of IPin</param>
    /// <returns>Value to return.</returns>
    protected abstract SinamicsResult ConvertDisplayValueToBicoValue(string displayValue, out string iecValue, IPin pin);

    /// <summary>
    /// Converts Bico-Value to Display-Value only. Simply returns a display value that has been corrected using CFC's formatting.
    /// This method will call the actual conversion function that uses generic TypeInfo instead of a domain object.
    /// </summary>
    /// <param name="iecValue">An instance of IIecTypeInfo</param>
    /// <param name="displayValue">The pin value to convert.</param>
    /// <param name="pin">An instance of IPin</param>
    /// <returns>Value to return.</returns>
    protected abstract SinamicsResult ConvertBicoValueToDisplayValue(string iecValue, out string displayValue, IPin pin);
    #endregion // Generic implementation
  }

  /// <summary>
  /// Helper class to resolve the DCC target system of domain objects.
  /// </summary>
  internal static class TargetSystemResolver
  {
    /// <summary>
    /// Tries to resolve DCC TargetSystem by <paramref name="domainObject"/> and provides corresponding status flag.
    /// </summary>
    /// <param name="domainObject">Domain object</param>
    /// <returns>
    /// <code>True</code> if TargetSystem is DCC TargetSystem, otherwise <code>False</code>
    /// </returns>
    public static bool IsDomainObjectUnderSinamics(this IDomainObject domainObject)
    {
      return GetSinamicsTargetSystem(domainObject) != null;
    }

    /// <summary>
    /// Tries to get DCC TargetSystem for given element.
    /// </summary>
    /// <param name="domainObject">Domain Object</param>
    /// <returns>
    /// <see cref="SinamicsTarget"/>
    /// </returns>
    public static SinamicsTarget GetSinamicsTargetSystem(IDomainObject domainObject)
    {
      // A missing working context, broker or target system gives null. A non-null result is cast
      // directly to TargetModule.
      var targetModule = (TargetModule)GetTargetBroker(domainObject)?.GetTargetSystem(domainObject);
      // This relies on SinamicsTarget.GetService returning the target itself for its own type.
      return (SinamicsTarget)targetModule?.GetService(typeof(SinamicsTarget));
    }

    /// <summary>
    /// Tries to get TargetBroker from the working context of the given object.
    /// </summary>
    /// <param name="contextObject">Context object</param>
    /// <returns>
    /// <see cref="ITargetBroker"/>
    /// </returns>
    private static ITargetBroker GetTargetBroker(IServiceProvider contextObject)
    {
      // Without a working context there is no broker, so the lookup ends with null.
      var workingContext = contextObject.GetWorkingContext();
      if (workingContext == null)
      {
        return null;
      }

      return workingContext.LoadTargetBroker();
    }

    /// <summary>
    /// Loads the responsible boundary component factory for the core object.
    /// </summary>
    internal static Func<IWorkingContext, Func<ICoreObject>, IBusinessLogicServiceProviderQuarantine> HackInBLServiceProvider = (workingContext, getCoreObject) =>
      ESAdapterUtility.LoadResponsibleBoundaryComponentFactoryDlc(workingContext, getCoreObject());
  }

  /// <summary>
  /// Implementes the factory to create known DCC target-system objects.
  /// Base class declares static MasterFactory property for the derived class object to register with.
  /// </summary>
  [SuppressMessage("ReSharper", "ArrangeThisQualifier")]
  internal sealed class SinamicsTargetMasterFactory : AbstractDlcBase, ITargetSystemFactory
  {
    private SinamicsTargetMasterFactory()
    {
        
    }

    /// <summary>
    /// Creates a DCC target system handler that is able to handle CFC editor events for the CFC running under the DCC drive unit 
    /// that corresponds to the given TIA project object.
    /// </summary>
    /// <param name="targetMeta"></param>
    /// <param name="target"></param>
    /// <returns></returns>
    public TargetSystem CreateTargetSystem(ITargetMeta targetMeta, ICoreObject target)
    {
      // Creation is delegated to the boundary component factory responsible for the target object.
      var componentFactoryDlc = ESAdapterUtility.LoadResponsibleBoundaryComponentFactoryDlc(this.WorkingContext, target);
      if (componentFactoryDlc == null)
      {
        // When no factory is found, the failure is reported with the target's id and no target
        // system is created.
        Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.Result.VerifyTrue(false, $"Could not find responsible TargetSystem for {nameof(target)} object: {target.Id}");
        return null;
      }
      return componentFactoryDlc.CreateTargetSystem(targetMeta, target);
    }
  }
}
