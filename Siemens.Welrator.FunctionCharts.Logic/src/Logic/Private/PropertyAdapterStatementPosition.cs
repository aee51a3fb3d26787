/*
 * Exposes a statement's position as an editable property by passing the base class a fixed
 * attribute id and an undo text. It also listens to the statement's parent, so that a change to
 * the parent's list of statements is reported as a change of this property. For the wiring editor
 * it supplies a layout override name when the statement is the insert position.
 */
using System.Linq;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  #region Property adapters for statements

  /// <summary>
  /// Property adapter for the position of a statement.
  /// </summary>
  internal sealed class PropertyAdapterStatementPosition : PropertyAdapterPosition, IWiringEditorLayoutOverride
  {
    public PropertyAdapterStatementPosition(string name, IDomainObject statement)
      : base(name, statement, 503, "UndoReorderStatements")
    { }

    /// <summary>
    /// The base events come first; a statement without a parent gets only the base events and no
    /// parent listener.
    /// </summary>
    protected override void EnableEvent()
    {
      base.EnableEvent();
      var parent = (IDomainObjectInternal)m_DomainObject.GetParent();
      if (parent != null)
      {
        parent.AddDataEventListener(OnParentChanged);
      }
    }

    /// <summary>
    /// This undoes EnableEvent in reverse order: the parent listener is removed first, then the
    /// base events.
    /// </summary>
    protected override void DisableEvent()
    {
      var parent = (IDomainObjectInternal)m_DomainObject.GetParent();
      if (parent != null)
      {
        parent.RemoveDataEventListener(OnParentChanged);
      }
      base.DisableEvent();
    }

    #region IWiringEditorLayoutOverride member

    /// <summary>
    /// Only the insert position gets an override; null means the editor uses its normal layout for
    /// this property.
    /// </summary>
    string IWiringEditorLayoutOverride.GetOverrideName()
    {
      return ((IStatement)m_DomainObject).IsInsertPosition() ? KeyNames.InsertPointer : null;
    }

    #endregion

    #region Events

    private void OnParentChanged(IDomainObject obj, DataEventSource.Reasons reasons,
      System.Collections.Generic.IEnumerable<DomainAttributeEventArgs> attributeChanges, System.Collections.Generic.IEnumerable<int> linkChanges)
    {
      // The parent's attribute-only changes are ignored. Only link changes whose list includes the
      // statements relation count, because reordering siblings can move this statement without
      // touching the statement itself.
      if ((reasons & DataEventSource.Reasons.LinkChanged) != 0
        && linkChanges.Contains(DomainObjectIds.Common.Relations.Statements))
      {
        OnPropertyChanged(true);
      }
    }
    #endregion
  }
  #endregion
}
