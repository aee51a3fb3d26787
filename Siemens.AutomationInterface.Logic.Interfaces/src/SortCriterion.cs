/*
 * Names sort orders by number; Position, AlphabeticalOrder, ByName and ByIdentifier reuse existing
 * values.
 */
namespace Siemens.AutomationInterface.Logic.Interfaces
{
   public enum SortCriterion
   {
      SortedByTypeAndName = 0,
      SortedBySpecialTypeAndName = 1,
      SequenceOriented = 2,
      /// <summary>
      /// Position and SequenceOriented both hold 2, so either name matches the same stored value.
      /// </summary>
      Position = SequenceOriented,
      SortedByName = 3,
      AlphabeticalOrder = SortedByName, ByName = SortedByName,
      AtTheStart = 4,
      SortedBySpecialTypeAndIdentifier = 5,
      SortedByIdentifier = 6,
      ByIdentifier = SortedByIdentifier,
      SortedByType = 7,
      /// <summary>
      /// A value of its own, not 4 OR 1, which gives 5.
      /// </summary>
      AtTheStartAndSortedBySpecialTypeAndName = 8,
   }
}
