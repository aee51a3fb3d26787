/*
 * Supplies tree navigation for a browsable grid by following one named relation: children come
 * from GetRelatedObjects with that single relation name, and parents are read from
 * IGridRow.Parent.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.FrameApplication.BrowsableGridSupport.ViewData;

namespace Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid
{
    public class BasicBrowsableProvider : IBrowsableProvider
    {
        private readonly string ChildRelationName;

        public BasicBrowsableProvider(string childRelationName)
        {
            ChildRelationName = childRelationName;
        }

        public virtual IBrowsingSorter Sorter { get; set; }
        public virtual IBrowsingFilter Filter { get; set; }

        public virtual string GetRealPropertyName(IBrowsable browsable, string propertyName)
        {
            return propertyName;
        }

        public virtual IBrowsableCollection GetChildren(IBrowsable parent)
        {
            return parent.GetRelatedObjects(new[] { ChildRelationName });
        }

        public virtual bool HasChildren(IBrowsable parent)
        {
            // A null collection makes the lifted comparison false, so a null result and an empty
            // collection both mean no children.
            return GetChildren(parent)?.Count > 0;
        }

        public virtual IBrowsable GetParent(IBrowsable child)
        {
            // Browsables that are not IGridRow get null as their parent.
            return (child as IGridRow)?.Parent;
        }
    }
}
