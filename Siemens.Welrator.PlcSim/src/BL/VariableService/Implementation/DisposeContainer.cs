/*
 * A list that disposes every element it holds, in insertion order; an exception from one element
 * stops the remaining disposals.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Implementation
{
    internal class DisposeContainer : List<IDisposable>, IDisposable
    {
        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly",
            Justification = "Not finalizable.")]
        public void Dispose()
        {
            foreach (var disposable in this)
                disposable.Dispose();
        }
    }
}
