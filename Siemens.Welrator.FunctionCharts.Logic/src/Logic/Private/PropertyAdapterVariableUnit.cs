/*
 * Edits a variable's target unit through a units converter and tells the wiring editor which
 * layout variant to draw. The override name is chosen in fixed priority: for-test, with or without
 * a value inherited from the type, then connected, then inherited, and otherwise null. Whether the
 * expression is a source is decided once in the constructor, and that choice selects which IO
 * assignment relation IsConnected counts.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  /// <summary>
  /// Property adapter for converted unit of a variable.
  /// </summary>
  [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "_")]
  [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "_")]
  internal sealed class PropertyAdapterVariableUnit : PropertyAdapterDomainConv, IWiringEditorLayoutOverride
  {
    /// <summary>
    /// This is set once from the expression at construction and is not recomputed if the
    /// expression's role changes later.
    /// </summary>
    readonly bool m_IsSource;

    public PropertyAdapterVariableUnit(string name, IDomainObject expression)
        : base(name, expression, DomainAttributes.IUnitTo, typeof(string), "UndoUnitTo", new UnitsConverter(expression))
    {
      m_IsSource = ConnectorHelper.IsSource(expression);
    }

    #region IWiringEditorLayoutOverride members

    string IWiringEditorLayoutOverride.GetOverrideName()
    {
      // For-test wins over everything: a for-test variable that is also connected yields ForTest,
      // not Connected.
      if (ForTest())
      {
        if (IsValueInherited())
        {
          return KeyNames.ForTestAndFromType;
        }

        return KeyNames.ForTest;
      }

      if (IsConnected())
      {
        return KeyNames.Connected;
      }

      if (IsValueInherited())
      {
        return KeyNames.FromType;
      }
      
      return null;
    }

    #endregion

    #region Protected methods

    protected override void OnObjectChanged(object sender, DomainObjectChangedEventArgs e)
    {
      // The for-test flag feeds the layout override, so its change also needs a refresh.
      if (e.Contains(DomainAttributes.IUnitTo) || e.Contains(DomainAttributes.IForTest))
      {
        OnPropertyChanged(true);
      }
    }

    #endregion

    #region Private methods

    private bool ForTest()
    {
      var forTest = m_DomainObject.GetAttribute(DomainAttributes.IForTest);
      // A missing attribute counts as false; otherwise the value is unboxed as a bool.
      return forTest != null && (bool)forTest;
    }

    private bool IsValueInherited()
    {
      // Objects that are not variables never count as inherited.
      return m_DomainObject is IVariable variable && variable.IsValueInherited(DomainAttributes.IUnitTo);
    }

    private bool IsConnected()
    {
      var obj = m_DomainObject;
      var objectType = obj.GetObjectType().Id;

      // This checks the object, then parents of the same object type, and returns true at the
      // first one with at least one IO assignment in the chosen direction. It stops at the first
      // parent of another type or at the root.
      do
      {
        if (DomainObjectTools.GetLinkedObjectCount(obj, m_IsSource ? DomainObjectIds.Expression.Relations.IOAssignmentsAsSource : DomainObjectIds.Expression.Relations.IOAssignmentsAsSink, null) > 0)
        {
          return true;
        }
        obj = obj.GetParent();
      }
      while (obj != null && obj.GetObjectType().Id == objectType);

      return false;
    }
    #endregion
  }
}
