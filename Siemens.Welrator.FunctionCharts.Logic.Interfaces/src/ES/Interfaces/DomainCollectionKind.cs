namespace Siemens.Welrator.ES.Interfaces
{
   /// <summary>
   /// Defines the kind of a domain object collection.
   /// </summary>
   public enum DomainCollectionKind
   {
      /// <summary>
      /// A temporary collection: built at once and never refreshed. Its number lies between Snapshot's and
      /// Dynamic's, the range the collections build at once (DomainCollection.Initialize).
      /// </summary>
      Temporary = 2,

      /// <summary>
      /// A snapshot collection.
      /// </summary>
      Snapshot = 1,

      /// <summary>
      /// A dynamic collection.
      /// </summary>
      Dynamic = 3,

      /// <summary>
      /// The collection has been disposed.
      /// </summary>
      Disposed = -1,
      // The names the callers use: other names of the values above, and the further values they need.
      Effective = Temporary,
      Default = Snapshot,
      All = Snapshot,
      Cursor = Dynamic,
      Valid = Snapshot,
      Result = Snapshot,
      FastReadOnly = Snapshot,
      CompositeMembers = Snapshot,
      DomainObjectCollection = Snapshot,
      SortResults = Snapshot,
      IterateList = Snapshot,
      LinkTarget = Snapshot,
      Views = Snapshot,
      CHARTS_BY_GROUP = Snapshot,
      Compiled = Snapshot,
      ReadOnly = Temporary,
      SubEntries = Temporary,
      Auto = Temporary,
      Exact = Dynamic,
      Sorted = Dynamic,
      Unsorted = Dynamic,
      Cache = Dynamic,
      Ordered = Dynamic,
      StandardResource = Dynamic,
      WithoutReverseEvents = Dynamic,
      MicroFrameReal = Dynamic,
      ByAssociatedObjectLink = Dynamic,
      BlockPins = Dynamic,
      IncludingDeleted = Dynamic,
      LinkedChildObjects = Dynamic,
      Deduplicate = Dynamic,
      ContainerMembers = Dynamic,
   }
}
