/*
 * Pins down behaviour of the domain API with small test doubles: which visitor overload each
 * filter condition reaches, change event arguments, copy and move parameters, parent lookup and
 * aggregation, depth-first search modes and a target extension's service lookup. Node and Children
 * form an in-memory object tree whose only content is a child list, which is enough for the parent
 * chain and the search. RecordingVisitor walks condition trees itself by recursing into operands,
 * so its record shows the tree in prefix order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Xunit;

namespace FunctionCharts.Tests.Api
{
    /// <summary>The rules of the public API (042) that the chart logic rests on.</summary>
    public class ApiRuleTests
    {
        [Fact]
        public void FilterConditions_ReachTheVisitorsOverloadOfTheirKind()
        {
            // The tree is And(Value, Or(Type, Not(Collection))); each node is recorded before its
            // operands, and Special, a Condition subclass with no overload of its own, is expected
            // to land in Visit(Condition).
            var visitor = new RecordingVisitor();
            new AndCondition(new ValueCondition(1, Comparison.Equal, "a"),
                             new OrCondition(new TypeCondition(7), new NotCondition(new CollectionCondition(null)))).Process(visitor);
            new Special().Process(visitor);
            Assert.Equal("And Value Or Type Not Collection Condition", string.Join(" ", visitor.Visited));
        }

        [Fact]
        public void ObjectChange_WithHintsNamesOnlyTheHintedAttributes_WithoutHintsAll()
        {
            // With a hint list, Contains is true only for the listed attribute ids; without one,
            // every id counts as changed.
            var hinted = new DomainObjectChangedEventArgs(null, new List<DomainAttributeEventArgs> { new DomainAttributeEventArgs(5) });
            Assert.True(hinted.Contains(5));
            Assert.False(hinted.Contains(6));
            Assert.True(new DomainObjectChangedEventArgs(null).Contains(6));
            // The cast selects the overload taking an IDomainObject instead of the hint list;
            // passing it null gives a change that reports IsDeleted.
            Assert.True(new DomainObjectChangedEventArgs(null, (IDomainObject)null).IsDeleted);
        }

        [Fact]
        public void CopyMoveArguments_MissingOrOfAnotherTypeGiveTheDefault()
        {
            // GetArgument gives default(T) both for a missing key and for a value of another type:
            // a stored byte read as byte? gives 3, but the string "yes" read as bool gives false.
            var copyParams = new CopyMoveParams();
            Assert.Null(copyParams.GetArgument<byte?>("PartitionId"));
            Assert.False(copyParams.GetArgument<bool>("KeepInsertPosition"));
            copyParams["PartitionId"] = (byte)3;
            copyParams["KeepInsertPosition"] = "yes";
            Assert.Equal((byte)3, copyParams.GetArgument<byte?>("PartitionId"));
            Assert.False(copyParams.GetArgument<bool>("KeepInsertPosition"));
            // No copy has run yet, so CopyExecuted is false and GetCopy on null gives null.
            Assert.False(copyParams.CopyExecuted);
            Assert.Null(copyParams.GetCopy(null));
        }

        [Fact]
        public void ParentChainAndAggregation_CountTheStartObjectOnlyWhenAsked()
        {
            // The tree is root(1) > chart(2) > block(3). FindParent searches upward from the
            // parent by default, so the chart finds itself only when the second argument includes
            // the start object. IsAggregated counts the start object unless told not to, and is
            // false when looking downward from root.
            var root = new Node(1);
            var chart = root.Add(2);
            var block = chart.Add(3);
            Assert.Same(chart, block.FindParent(2));
            Assert.Null(chart.FindParent(2));
            Assert.Same(chart, chart.FindParent(2, true));
            Assert.True(block.IsAggregated(root));
            Assert.True(block.IsAggregated(block));
            Assert.False(block.IsAggregated(block, false));
            Assert.False(root.IsAggregated(block));
        }

        [Fact]
        public void DepthFirstSearch_BelowTheStart_SkipLeavesChildrenOut_BreakLeavesSiblingsOut_ExitEndsTheSearch()
        {
            // The tree is root with children 2 (child 3), 4 (child 5) and 6, and the root itself
            // is never visited. Skip drops children, Break at 4 also drops 5 and the later sibling
            // 6, and Exit at 3 stops the whole search and makes DepthFirstSearch return false.
            var root = new Node(1);
            var a = root.Add(2);
            a.Add(3);
            var b = root.Add(4);
            b.Add(5);
            root.Add(6);
            Assert.Equal(new[] { 2, 3, 4, 5, 6 }, Search(root, n => SearchMode.Process));
            Assert.Equal(new[] { 2, 4, 6 }, Search(root, n => SearchMode.Skip));
            Assert.Equal(new[] { 2, 3, 4 }, Search(root, n => n == 4 ? SearchMode.Break : SearchMode.Process));
            var visited = new List<int>();
            Assert.False(root.DepthFirstSearch(o => { visited.Add(o.GetObjectType().Id); return o.GetObjectType().Id == 3 ? SearchMode.Exit : SearchMode.Process; }));
            Assert.Equal(new[] { 2, 3 }, visited);
        }

        [Fact]
        public void TargetModule_ServesTheConfigurationInterfacesItImplements()
        {
            // GetService returns the module itself for a configuration interface the class
            // implements and null for one it does not.
            var module = new ConfiguredExtension();
            Assert.Same(module, module.GetService(typeof(Siemens.Welrator.FunctionCharts.Targets.Config.ICallOrderConfiguration)));
            Assert.Null(module.GetService(typeof(Siemens.Welrator.FunctionCharts.Targets.Config.IHookObjectConfiguration)));
            // Equals on the parts compares the name case-sensitively: "Unit" matches and "unit"
            // does not.
            var settings = new Siemens.Welrator.FunctionCharts.Targets.Config.CustomAttributeSettings(7, 701, "Unit", Siemens.Welrator.FunctionCharts.Targets.AccessArea.Public);
            Assert.True(settings.Equals(7, 701, "Unit"));
            Assert.False(settings.Equals(7, 701, "unit"));
        }

        /// <summary>
        /// Records each visited node's type id and returns the mode the callback picks for that id;
        /// the search's own return value is dropped here.
        /// </summary>
        private static int[] Search(IDomainObject root, Func<int, SearchMode> mode)
        {
            var visited = new List<int>();
            root.DepthFirstSearch(o => { visited.Add(o.GetObjectType().Id); return mode(o.GetObjectType().Id); });
            return visited.ToArray();
        }

        /// <summary>
        /// Implements only the call-order interface, so the service test has one interface to find
        /// and one to miss; GetCallOrderId always returns 0.
        /// </summary>
        private sealed class ConfiguredExtension : Siemens.Welrator.FunctionCharts.Targets.Extensions.TargetExtension,
            Siemens.Welrator.FunctionCharts.Targets.Config.ICallOrderConfiguration
        {
            public int GetCallOrderId(string methodName) { return 0; }
        }

        /// <summary>
        /// Has no members; the first test expects it to reach the visitor's Visit(Condition).
        /// </summary>
        private sealed class Special : Condition { }

        /// <summary>
        /// Each Visit records one word; the And, Or and Not overloads then process their operands,
        /// so the whole tree is recorded.
        /// </summary>
        private sealed class RecordingVisitor : IConditionVisitor
        {
            public readonly List<string> Visited = new List<string>();
            public void Visit(ValueCondition condition) { Visited.Add("Value"); }
            public void Visit(CollectionCondition condition) { Visited.Add("Collection"); }
            public void Visit(TypeCondition condition) { Visited.Add("Type"); }
            public void Visit(AndCondition condition) { Visited.Add("And"); condition.Left.Process(this); condition.Right.Process(this); }
            public void Visit(OrCondition condition) { Visited.Add("Or"); condition.Left.Process(this); condition.Right.Process(this); }
            public void Visit(NotCondition condition) { Visited.Add("Not"); condition.Operand.Process(this); }
            public void Visit(Condition condition) { Visited.Add("Condition"); }
        }

        /// <summary>A domain object whose type id is its number and whose children hang on one child relation (9).</summary>
        private sealed class Node : IDomainObject, IDomainObjectType
        {
            /// <summary>
            /// The id also serves as the node's type id through IDomainObjectType, so the tests
            /// tell nodes apart by type.
            /// </summary>
            private readonly int m_Id;
            private readonly List<IDomainObject> m_Children = new List<IDomainObject>();
            private Node m_Parent;

            public Node(int id) { m_Id = id; }

            public Node Add(int id)
            {
                // The object initializer can set the private parent field because Node has access
                // to the fields of its own instances.
                var child = new Node(id) { m_Parent = this };
                m_Children.Add(child);
                return child;
            }

            public IDomainObject GetParent() { return m_Parent; }
            public IDomainObjectType GetObjectType() { return this; }
            /// <summary>
            /// For any relation id and parameters, this returns a fresh Children copy of the child
            /// list, so later Adds do not change a collection already handed out.
            /// </summary>
            public IDomainObjectCollection GetLinkedObjects(int relationId, DomainCollectionParams collectionParams) { return new Children(m_Children); }
            int IDomainObjectType.Id => m_Id;
            bool IDomainObjectType.IsTypeOf(int typeId) { return typeId == m_Id; }
            ICollection<DomainRelationInfo> IDomainObjectType.GetRelations()
            {
                // Lists one parent relation and the child relation 9, although GetLinkedObjects
                // answers the same list for every id.
                return new[] { new DomainRelationInfo(DomainIdKind.ParentRelation, 501, "Parent", 1, 0, true), new DomainRelationInfo(DomainIdKind.ChildRelation, 9, "Children", -1, 0, true) };
            }

            public string Name => null;
            public bool IsDeleted => false;
            public event EventHandler<DomainObjectChangedEventArgs> ObjectChangedEvent;
            string IDomainObjectType.Name => null;
            string IDomainObjectType.FullName => null;
            /// <summary>
            /// Members the tests do not use throw NotSupportedException, so an unexpected call
            /// fails the test at once.
            /// </summary>
            ICollection<DomainAttributeInfo> IDomainObjectType.GetAttributes() { throw new NotSupportedException(); }
            DomainAttributeInfo IDomainObjectType.GetAttribute(int attributeId) { throw new NotSupportedException(); }
            DomainRelationInfo IDomainObjectType.GetRelation(int relationId) { throw new NotSupportedException(); }
            public object GetAttribute(int attributeId) { throw new NotSupportedException(); }
            public IEsResult ValidateValue(int attributeId, object value) { throw new NotSupportedException(); }
            public IEsResult ValidateValue(int attributeId, object value, object targetSystemData) { throw new NotSupportedException(); }
            public IEsResult SetAttribute(int attributeId, object value) { throw new NotSupportedException(); }
            public IEsResult SetAttribute(int attributeId, object value, object targetSystemData) { throw new NotSupportedException(); }
            public IEsResult ValidateValues(IDictionary<int, object> attributes) { throw new NotSupportedException(); }
            public IEsResult ValidateValues(IDictionary<int, object> attributes, object targetSystemData) { throw new NotSupportedException(); }
            public IEsResult SetAttributes(IDictionary<int, object> attributes) { throw new NotSupportedException(); }
            public IEsResult SetAttributes(IDictionary<int, object> attributes, object targetSystemData) { throw new NotSupportedException(); }
            public ICustomAttributeSet GetCustomAttributeSet(int attributeSetId) { throw new NotSupportedException(); }
            public IDomainObject GetRepresentative() { throw new NotSupportedException(); }
            public IDomainObject GetLinkedObject(int relationId) { throw new NotSupportedException(); }
            public IDomainObjectCollection GetLinkedObjects(int relationId) { throw new NotSupportedException(); }
            public IDomainObject LookupChild(int[] typeIds, object id) { throw new NotSupportedException(); }
            public ICreationResult CanCreateChild(ObjectParams initializer) { throw new NotSupportedException(); }
            public ICreationResult CreateChild(ObjectParams initializer) { throw new NotSupportedException(); }
            public IEsResult CanCreateChildren(IEnumerable<ObjectParams> initializers) { throw new NotSupportedException(); }
            public IEsResult CreateChildren(IEnumerable<ObjectParams> initializers) { throw new NotSupportedException(); }
            public IEsResult CanDelete() { throw new NotSupportedException(); }
            public IEsResult Delete() { throw new NotSupportedException(); }
            /// <summary>
            /// Returns null for every service type.
            /// </summary>
            public object GetService(Type serviceType) { return null; }
        }

        /// <summary>
        /// A copy of the list marked as a temporary collection; Dispose does nothing and the change
        /// event is never raised.
        /// </summary>
        private sealed class Children : List<IDomainObject>, IDomainObjectCollection
        {
            public Children(IEnumerable<IDomainObject> items) : base(items) { }
            public DomainCollectionKind Kind => DomainCollectionKind.Temporary;
            public event EventHandler<DomainObjectCollectionChangedEventArgs> CollectionChangedEvent;
            public void Dispose() { }
        }
    }
}
