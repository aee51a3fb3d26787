/*
 * Builds a tree of scope nodes under an empty root and turns selected browsables into a minimal
 * scope list. AddElement places each selection in the tree and adds its supported children. It
 * then walks up the selection's parents, creating missing ancestor nodes until it reaches one
 * already in the tree or the root. GetProcessedBrowsable then walks down from the root. It reports
 * the highest node that is valid and either complete or a leaf, instead of listing each of its
 * descendants.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
namespace Siemens.Welrator.Testsuite.Styleguide.Openness.CommandHandler.ScopeHandling
{
    internal class HierarchyManager
    {
        /// <summary>
        /// Root node with no browsable. Each added selection is attached below it, directly or
        /// through its ancestor nodes.
        /// </summary>
        private BrowsableHierarchy m_Root;
        private IGenericBrowser m_ScopeGenericBrowser;

        internal HierarchyManager(IGenericBrowser scopeGenericBrowser)
        {
            if (null == scopeGenericBrowser)
            {
                throw new ArgumentNullException("scopeGenericBrowser");
            }

            m_Root = new BrowsableHierarchy(this, null, scopeGenericBrowser, false, true);
            m_ScopeGenericBrowser = scopeGenericBrowser;
        }

        internal bool IsElementValid(IBrowsable scopeInformation)
        {
            // The node built here is thrown away and never joins the tree, so the check leaves the
            // scope unchanged.
            var supportData = new BrowsableHierarchy(this, scopeInformation, m_ScopeGenericBrowser, true, false);
            return supportData.IsValid;
        }

        internal void AddElement(IBrowsable scopeInformation)
        {
            if (null == scopeInformation)
            {
                throw new ArgumentNullException("scopeInformation");
            }

            bool isExisting;
            // This either finds the node already in the tree or creates a detached node marked as
            // a primary selection.
            var newElement = GetElement(scopeInformation, out isExisting, true);
            AddAllSupportingChildren(newElement);

            if (isExisting)
            {
                // A node that already exists, for example as an ancestor or a supported child of
                // an earlier selection, keeps its place and is now marked as selected.
                newElement.EnablePrimarySelection();
            }
            else
            {
                // Back tracking as we need to put only valid browsable in the scope.
                var parent = newElement.Parent;
                var browsableHierarchy = newElement;
                BrowsableHierarchy parentBrowsableData = null;

                // Example: with an empty tree and path A > B > C, adding C links B to C and A to
                // B, then attaches A to the root. Adding D under B afterwards finds B and stops at
                // once.
                while (null != parent)
                {
                    parentBrowsableData = GetElement(parent, out isExisting, false);

                    if (isExisting)
                    {
                        break;
                    }

                    parent = parentBrowsableData.Parent;

                    // The parent is read before the chain is linked. The new node's Parent comes
                    // from the node itself, not from the tree.
                    parentBrowsableData.AddChildElement(browsableHierarchy);
                    browsableHierarchy = parentBrowsableData;
                }

                // If the first parent is null, the loop never runs and isExisting is still false
                // from the earlier lookup, so the node goes straight under the root.
                if (isExisting)
                {
                    parentBrowsableData.AddChildElement(browsableHierarchy);
                }
                else
                {
                    m_Root.AddChildElement(browsableHierarchy);
                }
            }
        }

        internal List<IBrowsable> GetProcessedBrowsable()
        {
            var applicableBrowsables = new List<IBrowsable>();
            GetBrowsables(m_Root, applicableBrowsables);
            return applicableBrowsables;
        }

        internal BrowsableHierarchy GetElement(IBrowsable browsable, out bool isExisting, bool isPrimarySelection = false)
        {
            // Check if browsable is already there in the data collection.
            var element = Find(browsable, m_Root);

            isExisting = null != element;
            if (!isExisting)
            {
                // A new node is not yet linked into the tree. The caller must attach it, or a
                // later Find will not see it.
                return new BrowsableHierarchy(this, browsable, m_ScopeGenericBrowser, isPrimarySelection, false);
            }

            return element;
        }

        private BrowsableHierarchy Find(IBrowsable browsableToFind, BrowsableHierarchy element)
        {
            if (null == element)
            {
                return null;
            }

            // Object.Equals makes the match depend on the browsables' own equality, not on node
            // identity.
            if (Object.Equals(element.CurrentElement, browsableToFind))
            {
                return element;
            }

            // The search is depth first and pre-order over selected children only, so the first
            // match wins.
            foreach (var browsableData in element.SelectedChildren)
            {
                var find = Find(browsableToFind, browsableData);
                if (null != find)
                {
                    return find;
                }
            }

            return null;
        }

        private void GetBrowsables(BrowsableHierarchy element, List<IBrowsable> applicableBrowsables)
        {
            if (null == element)
            {
                return;
            }

            // A node that qualifies stands for its whole subtree. Its descendants are not added
            // one by one.
            if (element.IsValid && (element.AllChildrenAvailable || element.IsLeafElement))
            {
                applicableBrowsables.Add(element.CurrentElement);
                return;
            }

            foreach (var child in element.SelectedChildren)
            {
                GetBrowsables(child, applicableBrowsables);
            }
        }

        private void AddAllSupportingChildren(BrowsableHierarchy element)
        {
            // Each supported child is reused if it is already in the tree, otherwise it is created
            // as a non-primary node.
            foreach (var child in element.AllSupportedChildren)
            {
                bool isExisting;
                var childData = GetElement(child, out isExisting);

                element.AddChildElement(childData);
            }
        }
    }
}
