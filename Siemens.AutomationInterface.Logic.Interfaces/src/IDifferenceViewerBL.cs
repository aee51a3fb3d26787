/*
 * Declares a difference viewer's tree operations. LoadFirstObjectTree takes an integer ID of the
 * kind DetermineWorkingContextID returns, while loading the second tree, expanding nodes and
 * reading attributes all take an IAutomationWorkingContext. Both load methods return a root path
 * and a root node through out parameters.
 */
using System.Collections.Generic;

namespace Siemens.AutomationInterface.Logic.Interfaces
{
   public interface IDifferenceViewerBL
   {
      int DetermineWorkingContextID();
      ResultCode LoadFirstObjectTree(int workingContextID, AutomationObjectReference rootObjectReference, DataExchangeModel dataExchangeModel, long filter, bool unattended, out AutomationRootObjectPath rootObjectPath, out AutomationTreeNode rootNode);
      IList<AutomationTreeNode> ExpandTreeNode(IAutomationWorkingContext workingContext, AutomationTreeNodeReference treeNodeReference);
      ResultCode LoadSecondObjectTree(IAutomationWorkingContext workingContext, AutomationObjectReference rootObjectReference, long filter, bool unattended, out AutomationRootObjectPath rootObjectPath, out AutomationTreeNode rootNode);
      IList<AutomationTreeNodeAttributeAB> GetAttributes(IAutomationWorkingContext workingContext, AutomationTreeNodeReference treeNodeReference);
   }
}
