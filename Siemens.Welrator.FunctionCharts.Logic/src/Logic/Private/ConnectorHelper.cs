using System;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.MicroFrame;
using Siemens.Welrator.ES;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.MicroModel;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Helpers for connector computation
    /// </summary>
    internal static class ConnectorHelper
    {
        /// <summary>
        /// Refreshes every assignment that touches the expression, in both roles. Every linked
        /// element must be an IOAssignment, or the foreach cast throws.
        /// </summary>
        public static void UpdateConnectors(IDomainObject expression)
        {
            //assignments having the expression as source
            using (IDomainObjectCollection sources = expression.GetLinkedObjects(DomainObjectIds.Expression.Relations.IOAssignmentsAsSource))
            {
                foreach (IOAssignment assignment in sources)
                {
                    // Each collection is disposed by its using block once the loop ends.
                    assignment.UpdateConnectors(false);
                }
            }

            //assignments having the expression as sink
            using (IDomainObjectCollection sinks = expression.GetLinkedObjects(DomainObjectIds.Expression.Relations.IOAssignmentsAsSink))
            {
                foreach (IOAssignment assignment in sinks)
                {
                    assignment.UpdateConnectors(false);
                }
            }
        }

        /// <summary>
        /// Updates the connectors for all expression members with respect to their parent expressions layout.
        /// </summary>
        public static void UpdateMemberConnectors(IDomainObject expressionParent, int memberRelationId)
        {
            using (IDomainObjectCollection members = expressionParent.GetLinkedObjects(memberRelationId))
            {
                foreach (IDomainObject member in members)
                {
                    // The member's own assignments are refreshed before its nested members. The
                    // recursion follows the same relation id at every depth and stops where a
                    // member has no linked members.
                    UpdateConnectors(member);
                    UpdateMemberConnectors(member, memberRelationId);
                }
            }
        }

        /// <summary>
        /// Removes the member specific connector location attributes recursively.
        /// </summary>
        public static void ResetMemberConnectorLocations(IDomainObject expressionParent, int memberRelationId)
        {
            using (IDomainObjectCollection members = expressionParent.GetLinkedObjects(memberRelationId))
            {
                foreach (IDomainObject member in members)
                {
                    // reset connector location info
                    bool asSource = ConnectorHelper.IsSource(member);
                    // The cleared attribute matches the member's role, and only assignments on
                    // that same side are touched. Setting null removes any stored location.
                    int attrId = asSource ? DomainObjectIds.IOAssignment.Attributes.SourceLocation : DomainObjectIds.IOAssignment.Attributes.SinkLocation;
                    using (IDomainObjectCollection ioAssignments = GetIOAssignments(member, asSource))
                    {
                        foreach (IDomainObject ioAssignment in ioAssignments)
                        {
                            ioAssignment.SetAttribute(attrId, null);
                        }
                    }

                    // reset connector location info recursively
                    ResetMemberConnectorLocations(member, memberRelationId);
                }
            }
        }

        /// <summary>
        /// Determines whether the expression is a source expression or not.
        /// </summary>
        public static bool IsSource(IDomainObject expression)
        {
            object sectionType = expression.GetAttribute(DomainObjectIds.Common.Attributes.SectionType);
            // An expression without a SectionType attribute is never a source, so it is treated as
            // a sink.
            return sectionType != null && IsSource((SectionType)sectionType);
        }

        /// <summary>
        /// Determines whether the section is a source section or not.
        /// </summary>
        public static bool IsSource(SectionType sectionType)
        {
            // Exactly these two section types are sources; every other section type is a sink.
            return sectionType == SectionType.GlobalVariableSource || sectionType == SectionType.LocalOutput;
        }

        /// <summary>
        /// Gets the assigned expression of an assignment based on its role.
        /// </summary>
        /// <param name="assignment">The assignment.</param>
        /// <param name="source">if set to <c>true</c>, gets the source expression.</param>
        /// <returns>Expression instance or <c>null</c>.</returns>
        public static IDomainObject GetAssignedExpression(this IDomainObject assignment, bool source)
        {
            return assignment.GetLinkedObject(source ? DomainObjectIds.IOAssignment.Relations.SourceExpression : DomainObjectIds.IOAssignment.Relations.SinkExpression);
        }

        /// <summary>
        /// Gets the assigned expression of an assignment based on its role.
        /// </summary>
        /// <param name="assignment">The assignment.</param>
        /// <param name="source">if set to <c>true</c>, gets the source expression.</param>
        /// <returns>A micro expression object or <c>null</c>.</returns>
        public static IMicroObject GetAssignedExpression(IMicroObject assignment, bool source)
        {
            return assignment.GetLinkedObject(source
                ? IOAssignmentData.Relations.SourceExpression
                : IOAssignmentData.Relations.SinkExpression);
        }

        /// <summary>
        /// Gets the I/O assignment collection of an expression based on its role, or <c>null</c>> if the collection does not exist.
        /// </summary>
        /// <param name="expression">The expression.</param>
        /// <param name="asSource"><c>true</c>, if expression shall be treated as source; else <c>false</c> for sink.</param>
        /// <returns>I/O assignment collection.</returns>
        public static IDomainObjectCollection GetIOAssignments(IDomainObject expression, bool asSource)
        {
            return expression.GetLinkedObjects(asSource
                ? DomainObjectIds.Expression.Relations.IOAssignmentsAsSource
                : DomainObjectIds.Expression.Relations.IOAssignmentsAsSink);
        }

        /// <summary>
        /// Gets the I/O assignment collection of an expression based on its role, or <c>null</c>> if the collection does not exist.
        /// </summary>
        /// <param name="expression">The expression.</param>
        /// <param name="asSource"><c>true</c>, if expression shall be treated as source; else <c>false</c> for sink.</param>
        /// <returns>I/O assignment collection.</returns>
        public static IMicroObjectCollection TryGetIOAssignments(IMicroObject expression, bool asSource)
        {
            // A null expression gives null, and the Try lookup may itself return null, so callers
            // must check the result.
            return expression?.TryGetLinkedObjects(asSource
                ? ExpressionData.Relations.IOAssignmentsAsSource
                : ExpressionData.Relations.IOAssignmentsAsSink);
        }

        /// <summary>
        /// Determines whether <p>flags</p> match to the expressions role or not.
        /// </summary>
        /// <param name="flags">I/O variable flags</param>
        /// <param name="asSource"><c>true</c>, if expression shall be treated as source; else <c>false</c> for sink.</param>
        /// <returns><c>true</c> if matches; else <c>false</c>.</returns>
        public static bool CorrespondsToRole(VariableFlags flags, bool asSource)
        {
            bool isReadable = (flags & VariableFlags.Readable) != 0;
            // Readable matches the sink role. Readable with asSource false gives true ^ false =
            // true, readable with asSource true gives false, and a non-readable variable matches
            // only the source role.
            return (isReadable ^ asSource);
        }

        /// <summary>
        /// Gets global variable used as enable-input expression if any.
        /// </summary>
        /// <param name="parent">Supposes expression or parent expression</param>
        /// <returns>assigned global variable as enable input or<c>null</c></returns>
        public static IDomainObject GetEnMember(IDomainObject parent)
        {
            // Only the first member is checked; later members are never considered.
            IDomainObject firstMember = DomainObjectTools.GetFirstLinkedObject(parent, DomainObjectIds.Common.Relations.Members);
            object flags = firstMember?.GetAttribute(DomainObjectIds.Common.Attributes.VariableFlags);
            // Both bits must be set. Flags that carry EnableMember without Readable yield null.
            if ((flags != null) &&
                ((((VariableFlags)flags) & (VariableFlags.Readable | VariableFlags.EnableMember)) ==
                    (VariableFlags.Readable | VariableFlags.EnableMember)))
            {
                return firstMember;
            }

            return null;
        }

        /// <summary>
        /// Transforms target type infos to their corresponding object param lists.
        /// </summary>
        /// <param name="typeInfo">Type info to process</param>
        /// <param name="attributes">attributes of <p>typeInfo</p></param>
        /// <param name="memberParams">member param list to fill</param>
        public static void TypeInfoToObjectParams(IIecTypeInfo typeInfo,
            IDictionary<int, object> attributes, ICollection<ObjectParams> memberParams)
        {
            // These four keys are overwritten in the caller's dictionary, including the member
            // dictionaries created below.
            attributes[DomainObjectIds.Common.Attributes.DataType] = typeInfo.DataType;
            attributes[DomainObjectIds.Common.Attributes.DataTypeBounds] = typeInfo.GetBounds();
            attributes[DomainObjectIds.Common.Attributes.DataTypeSubrange] = typeInfo.GetSubrange();
            attributes[DomainObjectIds.Common.Attributes.DataTypeDisplayName] = typeInfo.DisplayName;

            IList<IIecTypeMemberInfo> members = typeInfo.GetMembers();
            // Without members only the attributes are set, and memberParams stays untouched.
            if (members != null && members.Count > 0)
            {
                foreach (IIecTypeMemberInfo member in members)
                {
                    IOVariableParams paramsForMember = new IOVariableParams();
                    // The entry is added before it is filled. A member whose type info is null
                    // still appears, with just its Name and no Members list.
                    memberParams.Add(paramsForMember);

                    // The capacity covers Name plus the four type keys written by the recursive
                    // call: 1 + 4 = 5.
                    Dictionary<int, object> memberAttributes = new Dictionary<int, object>(5);
                    paramsForMember.Attributes = memberAttributes;
                    memberAttributes[DomainObjectIds.Common.Attributes.Name] = member.Name;

                    IIecTypeInfo typeInfoOfMember = member.GetTypeInfo();
                    if (typeInfoOfMember != null)
                    {
                        List<ObjectParams> memberOfMemberParams = new List<ObjectParams>();
                        paramsForMember.Members = memberOfMemberParams;
                        // Recursion ends at types whose member list is null or empty.
                        TypeInfoToObjectParams(typeInfoOfMember, memberAttributes, memberOfMemberParams);
                    }
                }
            }
        }

        /// <summary>
        /// Gets enabled members of a domain object supporting member relation.
        /// </summary>
        /// <param name="parent">parent object</param>
        /// <param name="kind">collection kind</param>
        /// <param name="filter">additional filter criteria (optional)</param>
        public static IDomainObjectCollection GetEnabledMembers(IDomainObject parent,
            DomainCollectionKind kind = DomainCollectionKind.All, Condition filter = null)
        {
            //special handling for en variables selected for test
            if (parent.GetObjectType().Id == DomainObjectIds.VariableRoot.Type)
            {
                // Variable roots show only members that are not disabled.
                ValueCondition condition = new ValueCondition(DomainObjectIds.VariableMember.Attributes.Disabled, Comparison.Equal, false);
                // A caller filter is kept and combined with the Enabled condition by AND; other
                // parent types pass the filter through unchanged, possibly null.
                filter = filter == null ? (Condition)condition : new AndCondition(condition, filter);
            }

            return parent.GetLinkedObjects(DomainObjectIds.Common.Relations.Members,
                new DomainCollectionParams(kind, filter));
        }

        /// <summary>
        /// Tries to determine the main variable of an I/O variable and its type info
        /// not taking any context into account.
        /// </summary>
        /// <param name="expression">expression parent of the member</param>
        /// <param name="dataType">type info of main member or <c>IecDataType.Unknown</c></param>
        /// <returns>main member if set; else first enabled member or <c>null</c></returns>
        public static IDomainObject GetMainMember(IDomainObject expression, out IecDataType dataType)
        {
            TargetSystem targetSystem = expression.GetService<TargetSystem>();
            IMainMemberProvider provider = targetSystem?.GetMainMemberProvider(expression);
            // Each step tolerates null: no target system, no provider or no main member all lead
            // to the fallback.
            IDomainObject member = provider?.GetMainMember();
            if (member == null)
            {
                // The fallback takes the first linked member, which may be null when there are no
                // members.
                member = DomainObjectTools.GetFirstLinkedObject(expression, DomainObjectIds.Common.Relations.Members);
            }

            // DataType is unboxed directly, so a member without that attribute throws
            // NullReferenceException. No member gives Unknown.
            dataType = member != null ? (IecDataType)member.GetAttribute(DomainObjectIds.Common.Attributes.DataType) : IecDataType.Unknown;
            return member;
        }
    }
}
