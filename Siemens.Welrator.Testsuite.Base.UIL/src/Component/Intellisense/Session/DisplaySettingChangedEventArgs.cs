/*
 * Event data for a display setting change that carries the setting name and its value, both fixed
 * at construction and exposed read-only.
 */
using System;

namespace Siemens.Welrator.Testsuite.Base.UIL.Component.Intellisense.Session
{
  public class DisplaySettingChangedEventArgs : EventArgs
  {
    #region Member Variables

    private string m_Name;
    private object m_Value;
    #endregion Member Variables

    #region Construction

    public DisplaySettingChangedEventArgs(string name, object value)
    {
      m_Name = name;
      m_Value = value;
    }

    #endregion Construction

    #region Properties

    public string Name
    {
      get
      {
        return m_Name;
      }
    }

    public object Value
    {
      get
      {
        return m_Value;
      }
    }

    #endregion Properties
  }
}
