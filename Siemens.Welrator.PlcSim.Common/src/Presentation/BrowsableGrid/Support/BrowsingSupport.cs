/*
 * Gives the grid its root rows and browsable provider and declares a tree structure. Sorting and
 * filtering are applied directly to the root collection, and each is followed by Refresh so that
 * the new order or filter takes effect.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.FrameApplication.BrowsableGridSupport;
using Siemens.Automation.FrameApplication.BrowsableGridSupport.ViewData;

namespace Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid.Support
{
    internal class BrowsingSupport : IBrowsingSupport
    {
        public BrowsingSupport(IBrowsableCollection rows, IBrowsableProvider browsableProvider)
        {
            RootObjects = rows;
            BrowsableProvider = browsableProvider;
        }

        public IBrowsableCollection RootObjects { get; }
        public ViewDataStructure ViewDataStructure => ViewDataStructure.Tree;
        public IBrowsableProvider BrowsableProvider { get; }

        public void SetSorter(IBrowsingSorter sorter)
        {
            RootObjects.ApplySorter(sorter);
            RootObjects.Refresh();
        }

        public void SetFilter(IBrowsingFilter filter)
        {
            RootObjects.ApplyFilter(filter);
            RootObjects.Refresh();
        }
    }
}
