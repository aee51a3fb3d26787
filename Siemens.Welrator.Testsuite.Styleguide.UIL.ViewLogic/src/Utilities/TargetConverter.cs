using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.UI;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.Utilities
{
    /// <summary>
    /// Converts the selected target "DomainContexts" to "S7ControllerTargetDataImplementation"
    /// </summary>
    /// <remarks>
    /// Rationale: Due to Document MultiScope implementation, selected contexts remain PrimaryDomainContext.
    /// To inquire scope information from TargetUiData, the base object for the request must be a controller.
    /// </remarks>
    internal class TargetConverter
    {
        /// <summary>
        /// Adds the model representation of a PrimaryDomainContext to selectedSplObjects and
        /// returns true. For any other type it returns false and leaves the list unchanged.
        /// </summary>
        internal bool ConvertDomainContextToControllerTargetData(object splObject, List<object> selectedSplObjects)
        {
            // The full type name must match exactly, so derived types are not converted.
            if ((((IBrowsable)splObject).GetType()).FullName != "Siemens.Welrator.HwConfiguration.Basics.Browsing.PrimaryDomainContext")
            {
                return false;
            }

            var splObjectAsDoc = ((splObject as IDomainContext).ModelRepresentation);
            selectedSplObjects.Add(splObjectAsDoc);
            return true;
        }

        internal BrowsableCollection ConvertControllerTargetDataToDomainContext(List<object> selectedScope, ITargetUiDataProvider uiProvider)
        {
            if (uiProvider == null)
                throw new ArgumentNullException("Target-UI configuration not available");

            // Controller targets are expanded only to their PrimaryDomainContext targets.
            string[] filterNames = new[] { "PrimaryDomainContext" };

            var browsables = new List<IBrowsable>();

            foreach (var unknown in selectedScope)
            {
                var obj = unknown as IBrowsable;

                // Cannot use an "is" on an internal class. Do string check instead:
                if (obj?.GetType().Name == "S7ControllerTargetDataImplementation")
                {
                    // The exact type-name match means subclasses are not expanded. A controller
                    // adds every supported target the provider returns.
                    browsables.AddRange(uiProvider.GetSupportedTarget(obj, filterNames, (IBrowsingFilter)null, (IBrowsingSorter)null, BrowsableCollectionBehavior.SortAndFilter));
                }
                else
                {
                    // Every other entry is added unchanged, in input order.
                    browsables.Add(obj);
                }
            }

            return new BrowsableCollection(browsables, BrowsableCollectionBehavior.PreserveState);
        }
    }
}
