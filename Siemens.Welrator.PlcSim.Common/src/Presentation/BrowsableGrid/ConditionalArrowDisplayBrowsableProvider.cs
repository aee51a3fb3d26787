/*
 * Extends the basic provider with a service that lets the grid draw an expand arrow only for rows
 * that have children. The grid asks GetService for IBrowsableProviderExpandArrowDisplaySupport and
 * receives a nested helper that repeats the same one-relation child lookup with its own copy of
 * the relation name.
 */
using System;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.FrameApplication.BrowsableGridSupport.ViewData;

namespace Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid
{
    public class ConditionalArrowDisplayBrowsableProvider :
        BasicBrowsableProvider, IServiceProvider
    {
        private readonly ExpandArrowDisplaySupport ArrowSupport;

        public ConditionalArrowDisplayBrowsableProvider(string childRelationName)
            : base(childRelationName)
        {
            ArrowSupport = new ExpandArrowDisplaySupport(childRelationName);
        }

        public object GetService(Type serviceType)
        {
            // Any other requested type yields null, so this provider offers exactly one extra
            // service.
            return serviceType != typeof(IBrowsableProviderExpandArrowDisplaySupport)
                ? null
                : ArrowSupport;
        }

        private class ExpandArrowDisplaySupport : IBrowsableProviderExpandArrowDisplaySupport
        {
            private readonly string ChildRelationName;

            public ExpandArrowDisplaySupport(string childRelationName)
            {
                ChildRelationName = childRelationName;
            }

            bool IBrowsableProviderExpandArrowDisplaySupport.ShouldShowExpandArrowOnlyIfChildrenExist(IBrowsable browsable)
            {
                var children = browsable.GetRelatedObjects(new[] { ChildRelationName });
                // Same rule as HasChildren: a null or empty collection means no arrow.
                return children?.Count > 0;
            }
        }
    }
}
