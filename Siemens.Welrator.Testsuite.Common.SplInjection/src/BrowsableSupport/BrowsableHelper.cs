/*
 * Returns the model object behind a browsable: its IDomainContext's ModelRepresentation when it
 * offers that service through IServiceProvider, otherwise the browsable itself.
 */
using Siemens.Automation.Basics.Browsing;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.BrowsableSupport
{
    public static class BrowsableHelper
    {
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "<Pending>")]
        public static IBrowsable GetModelObject(IBrowsable browsable)
        {
            // A null argument, or one that is not an IServiceProvider, leaves context null through
            // the null-conditional chain.
            IDomainContext context = (browsable as IServiceProvider)?.GetService(typeof(IDomainContext)) as IDomainContext;

            if (context == null)
            {
                return browsable;
            }

            return context.ModelRepresentation;
        }
    }
}
