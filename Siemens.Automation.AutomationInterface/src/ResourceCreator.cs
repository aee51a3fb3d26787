/*
 * Creates a resource beneath a parent core object and returns a smart pointer to it.
 * CreateResource takes the first target system reported as valid for the parent and asks the
 * function-charts frame whether a resource can be created there, with a discrete check. Only if
 * that check succeeds does it create the resource. CreateObjectInternal wraps the new object in a
 * smart pointer whose parent is the parent's handle. Any failure returns false, and the out
 * pointer is left as an empty absolute-index pointer.
 */
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic;
using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using AddressType = Siemens.AutomationInterface.Logic.Interfaces.AutomationObjectAddressType;
namespace Siemens.Automation.AutomationInterface
{
  internal class ResourceCreator : CoreObjectCreator
  {
    protected override bool CreateObjectInternal(
      AutomationCoreObject parent,
      IAutomationEnvironment environment,
      AdapterType childType,
      IAutomationObject master,
      AutomationObjectBase targetPredecessor,
      string specializedTypeName,
      ProjectManager projectManager,
      ProjectManager.ProjectHandle project,
      int folderIndex,
      [Out] out AutomationObjectSmartPointer createdObject)
    {
      // Assigned first so the out parameter holds a defined value on the early false return.
      createdObject = new AutomationObjectSmartPointer()
      {
        AddressType = AddressType.AbsolutIndex
      };
      object resource;
      if (!this.CreateResource(parent.CoreObject, out resource))
        return false;
      createdObject = projectManager.ContextObjects.CreateSmartPointer(resource, childType.Name, childType.SpecializedType, parent.Handle, project);
      return true;
    }
    private bool CreateResource(ICoreObject target, out object resource)
    {
      resource = null;
      Siemens.Automation.Basics.IWorkingContext workingContext = Tools.GetWorkingContext(target);
      // Order matters: only the first entry of this list is used as the target system.
      IList<ITargetMeta> validTargets = Tools.LoadTargetBroker(workingContext).DetermineValidTargetSystems(target);
      if (validTargets.Count < 1)
        return false;
      ITargetMeta targetSystem = validTargets[0];
      IFunctionChartsFrame functionChartsFrame = Tools.LoadFunctionChartsFrame(workingContext);
      // This check runs first; if it fails, CreateResource is never called and no resource is
      // created.
      ICreationResult creationResult = functionChartsFrame.CanCreateResource(target, targetSystem.Name, new ResourceParams() { DiscreteCheck = true });
      if (!creationResult.IsOK)
        return false;
      // Creation is called with null parameters, unlike the preceding check.
      ICreationResult resourceResult = functionChartsFrame.CreateResource(target, targetSystem.Name, null);
      if (!resourceResult.IsOK)
        return false;
      // The created object is returned as a plain object and wrapped by the caller at the
      // smart-pointer step.
      resource = resourceResult.Object;
      return true;
    }
  }
}
