#region Using directives

using System;
using System.Collections.Generic;

#endregion

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
  /// <summary>
  /// The event argument used for the 'Attribute or Value changed'-event
  /// </summary>
  public class ELModificationsEventArgs : EventArgs
  {

    /// <summary>
    /// Attribute or Value changed
    /// </summary>
    public class Entry
    {
      /// <summary>
      /// attribute name
      /// </summary>
      private string m_Name;
      /// <summary>
      /// value changed
      /// </summary>
      private bool m_ValueChanged;
      /// <summary>
      /// attrivute changed
      /// </summary>
      private bool m_AttributeChanged;


      /// <summary>
      /// property to get or set the attribute name
      /// </summary>
      public string Name  
      {
        get
        {
          return m_Name;
        }
        set
        {
          m_Name = value;
        }
      }

      /// <summary>
      /// property to get or set the value changed
      /// </summary>
      public bool ValueChanged
      {
        get
        {
          return m_ValueChanged;
        }
        set
        {
          m_ValueChanged = value;
        }
      }

      /// <summary>
      /// property to get or set the attribute changed
      /// </summary>
      public bool AttributeChanged
      {
        get
        {
          return m_AttributeChanged;
        }
        set
        {
          m_AttributeChanged = value;
        }
      }

      /// <summary>
      /// Default Constructor
      /// </summary>
      /// <param name="name">Name of the Attribute</param>
      /// <param name="valueChanged">Value changed?</param>
      /// <param name="attributeChanged">Attribtue changed?</param>
      public Entry (string name, bool valueChanged, bool attributeChanged)
      {
        // Entries stay mutable after construction. A change to Name also changes what Contains
        // finds.
        m_Name = name;
        m_ValueChanged = valueChanged;
        m_AttributeChanged = attributeChanged;
      }
    }

    /// <summary>
    /// list of modifications
    /// </summary>
    private IList<Entry> m_Modifications;


    /// <summary>
    /// property to get the modifications
    /// </summary>
    public IList<Entry> Modifications 
    {
      get 
      { 
        return m_Modifications; 
      }
    }

    /// <summary>
    /// Default Constructor
    /// </summary>
    public ELModificationsEventArgs ()
    {
      // Every constructor creates the list, so Modifications is never null, and an empty list
      // means no changes.
      m_Modifications = new List<Entry>();
    }

    /// <summary>
    /// Default Constructor
    /// </summary>
    /// <param name="name">Name of the Attribute</param>
    /// <param name="valueChanged">Value changed?</param>
    /// <param name="attributeChanged">Attribtue changed?</param>
    public ELModificationsEventArgs (string name, bool valueChanged, bool attributeChanged)
    {
      m_Modifications = new List<Entry>();
      m_Modifications.Add(new Entry(name, valueChanged, attributeChanged));
    }
    
    /// <summary>
    /// Default Constructor
    /// </summary>
    /// <param name="modifications">list of modifications</param>
    public ELModificationsEventArgs(IList<string> modifications)
    {
      // Each name becomes a value-only entry. An empty list gives no entries, and duplicate names
      // each get their own entry.
      m_Modifications = new List<Entry>();

      // because it can only affect the value, not the attribute
      foreach (string modification in modifications)
        m_Modifications.Add(new Entry(modification, true, false));
    }

    /// <summary>
    /// to add modifications
    /// </summary>
    /// <param name="name">Name of the Attribute</param>
    /// <param name="valueChanged">Value changed?</param>
    /// <param name="attributeChanged">Attribtue changed?</param>
    public void AddModification(string name, bool valueChanged, bool attributeChanged)
    {
      // No existing entry is merged or checked, so one name can appear several times with
      // different flags.
      m_Modifications.Add(new Entry(name, valueChanged, attributeChanged));
    }

    /// <summary>
    /// to test if an attribute is within the list of modifications
    /// </summary>
    /// <param name="name">Name of the Attribute</param>
    /// <returns>Is the attribute name within the list of modifications</returns>
    public bool Contains(string name)
    {
      // The match is exact and case-sensitive and stops at the first hit. Only the name counts,
      // not which flag is set. A null name matches entries whose Name is null.
      foreach (Entry entry in m_Modifications)
        if (entry.Name == name) return true;

      return false;
    }
  }
}
