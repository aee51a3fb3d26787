/*
 * Defines the shared base for nodes in a tree of object differences, where each node exposes its
 * members, its old and new objects and positions, and its attribute differences. Subclasses supply
 * the node-specific data and their own difference details. The Details getter walks the members,
 * each of which computes its details the same way. Only two summary flags from that subtree reach
 * the parent, and they are combined with the node's own details.
 */
using System.Collections.Generic;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.ExceptionManagement;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.FeatureDetection;
using Siemens.Welrator.ES.ST;
using Siemens.Welrator.ES.ST.Evaluation;
using Siemens.Welrator.ES.ST.CollectionTypes.VariableArray;
using Siemens.Welrator.ES.ST.CollectionTypes.ConstantArray;
using Siemens.Welrator.ES.ST.IEC.Instance;
using Siemens.Welrator.ES.Multiproject;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Resources;
using Siemens.Welrator.FunctionCharts.Logic.TypeUpdate;
using Siemens.Welrator.Instance.ES.Instance;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.ES.ST.Sfc;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.ES.ST.Cax;
using Siemens.Welrator.FCH.FundamentalTypes.BaseFCHInterfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.TypeManagement
{
    internal abstract class DescriptionBase : IObjectDifference
    {
        /// <summary>
        /// These are bit masks over a member's details. Any overlap with the first mask makes this
        /// node report ObjInBody, and any overlap with the second makes it report Structural.
        /// </summary>
        private const DifferenceDetails ObjInBodyRelevantDetails = (DifferenceDetails)39;
        private const DifferenceDetails StructuralRelevantDetails = (DifferenceDetails)27;

        public TypeManagementContext Context { get; }

        /// <summary>
        /// The context is shared across the tree. The parent is stored so a node can reach the node
        /// above it.
        /// </summary>
        protected DescriptionBase(TypeManagementContext context, DescriptionBase parent)
        {
            Context = context;
            Parent = parent;
        }

        public IObjectDifference Parent { get; }

        public ReassignmentStrategy Reassignment { get; set; }

        public IEsResult Status { get; set; }

        public object TargetSystemData { get; set; }

        public abstract IEnumerable<IDomainObject> Instances { get; }

        public abstract IEnumerable<IObjectDifference> Members { get; }

        public DifferenceDetails Details
        {
            get
            {
                DifferenceDetails info = DifferenceDetails.None;
                // Each member must be a DescriptionBase, or the foreach cast throws
                // InvalidCastException. A member's Details is computed by this same getter, so the
                // flags come from the whole subtree below.
                foreach (DescriptionBase stru in Members)
                {
                    DifferenceDetails detailsOfMember = stru.Details;
                    if ((detailsOfMember & ObjInBodyRelevantDetails) != DifferenceDetails.None)
                    {
                        info |= DifferenceDetails.ObjInBody;
                    }
                    if ((detailsOfMember & StructuralRelevantDetails) != DifferenceDetails.None)
                    {
                        info |= DifferenceDetails.Structural;
                    }

                    // Once both summary flags are set, later members cannot add anything, so the
                    // loop stops early. For example, if the first member matches both masks, the
                    // rest are skipped.
                    if ((info & (DifferenceDetails.ObjInBody | DifferenceDetails.Structural)) == (DifferenceDetails.ObjInBody | DifferenceDetails.Structural))
                    {
                        // both set
                        break;
                    }
                }
                // The node's own details are added after the loop, so they are included even when
                // the loop stops early or there are no members.
                info |= GetMyDifferenceDetails();
                return info;
            }
        }

        public abstract void Merge(IObjectDifference partner);

        public abstract void Split(out IObjectDifference removed, out IObjectDifference added);

        public abstract IDomainObject OldObject { get; }		
        public abstract IDomainObject NewObject { get; }

        public abstract ObjectParams ObjectParams { get; }

        public abstract int OldPosition { get; }
        public abstract int NewPosition { get; }

        public abstract IEnumerable<IAttributeDifference> Attributes { get; }

        public abstract IEnumerable<IAttributeDifference> TargetSystemAttributes { get; }

        protected abstract DifferenceDetails GetMyDifferenceDetails();
    }
}
