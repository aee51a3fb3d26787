namespace Siemens.AutomationInterface.Logic.Interfaces
{
   /// <summary>
   /// Direction of the import operation.
   /// </summary>
   public enum ImportDirection
   {
      /// <summary>
      /// enum value after initialization
      /// </summary>
      Undefined = 0,
      /// <summary>
      /// Import from A to B.
      /// </summary>
      ImportFromAToB = 1,
      /// <summary>
      /// Import from B to A.
      /// </summary>
      ImportFromBToA = 2,
      /// <summary>
      /// Import from the second object (the file) into the first (the target).
      /// </summary>
      ImportToTarget = ImportFromBToA
   }
}
