/*
 * Exposes the properties of a function chart axis for data binding. GetNames lists eight property
 * names, and CreateAdapter builds one adapter per name, returning null for any other name.
 * Editable values map to axis attributes through domain adapters with undo texts and, where
 * needed, converters. The icon and the type caption are constants chosen from the axis kind.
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
  ///   Implements an IPropertyContainer for FunctionCharts axis objects.
  /// </summary>
  internal sealed class PropertyContainerAxis : PropertyContainerDomain< IDomainObject >
  {
    public PropertyContainerAxis( IDomainObject axis )
      :
      base( axis )
        {}

    #region Protected Methods

    protected override IEnumerable< string > GetNames()
    {
      return new string[]
        { 
          "Siemens.Automation.ObjectFrame.ICoreAttributes.Name",
          "Icon",
          "FunctionCharts.Min",
          "FunctionCharts.Max",
          "FunctionCharts.Unit",
          "FunctionCharts.Position",
          "FunctionCharts.Mode",
          "FunctionCharts.Type"
        };
    }

    protected override IPropertyAdapter CreateAdapter( string name )
    {
      switch ( name )
      {
        case "Siemens.Automation.ObjectFrame.ICoreAttributes.Name":
          // Attribute 1 holds the name, and edits are recorded under the UndoName undo text.
          return new PropertyAdapterDomain( name, Owner, 1, typeof ( string ), "UndoName" );

        case "Icon":
          return new PropertyAdapterConstant
                 ( name,
                   Owner,
                   typeof ( Siemens.Automation.Basics.ImageResource ),
                   SharedResources.GetImage
                     ( IsDigital() ? "IconAxisDigital" : "IconAxisAnalog" ) );

        case "FunctionCharts.Min":
          // Minimum, maximum and mode go through PropertyAdapterAxisAttributes rather than the
          // plain domain adapter. Minimum and maximum pass no converter.
          return new PropertyAdapterAxisAttributes
                 ( name,
                   Owner,
                   74004,
                   typeof ( double ),
                   "UndoAxisMin",
                   null );

        case "FunctionCharts.Max":
          return new PropertyAdapterAxisAttributes
                 ( name,
                   Owner,
                   74005,
                   typeof ( double ),
                   "UndoAxisMax",
                   null );

        case "FunctionCharts.Unit":
          // The units converter is built with the ancestor that DomainObjectTools.FindParent
          // returns for the axis. The unit itself lives in attribute 13, which CreateAxis fills
          // with "%" or an empty string.
          IDomainObject project = DomainObjectTools.FindParent( Owner, 1, false );
          return new PropertyAdapterDomainConv
                 ( name,
                   Owner,
                   13,
                   typeof ( string ),
                   "UndoUnit",
                   new UnitsConverter ( project ) );

        case "FunctionCharts.Position":
          return new PropertyAdapterDomainConv
                 ( name,
                   Owner,
                   74002,
                   typeof ( AxisPosition ),
                   "UndoAxisPosition",
                   new AxisPositionConverter () );

        case "FunctionCharts.Mode":
          return new PropertyAdapterAxisAttributes
                 ( name,
                   Owner,
                   74003,
                   typeof ( AxisMode ),
                   "UndoAxisMode",
                   new AxisModeConverter () );

        case "FunctionCharts.Type":
          // The caption, like the icon, is chosen once from the axis kind when the adapter is
          // created.
          return new PropertyAdapterConstant
                 ( name,
                   Owner,
                   typeof ( string ),
                   PropertyResource.GetString ( IsDigital() ? "ControlTextDigitalAxis" : "ControlTextAnalogAxis" ) );
      }

      return null;
    }

    #endregion

    #region Private Methods

    /// <summary>
    ///   Determines whether the contained axis is digital.
    /// </summary>
    /// <returns>
    ///   true if the contained axis is digital; otherwise false.
    /// </returns>
    private bool IsDigital()
    {
      // Any value of 74001 other than DigitalAxis, including a missing one, counts as analog.
      return Equals
        ( AxisKind.DigitalAxis, Owner.GetAttribute ( 74001 ) );
    }

    #endregion
  }
}
