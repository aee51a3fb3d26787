using System;
using System.Collections.Generic;
using System.Linq;

using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.DomainServices.FolderService;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyContainer;

namespace Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable
{
  /// <summary>
  /// Helpers for copying and sorting browsable collections.
  /// </summary>
  public static class BrowsableUtility
  {
    /// <summary>
    /// Converts a readonly collection into a browsable collection with the given behavior.
    /// </summary>
    /// <param name="browsableCollection">Readonly collection which need to converted.</param>
    /// <param name="behavior">Behavior of the created collection.</param>
    /// <returns>A empty collection if provided readonly collection is null</returns>
    public static IBrowsableCollection ConvertTo(
      this IReadOnlyCollection<IBrowsable> browsableCollection,
      BrowsableCollectionBehavior behavior = BrowsableCollectionBehavior.Default)
    {
      // The caller owns the returned collection and must dispose it, including the empty one.
      if (browsableCollection == null)
        return new BrowsableCollection(behavior);
      else
      {
        var collection = new BrowsableCollection(behavior);
        foreach (var item in browsableCollection)
        {
          // Items that are already disposed fail on Add and are dropped. The result can therefore
          // hold fewer items than the input.
          try
          {
            collection.Add(item);
          }
          catch (ObjectDisposedException)
          {
            // this exception occurs when the added browsable is already disposed ignore that.
          }
          catch (DebugCollectionsException)
          {
            // may be possible currently we do not have other way to check whether browsable
            // is disposed or not...
            //Is is disposed we cannot add to the collection so simply ignore.
          }
        }

        return collection;
      }
    }

    /// <summary>
    /// Sorts in place. An empty attribute name throws ArgumentNullException, the same as null.
    /// </summary>
    public static void Sort(this IBrowsableCollection browsableCollection, string attributeName, SortDirection sortDirection)
    {
      if (browsableCollection == null)
      {
        throw new ArgumentNullException(nameof(browsableCollection));
      }

      if (string.IsNullOrEmpty(attributeName))
      {
        throw new ArgumentNullException(nameof(attributeName));
      }

      browsableCollection.ApplySorter(new BrowsingSorter(new SortOrder(attributeName, sortDirection)));
    }

    /// <summary>
    /// Converts a readonly collection into a sorted collection.
    /// </summary>
    /// <param name="browsableCollection">Readonly collection which need to converted.</param>
    public static List<IBrowsable> Sort(
      this IReadOnlyCollection<IBrowsable> browsableCollection, string attributeName, SortDirection sortDirection)
    {
      if (browsableCollection == null)
      {
        throw new ArgumentNullException(nameof(browsableCollection));
      }

      if (string.IsNullOrEmpty(attributeName))
      {
        throw new ArgumentNullException(nameof(attributeName));
      }

      // Sorts a temporary copy, so the input order stays unchanged. Disposed items are left out,
      // as in ConvertTo.
      using (IBrowsableCollection resultBrowsableCollection = browsableCollection.ConvertTo(BrowsableCollectionBehavior.Unsorted))
      {
        resultBrowsableCollection.Sort(attributeName, sortDirection);
        // The list must be built inside the using block, before the temporary collection is
        // disposed.
        return resultBrowsableCollection.Cast<IBrowsable>().ToList();
      }
    }
  }
}
