using System;
using System.Diagnostics.CodeAnalysis;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.DataExchange;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.DataExchange
{
  /// <summary>
  /// Implements the data exchange service.
  /// </summary>
  [SuppressMessage("Microsoft.Design", "CA1812:AvoidUninstantiatedInternalClasses",
      Justification = "Class is instantiated dynamically through reflection.")]
  internal sealed class DataExchangeService : IDataExchangeService
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="DataExchangeService"/> class.
    /// </summary>
    public DataExchangeService()
    {
    }

    #region IDataExchangeService Members

    /// <summary>
    /// Gets the attribute export information.
    /// </summary>
    /// <param name="instance">The instance.</param>
    /// <param name="attributeId">The attribute identifier.</param>
    /// <returns>The attribute export information.</returns>
    public AttributeExportInfo GetAttributeExportInfo(IDomainObject instance, int attributeId)
    {
      // Convert instance to data model object.
      var domainObject = instance as DomainObject;
      // A null instance also fails this check and throws.
      if (domainObject == null)
        throw new ArgumentException("Invalid instance");

      return domainObject.GetAttributeExportInfo(attributeId);
    }

    /// <summary>
    /// Gets the instance identifier.
    /// </summary>
    /// <param name="instance">The instance.</param>
    /// <returns>The export identifier.</returns>
    public string GetExportId(IDomainObject instance)
    {
      // Convert instance to data model object.
      var domainObject = instance as DomainObject;
      if (domainObject == null)
        throw new ArgumentException("Invalid instance");

      int typeId = domainObject.DomainType.Id;
      // A new strategy object is made per call. None hold state, so nothing is shared.
      var strategy = GetStrategy(typeId);
      if (strategy == null)
      {
        // The instance is not exportable.
        return null;
      }

      // The result may still be null when the strategy cannot derive an id.
      return strategy.GetExportId(domainObject);
    }

    /// <summary>
    /// Resolves the export identifier.
    /// </summary>
    /// <param name="parent">The parent.</param>
    /// <param name="typeId">The type identifier.</param>
    /// <param name="exportId">The export identifier.</param>
    /// <returns>The resolved object.</returns>
    public IDomainObject ResolveExportId(IDomainObject parent, int typeId, string exportId)
    {
      var domainParent = parent as DomainObject;
      // A null or foreign parent throws even when the type id has no strategy.
      if (domainParent == null)
        throw new ArgumentException("Invalid parent");

      // Find the appropriate strategy. Return null if no strategy can be found.
      var strategy = GetStrategy(typeId);
      if (strategy == null)
        return null;

      // Delegate to strategy.
      return strategy.ResolveExportId(domainParent, typeId, exportId);
    }

    /// <summary>
    /// Creates a domain object.
    /// </summary>
    /// <param name="parent">The parent.</param>
    /// <param name="typeId">The domain type id.</param>
    /// <param name="exportId">The export identifier.</param>
    /// <param name="initializer">The initializer.</param>
    /// <returns>The creation result.</returns>
    public ICreationResult CreateInstance(IDomainObject parent, int typeId, string exportId,
      ObjectParams initializer)
    {
      var domainParent = parent as DomainObject;
      if (domainParent == null)
        throw new ArgumentException("Invalid parent");

      // Prepare the target id object.
      ExportIdStrategy strategy = GetStrategy(typeId);
      // Strategies that cannot prepare an id (transient, loupe, variable member, or the "*" step
      // sequence) make the type unsupported for creation.
      object instanceId = strategy != null ? strategy.PrepareInstanceId(exportId) : null;
      if (instanceId == null)
      {
        // Target not found!!!
        return new CreationResult(null, EsResult.OperationNotSupported);
      }

      if (initializer == null)
      {
        initializer = new ObjectParams();
      }

      // Overwrites any type id in the caller's initializer. The caller's object is changed, not
      // copied.
      initializer.TypeId = typeId;

      // The creation runs in a write context. The context commits or aborts according to the
      // creation result.
      using (var context = domainParent.Monitor.EnterWriteContext())
      {
        var domainCreator = new DomainCreator(false, HookCallContext.CopyPaste)
        {
          InstanceId = instanceId
        };

        var result = domainCreator.CreateInstance(domainParent, initializer);
        return context.CommitOrAbort(new CreationResult(initializer.CreatedObject, result));
      }
    }

    #endregion IDataExchangeService Members

    /// <summary>
    /// Maps a domain type id to its export-id strategy. Ids not listed have no strategy, so they
    /// are neither exported, resolved nor created.
    /// </summary>
    private static ExportIdStrategy GetStrategy(int typeId)
    {
      switch (typeId)
      {
        case 6:
        case 13:
        case 23:
        case 26:
        case 30:
        case 31:
        case 32:
        case 35:
        case 36:
        case 37:
        case 38:
        case 39:
        case 50:
        case 53:
        case 57:
        case 58:
        case 59:
        case 60:
        case 61:
        case 62:
        case 63:
        case 71:
        case 72:
        case 73:
        case 74:
        case 75:
          return new DataObjectIdStrategy();

        case 9:
        case 10:
        case 11:
        case 12:
        case 20:
        case 22:
        case 24:
        case 49:
          return new TransientIdStrategy();

        case 27:
          return new VariableMemberIdStrategy();

        case 40:
          return new ProgramInclusionIdStrategy();

        case 48:
          return new LoupeIdStrategy();

        case 52:
          return new StepSequenceIdStrategy();

        default:
          // Not supported
          return null;
      }
    }
  }
}
