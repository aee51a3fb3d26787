/*
 * Presents the force table entry as a browsable starter button item with four properties: a
 * localized name, a read-only flag, an icon and a final icon. GetNames fixes that set of names,
 * and CreateAdapter builds the adapter for a name on request. It returns null for any other name.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  /// <summary>
  ///   Implements an IBrowsable object for the ForceTable.
  /// </summary>
  internal sealed class ForceTableBrowsable : StarterButtonBrowsable
  {
    /// <summary>
    /// The base receives the parent together with the fixed identifier string of this starter
    /// entry.
    /// </summary>
    public ForceTableBrowsable( IBrowsable parent )
      : base( parent, "Siemens.Welrator.FunctionCharts.Starter.ForceTable" )
        {
        }

    #region Override Methods

    protected override System.Collections.Generic.IEnumerable< string > GetNames()
    {
      return new string[]
        {
          "FunctionCharts.Name",
          "DisplayReadOnly",
          "Icon",
          "FinalIcon"
        };
    }

    protected override IPropertyAdapter CreateAdapter( string name )
    {
      switch ( name )
      {
        case "FunctionCharts.Name":
          return new PropertyAdapterMultiString( name, this, SharedResources.GetString ( "ForceTable" ) );

        case "DisplayReadOnly":
          // The flag is not stored here; it is forwarded from the parent's property container, and
          // the property is absent (null) when the parent has no container.
          IPropertyContainer container = m_Parent.GetPropertyContainer();
          if ( container == null ) return null;
          return container[ name ];

        case "Icon":
          return new PropertyAdapterConstant
                 ( "Icon", this, typeof ( ImageResource ), SharedResources.GetImage ( "IconForceTable" ) );

        case "FinalIcon":
          // The final icon adapter comes from a provider that is loaded through the working
          // context by its service name.
          var provider = WorkingContext.LoadDlc< IGenericPropertyAdapterProvider >
            ( "Siemens.Automation.CommonServices.IconPropertyAdapterProvider" );
          return provider.GetPropertyAdapter( name, this );
      }

      return null;
    }

    #endregion
  }
}
