using System;
using Siemens.Automation.CommonServices;

namespace Siemens.Welrator.Testsuite.Base.UIL.Component.BrowsingExtension.Internal
{
    /// <summary>
    /// A test suite browsing extension: it adds an application's objects (test cases, rulesets) below the
    /// project's folders, hands out itself and its collection as services, and releases them when the project
    /// closes.
    /// </summary>
    public interface IBaseBrowsingExtension : IGenericBrowserBrowsingExtension, IServiceProvider, IDisposable
    {
    }
}
