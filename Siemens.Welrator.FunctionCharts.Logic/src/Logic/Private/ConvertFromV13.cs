/*
 * Converts a resource's function charts from their older object layout to the current core and
 * micro model, in place. Run fixes the order: it saves each assignment's endpoints, converts
 * comments, then the IO variables of function blocks and functions, then every program (nested
 * ones recursively), and only then rebuilds the assignments. Each converter records old-to-new
 * pairs in two shared maps, and GetConvertedCoreObject and GetConvertedMicroObject read those maps
 * back. An optional target-system service gets a before and an after hook around each converted
 * object and receives this instance so it can query the maps.
 */
using System;
using System.Drawing;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Collections.Generic;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.DomainModel;
using Siemens.Welrator.Dcs.Common.Tracing.Managed.API;
using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.PublicCoreModel;
using Siemens.Welrator.FunctionCharts.MicroModel;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  /// <summary>
  /// One-shot converter for a single resource: construct it, call Run once, then query the
  /// conversion maps through the IChartConvertInfo members.
  /// </summary>
  internal sealed class ConvertFromV13 : IChartConvertInfo
  {
    /// <summary>
    /// Resource whose charts are converted; its parent folder and environment are also touched at
    /// the end of Run.
    /// </summary>
    private readonly ICoreObject m_Resource;
    private readonly ReleaseVersion m_OldVersion;

    /// <summary>
    /// Created in Run; each micro object created during conversion comes from this context.
    /// </summary>
    private IMicroContext m_MicroContext;
    /// <summary>
    /// Maps old core objects to the micro objects that replace them (IO variables, parameters, text
    /// blocks, assignments).
    /// </summary>
    private PEDictionary<ICoreObject, IMicroObject> m_MicroConversions;
    /// <summary>
    /// Maps old core objects to core objects that replace or absorb them, such as a program and its
    /// body both mapping to the new program.
    /// </summary>
    private PEDictionary<ICoreObject, ICoreObject> m_CoreConversions;

    /// <summary>
    /// Target-system conversion service; null when the target system provides none, which turns
    /// both hooks into no-ops.
    /// </summary>
    private ITargetConvert m_TargetConvert;

    /// <summary>
    /// Only stores its arguments; all contexts, maps and services are set up in Run.
    /// </summary>
    public ConvertFromV13(ICoreObject resource, ReleaseVersion oldVersion)
    {
      m_Resource = resource;
      m_OldVersion = oldVersion;
    }

    public void Run()
    {
      // Contexts, maps and the target service are built here, so no other member works before Run
      // has started.
      IWorkingContext workingContext = Tools.GetWorkingContext(m_Resource);
      m_MicroContext = Tools.LoadMicroContext(workingContext);
      // The numbers are initial capacities only; the maps grow as objects are registered.
      m_CoreConversions = new PEDictionary<ICoreObject, ICoreObject>(500);
      m_MicroConversions = new PEDictionary<ICoreObject, IMicroObject>(1000);

      TargetBroker targetBroker = TargetBroker.Load(workingContext);
      var targetSystem = targetBroker.GetTargetSystem(m_Resource);
      m_TargetConvert = Tools.GetService<ITargetConvert>(targetSystem);

      // The object returned by the before-hook is opaque here and goes back unchanged to the
      // matching after-hook at the end of Run.
      object targetSystemData = OnBeforeConvert(m_Resource);
      // Endpoints are captured now because the objects they point to are replaced or deleted while
      // the programs are converted.
      var assignments = SaveAssignments(m_Resource, ResourceData2.IOAssignments);
      // Passing the same object as source and target normalizes its comment in place: an empty
      // text becomes null.
      ConvertComment(m_Resource, m_Resource);
      using (ICoreObjectCollection tasks = m_Resource.GetLinkedObjects(ResourceData2.Tasks))
      {
        foreach (ICoreObject task in tasks)
          ConvertComment(task, task);
      }

      // Function blocks and functions are converted in a first pass over the organization units.
      // Programs come in a second pass, so the micro IO variables of a block already exist when an
      // invocation of that block has its parameters upgraded.
      using (ICoreObjectCollection ous = m_Resource.GetLinkedObjects(ResourceData2.OrganizationUnits))
      {
        // FunctionBlock and Function
        foreach (ICoreObject fb in ous)
        {
          // Both branches do the same work. Function blocks and functions keep their core object,
          // and only their IO variables move into the micro model.
          if (fb.GetObjectType().Id == FunctionBlockData2.TypeId)
          {
            object fbData = OnBeforeConvert(fb);
            ConvertComment(fb, fb);
            ConvertIOVariables(fb, m_MicroContext.GetMicroObject(fb));
            OnAfterConvert(fb, fb, fbData);
          }
          else if (fb.GetObjectType().Id == FunctionData2.TypeId)
          {
            object functionData = OnBeforeConvert(fb);
            ConvertComment(fb, fb);
            ConvertIOVariables(fb, m_MicroContext.GetMicroObject(fb));
            OnAfterConvert(fb, fb, functionData);
          }
        }

        // Program
        foreach (ICoreObject program in ous)
        {
          // Programs are replaced by new objects in the same relation. Each old program is deleted
          // at the end of ConvertProgram.
          if (program.GetObjectType().Id == ProgramData2.TypeId)
            ConvertProgram(program, m_Resource, ResourceData2.OrganizationUnits);
        }
      }

      // Resource-level assignments are rebuilt only after all programs are converted, so each
      // endpoint inside a program already has an entry in the maps.
      IMicroObject microResource = m_MicroContext.GetMicroObject(m_Resource);
      ConvertAssignments(assignments, microResource, ResourceData.Relations.IOAssignments, CoreInputAssignmentData.TypeId, CoreOutputAssignmentData.TypeId);

      // Moves the master program's statements onto the resource and restores missing program
      // inclusions. This must follow ConvertProgram, because it looks for the new program objects.
      ConvertMasterProgram();

      // The resource's after-hook runs once all charts and assignments are converted, so the
      // target service can resolve any converted object through this instance.
      OnAfterConvert(m_Resource, m_Resource, targetSystemData);

      // These two steps work on the environment and the parent folder, not on chart content, so
      // running them last does not affect the lookups above.
      PatchLibraryElement();
      DeleteTrendWatchFolders();
    }

    public ReleaseVersion OldVersion
    {
      get { return m_OldVersion; }
    }

    /// <summary>
    /// Returns null when the old object was never registered as a core conversion.
    /// </summary>
    public ICoreObject GetConvertedCoreObject(ICoreObject oldObject)
    {
      m_CoreConversions.TryGetValue(oldObject, out var result);
      return result;
    }

    /// <summary>
    /// The micro map is checked first. Otherwise a core conversion is turned into its micro view:
    /// an assignment whose sink chart is an old program body finds body → new program in the core
    /// map and gets the new program's micro object. The result is null when neither map knows the
    /// object.
    /// </summary>
    public IMicroObject GetConvertedMicroObject(ICoreObject oldObject)
    {
      if (!m_MicroConversions.TryGetValue(oldObject, out var result))
      {
        ICoreObject newCoreObject = GetConvertedCoreObject(oldObject);
        return newCoreObject == null
          ? null
          : m_MicroContext.GetMicroObject(newCoreObject);
      }
      return result;
    }

    /// <summary>
    /// Recursive: each IO variable becomes a micro child of newParent, and its own IO variables
    /// become children of that new micro object.
    /// </summary>
    private void ConvertIOVariables(ICoreObject oldParent, IMicroObject newParent)
    {
      using (ICoreObjectCollection ioVariables = oldParent.GetLinkedObjects("IOVariables"))
      {
        foreach (ICoreObject ioVariable in ioVariables)
        {
          // Created before registration so that assignments converted later can resolve the old
          // variable to this micro object.
          IMicroObject newObject = m_MicroContext.CreateInstance(newParent, MicroModel.IOVariableParentData.Relations.IOVariables, MicroModel.IOVariableData.TypeId);

          RegisterConvertedObject(ioVariable, newObject);
          // Name and Comment come from the core attribute set. Everything else comes from the old
          // attribute set, which is looked up by its full name.
          IGenericAttributeSet coreAttributes = (IGenericAttributeSet)ioVariable.GetAttributeSet(typeof(ICoreAttributes));
          IGenericAttributeSet oldAttributes = GetObsoleteAttributeSet(ioVariable, "Siemens.Welrator.FunctionCharts.CoreModel.IIOVariableAttributes");
          CopyAttribute(coreAttributes, "Name", newObject, MicroModel.IOVariableData.Attributes.Name);
          CopyAttribute(coreAttributes, "Comment", newObject, MicroModel.IOVariableData.Attributes.Comment, ConvertCoreTextAttribute);

          // These values are copied as they are; the EmptyIsNull copies below turn empty strings
          // into null.
          CopyAttribute(oldAttributes, "SectionType", newObject, MicroModel.IOVariableData.Attributes.SectionType);
          CopyAttribute(oldAttributes, "DataType", newObject, MicroModel.IOVariableData.Attributes.DataType);
          CopyAttribute(oldAttributes, "Bounds", newObject, MicroModel.IOVariableData.Attributes.Bounds);
          CopyAttribute(oldAttributes, "Subrange", newObject, MicroModel.IOVariableData.Attributes.Subrange);
          CopyAttribute(oldAttributes, "TypeName", newObject, MicroModel.IOVariableData.Attributes.TypeName, EmptyIsNull);
          CopyAttribute(oldAttributes, "Value", newObject, MicroModel.IOVariableData.Attributes.Value, EmptyIsNull);
          CopyAttribute(oldAttributes, "Unit", newObject, MicroModel.IOVariableData.Attributes.Unit, EmptyIsNull);
          CopyAttribute(oldAttributes, "Invisible", newObject, MicroModel.IOVariableData.Attributes.Invisible);
          CopyAttribute(oldAttributes, "ForTest", newObject, MicroModel.IOVariableData.Attributes.ForTest);
          CopyAttribute(oldAttributes, "Assignable", newObject, MicroModel.IOVariableData.Attributes.Assignable);
          CopyAttribute(oldAttributes, "Parameterizable", newObject, MicroModel.IOVariableData.Attributes.Parameterizable);
          CopyAttribute(oldAttributes, "Kind", newObject, MicroModel.IOVariableData.Attributes.Kind);
          CopyAttribute(oldAttributes, "Flags", newObject, MicroModel.IOVariableData.Attributes.Flags);
          // Counts are stored as bytes in the old set; ByteToInt widens them, so a stored 3
          // arrives as a boxed int 3.
          CopyAttribute(oldAttributes, "MinInstances", newObject, MicroModel.IOVariableData.Attributes.MinInstances, ByteToInt);
          CopyAttribute(oldAttributes, "MaxInstances", newObject, MicroModel.IOVariableData.Attributes.MaxInstances, ByteToInt);
          CopyAttribute(oldAttributes, "FirstNumber", newObject, MicroModel.IOVariableData.Attributes.FirstNumber, ByteToInt);

          // Every target attribute is copied by name into the micro object's target attribute set.
          CopyAttributes(ioVariable.GetGenericAttributeSet<ITargetAttributes>(), newObject.GetAttributeSet(MicroModel.IOVariableData.AttributeSets.TargetAttributes));

          // Children are converted before the old variable is deleted, because the recursion reads
          // their links from it.
          ConvertIOVariables(ioVariable, newObject);

          ioVariable.Delete();
        }
      }
    }

    /// <summary>
    /// Replaces one old program and its body with a single new program object under newParent, in
    /// the relation given by the caller. It then moves the contents, converts the children and
    /// restores the external links.
    /// </summary>
    private void ConvertProgram(ICoreObject oldProgram, ICoreObject newParent, RelationId childRelationId)
    {
      // The before-hook sees the old program while it is still intact; the after-hook at the end
      // gets both the old and the new object.
      object oldProgramData = OnBeforeConvert(oldProgram);
      ICoreObject body = oldProgram.GetLinkedObject("Body");
      // The body's assignments are captured before its statements move away and before the program
      // is deleted.
      var assignments = SaveAssignments(body, CfcData.IOAssignments);

      ICoreObject newProgram = Tools.CreateCoreObject(newParent, childRelationId, CoreModel.ProgramCfcData.TypeId);
      IMicroObject microProgram = m_MicroContext.GetMicroObject(newProgram);

      // Both the old program and its body map to the new program, so references to either one
      // resolve to it.
      RegisterConvertedObject(oldProgram, newProgram);
      RegisterConvertedObject(body, newProgram);

      // Copy and convert core attributes
      IGenericAttributeSet oldCoreAttr = oldProgram.GetGenericAttributeSet<ICoreAttributes>();
      // Old attribute sets are split between the program and its body. In the new object they all
      // sit on one program.
      IGenericAttributeSet oldOrganizationUnitAttr = oldProgram.GetGenericAttributeSet<IOrganizationUnitAttributes>();
      IGenericAttributeSet oldTimestampAttr = oldProgram.GetGenericAttributeSet<ITimestampAttributes>();
      IGenericAttributeSet oldProgramAttr = oldProgram.GetGenericAttributeSet<IProgramAttributes>();
      IGenericAttributeSet oldCfcAttr = body.GetGenericAttributeSet<ICfcAttributes>();

      IGenericAttributeSet newCoreAttr = newProgram.GetGenericAttributeSet<ICoreAttributes>();
      IGenericAttributeSet newOrganizationUnitAttr = newProgram.GetGenericAttributeSet<IOrganizationUnitAttributes>();
      IGenericAttributeSet newTimestampAttr = newProgram.GetGenericAttributeSet<ITimestampAttributes>();
      IGenericAttributeSet newProgramAttr = newProgram.GetGenericAttributeSet<IProgramAttributes>();
      IGenericAttributeSet newCfcAttr = newProgram.GetGenericAttributeSet<ICfcAttributes>();

      // Only these named core attributes are copied; the other sets are copied whole.
      CopyAttribute(oldCoreAttr, "Name", newCoreAttr);
      CopyAttribute(oldCoreAttr, "Version", newCoreAttr);
      CopyAttribute(oldCoreAttr, "Author", newCoreAttr);
      CopyAttribute(oldCoreAttr, "CreationTime", newCoreAttr);
      CopyAttribute(oldCoreAttr, "IsConstant", newCoreAttr);
      CopyAttribute(oldCoreAttr, "Protection", newCoreAttr);
      CopyAttribute(oldCoreAttr, "Password", newCoreAttr);

      CopyAttributes(oldOrganizationUnitAttr, newOrganizationUnitAttr);
      CopyAttributes(oldTimestampAttr, newTimestampAttr);
      CopyAttributes(oldProgramAttr, newProgramAttr);
      CopyAttributes(oldCfcAttr, newCfcAttr);

      // Reads the old program's comment and writes it, normalized, to the new program.
      ConvertComment(oldProgram, newProgram);

      // Copy target attributes
      CopyAttributes(oldProgram.GetGenericAttributeSet<ITargetAttributes>(), newProgram.GetGenericAttributeSet<ITargetAttributes>());
      // The new program's target attribute set already holds the program's own values, so the
      // body's target attributes are kept in its extra attribute set.
      CopyAttributes(body.GetGenericAttributeSet<ITargetAttributes>(), newProgram.GetGenericAttributeSet<IExtraAttributes>());

      // Task substitutes are moved, not copied, so the same objects now belong to the new program.
      using (ICoreObjectCollection taskSubstitutes = oldProgram.GetLinkedObjects(ProgramData2.TaskSubstitutes))
      {
        foreach (ICoreObject taskSubstitute in taskSubstitutes)
          Move(oldProgram, ProgramData2.TaskSubstitutes, taskSubstitute, newProgram);
      }
      using (ICoreObjectCollection externalVariables = oldProgram.GetLinkedObjects(ProgramData2.ExternalVariables))
      {
        foreach (ICoreObject externalVariable in externalVariables)
        {
          // External variables map to themselves, so GetConvertedMicroObject returns their micro
          // view when an assignment refers to them.
          RegisterConvertedObject(externalVariable, externalVariable);
          Move(oldProgram, ProgramData2.ExternalVariables, externalVariable, newProgram);
        }
      }

      using (ICoreObjectCollection statements = body.GetLinkedObjects(CfcData.Statements))
      {
        foreach (ICoreObject statement in statements)
        {
          // The statement moves from the body to the new program under the same relation id.
          Move(body, StatementParentData.Statements, statement, newProgram);

          // Invocations are converted after the move, so their new parameters are created under
          // the new program.
          if (statement.IsTypeOf(CoreModel.InvocationData.TypeId))
            ConvertInvocation(statement, microProgram);
        }
      }

      // IO variables are read from the old program, not the body, and recreated under the new
      // program's micro object.
      ConvertIOVariables(oldProgram, microProgram);
      using (ICoreObjectCollection textBlocks = body.GetLinkedObjects("TextBlocks"))
      {
        foreach (ICoreObject textBlock in textBlocks)
          ConvertTextBlock(textBlock, microProgram);
      }
      // Nested programs are converted recursively under the new program in the same relation.
      using (ICoreObjectCollection programs = oldProgram.GetLinkedObjects(ProgramData2.NestedPrograms))
      {
        foreach (ICoreObject nestedProgram in programs)
          ConvertProgram(nestedProgram, newProgram, ProgramData2.NestedPrograms);
      }

      // This program's assignments are rebuilt after its statements, IO variables and nested
      // programs are registered, so their endpoints resolve through the maps.
      ConvertAssignments(assignments, microProgram, MicroModel.IOAssignmentParentData.Relations.IOAssignments, MicroModel.InputAssignmentData.TypeId, MicroModel.OutputAssignmentData.TypeId);

      // These links are read before the old program is deleted, then set again on the new program.
      ICoreObject afEnvironment = oldProgram.GetLinkedObject(ProgramData2.Statement);
      ICoreObject organizationBlockActivity = oldProgram.GetLinkedObject(ProgramData2.Task);
      ICoreObject externalObject = oldProgram.GetLinkedObject(LinkableObjectData.ExternalObject);
      // The browsing proxy link is removed from the old program before deletion, unlike the other
      // captured links.
      ICoreObject browsingProxy = oldProgram.GetLinkedObject(BrowsingMasterData.BrowsingProxy);

      if (browsingProxy != null)
        oldProgram.RemoveLinks(BrowsingMasterData.BrowsingProxy);

      // The insert position comes from the body, but like the others it is linked to the new
      // program.
      ICoreObject insertPosition = body.GetLinkedObject(CfcData.InsertPosition);

      // Once deleted, the old program still serves as the key for its entries in the conversion
      // maps.
      oldProgram.Delete();

      // Each link is restored only when the old object had one, so a missing link stays missing on
      // the new program.
      if (afEnvironment != null)
        newProgram.AddLink(ProgramData2.Statement, afEnvironment);
      if (organizationBlockActivity != null)
        newProgram.AddLink(ProgramData2.Task, organizationBlockActivity);
      if (externalObject != null)
        newProgram.AddLink(LinkableObjectData.ExternalObject, externalObject);
      if (browsingProxy != null)
        newProgram.AddLink(BrowsingMasterData.BrowsingProxy, browsingProxy);
      if (insertPosition != null)
        newProgram.AddLink(CfcData.InsertPosition, insertPosition);

      // The target service receives the deleted old program, the new program and the data from its
      // before-hook.
      OnAfterConvert(oldProgram, newProgram, oldProgramData);
    }

    /// <summary>
    /// Folds the invocation's variable-root object into the invocation itself, turns its variable
    /// members into micro parameters, and then removes the root.
    /// </summary>
    private void ConvertInvocation(ICoreObject invocation, IMicroObject newProgramCfc)
    {
      // Convert attributes
      ICoreObject oldVariableRoot = invocation.GetLinkedObject("VariableRoot");

      // The root maps to the invocation, so references to the root now resolve to the invocation.
      RegisterConvertedObject(oldVariableRoot, invocation);
      // The invocation takes over the root's name, comment and target attributes; the target
      // attributes go into its extra attribute set.
      invocation.GetCoreAttributes().Name = oldVariableRoot.GetCoreAttributes().Name;

      ConvertComment(oldVariableRoot, invocation);
      CopyAttributes(oldVariableRoot.GetGenericAttributeSet<ITargetAttributes>(), invocation.GetGenericAttributeSet<IExtraAttributes>());

      // Convert parameters
      ICoreObject oldTypeOrganizationUnit = oldVariableRoot.GetLinkedObject("TypeOrganizationUnit2");
      // The type reference and the browsing proxy are captured before the root is deleted and
      // relinked on the invocation afterwards.
      ICoreObject browsingProxy = oldVariableRoot.GetLinkedObject(BrowsingMasterData.BrowsingProxy);

      if (browsingProxy != null)
        oldVariableRoot.RemoveLinks(BrowsingMasterData.BrowsingProxy);

      IMicroObject microInvocation = m_MicroContext.GetMicroObject(invocation);
      // The returned positions follow the member tree, so each converted parameter can be matched
      // with its old IOIndex and Number.
      var parameterPositions = ConvertParameters(oldVariableRoot, microInvocation, newProgramCfc);
      // Called after all parameters exist. It receives the micro object of the invoked type, whose
      // IO variables were converted in the first pass of Run.
      ConvertFromV14.UpgradeParameters(microInvocation, parameterPositions, m_MicroContext.GetMicroObject(oldTypeOrganizationUnit));

      oldVariableRoot.Delete();
      // The type link is set under a different relation than the one it was read from.
      invocation.AddLink(CoreModel.InvocationData.TypeOrganizationUnit, oldTypeOrganizationUnit);
      if (browsingProxy != null)
        invocation.AddLink(BrowsingMasterData.BrowsingProxy, browsingProxy);
    }

    /// <summary>
    /// Recursively turns variable members into micro parameters under newParent and returns one
    /// position per member, in member order. Each position's Members holds the positions of that
    /// member's children.
    /// </summary>
    private ConvertFromV14.ParameterPosition[] ConvertParameters(ICoreObject oldParent, IMicroObject newParent, IMicroObject newProgramCfc)
    {
      // Stays null when the object has no VariableMembers collection, so at the leaves of the tree
      // Members is null.
      ConvertFromV14.ParameterPosition[] parameterPositions = null;
      using (ICoreObjectCollection variableMembers = oldParent.TryGetLinkedObjects("VariableMembers"))
      {
        if (variableMembers != null)
        {
          // An index loop keeps the positions in step with the members: position i always
          // describes member i.
          parameterPositions = new ConvertFromV14.ParameterPosition[variableMembers.Count];
          for (int i = 0; i < variableMembers.Count; ++i)
          {
            ICoreObject variableMember = variableMembers[i];
            IGenericAttributeSet coreAttributes = variableMember.GetGenericAttributeSet<ICoreAttributes>();
            IGenericAttributeSet oldAttributes = GetObsoleteAttributeSet(variableMember, "Siemens.Welrator.FunctionCharts.CoreModel.IVariableMemberAttributes");
            IGenericAttributeSet extraAttributes = variableMember.GetGenericAttributeSet<IExtraAttributes>();
            // The old set stores IOIndex as an unsigned 16-bit value and Number as a byte, so they
            // are unboxed to those exact types.
            parameterPositions[i].IOIndex = (ushort)oldAttributes.GetAttribute("IOIndex");
            parameterPositions[i].Number = (byte)oldAttributes.GetAttribute("Number");

            IMicroObject newParameter = newParent.Context.CreateInstance(newParent, ParameterParentData.Relations.Parameters, ParameterData.TypeId);
            // Registered so that assignments whose endpoint is this member resolve to the new
            // parameter.
            RegisterConvertedObject(variableMember, newParameter);

            // Each converter here maps an absent or invalid old value to null instead of writing a
            // default.
            CopyAttribute(coreAttributes, "Comment", newParameter, ParameterData.Attributes.Comment, ConvertCoreTextAttribute);
            CopyAttribute(oldAttributes, "Value", newParameter, ParameterData.Attributes.Value, InstanceValueToString);
            // Tri-state flags become true, false or null: True maps to true, False to false, and
            // any other state to null.
            CopyAttribute(oldAttributes, "Invisible", newParameter, ParameterData.Attributes.Invisible, TriStateToBoolean);
            CopyAttribute(oldAttributes, "ForTest", newParameter, ParameterData.Attributes.ForTest, TriStateToBoolean);
            CopyAttribute(oldAttributes, "ForcingEnabled", newParameter, ParameterData.Attributes.ForcingEnabled);
            CopyAttribute(extraAttributes, "ForcingActive", newParameter, ParameterData.Attributes.ForcingActive);
            CopyAttribute(extraAttributes, "ForceValue", newParameter, ParameterData.Attributes.ForceValue);
            CopyAttribute(extraAttributes, "TypeName", newParameter, ParameterData.Attributes.TypeName);
            CopyAttribute(extraAttributes, "Unit", newParameter, ParameterData.Attributes.Unit);
            CopyAttribute(extraAttributes, "Flags", newParameter, ParameterData.Attributes.Flags);
            CopyAttribute(extraAttributes, "Disabled", newParameter, ParameterData.Attributes.Disabled);
            CopyAttributes(variableMember.GetGenericAttributeSet<ITargetAttributes>(), newParameter.GetAttributeSet(ParameterData.AttributeSets.TargetAttributes));

            // true.Equals is false for null or a non-boolean value, so only a stored true enables
            // forcing. In that case the parameter joins the chart's forced expressions and forcing
            // is switched on for the whole program.
            if (true.Equals(oldAttributes.GetAttribute("ForcingEnabled")))
            {
              newProgramCfc.AddLink(MicroModel.ProgramCfcData.Relations.ForcedExpressions, newParameter);
              newProgramCfc.Host.GetAttributeSet<IOrganizationUnitAttributes>().ForcingEnabled = true;
            }

            // The recursion uses the new parameter as parent, so nested members become nested
            // parameters.
            parameterPositions[i].Members = ConvertParameters(variableMember, newParameter, newProgramCfc);
          }
        }
      }
      return parameterPositions;
    }

    /// <summary>
    /// Creates a micro text block under the program for the old text block and copies its comment,
    /// geometry, styling and target attributes.
    /// </summary>
    private void ConvertTextBlock(ICoreObject oldTextBlock, IMicroObject newParent)
    {
      IMicroObject newTextBlock = m_MicroContext.CreateInstance(newParent, WiringChartData.Relations.TextBlocks, MicroModel.TextBlockData.TypeId);

      RegisterConvertedObject(oldTextBlock, newTextBlock);

      IGenericAttributeSet coreAttributes = oldTextBlock.GetGenericAttributeSet<ICoreAttributes>();
      IGenericAttributeSet oldTextBlockAttributes = GetObsoleteAttributeSet(oldTextBlock, "Siemens.Welrator.FunctionCharts.CoreModel.ITextBlockAttributes");

      CopyAttribute(coreAttributes, "Comment", newTextBlock, MicroModel.TextBlockData.Attributes.Comment, ConvertCoreTextAttribute);
      // Location and size are packed into single unsigned 64-bit values by DataHelper. The other
      // attributes keep their stored form.
      CopyAttribute(oldTextBlockAttributes, "Location", newTextBlock, MicroModel.TextBlockData.Attributes.Location, DataHelper.PointToULong);
      CopyAttribute(oldTextBlockAttributes, "Size", newTextBlock, MicroModel.TextBlockData.Attributes.Size, DataHelper.SizeToULong);
      CopyAttribute(oldTextBlockAttributes, "Font", newTextBlock, MicroModel.TextBlockData.Attributes.Font);
      CopyAttribute(oldTextBlockAttributes, "FontSize", newTextBlock, MicroModel.TextBlockData.Attributes.FontSize);
      CopyAttribute(oldTextBlockAttributes, "TextColor", newTextBlock, MicroModel.TextBlockData.Attributes.TextColor);
      CopyAttribute(oldTextBlockAttributes, "BackColor", newTextBlock, MicroModel.TextBlockData.Attributes.BackColor);
      CopyAttribute(oldTextBlockAttributes, "LineColor", newTextBlock, MicroModel.TextBlockData.Attributes.LineColor);
      CopyAttribute(oldTextBlockAttributes, "LineWidth", newTextBlock, MicroModel.TextBlockData.Attributes.LineWidth);
      CopyAttribute(oldTextBlockAttributes, "Alignment", newTextBlock, MicroModel.TextBlockData.Attributes.Alignment);
      CopyAttribute(oldTextBlockAttributes, "AutoWrap", newTextBlock, MicroModel.TextBlockData.Attributes.AutoWrap);
      CopyAttribute(oldTextBlockAttributes, "Wallpaper", newTextBlock, MicroModel.TextBlockData.Attributes.Wallpaper);
      CopyAttribute(oldTextBlockAttributes, "WallpaperGamma", newTextBlock, MicroModel.TextBlockData.Attributes.WallpaperGamma);
      CopyAttribute(oldTextBlockAttributes, "Background", newTextBlock, MicroModel.TextBlockData.Attributes.Background);

      CopyAttributes(oldTextBlock.GetGenericAttributeSet<ITargetAttributes>(), newTextBlock.GetAttributeSet(MicroModel.TextBlockData.AttributeSets.TargetAttributes));
    }

    /// <summary>
    /// Each old object is expected to be registered once; both overloads use Add instead of
    /// overwriting an entry.
    /// </summary>
    private void RegisterConvertedObject(ICoreObject oldObject, IMicroObject newObject)
    {
      m_MicroConversions.Add(oldObject, newObject);
    }

    private void RegisterConvertedObject(ICoreObject oldObject, ICoreObject newObject)
    {
      m_CoreConversions.Add(oldObject, newObject);
    }

    /// <summary>
    /// Moves the link and not the object: it is removed from oldParent and added under the same
    /// relation id to newParent.
    /// </summary>
    private static void Move(ICoreObject oldParent, RelationId relationId, ICoreObject obj, ICoreObject newParent)
    {
      oldParent.RemoveLink(relationId, obj);
      newParent.AddLink(relationId, obj);
    }

    /// <summary>
    /// Snapshot of an assignment and its endpoints, taken before conversion replaces or deletes
    /// them.
    /// </summary>
    private sealed class SavedAssignment
    {
      /// <summary>
      /// The old assignment object; its attributes are read and it is deleted only when the
      /// assignment is rebuilt.
      /// </summary>
      public ICoreObject CoreObject;
      public ICoreObject SourceExpression;
      public ICoreObject SinkExpression;
      public ICoreObject SourceChart;
      public ICoreObject SinkChart;
    }

    /// <summary>
    /// The result holds one entry per assignment linked under relationId, in collection order, and
    /// is empty when there are none.
    /// </summary>
    private static PEArray<SavedAssignment> SaveAssignments(ICoreObject obj, RelationId relationId)
    {
      using (ICoreObjectCollection assignments = obj.GetLinkedObjects(relationId))
      {
        // SourceChart and SinkChart stay null when the assignment has no chart link.
        var result = new PEArray<SavedAssignment>(assignments.Count);
        foreach (ICoreObject assignment in assignments)
        {
          var savedAssignment = new SavedAssignment
          {
            CoreObject = assignment,
            SourceExpression = assignment.GetLinkedObject("SourceExpression"),
            SinkExpression = assignment.GetLinkedObject("SinkExpression"),
            SourceChart = assignment.GetLinkedObject("SourceCfc"),
            SinkChart = assignment.GetLinkedObject("SinkCfc2"),
          };
          result.Add(savedAssignment);
        }
        return result;
      }
    }

    /// <summary>
    /// Recreates each saved assignment as a micro object under newParent, choosing the input or
    /// output type from its sink. The new object takes the old attributes and links to the
    /// converted endpoints.
    /// </summary>
    private void ConvertAssignments(PEArray<SavedAssignment> assignments, IMicroObject newParent, MicroRelationId childRelationId, MicroTypeId inputAssignmentType,
      MicroTypeId outputAssignmentType)
    {
      foreach (var assignment in assignments)
      {
        // Endpoints are resolved through both maps, so a registered IO variable, parameter,
        // external variable or replaced program is found.
        IMicroObject sourceExpression = GetConvertedMicroObject(assignment.SourceExpression);
        IMicroObject sinkExpression = GetConvertedMicroObject(assignment.SinkExpression);
        // Chart lookups run only when the snapshot holds a chart, and a null stays null.
        IMicroObject sourceChart = assignment.SourceChart != null ? GetConvertedMicroObject(assignment.SourceChart) : null;
        IMicroObject sinkChart = assignment.SinkChart != null ? GetConvertedMicroObject(assignment.SinkChart) : null;

        // The caller supplies the type pair: micro types for program assignments, core-side types
        // for the resource.
        MicroTypeId typeId = IsOutputAssignment(sinkExpression) ? outputAssignmentType : inputAssignmentType;
        IMicroObject newAssignment = m_MicroContext.CreateInstance(newParent, childRelationId, typeId);

        RegisterConvertedObject(assignment.CoreObject, newAssignment);

        // All attributes are read from the old object before it is deleted.
        IGenericAttributeSet oldIOAssignmentAttributes = GetObsoleteAttributeSet(assignment.CoreObject, "Siemens.Welrator.FunctionCharts.CoreModel.IIOAssignmentAttributes");
        CopyAttribute(oldIOAssignmentAttributes, "Negation", newAssignment, MicroModel.IOAssignmentData.Attributes.Negation);
        CopyAttribute(oldIOAssignmentAttributes, "SourceLocation", newAssignment, MicroModel.IOAssignmentData.Attributes.SourceLocation, ConnectorPointToULong);
        CopyAttribute(oldIOAssignmentAttributes, "SourceSize", newAssignment, MicroModel.IOAssignmentData.Attributes.SourceSize, ConnectorSizeToULong);
        CopyAttribute(oldIOAssignmentAttributes, "SinkLocation", newAssignment, MicroModel.IOAssignmentData.Attributes.SinkLocation, ConnectorPointToULong);
        CopyAttribute(oldIOAssignmentAttributes, "SinkSize", newAssignment, MicroModel.IOAssignmentData.Attributes.SinkSize, ConnectorSizeToULong);

        CopyAttributes(assignment.CoreObject.GetGenericAttributeSet<ITargetAttributes>(), newAssignment.GetAttributeSet(MicroModel.IOAssignmentData.AttributeSets.TargetAttributes));

        // The snapshot keeps references to the resolved endpoints, so they can still be linked
        // after the old assignment is deleted.
        assignment.CoreObject.Delete();

        // Source and sink are always linked; the chart links only when they resolved.
        newAssignment.AddLink(MicroModel.IOAssignmentData.Relations.SourceExpression, sourceExpression);
        newAssignment.AddLink(MicroModel.IOAssignmentData.Relations.SinkExpression, sinkExpression);
        if (sourceChart != null)
          newAssignment.AddLink(MicroModel.IOAssignmentData.Relations.SourceChart, sourceChart);
        if (sinkChart != null)
          newAssignment.AddLink(MicroModel.IOAssignmentData.Relations.SinkChart, sinkChart);
      }
    }

    /// <summary>
    /// A sink that is an IO variable without the Input flag counts as an output, and so does an
    /// external variable. Any other sink type, for example a parameter, counts as an input.
    /// </summary>
    private bool IsOutputAssignment(IMicroObject sink)
    {
      MicroTypeId typeId = sink.GetObjectType().Id;
      if (typeId == MicroModel.IOVariableData.TypeId)
      {
        // Flags are stored as a byte, so the value is unboxed as byte before it is cast to
        // VariableFlags.
        var flags = (VariableFlags)(byte)sink.GetAttribute(MicroModel.IOVariableData.Attributes.Flags);
        return (flags & VariableFlags.Input) == 0;
      }
      return typeId == ExternalVarData.TypeId;
    }

    /// <summary>
    /// Acts only when the old object has a linked Comment object. It deletes that object, then
    /// writes the old object's comment core attribute, with an empty text normalized to null, to
    /// the new object.
    /// </summary>
    private void ConvertComment(ICoreObject oldObject, ICoreObject newObject)
    {
      ICoreObject texts = oldObject.GetLinkedObject("Comment");
      if (texts != null)
      {
        texts.Delete();
        CoreTextAttribute comment = oldObject.GetCoreAttributes().Comment;
        // A null or empty comment becomes null, so the new object gets no empty text.
        comment = (CoreTextAttribute)ConvertCoreTextAttribute(comment);
        newObject.GetCoreAttributes().Comment = comment;
      }
    }

    /// <summary>
    /// Returns null when no target service exists. Whatever the service returns must be passed to
    /// OnAfterConvert for the same object.
    /// </summary>
    private object OnBeforeConvert(ICoreObject oldObject)
    {
      if (m_TargetConvert == null)
        return null;

      return m_TargetConvert.OnBeforeConvert(oldObject);
    }

    /// <summary>
    /// Passes this instance to the service so it can look up converted objects through the
    /// IChartConvertInfo members.
    /// </summary>
    private void OnAfterConvert(ICoreObject oldObject, ICoreObject newObject, object targetSystemData)
    {
      if (m_TargetConvert != null)
        m_TargetConvert.OnAfterConvert(oldObject, newObject, this, targetSystemData);
    }

    /// <summary>
    /// Looks up an attribute set by its full type name in the meta model and opens it read-only.
    /// </summary>
    private static IGenericAttributeSet GetObsoleteAttributeSet(ICoreObject coreObject, string name)
    {
      IAttributeSetInfo info = coreObject.Context.Meta.GetAttributeSet(name);
      return (IGenericAttributeSet)coreObject.GetAttributeSet(info, GenericInterfaceMode.Aware, GenericAccessMode.ReadOnly);
    }

    /// <summary>
    /// Reads a named attribute from a core set, optionally passes it through a converter, and
    /// writes it to the micro object.
    /// </summary>
    private static void CopyAttribute(IGenericAttributeSet oldAttributeSet, string oldAttribute, IMicroObject newObject, MicroAttributeId newAttributeId, Converter<object, object> converter = null)
    {
      object value = oldAttributeSet.GetAttribute(oldAttribute);
      if (converter != null)
        value = converter(value);
      newObject.SetAttribute(newAttributeId, value);
    }

    /// <summary>
    /// Copies one attribute under the same name between two generic sets.
    /// </summary>
    private static void CopyAttribute(IGenericAttributeSet oldAttributeSet, string attribute, IGenericAttributeSet newAttributeSet)
    {
      object value = oldAttributeSet.GetAttribute(attribute);
      newAttributeSet.SetAttribute(attribute, value);
    }

    /// <summary>
    /// Copies every attribute the old set enumerates, by name, into the new set.
    /// </summary>
    private static void CopyAttributes(IGenericAttributeSet oldAttributeSet, IGenericAttributeSet newAttributeSet)
    {
      IGenericAttributeSetEnumerator enumerator = oldAttributeSet.GetEnumerator();
      while (enumerator.MoveNext())
        newAttributeSet.SetAttribute(enumerator.Name, enumerator.Value);
    }

    private static void CopyAttributes(IGenericAttributeSet oldAttributeSet, IMicroAttributeSet newAttributeSet)
    {
      IGenericAttributeSetEnumerator enumerator = oldAttributeSet.GetEnumerator();
      while (enumerator.MoveNext())
        newAttributeSet.SetAttribute(enumerator.Name, enumerator.Value);
    }

    /// <summary>
    /// An invalid instance value becomes null; a valid one yields its content.
    /// </summary>
    private static object InstanceValueToString(object value)
    {
      var iv = (InstanceValue)value;
      return iv.Valid ? iv.Content : null;
    }

    private static object TriStateToBoolean(object value)
    {
      switch ((TriState)value)
      {
        case TriState.False:
          return false;
        case TriState.True:
          return true;
        default:
          return null;
      }
    }

    /// <summary>
    /// Treats an empty string like a missing one: both "" and null become null.
    /// </summary>
    private static object EmptyIsNull(object value)
    {
      return string.IsNullOrEmpty((string)value) ? null : value;
    }

    /// <summary>
    /// An empty text attribute is stored as null, so no empty comment is carried over.
    /// </summary>
    private object ConvertCoreTextAttribute(object value)
    {
      var attribute = (CoreTextAttribute)value;
      return attribute == null || attribute.IsEmpty(null)
        ? null
        : attribute;
    }

    /// <summary>
    /// Unboxes the stored byte and reboxes it as int; the cast to byte must come first, because a
    /// boxed byte cannot be unboxed as int.
    /// </summary>
    private static object ByteToInt(object value)
    {
      return (int)(byte)value;
    }

    /// <summary>
    /// A point with both coordinates at int.MinValue becomes null; any other point is packed with
    /// DataHelper.PointToULong.
    /// </summary>
    private static object ConnectorPointToULong(object value)
    {
      return new Point(int.MinValue, int.MinValue).Equals(value) ? null : DataHelper.PointToULong(value);
    }

    /// <summary>
    /// Same rule for sizes: both dimensions at int.MinValue give null, any other size is packed.
    /// </summary>
    private static object ConnectorSizeToULong(object value)
    {
      return new Size(int.MinValue, int.MinValue).Equals(value) ? null : DataHelper.SizeToULong(value);
    }

    /// <summary>
    /// Moves the master program's statements straight onto the resource, deletes the master
    /// program, then gives every program without an inclusion statement a new one.
    /// </summary>
    private void ConvertMasterProgram()
    {
      ICoreObject masterProgram = m_Resource.GetLinkedObject("MasterProgram");
      if (masterProgram != null)
      {
        // The master program is deleted even when it has no body.
        ICoreObject body = masterProgram.GetLinkedObject("Body");
        if (body != null)
        {
          // Statements change parent under the same relation id as in ConvertProgram.
          using (ICoreObjectCollection statements = body.GetLinkedObjects(CfcData.Statements))
          {
            foreach (ICoreObject statement in statements)
              Move(body, StatementParentData.Statements, statement, m_Resource);
          }
        }
        masterProgram.Delete();
      }

      // Some programs miss their ProgramInclusion. Restore them.
      using (ICoreObjectCollection programs = m_Resource.GetLinkedObjects(ResourceData2.OrganizationUnits, m_Resource.Context.Meta.GetObjectType(ProgramData2.TypeId)))
      {
        // The query is filtered to program objects, so function blocks and functions in the same
        // relation are skipped.
        foreach (ICoreObject program in programs)
        {
          ICoreObject pi = program.GetLinkedObject(ProgramData2.Statement);
          if (pi == null)
          {
            // The new inclusion is created among the resource's statements with location and size
            // set to (-1, -1), then linked to the program.
            pi = Tools.CreateCoreObject(m_Resource, ResourceData2.Statements, ProgramInclusionData.TypeId);

            var pia = pi.GetAttributeSet<IStatementAttributes>();
            pia.Location = new Point(-1, -1);
            pia.Size = new Size(-1, -1);

            program.AddLink(ProgramData2.Statement, pi);
            Tracer.Info.LogFormat($"Restored missing ProgramInclusion for {program}");
          }
        }
      }
    }

    /// <summary>
    /// Replaces the old program type name with the new one inside the environment's shared raw
    /// data, so stored text names the new type. It does nothing when the environment lacks that
    /// attribute set.
    /// </summary>
    private void PatchLibraryElement()
    {
      ICoreObject environment = m_Resource.GetLinkedObject(CoreObject.Environment);
      var ea = environment.GetAttributeSet<ICoreLibMasterCopyAttributes>(false);
      if (ea != null)
      {
        // Replaces every occurrence of the old name, wherever it appears in the text.
        string s = ea.SharedRawData;
        ea.SharedRawData = s.Replace("Siemens.Welrator.FunctionCharts.CoreModel.ProgramData2", "Siemens.Welrator.FunctionCharts.CoreModel.ProgramCfcData");
      }
    }

    /// <summary>
    /// Looks only at the resource's parent. If that parent holds folders, it deletes the folders
    /// whose subtype matches the trend-watch name; other folders stay.
    /// </summary>
    private void DeleteTrendWatchFolders()
    {
      ICoreObject parent = m_Resource.GetParent();
      if (parent.IsTypeOf(FolderParentData.TypeId))
      {
        using (ICoreObjectCollection folders = parent.GetLinkedObjects(FolderParentData.Folders))
        {
          foreach (ICoreObject folder in folders)
          {
            // Subtypes are compared with exact, case-sensitive string equality.
            if (folder.GetCoreAttributes().Subtype == "FunctionChartsTrendWatchFolder")
              folder.Delete();
          }
        }
      }
    }
  }
}
