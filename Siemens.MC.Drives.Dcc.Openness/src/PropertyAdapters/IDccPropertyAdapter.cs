using System;
using System.Collections;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.MC.Drives.Dcc.Openness.PropertyAdapters
{
    /// <summary>
    /// EqualityComparer is non-generic, so values are compared as objects and value types are
    /// boxed.
    /// </summary>
    public interface IDccPropertyAdapter : IPropertyAdapter, IServiceProvider
    {
        /// <summary>
        /// Gets the type specific EqualityComparer.
        /// </summary>
        IEqualityComparer EqualityComparer { get; }
    }
}
