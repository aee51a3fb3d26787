/*
 * Lists the ways objects are matched. Name and ObjectName are aliases of IdentifiedByTypeAndName,
 * so all three equal zero.
 */
namespace Siemens.AutomationInterface.Logic.Interfaces
{
   public enum IdentificationCriterion
   {
      IdentifiedByTypeAndName = 0,
      Name = IdentifiedByTypeAndName, ObjectName = IdentifiedByTypeAndName,
      IdentifiedBySpecialTypeAndName = 1,
      IdentifiedByIdentifier = 2,
      IdentifiedBySimilarity = 3,
      IdentifiedByType = 4,
      IdentifiedByIdentifierEnforcedMatching = 5,
      NoIdentification = 6,
      Folder = 7,
      ByNameSubstitute = 8
   }
}
