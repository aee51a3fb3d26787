/*
 * Exposes the properties of a function chart curve for data binding. CreateAdapter maps the
 * curve's own settings, such as name, color, emphasis and cycle time, to attributes of the curve.
 * Variable-related properties are forwarded to the property container of the variable the curve
 * watches. A curve counts as digital when its parent axis is digital; digital curves show empty
 * constants for cycle time and value item type, and the icon depends on the kind.
 */
using System;
using System.Collections.Generic;

using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  /// <summary>
  ///   Implements an IPropertyContainer for FunctionCharts curve objects.
  /// </summary>
  internal sealed class PropertyContainerCurve : PropertyContainerDomain< IDomainObject >
  {
    public PropertyContainerCurve( IDomainObject curve )
      :
      base( curve )
        {}

    #region ICollectionContainer

    protected override IEnumerable< string > GetNames()
    {
      return new string[]
        {
          "Siemens.Automation.ObjectFrame.ICoreAttributes.Name",
          "Icon",
          "FunctionCharts.CurveColor",
          "FunctionCharts.Emphasis",
          "FunctionCharts.CycleTime",
          "FunctionCharts.PointStyle",
          "FunctionCharts.ValueItemType",
          "FunctionCharts.LogicalPath",
          "FunctionCharts.OnlineValueIgnoreForTest",
          "FunctionCharts.VariableFirstMember",
          "FunctionCharts.SectionType",
          "FunctionCharts.Type"
        };
    }

    protected override IPropertyAdapter CreateAdapter( string name )
    {
      switch ( name )
      {
        case "Siemens.Automation.ObjectFrame.ICoreAttributes.Name":
          return new PropertyAdapterDomain( name, Owner, 1, typeof ( string ), "UndoName" );

        case "Icon":
          return new PropertyAdapterConstant
                 ( name,
                   Owner,
                   typeof ( Siemens.Automation.Basics.ImageResource ),
                   SharedResources.GetImage
                     ( IsDigital() ? "IconCurveDigital" : "IconCurveAnalog" ) );

        case "FunctionCharts.CurveColor":
          // The color picker edits attribute 75001, the same attribute that CreateCurve fills with
          // the initial ARGB color.
          return new PropertyAdapterColorPicker( name, Owner, 75001, "UndoCurveColor", false );

        case "FunctionCharts.Emphasis":
          return new PropertyAdapterDomain( name, Owner, 75002, typeof ( bool ), "UndoEmphasis" );

        case "FunctionCharts.CycleTime":
          if ( IsDigital () )
          {
            return new PropertyAdapterConstant( name, Owner, typeof(string), string.Empty );
          }

          return new PropertyAdapterDomainConv
                 ( name,
                   Owner,
                   75004,
                   typeof ( int ),
                   "UndoCurveCycleTime",
                   new TrendViewCycleTimeConverter () );

        case "FunctionCharts.PointStyle":
          // Point style is always the constant byte 0 and cannot be edited through this container.
          return new PropertyAdapterConstant( name, Owner, typeof( byte ), (byte) 0 );

        case "FunctionCharts.ValueItemType":
          if ( IsDigital () )
          {
            return new PropertyAdapterConstant( name, Owner, typeof ( string ), string.Empty );
          }

          return new PropertyAdapterDomainConv
                 ( name,
                   Owner,
                   75003,
                   typeof ( CurveStyle ),
                   "UndoPointStyle",
                   new CurveValueItemTypeConverter () );

        // These four properties belong to the watched variable and are taken from its own property
        // container.
        case "FunctionCharts.LogicalPath":
        case "FunctionCharts.OnlineValueIgnoreForTest":
        case "FunctionCharts.VariableFirstMember":
        case "FunctionCharts.SectionType":
          return GetVariableAdapter( name );

        case "FunctionCharts.Type":
          // Comes from the same source as the variable properties above, but is wrapped so the
          // type cannot be changed through the curve.
          IPropertyAdapter baseAdapter = GetVariableAdapter( name );
          if ( baseAdapter == null ) return null;
          return new ReadOnlyPropertyAdapterWrapper(baseAdapter);

        default:
          return null;
      }
    }

    #endregion

    #region Helper

    /// <summary>
    /// A curve without a parent, or whose parent's kind is not DigitalAxis, counts as analog.
    /// </summary>
    private bool IsDigital()
    {
      IDomainObject parent = Owner.GetParent();
      return Equals( AxisKind.DigitalAxis, parent == null ? null : parent.GetAttribute( DomainObjectIds.Axis.Attributes.Kind ) );
    }

    private IDomainObject GetVariable()
    {
      return Owner.GetLinkedObject( DomainObjectIds.Curve.Relations.WatchedExpression );
    }

    /// <summary>
    /// Returns null when the variable offers no IPropertyContainer service.
    /// </summary>
    private IPropertyAdapter GetVariableAdapter( string name )
    {
      var pc = GetVariable().GetService< IPropertyContainer >();
      if ( pc == null ) return null;
      return pc[ name ];
    }

    #endregion
  }
}
