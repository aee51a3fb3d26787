namespace Siemens.Welrator.ES.Interfaces
{
   using System.Collections.Generic;
   using System.Globalization;

   /// <summary>
   /// Asks a relation for a collection of a given kind, filtered by a condition and sorted by keys.
   /// </summary>
   public sealed class DomainCollectionParams
   {
      public DomainCollectionParams(DomainCollectionKind kind) : this(kind, null)
      {
      }

      public DomainCollectionParams(DomainCollectionKind kind, Condition filter, params ObjectSortKey[] sorting)
      {
         Kind = kind;
         Filter = filter;
         Sorting = sorting != null && sorting.Length > 0 ? sorting : null;
      }

      /// <summary>Preset parameters the callers name: the members of an object (invalid ones included), its cached members, a new
      /// or the existing collection of a browsing request, the child objects an editor follows.</summary>
      public static readonly DomainCollectionParams IncludeInvalid = new DomainCollectionParams(DomainCollectionKind.Snapshot);
      public static readonly DomainCollectionParams UseCache = new DomainCollectionParams(DomainCollectionKind.Cache);
      public static readonly DomainCollectionParams NewInstance = new DomainCollectionParams(DomainCollectionKind.Dynamic);
      public static readonly DomainCollectionParams ExistingOrDefault = new DomainCollectionParams(DomainCollectionKind.Snapshot);
      public static readonly DomainCollectionParams Children = new DomainCollectionParams(DomainCollectionKind.Dynamic);

      /// <summary>A collection of the given kind, unfiltered and unsorted.</summary>
      public static implicit operator DomainCollectionParams(DomainCollectionKind kind)
      {
         return new DomainCollectionParams(kind);
      }

      /// <summary>A temporary collection filtered by the condition.</summary>
      public static implicit operator DomainCollectionParams(Condition filter)
      {
         return new DomainCollectionParams(DomainCollectionKind.Temporary, filter);
      }

      public DomainCollectionKind Kind { get; }

      public Condition Filter { get; }

      /// <summary>The sort keys in priority order, or null for no sorting.</summary>
      public IEnumerable<ObjectSortKey> Sorting { get; }
   }

   /// <summary>
   /// Sorts by one attribute; with a culture, strings compare in natural order for that culture.
   /// </summary>
   public sealed class ObjectSortKey
   {
      public ObjectSortKey(int id, ObjectSortOrder order) : this(id, order, null)
      {
      }

      public ObjectSortKey(int id, ObjectSortOrder order, CultureInfo culture)
      {
         Id = id;
         Order = order;
         Culture = culture;
      }

      public int Id { get; }

      public ObjectSortOrder Order { get; }

      public CultureInfo Culture { get; }
   }
}
