using System;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
    /// <summary>
    /// A drawing resource that an IGraphics hands out and draws with.
    /// </summary>
    public interface IFont : IDisposable
    {
    }
}
