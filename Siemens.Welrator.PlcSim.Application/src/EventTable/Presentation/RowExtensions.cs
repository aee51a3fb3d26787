/*
 * Walks the event grid row tree. It collects descendants of a given type through the "children"
 * relation, and searches ancestors to tell whether a row lies under a channel row or to find the
 * data access of the enclosing event row.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;
using Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Presentation
{
    internal static class RowExtensions
    {
        public static IEnumerable<T> GetDescendantsOfType<T>(this IBrowsable parent) where T : IBrowsable
        {
            var children = parent.GetRelatedObjects(new[] { "children" });
            // A row that returns null for children ends the recursion on that branch.
            if (children == null) yield break;

            // Direct children of the type are yielded first, then every browsable child, matching
            // or not, is searched recursively.
            foreach (var child in children.OfType<T>()) yield return child;

            foreach (var child in children.OfType<IBrowsable>())
            {
                foreach (var grandchild in child.GetDescendantsOfType<T>()) yield return grandchild;
            }
        }


        public static bool IsChannelRow(this IGridRow row)
        {
            // True when the ancestor lookup finds a ChannelParameterRow above the row.
            return row.GetAncestorOfType<ChannelParameterRow>() != null;
        }


        public static IEventDataAccess GetDataAccess(this IGridRow row)
        {
            // Gives null when no EventGridRow is found above the row.
            return row.GetAncestorOfType<EventGridRow>()?.DataAcess;
        }
    }

}
