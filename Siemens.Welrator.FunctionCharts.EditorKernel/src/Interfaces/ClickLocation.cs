/*
 * Immutable pair of a ClickArea and an index, both set at construction and exposed only through
 * getters.
 */
using System;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
  public class ClickLocation
  {
    private ClickArea m_Area;

    private int m_Index;

    public ClickArea Area
    {
      get { return m_Area; }
    }

    public int Index
    {
      get { return m_Index; }
    }

    public ClickLocation(ClickArea area)
    {
      m_Area = area;
      // -1 marks that no index was given for this area.
      m_Index = -1;
    }

    public ClickLocation(ClickArea area, int index)
    {
      m_Area = area;
      m_Index = index;
    }
  }
}
