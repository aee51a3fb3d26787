namespace Siemens.Welrator.ES.Interfaces
{
   /// <summary>
   /// Defines the kind of a domain object collection.
   /// </summary>
   public enum DomainCollectionKind
   {
      /// <summary>
      /// A temporary collection.
      /// </summary>
      Temporary = 0,

      /// <summary>
      /// A snapshot collection.
      /// </summary>
      Snapshot = 1,

      /// <summary>
      /// A dynamic collection.
      /// </summary>
      Dynamic = 2,

      /// <summary>
      /// The collection has been disposed.
      /// </summary>
      Disposed = -1
   }
}
