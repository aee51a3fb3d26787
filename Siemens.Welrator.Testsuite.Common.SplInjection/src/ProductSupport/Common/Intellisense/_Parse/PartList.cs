/*
 * Wraps a copied list of Part values with a count, an indexer and First and Last shortcuts, and
 * enumerates them in the order given to the constructor.
 */
using System.Collections;
using System.Collections.Generic;


namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.Common.Intellisense._Parse
{
  public class PartList : IEnumerable<Part>, IEnumerable
  {
    private readonly List<Part> m_List;

    public int Count
    {
      get
      {
        return this.m_List.Count;
      }
    }

    public Part this[int index]
    {
      get
      {
        return this.m_List[index];
      }
    }

    /// <summary>
    /// First and Last return null when the list is empty, while the indexer throws for an index
    /// outside 0 to Count - 1.
    /// </summary>
    public Part First
    {
      get
      {
        if (this.m_List.Count > 0)
          return this.m_List[0];
        return null;
      }
    }

    public Part Last
    {
      get
      {
        if (this.m_List.Count > 0)
          return this.m_List[this.m_List.Count - 1];
        return null;
      }
    }

    public PartList(IEnumerable<Part> list)
    {
      this.m_List = new List<Part>(list);
    }

    public IEnumerator<Part> GetEnumerator()
    {
      return this.m_List.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }
  }
}
