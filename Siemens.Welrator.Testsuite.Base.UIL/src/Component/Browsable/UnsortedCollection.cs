using System.Collections;

using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable
{
  /// <summary>
  /// A browsable collection which is not sorted.
  /// Intended to be used as a lightweight component.
  /// Do not leave exposed else require proper resource allocation
  /// </summary>
  internal class UnsortedCollection : BrowsableCollection
  {
    public UnsortedCollection(ICollection collection, BrowsableCollectionBehavior collectionBehavior)
      : base(collectionBehavior)
    {
      Add(collection, false);
    }

    public bool AddToCollection(IBrowsable testcaseBrowsable)
    {
      return Add(testcaseBrowsable);
    }

    /// <summary>
    /// Does nothing, so Dispose or a using block never releases this collection.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // allow not to be disposed by routine on base class
    }

    /// <summary>
    /// The only path to the base disposal. The owner must call it when finished.
    /// </summary>
    public void PerformCleanUp()
    {
      base.Dispose(true);
    }
  }
}
