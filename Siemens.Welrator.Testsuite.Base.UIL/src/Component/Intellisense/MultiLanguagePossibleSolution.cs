/*
 * An autocomplete solution that shows one localized text in a single column. The constructor wraps
 * the solution text and resource type in a multi-language property adapter inside a one-adapter
 * container, and Solution reads that value back from the container.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyAdapter;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyContainer;
using Siemens.Automation.Basics.DataBinding.TypeConverters;

namespace Siemens.Welrator.Testsuite.Base.UIL.Component.Intellisense
{
  internal class MultiLanguagePossibleSolution : IAutoCompleteSolution
  {
    #region Fields

    private readonly string m_ColumnName;

    #endregion Fields

    #region Constructors

    public MultiLanguagePossibleSolution(string columnName, string solutionValue, Type resourceType)
    {
      m_ColumnName = columnName;
      // columnName serves as the property name, the adapter name and the later lookup key, so the
      // Solution getter finds this adapter under that same name.
      var propertyAdapter = new MultiLanguagePropertyAdapter(columnName, new MultiLanguageString(solutionValue, resourceType), new MultiLanguageStringTypeConverter(), null, null, null, columnName, null, null);
      DisplayData = new BasePropertyContainer(new IPropertyAdapter[] { propertyAdapter });
    }

    #endregion Constructors

    #region Properties

    public IPropertyContainer DisplayData { get; }
    public bool IsIntermediate
    {
      get
      {
        // A fixed, complete choice: it is never reported as intermediate.
        return false;
      }
    }
    public object Solution
    {
      get
      {
        // Returns the adapter's current value, the MultiLanguageString built from solutionValue,
        // unless the adapter's value has been changed since.
        return DisplayData[m_ColumnName].PropertyValue;
      }
    }
    #endregion Properties
  }
}
