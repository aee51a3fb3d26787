/*
 * Exposes a bool property that is true when any of the given attributes of the object carries an
 * individual export value, or when any linked loupe is activated. The loupes are resolved once
 * from the relation ids at construction. While listeners are attached, the object and every loupe
 * are watched and the value is cached in m_OldValue. A change notification is raised only when the
 * recomputed value differs from that cache.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private {
  using Siemens.Automation.Basics.DataBinding;
  using Siemens.Welrator.ES;
  using Siemens.Welrator.ES.Interfaces;
  using Siemens.Welrator.FunctionCharts.Logic.Common;
  using Siemens.Welrator.FunctionCharts.Logic.DataExchange;
  using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

  /// <summary>
  /// This adapter is used for properties that may have different signatures like
  /// value(name, type, default) vs. value(name, default).
  /// </summary>
  internal sealed class PropertyAdapterParameterized : PropertyAdapterBase {
    private readonly IDomainObject m_Object;
    private readonly int[] m_RelevantAttributes;
    private readonly IDomainObject[] m_Loupes;
    private bool m_OldValue;

    /// <summary>
    /// Initializes a new instance of the PropertyAdapterParameterized class.
    /// </summary>
    public PropertyAdapterParameterized(string name, IDomainObject obj, int[] relevantAttributes, int[] loupeRelations)
      : base(name, typeof(bool)) {
      m_Object = obj;
      m_RelevantAttributes = relevantAttributes;

      // There is one loupe per relation id, in the same order; an empty relation array means only
      // the attributes decide the value.
      m_Loupes = new IDomainObject[loupeRelations.Length];

      for(var i = 0; i < m_Loupes.Length; ++i) {
        m_Loupes[i] = m_Object.GetLinkedObject(loupeRelations[i]);
      }
    }
    /// <inheritdoc />
    public override object PropertyOwner {
      get {
        return m_Object;
      }
    }
    /// <inheritdoc />
    public override object PropertyValue {
      get {
        // With listeners, the cached value is returned and kept current by the change handler;
        // without them, the value is recomputed on every read.
        return m_PropertyChanged.HasListeners ? m_OldValue : this.GetValue();
      }
    }
    /// <inheritdoc />
    protected override void EnableEvent() {
      m_Object.ObjectChangedEvent += this.Object_ObjectChangedEvent;

      for(var i = 0; i < m_Loupes.Length; ++i) {
        m_Loupes[i].ObjectChangedEvent += this.Object_ObjectChangedEvent;
      }

      // The cache is refreshed after subscribing so the first comparison in the change handler
      // starts from the current state.
      m_OldValue = this.GetValue();
    }
    /// <inheritdoc />
    protected override void DisableEvent() {
      m_Object.ObjectChangedEvent -= this.Object_ObjectChangedEvent;

      for(var i = 0; i < m_Loupes.Length; ++i) {
        m_Loupes[i].ObjectChangedEvent -= this.Object_ObjectChangedEvent;
      }
    }
    /// <summary>
    /// Get the current value.
    /// </summary>
    private bool GetValue() {
      // Attributes are checked before loupes, and the first match returns true at once, e.g. with
      // attributes [a, b] where only b has an individual value, no loupe is read.
      var domObject = (IDomainObjectInternal)m_Object;

      foreach(var attrId in m_RelevantAttributes) {
        if(domObject.GetAttributeExportInfo(attrId).Quality == AttributeExportQuality.IndividualValue) {
          return true;
        }
      }

      for(var i = 0; i < m_Loupes.Length; ++i) {
        if((LoupeState)m_Loupes[i].GetAttribute(DomainObjectIds.Loupe.Attributes.State) == LoupeState.Activated) {
          return true;
        }
      }

      return false;
    }
    /// <summary>
    /// Occurs when object that should be monitored changes.
    /// </summary>
    private void Object_ObjectChangedEvent(object sender, System.EventArgs e) {
      var newValue = GetValue();

      // Any change event on the object or a loupe causes a full recomputation, but PropertyChanged
      // is raised only when the result flips.
      if(newValue != m_OldValue) {
        m_OldValue = newValue;
        this.OnPropertyChanged(false);
      }
    }
  }
}
