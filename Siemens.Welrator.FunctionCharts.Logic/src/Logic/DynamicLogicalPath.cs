using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic
{
    /// <summary>
    /// A node's path, cached in the service and linked to its parent's path. It raises
    /// PathChangedEvent when the node or any ancestor is renamed, or when the node's parent
    /// changes.
    /// </summary>
    internal sealed class DynamicLogicalPath
    {
        #region private members

        private readonly LogicalPathService m_PathService;
        private readonly IBrowsable m_Node;
        private IPropertyAdapter m_NameAdapter;
        private DynamicLogicalPath m_ParentPath;
        private IBrowsableCollection m_ParentCollection;
        private System.EventHandler m_PathChanged;

        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of <see cref="DynamicLogicalPath"/>.
        /// </summary>
        /// <param name="service">The <see cref="LogicalPathService"/>.</param>
        /// <param name="node">The browsable node.</param>
        public DynamicLogicalPath(LogicalPathService service, IBrowsable node)
        {
            m_PathService = service;
            m_Node = node;
        }

        #endregion

        #region public members

        /// <summary>
        /// Gets a browsable object of this path.
        /// </summary>
        public IBrowsable Node
        {
            get { return m_Node; }
        }

        /// <summary>
        /// Gets the cached generic browser.
        /// </summary>
        public IGenericBrowser CachedGenericBrowser
        {
            get { return m_PathService.CachedGenericBrowser; }
        }

        /// <summary>
        /// The event handler when the node’s path is changed.
        /// </summary>
        public event System.EventHandler PathChangedEvent
        {
            add
            {
                // Subscriptions are wired only when AddListener reports true and removed only when
                // RemoveListener reports true, so the add and remove blocks must stay symmetric.
                if (EventHelper.AddListener(ref m_PathChanged, value))
                {
                    m_PathService.CacheDynamicPath(this);
                    m_NameAdapter = m_Node.GetNameAdapter();
                    if (m_NameAdapter != null)
                    {
                        m_NameAdapter.PropertyChanged += OnNameChanged;
                    }

                    // Null when there is no cached browser or it does not implement
                    // IGenericBrowserInternals.
                    m_ParentCollection = (m_PathService.CachedGenericBrowser as IGenericBrowserInternals)
                                                       ?.GetParentCollection(m_Node, BrowsableCollectionBehavior.ClientLifetimeUpdated);
                    // Read after the parent collection is set, so the parent comes from that
                    // collection when one exists.
                    IBrowsable parentNode = GetParentNode();
                    if (m_ParentCollection != null)
                    {
                        if ((m_Node is IDomainObject) && (parentNode == null || parentNode is IDomainObject))
                        {
                            // A System Folder Configuration node has no parent node. However, the generic browser
                            // returns the parent collection containing this domain object node.
                            // We don't want to register in such a case.
                            m_ParentCollection.Dispose();
                            m_ParentCollection = null;
                        }
                        else
                        {
                            IBrowsableCollectionEvents collectionEvents = m_ParentCollection as IBrowsableCollectionEvents;
                            if (collectionEvents != null)
                            {
                                collectionEvents.CollectionChangedEvent += OnParentChanged;
                            }
                        }
                    }

                    // The parent path is registered even when the parent collection was discarded.
                    RegisterParentPath(parentNode);
                }
            }
            remove
            {
                if (EventHelper.RemoveListener(ref m_PathChanged, value))
                {
                    if (m_NameAdapter != null)
                    {
                        m_NameAdapter.PropertyChanged -= OnNameChanged;
                        m_NameAdapter = null;
                    }

                    if (m_ParentCollection != null)
                    {
                        IBrowsableCollectionEvents collectionEvents = m_ParentCollection as IBrowsableCollectionEvents;

                        if (collectionEvents != null)
                        {
                            collectionEvents.CollectionChangedEvent -= OnParentChanged;
                        }

                        m_ParentCollection.Dispose();
                        m_ParentCollection = null;
                    }

                    // Unsubscribe from the parent path before releasing this one from the service
                    // cache.
                    UnregisterParentPath();
                    m_PathService.ReleaseDynamicPath(this);
                }
            }
        }

        /// <summary>
        /// Gets the browsable object from the closest context node 
        /// down to the root node cached by this dynamic path with <paramref name="contextNode"/> as context node.
        /// </summary>
        /// <param name="contextNode">The context node.</param>
        /// <returns>A stack object containing the <see cref="IBrowsable"/> object from the closest context node
        /// down to the root node of this cached path.</returns>
        public IEnumerable<IBrowsable> GetPathNodes(IBrowsable contextNode)
        {
            // The node is pushed first, so enumeration runs from the context node (or root) down
            // to this node. Example: for the chain Leaf, Chart, Folder with Folder as context,
            // Leaf, Chart and Folder are pushed, and enumeration yields Folder, Chart, Leaf.
            Stack<IBrowsable> result = new Stack<IBrowsable>();
            DynamicLogicalPath curPath = this;
            while (curPath != null)
            {
                result.Push(curPath.Node);
                curPath = curPath.m_ParentPath;
                // Without a matching ancestor, the walk continues up to the root.
                if ((curPath != null) && curPath.Node.Equals(contextNode))
                {
                    result.Push(contextNode);
                    break;
                }
            }
            return result;
        }

        #endregion

        #region private members
        private IBrowsable GetParentNode()
        {
            if (m_ParentCollection != null)
            {
                // The collection's first element is the parent; an empty collection gives null.
                return m_ParentCollection.Count > 0 ? m_ParentCollection[0] : null;
            }

            // Falls back to the browser's lookup. The result is null when no browser is cached.
            return m_PathService.CachedGenericBrowser?.GetParent(m_Node);
        }

        /// <summary>
        /// Registers a parent path.
        /// </summary>
        /// <param name="parentNode">The parent node.</param>
        private void RegisterParentPath(IBrowsable parentNode)
        {
            if (parentNode != null)
            {
                m_ParentPath = m_PathService.GetDynamicPath(parentNode);
                // Subscribing makes the parent path subscribe to its own parent in turn, so an
                // ancestor's rename reaches this path through OnNameChanged.
                m_ParentPath.PathChangedEvent += OnNameChanged;
            }
        }

        /// <summary>
        /// Unregisters the parent path.
        /// </summary>
        private void UnregisterParentPath()
        {
            if (m_ParentPath != null)
            {
                m_ParentPath.PathChangedEvent -= OnNameChanged;
                m_ParentPath = null;
            }
        }

        /// <summary>
        /// Handler for name changes.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The event parameter.</param>
        private void OnNameChanged(object sender, System.EventArgs e)
        {
            if (m_PathChanged != null)
            {
                // The sender is the path service, not this path.
                m_PathChanged (m_PathService, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Handler for parent changes.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The event parameter.</param>
        private void OnParentChanged(object sender, BrowsableCollectionChangedEventArgs e)
        {
            // The parent is resolved again after any change to the parent collection, and
            // listeners are notified even if the parent stays the same.
            UnregisterParentPath();
            RegisterParentPath(GetParentNode());
            if (m_PathChanged != null)
            {
                m_PathChanged (m_PathService, System.EventArgs.Empty);
            }
        }
        #endregion
    }
}
