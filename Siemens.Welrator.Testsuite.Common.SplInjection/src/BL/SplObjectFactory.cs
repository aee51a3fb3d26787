/*
 * Creates the ITiaObject wrappers that tests inspect from a SplObjectCreateParameters value,
 * through one shared instance. Each Create method builds a new object and passes on only the
 * parameter fields that the object's constructor takes.
 */
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.DomainServices;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.BL
{
    internal class SplObjectFactory
    {
        private static SplObjectFactory m_Instance;

        /// <summary>
        /// Builds the shared instance on the first call and returns that same one afterwards,
        /// unless SetSplObjectFactory has replaced it.
        /// </summary>
        public static SplObjectFactory Instance()
        {
            return m_Instance ?? (m_Instance = new SplObjectFactory());
        }

        public static void SetSplObjectFactory(SplObjectFactory factory)
        {
            // Passing null here makes the next Instance call build a fresh factory.
            m_Instance = factory;
        }

        public ITiaObject CreateBlockObject(SplObjectCreateParameters createParameters)
        {
            return new SplBlockObject(createParameters.ScopeBrowsable, createParameters.ObjectSelector, createParameters.ChildrenRequired,createParameters.Property,createParameters.SkipNestedChildrens);
        }

        public ITiaObject CreateTagTable(SplObjectCreateParameters createParameters)
        {
            return new SplTagTableObject(createParameters.ScopeBrowsable, createParameters.ObjectSelector,createParameters.ChildrenRequired);
        }

        public ITiaObject CreateDataBlockObject(SplObjectCreateParameters createParameters)
        {
            return new SplBlockObject(createParameters.ScopeBrowsable);
        }

        public ITiaObject CreateTagObject(SplObjectCreateParameters createParameters)
        {
            // The tag is resolved as an IBLTag service of the scope browsable, and the tag object
            // gets no parent, so its ParentObject stays null.
            return new SplTagObject(createParameters.ScopeBrowsable.GetService<IBLTag>());
        }
    }
}
