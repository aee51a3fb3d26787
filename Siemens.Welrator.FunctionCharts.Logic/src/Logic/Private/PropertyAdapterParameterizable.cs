/*
 * Boolean adapter over attribute 17 that counts only while the data type in attribute 9 allows
 * parameterization; otherwise it shows false and is read-only.
 */
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  internal sealed class PropertyAdapterParameterizable : PropertyAdapterDomain
  {
    public PropertyAdapterParameterizable(string name, IDomainObject domainObject)
      : base(name, domainObject, 17, typeof(bool), "UndoIdChangeTo")
    {
    }

    /// <summary>
    /// Get the value of a property of the object that this property adapter depends on.
    /// </summary>
    public override object PropertyValue
    {
      get
      {
        if (!DataTypeIsParameterizable())
        {
          return false;
        }

        return base.PropertyValue;
      }
    }

    public override bool ReadOnly => !DataTypeIsParameterizable() || base.ReadOnly;

    protected override void OnObjectChanged(object sender, DomainObjectChangedEventArgs e)
    {
      // Both attributes are watched because a change of data type can change the value and the
      // read-only state without touching attribute 17.
      if (e.Contains(17) || e.Contains(9))
      {
        OnPropertyChanged(true);
      }
    }

    private bool DataTypeIsParameterizable()
    {
      TypeDef typeDef = TypeDef.Lookup(m_DomainObject.GetAttribute(9));
      // A generic type qualifies only when the target meta data reports the ParameterizableAny
      // feature; a missing target meta service counts as not supported.
      return typeDef.IsParameterizable && (!typeDef.IsGeneric || ParameterizableAny());
    }

    private bool ParameterizableAny()
    {
      ITargetMeta service = m_DomainObject.GetService<ITargetMeta>();
      return service != null && (service.Features & TargetFeatures.ParameterizableAny) != 0;
    }
  }
}
