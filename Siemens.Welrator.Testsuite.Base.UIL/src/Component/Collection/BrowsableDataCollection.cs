/*
 * Exposes an IBrowsableCollection through the IDataCollection interface: count, indexer and
 * enumeration pass straight to the wrapped collection, and FreeResources disposes it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Testsuite.Base.UIL.Component.Collection
{
  public class BrowsableDataCollection : IDataCollection<IBrowsable>
  {
    #region Member Variable(s) 

    private readonly IBrowsableCollection m_Collection;
    #endregion Member Variable(s) 

    #region Constructor

    /// <summary>
    /// There is no null check, so a null collection is accepted here and only fails on first use of
    /// a member.
    /// </summary>
    public BrowsableDataCollection(IBrowsableCollection collection)
    {
      m_Collection = collection;
    }
    #endregion Constructor

    #region IDataCollection Members

    public int Count
    {
      get { return m_Collection.Count; }
    }

    public IBrowsable this[int index]
    {
      get { return m_Collection[index]; }
    }
    #endregion IDataCollection Members

    #region IEnumarable Members
    public IEnumerator<IBrowsable> GetEnumerator()
    {
      // Casts each element to IBrowsable as it is enumerated, so the wrapped collection is read
      // lazily.
      return m_Collection.Cast<IBrowsable>().GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    #endregion IEnumerable Members

    #region Methods
    /// <summary>
    /// Disposes the wrapped collection, which nothing else in this class does; the wrapper must not
    /// be used after this call.
    /// </summary>
    public void FreeResources()
    {
      m_Collection.Dispose();
    }

    #endregion
  }
}
