namespace Siemens.AutomationInterface.Logic.Interfaces
{
   // Handle for used optional elements in an instance-template-relationship
   public struct UsedOptionalTemplateElem
   {
      //Instance in a hierarchy.
      public AutomationObjectSmartPointer Instance;
      //Template of the element.
      public AutomationObjectSmartPointer Template;
   }
}
