namespace Siemens.Welrator.FunctionCharts.Logic.Private {
  using Siemens.Welrator.ES.Interfaces;

  /// <summary>
  /// Given the name of a variable, this class builds the property-value for
  /// the corresponding element. An element in this context is the N+1<sup>th</sup>
  /// element of the array.
  /// </summary>
  internal sealed class PropertyAdapterArrayElementName : PropertyAdapterDomain {
    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyAdapterArrayElementName"/> class.
    /// </summary>
    public PropertyAdapterArrayElementName(string name, IDomainObject domainObject, int attributeId)
      : base(name, domainObject, attributeId, typeof(string), null, true) {
    }
    /// <inheritdoc />
    public override object PropertyValue {
      get {
        // Appends "[*]" to the attribute value, e.g. "Motor" becomes "Motor[*]". A null value
        // yields "[*]" alone, since string concatenation treats null as empty.
        return base.PropertyValue + "[*]";
      }
    }
  }
}
