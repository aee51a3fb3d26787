/*
 * Holds a read-only, indexable sequence of strings, copied into a new list when constructed, so
 * later changes to the source sequence do not show here. Part uses it for its bracketed indices.
 */
using System.Collections;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.Common.Intellisense._Parse
{
  public class ArrayAccess : IEnumerable<string>, IEnumerable
  {
    private readonly List<string> m_List;

    public int Count
    {
      get
      {
        return this.m_List.Count;
      }
    }

    public string this[int index]
    {
      get
      {
        return this.m_List[index];
      }
    }

    /// <summary>
    /// First and Last give null on an empty list instead of throwing, unlike the indexer, which
    /// throws ArgumentOutOfRangeException for an index outside 0 to Count - 1.
    /// </summary>
    public string First
    {
      get
      {
        if (this.m_List.Count > 0)
          return this.m_List[0];
        return null;
      }
    }

    public string Last
    {
      get
      {
        if (this.m_List.Count > 0)
          return this.m_List[this.m_List.Count - 1];
        return null;
      }
    }

    public ArrayAccess(IEnumerable<string> list)
    {
      this.m_List = new List<string>(list);
    }

    public IEnumerator<string> GetEnumerator()
    {
      return this.m_List.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }
  }
}
