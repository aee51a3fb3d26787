namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.ScopeSelector {
    using System;

    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.CommonServices;
    using Siemens.Automation.FrameApplication;

    /// <summary>
    /// Helper for ScopeSelector.
    /// </summary>
    internal static class ScopeHelper {
        private const string m_ScopeSelectorGBId = "ScopeSelector";
        /// <summary>
        /// A single view scope whose name equals the browser id.
        /// </summary>
        private static readonly string[] m_ScopeSelectorGBScopes = new string[1] { "ScopeSelector" };

        internal static IGenericBrowser InitializeGenericBrowser(IWorkingContext workingContext) {
            // Resolved by name on every call and initialized again each time. A failed resolution
            // throws instead of returning null.
            IGenericBrowser gb = workingContext.DlcResolver.Get<IGenericBrowser>("Siemens.Automation.CommonServices.GenericBrowser");
            if (gb != null) {
                // InitBrowser runs before DefineViewScope, so the scope is defined for this
                // browser id.
                gb.InitBrowser(m_ScopeSelectorGBId);
                gb.DefineViewScope(m_ScopeSelectorGBScopes);
            } else {
                throw new FrameApplicationException("GenericBrowser couldn't be initialized");
            }
            return gb;
        }

        /// <summary>
        /// Gets the root for the scope selector tree.
        /// </summary>
        /// <remarks>
        /// Walks up the parents of the ruleset until the project data
        /// object is reached and returns it as the only root.
        /// </remarks>
        /// <param name="workingContext">
        /// The working context.
        /// </param>
        /// <param name="ruleset">
        /// The ruleset whose project data is searched.
        /// </param>
        /// <returns>
        /// An <see cref="IBrowsableCollection" /> holding the project data object.
        /// </returns>
        internal static IBrowsableCollection GetGenericBrowserRoot(IWorkingContext workingContext, IBrowsable ruleset) {
            // This browser is initialized for "ProjectNavigator", not for the scope selector, so
            // parents follow that view. The ruleset's own type is never tested.
            IGenericBrowser gb = workingContext.DlcResolver.Get<IGenericBrowser>();
            gb.InitBrowser("ProjectNavigator");
            IBrowsable projectData = gb.GetParent(ruleset);
            IBrowsableTypeInfo browsableType = projectData.GetBrowsableType();

            // The loop ends only when an ancestor of type ProjectData is reached. Nothing here
            // limits the walk.
            while (browsableType.TypeName != "Siemens.Automation.DomainModel.ProjectData") {
                projectData = gb.GetParent(projectData);
                browsableType = projectData.GetBrowsableType();
            }
            return new BrowsableCollection { projectData };
        }

        /// <summary>
        /// Converts the scope to a display text.
        /// </summary>
        /// <param name="workingContext">The current working context.</param>
        /// <param name="scopeList">The scope list.</param>
        /// <returns>The display text for the selected scope to be shown on UI</returns>
        internal static String GetBrowsablePathText(IWorkingContext workingContext, System.Collections.Generic.List<IBrowsable> scopeList) {
            IGenericBrowser contextBrowser = InitializeGenericBrowser(workingContext);

            // The reverse browser caches up to 100 entries and is used for both text builds below.
            var reverseCachedBrowser = GenericBrowserCacheFactoryExtensions.CreateStaticCachedReverseBrowser(
                contextBrowser, 100);
            System.Collections.Generic.List<String> subFolderList = new System.Collections.Generic.List<String>();

            // A single selection always gets the full path text.
            if (scopeList.Count > 1) {
                var pathList = ScopeSelectorTextBuilder.BuildBrowsablePathText(scopeList, reverseCachedBrowser).Split(';');
                foreach (string path in pathList) {
                    // Keeps the first two path levels, for example "A\B\C" becomes "A\B". Entries
                    // without a backslash, or containing "System data types", are skipped.
                    if (path.Contains("\\") && !path.Contains("System data types")) {
                        var pathSplit = path.Split('\\');
                        subFolderList.Add(pathSplit[0] + "\\" + pathSplit[1]);
                    }
                }
                subFolderList = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Distinct(subFolderList));
                // Two or more distinct prefixes give the localized multiple-selection text in
                // invariant culture. Exactly one gives that prefix. None falls through, and the
                // full text is built a second time.
                if (subFolderList.Count > 1) {
                    return (new MultiLanguageString("ScopeSelectorMultipleSelection",
                        typeof(Siemens.Welrator.Testsuite.Styleguide.Common.ScopeSelectorIcons)).ToString(System.Globalization.CultureInfo.InvariantCulture));
                } else if (subFolderList.Count == 1) {
                    return subFolderList[0];
                }
            }
            return ScopeSelectorTextBuilder.BuildBrowsablePathText(scopeList, reverseCachedBrowser);
        }
    }
}
