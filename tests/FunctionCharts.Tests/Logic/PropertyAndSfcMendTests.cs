/*
 * Builds an SFC program in a fresh platform host and checks that browsing into a step group's
 * "Elements" honours a filter and a sorter that the caller passes in. The constructor creates the
 * program as a core object, adds micro objects to its sequencer, and then maps it to the domain
 * object the test browses. The test goes from the program's body to its one sequencer, then to the
 * first browsable under "Groups", and compares the unfiltered elements with the filtered and
 * sorted results.
 */
using System;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Xunit;

namespace FunctionCharts.Tests.Logic
{
    /// <summary>
    /// Property adapters and SFC browsing over a domain SFC program whose sequencer (micro objects, as in
    /// MicroModelTests) holds two steps and a transition.
    /// </summary>
    public class PropertyAndSfcMendTests
    {
        private readonly IDomainObject m_Program;

        /// <summary>
        /// Each instance gets a host of its own, with its folder under a new GUID in the temp path,
        /// so tests do not share a project.
        /// </summary>
        public PropertyAndSfcMendTests()
        {
            var host = PlatformHost.Host.Start(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(Path.GetTempPath(), "FunctionCharts.Tests", Guid.NewGuid().ToString()));
            var frame = (IFunctionChartsFrame)host.WorkingContext.DlcManager.Load("Siemens.Welrator.FunctionCharts.Logic.FunctionChartsFrame");
            // an SFC program's core object (CoreModel.ProgramSfcData)
            ICoreObject core = host.Project.ProjectContext.CreateInstance(host.Project.CoreMeta.GetObjectType(new TypeId(5247033)), host.RootObject);
            ((ICoreAttributes)core.GetAttributeSet(typeof(ICoreAttributes))).Name = "P1";
            var micro = (IMicroContext)host.WorkingContext.DlcManager.Load("Siemens.Automation.MicroFrame.MicroContext");
            IMicroTypeInfo Type(string name) => micro.Meta.GetObjectType("Siemens.Welrator.FunctionCharts.MicroModel." + name);
            var program = micro.GetMicroObject(core);
            // The sequencer is created under the program's Sequencers relation. Step, transition
            // and step then go under its Elements relation in that order.
            var sequencer = micro.CreateInstance(program, Type("ProgramSfcData").GetRelation("Sequencers").Id, Type("SequencerData").Id);
            var elements = Type("SequencerData").GetRelation("Elements").Id;
            micro.CreateInstance(sequencer, elements, Type("StepData").Id);
            micro.CreateInstance(sequencer, elements, Type("TransitionData").Id);
            micro.CreateInstance(sequencer, elements, Type("StepData").Id);
            // The domain object is mapped from the same core object, after its micro objects
            // exist.
            m_Program = frame.MapToDomainObject(core);
        }

        /// <summary>The step group's elements relation applies the caller's filter and sorter, as its parent relation does.</summary>
        [Fact]
        public void AStepGroupsElementsAreFilteredAndSorted()
        {
            IDomainObject sequencer;
            using (var sequencers = m_Program.GetLinkedObject(DomainObjectIds.Program.Relations.Body).GetLinkedObjects(DomainObjectIds.Sfc.Relations.Sequencers))
                sequencer = sequencers.Cast<IDomainObject>().Single();
            // Only the first object under "Groups" is used. It is expected to hold the two steps.
            IBrowsable steps = ((IBrowsable)sequencer.GetService(typeof(IBrowsable))).GetRelatedObjects(new[] { "Groups" }).Cast<IBrowsable>().First();
            IBrowsable[] all = steps.GetRelatedObjects(new[] { "Elements" }).Cast<IBrowsable>().ToArray();
            // Three elements were created, but only two are expected here, matching the two steps.
            Assert.Equal(2, all.Length);

            // Filter rejects every browsable, so a relation that applies it yields nothing.
            Assert.Empty(steps.GetRelatedObjects(new[] { "Elements" }, new Filter(), null));
            // Sorter receives the unsorted order, so a relation that applies it must return that
            // order reversed.
            Assert.Equal(all.Reverse(), steps.GetRelatedObjects(new[] { "Elements" }, null, new Sorter(all)).Cast<IBrowsable>());
        }

        // Lets no browsable pass.
        private sealed class Filter : IBrowsingFilter
        {
            public Guid FilterId => Guid.Empty;
            /// <summary>
            /// Both helpers hold no mutable state, so returning this serves as a clone.
            /// </summary>
            public IBrowsingFilter Clone() => this;
            public object GetExpressionTree(IExpressionTreeGenerator treeGenerator) => null;
            public bool MatchesFilter(IBrowsable browsable) => false;
        }

        // Sorts the given browsables in reverse order.
        private sealed class Sorter : IBrowsingSorter
        {
            private readonly IBrowsable[] m_Order;
            public Sorter(IBrowsable[] order) { m_Order = order; }
            public IBrowsingSorter Clone() => this;
            public SortOrder[] GetSortOrders() => new SortOrder[0];
            /// <summary>
            /// Compares the indices with x and y swapped. With all = [a, b], Compare(a, b) is
            /// 1.CompareTo(0) = 1, so b sorts before a. An object missing from the order has index
            /// -1 and sorts after every listed one.
            /// </summary>
            public int Compare(object x, object y) => Array.IndexOf(m_Order, y).CompareTo(Array.IndexOf(m_Order, x));
        }
    }
}
