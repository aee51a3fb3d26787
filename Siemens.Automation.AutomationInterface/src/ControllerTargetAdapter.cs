/*
 * Shows a fixed "Charts" node whose children come from a function-charts folder linked to the
 * wrapped core object. AddChildren first appends this object to the working context. It then
 * searches the objects linked through the folders relation for the first one named
 * "FunctionChartsFolder", builds that folder's object tree, and moves the folder's children
 * directly under this node, so the folder level itself does not appear. The name, the name
 * substitute and the Name attribute all report the constant "Charts", whatever the core object is
 * called.
 */
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.Automation.AutomationInterface;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainModel;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
namespace Siemens.Automation.AutomationInterface
{
  public class ControllerTargetAdapter : AutomationCoreObject
  {
    public ControllerTargetAdapter()
      : base()
    {
    }
    protected override ResultCode AddChildren(IAutomationEnvironment environment, AutomationObjectSmartPointer parent)
    {
      // The service is looked up on every call; if it cannot be resolved, the method returns
      // Failed before anything is appended.
      IAutomationObjectService service = new ServiceProvider().GetService(typeof (IAutomationObjectService)) as IAutomationObjectService;
      if (service == null)
        return ResultCode.Failed;
      bool doWrite;
      // This object is appended before any children are added, so they have a parent in the
      // working context; a failure here stops the method before the tree is built.
      ResultCode appendResult = service.AppendWorkingContextObject(environment.Transaction, environment.WorkingContext, this.m_Handle, parent, out doWrite);
      if (appendResult != ResultCode.OK)
        return appendResult;
      // The root element carries this adapter's handle, so everything added later is attached
      // under this object.
      ObjectTreeElement chartsElement = new ObjectTreeElement();
      chartsElement.SetHandle(this.m_Handle);
      using (ICoreObjectCollection linkedObjects = this.CoreObject.GetLinkedObjects((RelationId) FolderParentData.Folders.Id))
      {
        // With no linked collection, the search is skipped and only the empty root is passed on at
        // the end.
        if (linkedObjects != null)
        {
          foreach (ICoreObject coreObject in (IEnumerable) linkedObjects)
          {
            // Only the first folder with this exact name is used, because the loop breaks after
            // handling it.
            if ((coreObject.GetAttributeSet(typeof (ICoreAttributes)) as ICoreAttributes).Name == "FunctionChartsFolder")
            {
              ObjectTreeElement folderElement = new ObjectTreeElement(chartsElement);
              // The folder's smart pointer uses the root's handle as its parent, so the folder
              // resolves under this adapter.
              AutomationObjectSmartPointer belongingObjectHandle = this.m_ProjectManager.ContextObjects.CreateSmartPointer(coreObject, "FolderData", "", chartsElement.Handle, this.m_ProjectHandle);
              folderElement.SetHandle(belongingObjectHandle);
              ResultCode folderTreeResult = folderElement.CreateObjectTree(folderElement, coreObject, "FolderData", "", this.m_ProjectManager, this.m_ProjectHandle);
              // An early return here leaves this object already appended but without children.
              if (folderTreeResult != ResultCode.OK)
                return folderTreeResult;
              // Flattening step: for a folder holding charts A and B, the resulting tree is Charts
              // → A, B.
              foreach (ObjectTreeElement child in folderElement.Children)
                chartsElement.AddChild(child);
              break;
            }
          }
        }
      }
      return this.AddObjectTreeElements(chartsElement, service, environment, this.m_Handle);
    }
    public override ResultCode GetObjectName(
      IAutomationEnvironment environment,
      [Out] out string name)
    {
      name = "Charts";
      return ResultCode.OK;
    }
    public override ResultCode GetNameSubstitute(
      IAutomationEnvironment environment,
      [Out] out string nameSubstitute)
    {
      nameSubstitute = "Charts";
      return ResultCode.OK;
    }
    public override ResultCode GetAttributes(
      IAutomationEnvironment environment,
      bool suppressNameAttribute,
      bool dependentOnForeignLanguage,
      bool addIndexToNameAttributeInCaseOfNonScalarAttributes,
      bool returnRelationAsID,
      out IList<ObjectAttribute> attributes,
      out IList<MultilingualObjectAttribute> multiLingualAttributes)
    {
      attributes = new List<ObjectAttribute>();
      multiLingualAttributes = new List<MultilingualObjectAttribute>();
      // When the name is not suppressed, the list holds a single non-relation Name attribute with
      // the value "Charts"; otherwise both lists come back empty. The other flags do not change
      // the result.
      if (!suppressNameAttribute)
      {
        ObjectAttribute objectAttribute = default (ObjectAttribute);
        objectAttribute.isRelation = false;
        objectAttribute.name = "Name";
        objectAttribute.value = "Charts";
        attributes.Add(objectAttribute);
      }
      return ResultCode.OK;
    }
  }
}
