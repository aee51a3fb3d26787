using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Represents an auto-completion solution provider for logical paths.
    /// </summary>
    internal sealed class AutoCompletionSolutionProvider : IAutoCompletionSolutionProvider, IServiceProvider
    {
        #region Fields

        private readonly IBrowsable m_ContextNode;
        private readonly IExpression m_Expression;
        private readonly Func<IDomainObject> m_AssignmentProvider;
        private readonly Action<List<IAutoCompleteSolution>> m_Prepopulator;
        private readonly List<IAutoCompleteSolution> m_AutoCompleteSolutions;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoCompletionSolutionProvider"/> class.
        /// </summary>
        /// <param name="expression">The path expression <see cref="P:Siemens.Welrator.FunctionCharts.Logic.Private.ExtendedInputBase.ConnectedExpression" /> is referring to.</param>
        /// <param name="contextObject">The object that serves as a basis for the calculation of relative paths.</param>
        /// <param name="assignmentProvider">The delegate that provides the data type to which the path results must be assigned.</param>
        /// <param name="prepopulator">The delegate that provides pre-populated initial solutions.</param>
        public AutoCompletionSolutionProvider(IExpression expression, IDomainObject contextObject, Func<IDomainObject> assignmentProvider, Action<List<IAutoCompleteSolution>> prepopulator = null)
        {
            // The browser view is disposed right after resolving the context node; m_ContextNode
            // is kept and used later with views created per filter.
            using (var view = new GenericBrowserView(Tools.GetWorkingContext(expression), "FunctionCharts.LogicalPath"))
            {
                m_ContextNode = PathHelper.GetContextNode(view.GenericBrowser, contextObject);
            }
            m_Expression = expression;
            m_AssignmentProvider = assignmentProvider;
            m_Prepopulator = prepopulator;
            m_AutoCompleteSolutions = new List<IAutoCompleteSolution>();
        }

        #endregion

        #region IAutoCompletionSolutionProvider Members

        /// <summary>
        /// Gets a value indicating whether the auto-completion solution provider can return an intermediate solution that isn't a valid alternative.
        /// </summary>
        public bool CanContainIntermediateSolution { get { return true; } }

        /// <summary>
        /// Gets the number of available auto-completion solutions.
        /// </summary>
        public int Count { get { return m_AutoCompleteSolutions.Count; } }

        /// <summary>
        /// Sets the filter which must be applied to the auto-completion solutions and refreshes the solutions.
        /// </summary>
        /// <param name="filterInfo">The filter information.</param>
        /// <exception cref="T:System.Exception">Exceptions that happen within the given <see cref="T:Siemens.Automation.Basics.DataBinding.IAutoCompletionSolutionProvider" /> will not be caught. The data-bound control potentially deactivates edit mode.</exception>
        public void SetFilter(AutoCompletionFilterInfo filterInfo)
        {
            // Solutions from an earlier filter are always discarded first, so the list reflects
            // only the current text.
            m_AutoCompleteSolutions.Clear();
            string filterText = filterInfo?.FilterText?.Trim();
            if (!string.IsNullOrEmpty(filterText))
            {
                AddSolutions(filterText);
            }
            // This runs when the filter was empty or produced no match: the prepopulated entries
            // go in first, followed by whatever a null filter yields.
            if (m_AutoCompleteSolutions.Count == 0)
            {
                m_Prepopulator?.Invoke(m_AutoCompleteSolutions);
                AddSolutions(null);
            }
            // This is raised on every call, even when the list is empty.
            SolutionsAvailable?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Frees all resources used by the auto-completion solution provider.
        /// </summary>
        public void FreeResources()
        {
            m_AutoCompleteSolutions.Clear();
        }

        /// <summary>
        /// Raised when the solutions are available (based on the filter set using SetFilter()).
        /// </summary>
        public event EventHandler SolutionsAvailable;

        /// <summary>
        /// Returns the auto-completion solution at the specified index.
        /// </summary>
        public IAutoCompleteSolution this[int index] { get { return index < 0 || index >= m_AutoCompleteSolutions.Count ? null : m_AutoCompleteSolutions[index]; } }

        #endregion

        #region IServiceProvider Members

        /// <summary>
        /// Retrieves information about the auto-completion display settings.
        /// </summary>
        /// <param name="serviceType">The service to retrieve.</param>
        public object GetService(Type serviceType)
        {
            // A new display-info instance is returned on each request, and null for any other
            // service type.
            return serviceType == typeof(IAutoCompletionDisplayInfo) ? new AutoCompletionDisplayInfo() : null;
        }

        #endregion

        #region Auto-completion

        #region AddSolutions

        private void AddSolutions(string filterText)
        {
            PathHelper.SplitPath(filterText, out List<string> elements, out List<LogicalPathNodeType> nodeTypes, out bool isAbsolutePath);

            if (elements.Count > 0)
            {
                using (var view = new GenericBrowserView(Tools.GetWorkingContext(m_Expression), "FunctionCharts.LogicalPath"))
                {
                    // An absolute path starts at the root and a relative one at the context node.
                    // The loop then retries the same path from every ancestor up to the top, so
                    // matches found from nearer levels are listed first.
                    IBrowsable currentParent = isAbsolutePath ? PathHelper.GetRootNode(view.GenericBrowser, m_ContextNode, null) : m_ContextNode;
                    while (currentParent != null)
                    {
                        AddSolutions(view.GenericBrowser, currentParent, elements, nodeTypes);
                        currentParent = view.GenericBrowser.GetParent(currentParent);
                    }
                }
            }
        }

        private void AddSolutions(IGenericBrowser genericBrowser, IBrowsable parent, List<string> filter, List<LogicalPathNodeType> nodeTypes)
        {
            // All path elements except the last must match exactly; the last one is a name prefix.
            // For "A.B.C", A and B are looked up in turn and C filters the children of B. A failed
            // lookup leaves parent null and adds nothing.
            int lastIndex = filter.Count - 1;
            for (int i = 0; i < lastIndex && parent != null; i++)
            {
                parent = PathHelper.LookupPathElement(genericBrowser, parent, filter[i], nodeTypes[i], i == 0);
            }
            if (parent != null)
            {
                // The assignment is null when no provider was given; CanAssign receives it as is.
                IDomainObject assignment = m_AssignmentProvider?.Invoke();
                // A single-element path ignores its parsed node type and browses with None.
                AddSolutions(genericBrowser, parent, filter[lastIndex], lastIndex == 0 ? LogicalPathNodeType.None : nodeTypes[lastIndex], assignment);
            }
        }

        private void AddSolutions(IGenericBrowser genericBrowser, IBrowsable parent, string filter, LogicalPathNodeType nodeType, IDomainObject assignment)
        {
            // The view scope follows the node type of the last element. HasRelevantChildren sets
            // it back to None while these children are being enumerated.
            PathHelper.SetViewScope(genericBrowser, nodeType);
            using (IBrowsableCollection children = genericBrowser.GetChildren(parent, BrowsableCollectionBehavior.Normal))
            {
                if (children != null)
                {
                    foreach (IBrowsable element in children)
                    {
                        string name = element.GetName();
                        // determine whether the name starts with the current filter
                        if (name != null && name.StartsWith(filter, StringComparison.OrdinalIgnoreCase))
                        {
                            var domElem = element.MapToDomainObject();
                            if (m_Expression.CanAssign(domElem, assignment, null).IsOK)
                            {
                                // the element itself fits
                                AddSolution(genericBrowser, element, false);
                            }
                            else if (HasRelevantChildren(genericBrowser, element, assignment))
                            {
                                // the element itself is not a valid replacement, but elements below it are
                                if (name.Length == filter.Length)
                                {
                                    // neutral element --> unfold it by adding it's children to the solution list
                                    AddSolutions(genericBrowser, element, string.Empty, LogicalPathNodeType.None, assignment);
                                }
                                else
                                {
                                    // the element is not identical to the filter --> intermediate solution
                                    AddSolution(genericBrowser, element, true);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void AddSolution(IGenericBrowser genericBrowser, IBrowsable element, bool isIntermediate)
        {
            // The solution text is the element's path formatted relative to the context node.
            var pathElements = PathHelper.GetPathNodes(genericBrowser, element, m_ContextNode);
            var description = PathHelper.FormatPath(genericBrowser, pathElements, m_ContextNode);
            var solution = new AutoCompletionSolution(description, isIntermediate);
            m_AutoCompleteSolutions.Add(solution);
        }

        #endregion

        #region HasRelevantChildren

        /// <summary>
        /// This is a depth-first search over the whole subtree that stops at the first descendant
        /// that can be assigned. If nothing fits, every node below the parent is visited.
        /// </summary>
        private bool HasRelevantChildren(IGenericBrowser genericBrowser, IBrowsable parent, IDomainObject assignment)
        {
            PathHelper.SetViewScope(genericBrowser, LogicalPathNodeType.None);
            using (IBrowsableCollection children = genericBrowser.GetChildren(parent, BrowsableCollectionBehavior.Normal))
            {
                if (children != null)
                {
                    foreach (IBrowsable element in children)
                    {
                        var domElem = element.MapToDomainObject();
                        if (m_Expression.CanAssign(domElem, assignment, null).IsOK || HasRelevantChildren(genericBrowser, element, assignment))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        #endregion

        #endregion
    }
}
