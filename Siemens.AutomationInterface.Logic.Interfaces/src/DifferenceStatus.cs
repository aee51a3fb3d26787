namespace Siemens.AutomationInterface.Logic.Interfaces
{
   /// <summary>
   /// How an object or attribute of the first tree compares with the second.
   /// </summary>
   public enum DifferenceStatus
   {
      Identical = 0,
      IdenticalWithCoFlag = 1,
      Different = 2,
      DifferentWithCoFlag = 3,
      AdditionalInA = 4,
      OnlyA = AdditionalInA,
      AdditionalInB = 5,
      OnlyB = AdditionalInB
   }

   /// <summary>
   /// Check box of a difference tree node.
   /// </summary>
   public enum CheckBoxState
   {
      None = 0,
      Unchecked = 1,
      Checked = 2
   }
}
