/*
 * Property container of a floating connector that builds some adapters itself and forwards most of
 * the rest to the connector's assignment or to the expression behind it. Listed names come from
 * the static table. Lookup tries the table first, then, for names starting with "Target.", asks
 * the underlying expression's container. The connector's Source flag picks between paired
 * attributes, such as IPosition or IPosition2, and which end of the assignment the online
 * properties are read from. A factory may return null, and then the base indexer caches nothing
 * and retries on the next request.
 */
using System.Collections.Generic;
using System.Drawing;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  /// <summary>
  /// Property container for floating connectors.
  /// </summary>
  internal sealed class PropertyContainerFloatingConnector : PropertyContainerBase<FloatingConnector>
  {
    public PropertyContainerFloatingConnector(FloatingConnector connector)
      : base(connector)
    {
    }

    #region Base class overrides
    /// <summary>
    /// Only table names are listed; "Target.*" names can be resolved but never appear here.
    /// </summary>
    protected override IEnumerable<string> GetNames()
    {
      return s_Adapters.Keys;
    }

    protected override IPropertyAdapter CreateAdapter(string name)
    {
      // A table entry that yields null, such as SubstituteValue for a sink or any lookup without
      // an underlying expression, falls through to the target lookup, which only handles "Target."
      // names.
      return CreateAdapter(s_Adapters, name, this) ?? CreateTargetAdapter(name);
    }

    #endregion

    #region Private members & methods

    /// <summary>
    /// Property can be located in a connected expression ("Target.*").
    /// With this method the target container is created.
    /// </summary>
    /// <param name="name">Name of the wanted property.</param>
    /// <returns>Property adapter</returns>
    private IPropertyAdapter CreateTargetAdapter(string name)
    {
      // The full name, prefix included, is passed on, so "Target.X" is requested from the
      // expression container under that exact name.
      if (name != null && name.StartsWith("Target.", System.StringComparison.Ordinal))
      {
        return GetAdapterFromExpression(name, this);
      }
      return null;
    }

    /// <summary>
    /// Each factory receives the requested name and this container. The forcing entries are
    /// constants: false, false and an empty string. CommentInstanceOrType falls back to the
    /// expression's "FunctionCharts.Comment" when it has no adapter of its own. SubstituteValue
    /// exists only for source connectors. For the online entries a source connector reads the
    /// assignment's "AtSink" property, and a sink connector reads "AtSource".
    /// </summary>
    private static readonly AdapterDictionary<PropertyContainerFloatingConnector> s_Adapters
        = new()
        {
          { "FunctionCharts.Name", (name, ctr) => new PropertyAdapterDataFlowOperand(name, ctr.Owner.GetPartnerExpression(), !ctr.Owner.Source, ctr.Owner.WiringChart?.GetRepresentative(), ctr.Owner.Assignment, null, "UndoConnectorName") },
          { "FunctionCharts.LogicalPath", GetAdapterFromExpression },
          { "FunctionCharts.Location", (name, ctr) => new PropertyAdapterDomain(name, ctr.Owner.Assignment, ctr.Owner.Source ? DomainAttributes.IPosition : DomainAttributes.IPosition2, typeof(Point), "UndoLocation") },
          { "FunctionCharts.Size", (name, ctr) => new PropertyAdapterDomain(name, ctr.Owner.Assignment, ctr.Owner.Source ? DomainAttributes.ISize : DomainAttributes.ISize2, typeof(Size), "UndoSize") },
          { "FunctionCharts.AutoPos", (name, ctr) => new PropertyAdapterAutoPos(name, ctr.Owner) },
          { "FunctionCharts.ForcingEnabled", (name, ctr) => new PropertyAdapterConstant(name, ctr.Owner, typeof(bool), false) },
          { "FunctionCharts.ForcingActive", (name, ctr) => new PropertyAdapterConstant(name, ctr.Owner, typeof(bool), false) },
          { "FunctionCharts.ForceValue", (name, ctr) => new PropertyAdapterConstant(name, ctr.Owner, typeof(string), string.Empty) },
          { "FunctionCharts.Address", GetAddress },
          { "FunctionCharts.CommentInstanceOrType", (name, ctr) => GetAdapterFromExpression(name, ctr) ?? GetAdapterFromExpression("FunctionCharts.Comment", ctr) },
          { "FunctionCharts.OperatorComment", GetOperatorComment },
          { "FunctionCharts.Type", GetAdapterFromExpression },
          { "FunctionCharts.SpecificHelp", GetAdapterFromExpression },
          { "FunctionCharts.ConnectorClass", (name, ctr) => new PropertyAdapterConstant(name, ctr.Owner, typeof(string), ctr.Owner.UnderlyingExpression?.DomainType.Name) },
          { "FunctionCharts.SubstituteValue", (name, ctr) => !ctr.Owner.Source ? null : new PropertyAdapterDomain(name, ctr.Owner.Assignment, DomainAttributes.IConValue, typeof(string), "UndoValue") },
          { "FunctionCharts.Online.OnlineState", (name, ctr) => ctr.Owner.Assignment.PropertyContainer?[ctr.Owner.Source ? "FunctionCharts.Online.OnlineStateAtSink" : "FunctionCharts.Online.OnlineStateAtSource"] },
          { "FunctionCharts.Online.SendError", (name, ctr) => ctr.Owner.Assignment.PropertyContainer?[ctr.Owner.Source ? "FunctionCharts.Online.SendErrorAtSink" : "FunctionCharts.Online.SendErrorAtSource"] },
          { "FunctionCharts.Online.ReceiveError", (name, ctr) => ctr.Owner.Assignment.PropertyContainer?[ctr.Owner.Source ? "FunctionCharts.Online.ReceiveErrorAtSink" : "FunctionCharts.Online.ReceiveErrorAtSource"] },
          { "Icon", GetAdapterFromExpression},
        };

    private static IPropertyAdapter GetAdapterFromExpression(string name, PropertyContainerFloatingConnector container)
    {
      // This returns null when the connector has no underlying expression or the expression has no
      // property container.
      return container.Owner.UnderlyingExpression?.PropertyContainer?[name];
    }

    private static IPropertyAdapter GetAddress(string name, PropertyContainerFloatingConnector container)
    {
      var connector = container.Owner;
      var expr = connector.UnderlyingExpression;
      if (expr == null)
      {
        return null;
      }

      // A hard reference takes precedence. Otherwise a source connector uses the source assignment
      // and a sink uses the sink assignment.
      var referenceType = connector.IsHardReference
        ? RefTypes.HardRef
        : (connector.Source ? RefTypes.SourceAssignment : RefTypes.SinkAssignment);
      var positionable = expr.GetAssociatedPositionable(referenceType, false);
      // When a positionable is found, its sheet info is shown. Otherwise the expression's own
      // adapter for the same name is used.
      return positionable != null ? new PropertyAdapterSheetInfo(name, positionable) : expr.PropertyContainer?[name];
    }

    private static IPropertyAdapter GetOperatorComment(string name, PropertyContainerFloatingConnector container)
    {
      var connector = container.Owner;
      // Only hard references have an operator comment, taken from the partner expression's Comment
      // property. Other connectors get null, so the lookup continues with the target lookup.
      if (connector.IsHardReference)
      {
        var expression = connector.GetPartnerExpression();
        return expression?.PropertyContainer?["FunctionCharts.Comment"];
      }

      return null;
    }

    #endregion
  }
}
