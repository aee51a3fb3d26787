/*
 * Walks from a row up its Parent chain and returns the first object that is a T, or null.
 */
namespace Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid
{
    public static class GridExtensions
    {
        public static T GetAncestorOfType<T>(this IGridRow row) where T : class
        {
            return (row as T) ?? row?.Parent.GetAncestorOfType<T>();
        }
    }
}
