using Siemens.Automation.Basics;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.Merge
{
    /// <summary>
    /// The reasons the multiuser classification gives when an object can't be edited locally.
    /// </summary>
    internal static class Rationale
    {
        public static MultilingualText EditInServerProject => MultilingualTextFactory.CreateResourceBased("EditInServerProject", typeof(SharedResources));
    }
}
