namespace Siemens.Welrator.FunctionCharts.Logic.Private {
  using Siemens.Automation.Basics;
  using Siemens.Automation.Basics.Browsing;
  using Siemens.Automation.Basics.DataBinding;
  using Siemens.Automation.Basics.Collections.Generic;
  using Siemens.Automation.CommonServices;
  using Siemens.Welrator.ES.ErrorHandling;
  using Siemens.Welrator.ES.Interfaces;
  using Siemens.Welrator.FunctionCharts.Logic.Common;
  using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
  using System.Collections.Generic;

  /// <summary>
  /// Singleton instance of the ILogicalPathService.
  /// </summary>
  internal sealed class LogicalPathService : ILogicalPathService {
    /// <summary>
    /// Starting capacity when the first path is cached.
    /// </summary>
    private const int InitialCacheCapacity = 100;
    /// <summary>
    /// Entry count at which a shrunken cache is rebuilt; see ReleaseDynamicPath.
    /// </summary>
    private const int SmallCacheCapacity = 500;

    private readonly IWorkingContext m_WorkingContext;
    /// <summary>
    /// DynamicLogicalPaths are frequently longlived objects. They contain
    /// connections to different subservices that it consist of. In order to minimize
    /// the life of these services, the dynamicly created services are cached up to the
    /// point, the caller releases the outer service.
    /// </summary>
    private PEDictionary<IBrowsable, DynamicLogicalPath> m_Cache;
    /// <summary>
    /// For performance reasons of DynamicLogicalPaths, the GenericBrowser is statically
    /// linked as long as there are active LogicalPaths.
    /// </summary>
    private IGenericBrowser m_GenericBrowser;

    /// <summary>
    /// Initializes a new instance of the <see cref="LogicalPathService"/> class.
    /// </summary>
    public LogicalPathService(IWorkingContext woringContext) {
      m_WorkingContext = woringContext;
    }

    /// <summary>
    /// Process exclusive access to the cached generic browser. This should
    ///    avoid multiple lookups during browser operations on paths.
    /// </summary>
    internal IGenericBrowser CachedGenericBrowser {
      // Null whenever no DynamicLogicalPath is cached. The browser is loaded with the first cache
      // entry and unloaded with the last.
      get {
        return m_GenericBrowser;
      }
    }

    /// <summary>
    /// Returns the corresponding DynamicLogicalPath for the node specified.
    ///    It will create one if necessary.
    /// </summary>
    internal DynamicLogicalPath GetDynamicPath(IBrowsable pathNode) {
      // A newly created path is not stored here; it only enters the cache once CacheDynamicPath is
      // called for it. Without a cache, every call creates a new instance.
      return (m_Cache == null || !m_Cache.TryGetValue(pathNode, out DynamicLogicalPath result)) ?
        new DynamicLogicalPath(this, pathNode) :
        result;
    }

    /// <summary>
    /// Registers the specified DynamicLogicalPath and establishes caching
    ///    mechanism.
    /// </summary>
    internal void CacheDynamicPath(DynamicLogicalPath path) {
      // The cache and the generic browser are created together, so a non-null cache always comes
      // with a loaded browser.
      if(m_Cache == null) {
        m_Cache = new PEDictionary<IBrowsable, DynamicLogicalPath>(InitialCacheCapacity);
        m_GenericBrowser = GenericBrowserView.Load(m_WorkingContext, "FunctionCharts.LogicalPath");
      }

      // There is one entry per node, so caching a second path for the same node replaces the
      // first.
      m_Cache[path.Node] = path;
    }

    /// <summary>
    /// Unregisters the specified DynamicLogicalPath and releases the services
    ///    needed for fast access to path objects.
    /// </summary>
    internal void ReleaseDynamicPath(DynamicLogicalPath path) {
      // Removal is keyed by node, so releasing a path removes whatever entry is stored under that
      // node. Releasing a path that is not cached changes nothing.
      if(m_Cache != null && m_Cache.Remove(path.Node)) {
        // Rehashing happens only at exactly 500 remaining entries with at least 1000 buckets, e.g.
        // after growing to 2000 entries and releasing down to 500. The cache is then replaced by a
        // copy of its entries.
        if(m_Cache.Count == 0) {
          // No more DynamicLogicalPaths, we don't need the cache
          m_Cache = null;
          GenericBrowserView.Unload(m_WorkingContext, m_GenericBrowser);
          m_GenericBrowser = null;
        } else if(m_Cache.Count == SmallCacheCapacity && m_Cache.BucketCount >= SmallCacheCapacity * 2) {
          // In case, the number of cached items is big, but it got downsized, we rehash to save memory
          m_Cache = new PEDictionary<IBrowsable, DynamicLogicalPath>(m_Cache);
        }
      }
    }

