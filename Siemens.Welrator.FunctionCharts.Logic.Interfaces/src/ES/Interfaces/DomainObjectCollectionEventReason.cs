namespace Siemens.Welrator.ES.Interfaces
{
   /// <summary>
   /// Defines the reason of a change in a domain object collection.
   /// </summary>
   public enum DomainObjectCollectionEventReason
   {
      /// <summary>
      /// No reason.
      /// </summary>
      None = 0,

      /// <summary>
      /// Objects were added.
      /// </summary>
      Added = 1,

      /// <summary>
      /// Objects were removed.
      /// </summary>
      Removed = 2,
      // The names the callers use: other names of the values above, and the further values they need.
      Add = Added,
      Insert = Added,
      Inserted = Added,
      ElementInserted = Added,
      Remove = Removed,
      Removing = Removed,
      ElementRemoved = Removed,
      Deleted = Removed,
      Changed = 3,
   }
}
