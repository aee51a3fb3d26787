/*
 * Exposes a CoreTextAttribute as a dictionary from culture to text; the invariant culture maps to
 * DefaultText and every other culture to that culture's text. A null value means absent: setting
 * null removes an entry, and Keys, Values, Count and enumeration list only cultures with text plus
 * the invariant culture when DefaultText is set. The indexer cuts texts to 1000 characters, while
 * ValidateAndSet rejects longer ones with an error. When built from a context object,
 * GetCoreTextAttribute copies the texts once into a new attribute with the comment text category.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  internal sealed class MultilingualValue : IDictionary<CultureInfo, String>
  {
    /// <summary>
    /// Starts with a plain text attribute and keeps the context until GetCoreTextAttribute converts
    /// it.
    /// </summary>
    public MultilingualValue(ICoreObject contextObject)
    {
      m_CoreTextAttribute = new CoreTextAttribute();
      m_ContextObject = contextObject;
    }


    /// <summary>
    /// No context object is kept, so GetCoreTextAttribute returns this attribute unchanged.
    /// </summary>
    public MultilingualValue(CoreTextAttribute coreTextAttribute)
    {
      m_CoreTextAttribute = coreTextAttribute;
    }


    /// <summary>
    /// The copy happens only on the first call, since the context is then cleared; texts set before
    /// it move to the new attribute, and later calls return that same instance.
    /// </summary>
    public CoreTextAttribute GetCoreTextAttribute()
    {
      if (m_ContextObject != null)
      {
        // Reconstruct CoreTextAttribute with the comment text category
        CoreTextAttribute textAttr = CoreTextAttribute.CreateInstance(m_ContextObject.Context, typeof(CommentTextCategory).FullName);

        foreach (CultureInfo culture in m_CoreTextAttribute.GetAllCultures())
          textAttr[culture] = m_CoreTextAttribute[culture];

        textAttr.DefaultText = m_CoreTextAttribute.DefaultText;
        m_CoreTextAttribute = textAttr;
        m_ContextObject = null;
      }
      return m_CoreTextAttribute;
    }


    public Boolean IsEmpty()
    {
      // Empty only when the attribute's IsEmpty(null) is true and there is no default text.
      return (m_CoreTextAttribute.IsEmpty(null) && m_CoreTextAttribute.DefaultText == null);
    }


    /// <summary>
    /// An empty string turns into null and so removes the entry. A text of 1000 characters is
    /// accepted, one of 1001 returns CommentTooLong with the limit 1000; texts with control
    /// characters are also rejected before anything is set.
    /// </summary>
    public IEsResult ValidateAndSet(CultureInfo key, String value)
    {
      if (value != null)
      {
        if (value.Length == 0)
          value = null;
        else
        {
          if (value.Length > 1000)
            return new EsResult(ResultCode.CommentTooLong, 1000);

          if (DomainHelper.ContainsControlChars(value, true))
            return new EsResult(ResultCode.PropertyContainsInvalidCharacters);
        }
      }

      this[key] = value;

      return EsResult.OK;
    }


    #region IDictionary<CultureInfo, String>

    /// <summary>
    /// A key counts as present only when it holds a non-null text, so adding to a removed culture
    /// succeeds.
    /// </summary>
    public void Add(CultureInfo key, String value)
    {
      if (ContainsKey(key))
        throw new ArgumentException("An element with the same key already exists");

      this[key] = value;
    }


    public Boolean ContainsKey(CultureInfo key)
    {
      if (key == null)
        throw new ArgumentNullException(nameof(key));

      // The invariant culture is present when DefaultText is set, not when the attribute holds
      // that culture.
      if (key.Equals(CultureInfo.InvariantCulture))
        return (m_CoreTextAttribute.DefaultText != null);

      return !m_CoreTextAttribute.IsEmpty(key);
    }


    public ICollection<CultureInfo> Keys
    {
      get { return GetAllCultures(); }
    }


    public Boolean Remove(CultureInfo key)
    {
      if (ContainsKey(key))
      {
        this[key] = null;
        return true;
      }
      return false;
    }


    /// <summary>
    /// Absent keys give false with a null value; a null key throws through the indexer.
    /// </summary>
    public Boolean TryGetValue(CultureInfo key, out String value)
    {
      value = this[key];
      return (value != null);
    }


    public ICollection<String> Values
    {
      get
      {
        CultureInfo[] cultures = GetAllCultures();
        String[] values = new String[cultures.Length];

        for (Int32 i = 0; i < cultures.Length; i++)
          values[i] = this[cultures[i]];

        return values;
      }
    }


    public String this[CultureInfo key]
    {
      get
      {
        if (key == null)
          throw new ArgumentNullException(nameof(key));

        if (key.Equals(CultureInfo.InvariantCulture))
          return m_CoreTextAttribute.DefaultText;

        return m_CoreTextAttribute[key];
      }
      set
      {
        if (key == null)
          throw new ArgumentNullException(nameof(key));

        // Both branches pass the value through Truncate, so stored texts never exceed 1000
        // characters.
        if (key.Equals(CultureInfo.InvariantCulture))
          m_CoreTextAttribute.DefaultText = Truncate(value);
        else
          m_CoreTextAttribute[key] = Truncate(value);
      }
    }


    /// <summary>
    /// Resets all culture texts and the default text, which makes Count 0.
    /// </summary>
    public void Clear()
    {
      m_CoreTextAttribute.ResetToDefault(null);
      m_CoreTextAttribute.DefaultText = null;
    }


    public void CopyTo(KeyValuePair<CultureInfo, String>[] array, Int32 arrayIndex)
    {
      if (array == null)
        throw new ArgumentNullException(nameof(array));

      CultureInfo[] nonEmpty = GetAllCultures();

      // With 3 cultures and an array of length 5, an index of 3 needs 6 slots and throws, while 2
      // fits exactly.
      if ((arrayIndex < 0) || ((arrayIndex + nonEmpty.Length) > array.Length))
        throw new ArgumentOutOfRangeException(nameof(arrayIndex));

      for (Int32 i = 0; i < nonEmpty.Length; i++)
        array[arrayIndex + i] = new KeyValuePair<CultureInfo, String>(nonEmpty[i], this[nonEmpty[i]]);
    }


    public Int32 Count
    {
      get { return GetAllCultures().Length; }
    }


    public Boolean IsReadOnly
    {
      get { return false; }
    }


    void ICollection<KeyValuePair<CultureInfo, String>>.Add(KeyValuePair<CultureInfo, String> item)
    {
      Add(item.Key, item.Value);
    }


    Boolean ICollection<KeyValuePair<CultureInfo, String>>.Contains(KeyValuePair<CultureInfo, String> item)
    {
      // Texts are compared with ordinal string equality.
      return (ContainsKey(item.Key) && (this[item.Key] == item.Value));
    }


    Boolean ICollection<KeyValuePair<CultureInfo, String>>.Remove(KeyValuePair<CultureInfo, String> item)
    {
      if (ContainsKey(item.Key) && (this[item.Key] == item.Value))
      {
        this[item.Key] = null;
        return true;
      }
      return false;
    }


    public IEnumerator<KeyValuePair<CultureInfo, String>> GetEnumerator()
    {
      foreach (CultureInfo culture in GetAllCultures())
        yield return new KeyValuePair<CultureInfo, String>(culture, this[culture]);
    }


    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    #endregion


    /// <summary>
    /// The invariant culture is appended after the attribute's cultures only when DefaultText is
    /// set.
    /// </summary>
    private CultureInfo[] GetAllCultures()
    {
      CultureInfo[] allCultures = m_CoreTextAttribute.GetAllCultures();

      if (m_CoreTextAttribute.DefaultText != null)
        Tools.AddToArray(ref allCultures, CultureInfo.InvariantCulture);

      return allCultures;
    }


    /// <summary>
    /// A 1500-character text keeps its first 1000 characters; null and shorter texts pass
    /// unchanged.
    /// </summary>
    private static String Truncate(String value)
    {
      if (value == null || value.Length <= 1000)
        return value;

      return value.Substring(0, 1000);
    }


    /// <summary>
    /// Replaced once by GetCoreTextAttribute when a context object is set.
    /// </summary>
    private CoreTextAttribute m_CoreTextAttribute;
    private ICoreObject m_ContextObject;
  }
}