    /// <summary>
    /// Gets the full functional path of a domain object in the logical path representation.
    /// </summary>
    public string GetPath(IDomainObject pathObject) {
      return PathHelper.GetPath(pathObject);
    }
    /// <summary>
    /// Gets the functional path of a domain object relative to the specified context object.
    /// </summary>
    /// <param name="pathObject">Path or blockname object that is addressed.</param>
    /// <param name="contextObject">Context object that should be used for path resolution.</param>
    public string GetPath(IDomainObject pathObject, IDomainObject contextObject) {
      return PathHelper.GetPath(pathObject, contextObject);
    }
    /// <summary>
    /// Gets the functional path of a domain object relative to the specified context tree node.
    /// </summary>
    /// <param name="pathObject">Path or blockname object that is addressed.</param>
    /// <param name="contextNode">Context tree node that should be used for path resolution.</param>
    public string GetPath(IDomainObject pathObject, IBrowsable contextNode) {
      return PathHelper.GetPath(pathObject, contextNode);
    }

    /// <summary>
    /// Gets a dynamic path view in the form of an IPropertyAdapter for a domain object.
    /// </summary>
    /// <param name="pathObject">Path or blockname object that is addressed.</param>
    /// <remarks>
    /// Using this function inside of a property descriptor avoids so called double objects.
    /// </remarks>
    public IPropertyAdapter GetPathAdapter(IDomainObject pathObject) {
      return PathHelper.GetPathAdapter(pathObject);
    }
    /// <summary>
    /// Gets a dynamic path view in the form of an IPropertyAdapter for a domain object.
    /// </summary>
    /// <param name="pathObject">Path or blockname object that is addressed.</param>
    /// <param name="contextObject">Context object that should be used for path resolution.</param>
    /// <remarks>
    /// Using this function inside of a property descriptor avoids so called double objects.
    /// </remarks>
    public IPropertyAdapter GetPathAdapter(IDomainObject pathObject, IDomainObject contextObject) {
      return PathHelper.GetPathAdapter(pathObject, contextObject);
    }
    /// <summary>
    /// Gets a dynamic path view in the form of an IPropertyAdapter for a domain object.
    /// </summary>
    /// <param name="pathObject">Path or blockname object that is addressed.</param>
    /// <param name="contextNode">Context tree node that should be used for path resolution.</param>
    /// <remarks>
    /// Using this function inside of a property descriptor avoids so called double objects.
    /// </remarks>
    public IPropertyAdapter GetPathAdapter(IDomainObject pathObject, IBrowsable contextNode) {
      return PathHelper.GetPathAdapter(pathObject, contextNode);
    }

    /// <summary>
    /// Parses the given pathstring and resolves the corresponding object.
    /// </summary>
    /// <param name="path">Textual path representation in logical path syntax.</param>
    /// <param name="contextObject">Context object that should be used for path resolution.</param>
    public IEsResult<IDomainObject> ParsePath(string path, IDomainObject contextObject, bool relativeOnly) {
      // Whatever PathHelper wrote to targetObject is returned together with the parse result,
      // whether or not parsing succeeded.
      var result = PathHelper.ParsePath(path, contextObject, relativeOnly, out IDomainObject targetObject);

      return new EsResult<IDomainObject>(targetObject, result);
    }

    /// <summary>
    /// Splits the given pathstring into its components.
    /// </summary>
    /// <param name="path">Textual path representation in logical path syntax.</param>
    public IEsResult<SplitPathInfo> SplitPath(string path) {
      // The three out values are wrapped in SplitPathInfo together with the result, even when
      // splitting failed.
      var result = PathHelper.SplitPath(path, out List<string> pathParts, out List<LogicalPathNodeType> pathTypes, out bool isRelative);

      return new EsResult<SplitPathInfo>(
        new SplitPathInfo(pathParts, pathTypes, isRelative),
        result
      );
    }

    /// <summary>
    /// Escapes the given name in such a way, that any ambiguous chars are escape by quoting.
    /// </summary>
    public string EscapeName(string name) {
      return PathHelper.EscapeName(name);
    }

    /// <summary>
    /// Gets a path representation in the form of a enumeration
    /// </summary>
    /// <param name="pathObject">Path or blockname object that is addressed.</param>
    public IEnumerable<IBrowsable> GetBrowsablePath(IDomainObject pathObject) {
      return PathHelper.GetBrowsablePath(pathObject);
    }
  }
}
