/*
 * Runs a given action when disposed, so a using block performs it on leaving scope, even by
 * exception.
 */
using System;

namespace Siemens.Welrator.PlcSim.VplcApi.Util;

internal class ScopeGuard : IDisposable
{
    private readonly Action OnScopeExit;

    public ScopeGuard(Action onScopeExit)
    {
        OnScopeExit = onScopeExit;
    }

    /// <summary>
    /// Each Dispose call runs the action again.
    /// </summary>
    public void Dispose()
    {
        OnScopeExit();
    }
}
