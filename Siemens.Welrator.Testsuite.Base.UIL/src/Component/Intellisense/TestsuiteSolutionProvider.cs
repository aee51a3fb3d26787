/*
 * Supplies autocomplete suggestions from a fixed list of strings, each shown as localized text in
 * one "Name" column. The constructor turns every string into a solution, and SetFilter narrows the
 * suggested list and raises SolutionsAvailable. Count and the indexer then read that suggested
 * list. The display-info methods answer every column query with the same single column.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.Testsuite.Base.UIL.Component.Intellisense
{
  public class TestsuiteSolutionProvider : IAutoCompletionSolutionProvider, IAutoCompletionDisplayInfo, IServiceProvider
  {
    #region Member Variable(s)

    /// <summary>
    /// Built once from the constructor's attribute list. The filter never changes it; it only
    /// chooses which list SuggestedSolution points to.
    /// </summary>
    private List<IAutoCompleteSolution> AllSolutions;
    /// <summary>
    /// Either the same list object as AllSolutions or a new filtered list. Count and the indexer
    /// read whichever one it currently is.
    /// </summary>
    private List<IAutoCompleteSolution> SuggestedSolution;
    private AutoCompleteSolutionColumn m_SuggestionColumn;
    private const string m_columnName = "Name";

    #endregion Member Variable(s)

    #region Constructor

    public TestsuiteSolutionProvider()
    {
      AllSolutions = new List<IAutoCompleteSolution>();
      SuggestedSolution = new List<IAutoCompleteSolution>();
      m_SuggestionColumn = new AutoCompleteSolutionColumn(m_columnName,
                                                          AutoCompleteSolutionColumnType.MultilingualText);
      m_SuggestionColumn.ColumnHeaderName = m_columnName;
    }

    /// <summary>
    /// The parameterless constructor runs first and creates the lists and the column. Only this
    /// overload sets the column width to 100 and fills the solutions.
    /// </summary>
    public TestsuiteSolutionProvider(List<string> attributeCollection, Type resourceType)
      : this()
    {
      if (attributeCollection == null)
      {
        throw new ArgumentNullException(nameof(attributeCollection));
      }
      if (resourceType == null)
      {
        throw new ArgumentNullException(nameof(resourceType));
      }
      m_SuggestionColumn.ColumnWidth = 100;
      GenerateSolutions(attributeCollection, resourceType);
    }
    #endregion Constructor

    #region IAutoCompletionSolutionProvider Members
    public IAutoCompleteSolution this[int index]
    {
      get
      {
        return SuggestedSolution[index];
      }
    }

    public event EventHandler SolutionsAvailable;

    /// <summary>
    /// Explicit interface event that forwards to the public SolutionsAvailable event, so
    /// subscribers through either route share one invocation list.
    /// </summary>
    event EventHandler IAutoCompletionSolutionProvider.SolutionsAvailable
    {

      add
      {
        this.SolutionsAvailable += value;
      }

      remove
      {
        this.SolutionsAvailable -= value;
      }
    }

    public bool CanContainIntermediateSolution
    {
      get
      {
        return true;
      }
    }

    public int Count
    {
      get
      {
        return SuggestedSolution.Count;
      }
    }

    public void FreeResources()
    {
    }

    /// <summary>
    /// Filtering only happens when the combo box is opening with text. Every other reason, and
    /// opening with empty text, shows all solutions. The event is raised after every call, even
    /// when the list did not change.
    /// </summary>
    public void SetFilter(AutoCompletionFilterInfo filterInfo)
    {
      if (filterInfo == null)
      {
        throw new ArgumentNullException(nameof(filterInfo));
      }
      switch (filterInfo.FilterReason)
      {
        case AutoCompletionFilterReason.ComboBoxOpening:
          {
            if (string.IsNullOrEmpty(filterInfo.FilterText))
              SuggestedSolution = AllSolutions;
            else
              CreateFilteredSolutions(filterInfo.FilterText);
            break;
          }
        case AutoCompletionFilterReason.ComboBoxOpened:
        default:
          {
            SuggestedSolution = AllSolutions;
            break;
          }
      }

      SolutionsAvailable?.Invoke(this, new EventArgs());
    }

    #endregion IAutoCompletionSolutionProvider Members

    #region IAutoCompletionDisplayInfo Members

    /// <summary>
    /// There is only one column, so the virtual column name is ignored and the same column object
    /// is always returned.
    /// </summary>
    public AutoCompleteSolutionColumn GetColumn(string virtualColumnName)
    {
      return m_SuggestionColumn;
    }

    public string GetRealAttributeName(string virtualColumnName)
    {
      return m_columnName;
    }

    public StringCollection GetVirtualDisplayColumnNames()
    {
      StringCollection suggestionColumns = new StringCollection();
      suggestionColumns.Add(m_columnName);
      return suggestionColumns;
    }

    #endregion IAutoCompletionDisplayInfo Members

    #region IServiceProvider Members

    public object GetService(Type serviceType)
    {
      if (serviceType == null)
      {
        throw new ArgumentNullException(nameof(serviceType));
      }
      if (serviceType == typeof(IAutoCompletionDisplayInfo))
      {
        return this;
      }
      // The class itself does not implement IPropertyValidateValue, so this returns null unless a
      // derived type implements it.
      if (serviceType == typeof(IPropertyValidateValue))
      {
        return this as IPropertyValidateValue;
      }
      return null;
    }

    #endregion IServiceProvider Members

    #region Private Methods

    /// <summary>
    /// Strings are kept in input order and duplicates are not removed, so a repeated string appears
    /// twice in the suggestions.
    /// </summary>
    private void GenerateSolutions(List<string> attributeCollection, Type resourceType)
    {
      foreach (var attribute in attributeCollection)
      {
        AllSolutions.Add(new MultiLanguagePossibleSolution(m_columnName, attribute, resourceType));
      }
      SuggestedSolution = AllSolutions;
    }

    private void CreateFilteredSolutions(string filterText)
    {
      // Case-insensitive substring match: the solution text and the filter are both lowercased
      // with the current UI culture, so filter "ST" keeps a solution whose text is "Start".
      // Solutions with a null value are dropped.
      SuggestedSolution = AllSolutions.FindAll(delegate (IAutoCompleteSolution x)
      {
        return x.Solution != null && x.Solution.ToString().ToLower(CultureInfo.CurrentUICulture).Contains(filterText.ToLower(CultureInfo.CurrentUICulture));
      });
    }

    #endregion Private Methods
  }

}
