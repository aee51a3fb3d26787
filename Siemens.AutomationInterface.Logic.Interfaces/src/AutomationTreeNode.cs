namespace Siemens.AutomationInterface.Logic.Interfaces
{
   // Records of IDifferenceViewerBL, which nothing calls.
   public struct AutomationTreeNode { }
   public struct AutomationTreeNodeReference { }
   public struct AutomationTreeNodeAttributeAB { }
   public struct AutomationRootObjectPath { }
}
