/*
 * A data collection that is always empty and holds no resources: it has a count of 0, an empty
 * enumerator and no cleanup work.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Testsuite.Base.UIL.Component.Collection
{
  public class EmptyDataCollection : IDataCollection<IBrowsable>
  {
    public IEnumerator<IBrowsable> GetEnumerator()
    {
      return Enumerable.Empty<IBrowsable>().GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    public int Count
    {
      get { return 0; }
    }

    public IBrowsable this[int index]
    {
      // With a count of 0 no index is valid, so every access throws.
      get { throw new ArgumentOutOfRangeException(nameof(index)); }
    }

    public void FreeResources()
    {
    }
  }
}
