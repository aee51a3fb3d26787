using System;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.Styleguide.UIL.View.Utilities;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ProjectManager.Extensions;
using Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.GenericBrowserAdapters;
using Siemens.Automation.UI.Controls.UniversalGrid.Classes.Exceptions;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;
using Siemens.Welrator.Testsuite.Common.TargetProvider;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.UI;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.ScopeSelector
{
   /// <summary>
   /// Extension of generic browser for scope selector,
   /// Retrieves only a subset of targets that are supported by SVSTC. 
   /// </summary>
   internal class ScopeSelectorBrowsingExtension : IGenericBrowserBrowsingExtension
   {
      #region Interface implementation

      /// <summary>
      /// Gets the additional children for this browser.
      /// </summary>
      /// <param name="parent">The parent.</param>
      /// <param name="relationNames">The relation names defined requested additional children (if not defined, the default relation name is used).</param>
      /// <param name="filter">The filter, can be <see cref="TypeMatchingBrowsingFilter" />.</param>
      /// <param name="sorter">The sorter.</param>
      /// <param name="targetCollection">The target collection the retrieved browsable objects will be added.</param>
      /// <returns>The browsableCollection that have been added.</returns>
      IBrowsableCollection IGenericBrowserBrowsingExtension.GetAdditionalChildren(IBrowsable parent, string[] relationNames,
         IBrowsingFilter filter, IBrowsingSorter sorter, IBrowsableCollection targetCollection)
      {
         // Always returns an empty collection, so no children are added beyond those that
         // GetChildren returns.
         return new BrowsableCollection();
      }

      /// <summary>
      /// Gets the children based on the specified parameters.
      /// </summary>
      /// <param name="parent">The parent object.</param>
      /// <param name="relationNames">The relation names e.g. "RelationNames.Children", Can be null to define no relations.</param>
      /// <param name="filter">The filter e.g. TypeMatchingBrowserFilter. "RelationNames.Children".</param>
      /// <param name="sorter">The sorter.</param>
      /// <param name="collectionBehavior">The collection behavior.</param>
      /// <returns>IBrowsableCollection with supported targets.</returns>
      /// <exception cref="System.ArgumentNullException">if the relationNames or parent or filter are null.</exception>
      IBrowsableCollection IGenericBrowserBrowsingExtension.GetChildren(IBrowsable parent, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, BrowsableCollectionBehavior collectionBehavior)
      {
         // The argument checks run before the target repository is read, so a null argument fails
         // here and never reaches the provider lookup.
         if (relationNames == null)
         {
            throw new System.ArgumentNullException("relationNames");
         }
         if (parent == null)
         {
            throw new System.ArgumentNullException("parent");
         }
         if (filter == null)
         {
            throw new System.ArgumentNullException("filter");
         }
         var repoInstance = TargetRepository.GetTargetRepoInstance;

         // Only the SVSTC data provider is queried, because the browser must offer only targets
         // that SVSTC supports.
         ITargetDataProvider prDataProvider = repoInstance.GetDataProvider(Siemens.Welrator.Testsuite.Common.Services.TargetProvider.ProductSupport.SPL);

         // With no SVSTC provider, browsing throws rather than falling back to the unfiltered
         // children.
         if(prDataProvider == null)
         {
            throw new InvalidOperationException("Target configuration not available");
         }
         var uiProvider = prDataProvider.GetUIDataProvider();

         // A missing UI provider also aborts browsing. No unfiltered tree is shown in its place.
         if (uiProvider == null)
         {
            throw new System.InvalidCastException("Target-UI Configuration not available");
         }
         else
         {
            // All filtering of unsupported targets is done by the UI provider. This method only
            // wraps its result in a new collection.
            return new BrowsableCollection(uiProvider.GetSupportedBrowsables(parent, relationNames, filter, sorter, collectionBehavior));
         }
      }

      /// <summary>
      /// Gets a value indicating whether the extensions supports a <see cref="IBrowsableExtender.GetChildren(Type[],IBrowsingFilter,BrowsableCollectionBehavior)" /> and <see cref="IBrowsableExtender.GetAdditionalChildren(Type[],IBrowsingFilter,IBrowsableCollection)" /> call with multiple relationNames passed in.
      /// </summary>
      /// <value>true if multiple relationNames are supported; false otherwise.</value>
      public bool SupportsMultiRelationQuery
      {
         // Tells the generic browser that one call must not carry several relation names at once.
         get { return false; }
      }

      #endregion
   }
}
