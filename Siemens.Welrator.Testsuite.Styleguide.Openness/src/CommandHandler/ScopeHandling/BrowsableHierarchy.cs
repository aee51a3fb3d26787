using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.Testsuite.Styleguide.Openness.CommandHandler.ScopeHandling
{
    /// <summary>
    /// Handles the hierarchy of various children and parent downwards and upwards. Few tasks are done
    /// a. Identify the selected tag tables which are identified as root browsable
    /// b. Identify the parent of the browsable
    /// c. Identify the childrens associated to the browsable
    /// </summary>
    internal class BrowsableHierarchy
    {
        #region Fields

        /// <summary>
        /// Manager of the hierarchy management
        /// </summary>
        private HierarchyManager m_Manager;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BrowsableHierarchy"/> class.
        /// </summary>
        /// <param name="manager">Manager of the current hierarchy</param>
        /// <param name="selectedBrowsable">Selected browsable from Rule set editor</param>
        /// <param name="scopeGenericBrowser">Generic browser associated to the command workflow</param>
        /// <param name="isPrimarySelection">Whether the selected item from the Rule set editor</param>
        /// <param name="isRoot">Whether the child element asscovated to current hierarchy is a ROOT browsable</param>
        internal BrowsableHierarchy(HierarchyManager manager, IBrowsable selectedBrowsable, IGenericBrowser scopeGenericBrowser, bool isPrimarySelection, bool isRoot = false)
        {
            if (manager == null)
            {
                throw new ArgumentNullException("manager");
            }

            this.m_Manager = manager;
            this.IsRoot = isRoot;
            this.IsPrimarySelection = isPrimarySelection;

            this.CurrentElement = selectedBrowsable;
            this.SelectedChildren = new List<BrowsableHierarchy>();
            this.SupportedChildren = new List<IBrowsable>();
            this.AllSupportedChildren = new List<IBrowsable>();

            // Initialize all the constructor's member to null and update as and when initialized
            this.Parent = null;

            // A null element yields a node with empty child lists and no parent, and IsValid
            // reports it as invalid.
            if (this.CurrentElement == null)
            {
                return;
            }

            this.Parent = scopeGenericBrowser.GetParent(this.CurrentElement);

            IBrowsableCollection Children = scopeGenericBrowser.GetChildren(this.CurrentElement, BrowsableCollectionBehavior.Default);

            // For TagTable - Rule Set Editor Browsable Selected -> Technology -> Tag table -> 1st Tag table having only one collection
            if (Children is BrowsableCollectionSimpleContainer)
            {
                BrowsableCollectionSimpleContainer browsableCollectionSimpleContainer = Children as BrowsableCollectionSimpleContainer;

                for (int i = 0; i < browsableCollectionSimpleContainer.CountCollections; i++)
                {
                    IBrowsableCollection curentCollection = browsableCollectionSimpleContainer.GetCollection(i);

                    this.MaintainSupportedCollection(curentCollection);
                }
            }
            else
            {
                // For TagTable or any other browsable
                this.MaintainSupportedCollection(Children);
            }            
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether it is primary browsable selection or ROOT browsable portion
        /// </summary>
        internal bool IsRoot
        {
            get;
        }

        /// <summary>
        /// Gets a value indicating whether whether the current browsable referes to the one selected
        /// from the rule set editor
        /// </summary>
        internal bool IsPrimarySelection
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets current browsable's parent browsable
        /// </summary>
        internal IBrowsable Parent
        {
            get;
        }

        /// <summary>
        /// Gets the list of browsable which are immediate selected children
        /// </summary>
        internal List<BrowsableHierarchy> SelectedChildren
        {
            get;
        }

        /// <summary>
        /// Gets the list of browsable which are immediate supported children
        /// </summary>
        internal List<IBrowsable> SupportedChildren
        {
            get;
        }

        /// <summary>
        /// Gets the list of browsable which are immediate supported children
        /// </summary>
        internal List<IBrowsable> AllSupportedChildren
        {
            get;
        }

        /// <summary>
        /// Gets the browsable object refrenced in current hierarchy level
        /// </summary>
        internal IBrowsable CurrentElement
        {
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the element we're holding in the hierarchy is supported and
        /// if so whether his parent elements exists in the hierarchy or not.
        /// </summary>
        internal bool IsValid
        {
            get
            {
                // We must have the element itself ,currently it is null for tag table in for loop iteration
                // So RootElements.GetValue(ruleSetContent) fetched the tag table hence to make hierarchy invalid
                if (this.CurrentElement == null)
                {
                    return false;
                }

                // It is always valid in the current selection
                if (this.CurrentElement.GetBrowsableType().TypeName == "Siemens.Automation.DomainModel.ProjectData")
                {
                    return true;
                }

                bool isExistingChild;
                // An element is valid only when its parent node lists it among the supported
                // children, so a type filtered out under its parent is invalid.
                BrowsableHierarchy parentElement = this.m_Manager.GetElement(this.Parent, out isExistingChild, false);

                // Also we have to make sure that our direct parent element contains is in the allowed children result
                return parentElement.SupportedChildren.Contains(this.CurrentElement);
            }
        }

        /// <summary>
        /// Gets a value indicating whether every single of the "AllowedChildrenResults" children
        /// references an existing SelectedChildren element that also is "ready" element, thus referencing
        /// the entire hirarchy that it represents. even if one child is not valid/ready it is also invalid for current
        /// hierarchy
        /// </summary>
        internal bool AllChildrenAvailable
        {
            get
            {
                // The count check runs first and avoids the recursive walk when the counts differ.
                // Example: 3 children, 2 supported and 2 selected gives false.
                return this.AllSupportedChildren.Count == this.SelectedChildren.Count && this.ValidateAllChildrenAvailable();
            }
        }

        /// <summary>
        /// Gets a value indicating whether whether current browsable is leaf node element or not
        /// </summary>
        internal bool IsLeafElement
        {
            // Leaf means no selected children here, not that the browsable has no children in the
            // project.
            get { return this.SelectedChildren.Count == 0; }
        }
        #endregion

        #region Internal Methods

        /// <summary>
        /// Enbale maintainance of current object as Selected - (IsPrimarySelection) item
        /// This is being called explicitly from the order it make of browsables in the manager
        /// </summary>
        internal void EnablePrimarySelection()
        {
            // The flag only ever moves from false to true.
            this.IsPrimarySelection = true;
        }

        /// <summary>
        /// Add the child element(browsable) to the current hierarchy
        /// </summary>
        /// <param name="childElement">child element</param>
        internal void AddChildElement(BrowsableHierarchy childElement)
        {
            if (childElement == null)
            {
                return;
            }
          
            // Children are deduplicated by Equals on their element; the first node added is kept.
            if (!this.SelectedChildren.Exists(x => object.Equals(x.CurrentElement, childElement.CurrentElement)))
            {
                this.SelectedChildren.Add(childElement);
            }
        }
        #endregion        

        #region Private Methods

        /// <summary>
        /// Filters the supported MES browsable from a collection
        /// </summary>
        /// <param name="browsableCollection">browsable collection of mixed type browsable</param>
        /// <returns>
        /// Mes Supported browsable
        /// </returns>
        private IEnumerable<IBrowsable> GetSupportedBrowsableCollection(IEnumerable browsableCollection)
        {
            // Cast throws if the collection holds anything that is not an IBrowsable.
            return browsableCollection.Cast<IBrowsable>().Where(this.IsBrowsableSupported).ToList();
        }

        /// <summary>
        /// Filters the supported MES browsableID
        /// </summary>
        /// <param name="browsable">MES brows able whose name is ot to be checked</param>
        /// <returns>true if supported else false</returns>
        private bool IsBrowsableSupported(IBrowsable browsable)
        {
            if (browsable == null)
            {
                return false;
            }

            string browsableTypeName = browsable.GetBrowsableType().TypeName;
            // This is a prefix match, so the trailing dot admits every type under that hardware
            // namespace.
            return new string[] { "Siemens.Automation.DomainModel.ProjectData", "Siemens.Welrator.HwConfiguration.DomainContext.Primary.", "Siemens.Automation.DomainModel.FolderData" }.FirstOrDefault(x => browsableTypeName.StartsWith(x)) != null;
        }

        /// <summary>
        /// Maintain the supported and actual children collection
        /// </summary>
        /// <param name="collection">Browsable collection containing children element</param>
        private void MaintainSupportedCollection(IBrowsableCollection collection)
        {
            // Add the browsables which are supported only by MES
            // .Add() prepared design decision to allow only supported browsables based on the browsable TypeName
            IEnumerable<IBrowsable> validBrowsables = this.GetSupportedBrowsableCollection(collection);
            // SupportedChildren holds only the filtered types.
            this.SupportedChildren.AddRange(validBrowsables);

            // Add all the browsable as it is for comparison purpose only
            this.AllSupportedChildren.AddRange(collection.Cast<IBrowsable>().ToList());
        }

        /// <summary>
        /// Validate whether all the children browsable available or not
        /// </summary>
        /// <returns>MATCH instance status for supported browsable collection and selected browsable collection</returns>
        private bool ValidateAllChildrenAvailable()
        {
            // A primary selection stands for everything beneath it, so its subtree is not
            // inspected.
            if (this.IsPrimarySelection || this.SelectedChildren.Count <= 0)
            {
                return true;
            }

            bool retVal = true;

            foreach (BrowsableHierarchy browsableHierarchy in this.SelectedChildren)
            {
                // This recurses down each selected subtree and stops at the first incomplete
                // child.
                retVal &= browsableHierarchy.AllChildrenAvailable;

                if (!retVal)
                {
                    return retVal;
                }
            }

            return true;
        }
        #endregion
    }
}
