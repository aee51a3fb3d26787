/*
 * Adds a project-level object and its whole object tree to the automation working context.
 * AddChildren builds the tree from the wrapped core object, using this adapter type's name and
 * specialized type, before appending this object. If the tree build fails, nothing has been
 * appended yet. Only after that are the tree elements handed to AddObjectTreeElements.
 * AddThisObject performs the append step alone, without building or adding any children.
 */
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.Automation.AutomationInterface;
using Siemens.Automation.DomainModel;
using System.Diagnostics.CodeAnalysis;
namespace Siemens.Automation.AutomationInterface
{
  public class ProjectAutomationObject : AutomationCoreObject
  {
    public ProjectAutomationObject()
      : base()
    {
    }
    protected override ResultCode AddChildren(IAutomationEnvironment environment, AutomationObjectSmartPointer parent)
    {
      if (!(new ServiceProvider().GetService(typeof (IAutomationObjectService)) is IAutomationObjectService service))
        return ResultCode.Failed;
      ObjectTreeElement childTreeElement = new ObjectTreeElement();
      childTreeElement.SetHandle(this.m_Handle);
      // The tree is built before the append, so a failing build returns without changing the
      // working context.
      ResultCode treeResult = childTreeElement.CreateObjectTree(this.CoreObject, this.m_AdapterType.Name, this.m_AdapterType.SpecializedType, this.m_ProjectManager, this.m_ProjectHandle);
      if (treeResult != ResultCode.OK)
        return treeResult;
      bool doWrite;
      ResultCode appendResult = service.AppendWorkingContextObject(environment.Transaction, environment.WorkingContext, this.m_Handle, parent, out doWrite);
      if (appendResult != ResultCode.OK)
        return appendResult;
      // Children are attached under this object's handle, which has just been appended.
      return this.AddObjectTreeElements(childTreeElement, service, environment, this.m_Handle);
    }
    protected override ResultCode AddThisObject(
      IAutomationEnvironment environment,
      AutomationObjectSmartPointer handle)
    {
      if (!(new ServiceProvider().GetService(typeof (IAutomationObjectService)) is IAutomationObjectService service))
        return ResultCode.Failed;
      bool doWrite;
      // The doWrite output is not inspected; the service's result code is returned unchanged.
      return service.AppendWorkingContextObject(environment.Transaction, environment.WorkingContext, this.m_Handle, handle, out doWrite);
    }
  }
}
