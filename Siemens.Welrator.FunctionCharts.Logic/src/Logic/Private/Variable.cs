/*
 * Defines an abstract domain variable that exposes its member objects for name lookup and browsing
 * and manages how many instances each extensible IO variable of its type has. Per-IO-variable
 * instance counts come from ParameterInfo read from the MicroObject, where each entry pairs an IO
 * index with a count. SetInstanceCount grows or shrinks the trailing member instances of an IO
 * variable, bounded by that variable's min and max attributes and by any referenced instances.
 * CreateParameters builds the virtual parameter tree for a micro object from its IO variables,
 * recursively. The explicit IVariable members type-check their argument and wrap writes in a
 * monitored write context.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.MicroFrame;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.ES.Member.Interfaces;
using Siemens.Welrator.FunctionCharts.MicroModel;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal abstract class Variable : Expression, IVariable
    {
        /// <summary>
        /// Members relation used for child lookup, browsing and locating instance members by
        /// position; the relation passed to new member builders is a separate one.
        /// </summary>
        private const int MembersRelationId = 502;
        private const int VariablesRelationId = 27;
        private const int MinInstancesAttributeId = 23001;
        private const int MaxInstancesAttributeId = 23002;

        /// <summary>
        /// By default no attribute value counts as inherited; subclasses may override.
        /// </summary>
        public virtual bool IsValueInherited(int attributeId)
        {
            return false;
        }

        public abstract IMicroObject GetTypeMicroObject();

        public abstract IDomainObjectCollection GetIOVariables(DomainCollectionParams collectionParams = null);

        /// <summary>
        /// Replacement is unsupported by default; ReplaceWith also reports null detail results.
        /// </summary>
        public virtual IEsResult CanReplaceWith(object newType)
        {
            return EsResult.OperationNotSupported;
        }

        public virtual ICreationResult ReplaceWith(object newType, out IList<IEsResult> results)
        {
            results = null;
            return new CreationResult(null, EsResult.OperationNotSupported);
        }

        protected override IDomainObject LookupChild(int[] typeIds, object id)
        {
            return DomainHelper.FindObjectByName(this, MembersRelationId, typeIds, id);
        }

        /// <summary>
        /// Only the first relation name is examined. Parent and LogicalPathParent yield the
        /// enclosing Variable or, failing that, the representative. Members yields enabled members
        /// as container members for GUI lists and composite members otherwise. Any other name
        /// returns null.
        /// </summary>
        protected override IBrowsableCollection GetRelatedBrowsables(
            string[] relationNames, 
            IBrowsingFilter filter, 
            IBrowsingSorter sorter,
            string[] preloadAttributes,
            BrowsableCollectionBehavior collectionBehavior)
        {
            DomainCollectionKind domainCollectionKind;
            switch (relationNames[0])
            {
                case "Parent":
                case "LogicalPathParent":
                {
                    var parent = (Parent as Variable) ?? GetRepresentative();
                    return BrowsableHelper.MakeCollection(parent, collectionBehavior);
                }

                case "Members":
                {
                    Variable type = this;
                    domainCollectionKind = collectionBehavior == BrowsableCollectionBehavior.GuiLists
                        ? DomainCollectionKind.ContainerMembers
                        : DomainCollectionKind.CompositeMembers;
                    IDomainObjectCollection membersCollection = ConnectorHelper.GetEnabledMembers(type, domainCollectionKind, null);
                    return new WrappedBrowsableCollection(BrowsableHelper.WrapDomainCollection(membersCollection), null, filter, sorter,
                        WorkingContext);
                }

                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns null when no parameter info exists; otherwise one (IO index, instance count)
        /// pair per entry, in the order NextEntry walks them.
        /// </summary>
        public IReadOnlyList<KeyValuePair<int, int>> GetInstanceCount()
        {
            ParameterInfo parameterInfo = ParameterInfo.Read(MicroObject);
            if (parameterInfo.IsEmpty())
            {
                return null;
            }
            List<KeyValuePair<int, int>> result = new List<KeyValuePair<int, int>>();
            for (int entry = 0; parameterInfo.IsValidEntry(entry); entry = ParameterInfo.NextEntry(entry))
            {
                result.Add(new KeyValuePair<int, int>(parameterInfo.GetIOIndex(entry), parameterInfo.GetInstanceCount(entry)));
            }
            return result;
        }

        /// <summary>
        /// A null IO variable means the first entry, if it exists. Otherwise the variable's
        /// position in GetIOVariables is mapped to an entry. A missing entry or missing collection
        /// gives 0.
        /// </summary>
        public int GetInstanceCount(IOVariable ioVariable)
        {
            ParameterInfo parameterInfo = ParameterInfo.Read(MicroObject);
            int entry = -1;
            if (ioVariable == null)
            {
                if (parameterInfo.IsValidEntry(0))
                {
                    entry = 0;
                }
            }
            else
            {
                using (IDomainObjectCollection ioVariables = GetIOVariables(null))
                {
                    if (ioVariables != null)
                    {
                        int ioIndex = ioVariables.IndexOf(ioVariable);
                        entry = parameterInfo.FindEntry(ioIndex);
                    }
                }
            }
            if (entry < 0)
            {
                return 0;
            }
            return parameterInfo.GetInstanceCount(entry);
        }

        /// <summary>
        /// A null IO variable applies the count to every entry in turn and stops at the first
        /// failing result. The private overload returns null at the first invalid entry, which ends
        /// the loop. If entry 0 is already invalid, i stays 0 and the result is
        /// OperationNotSupported.
        /// </summary>
        public IEsResult SetInstanceCount(bool checkOnly, IOVariable ioVariable, int count, HookCallContext callContext = default)
        {
            if (IsDeleted)
            {
                return new EsResult(ResultCode.ComponentNotFound);
            }
            if (ioVariable == null)
            {
                IEsResult result;
                int i = 0;
                while ((result = SetInstanceCount(checkOnly, i, count, callContext)) != null)
                {
                    if (!result.IsOK)
                    {
                        return result;
                    }
                    i = ParameterInfo.NextEntry(i);
                }
                return i != 0 ? EsResult.OK : EsResult.OperationNotSupported;
            }
            // An IO variable without a matching entry makes the private overload return null,
            // which becomes OperationNotSupported.
            using (IDomainObjectCollection allIoVariables = GetIOVariables(null))
            {
                ParameterInfo parameterInfo = ParameterInfo.Read(MicroObject);
                int ioIndex = allIoVariables.IndexOf(ioVariable);
                int entry = parameterInfo.FindEntry(ioIndex);
                return SetInstanceCount(checkOnly, entry, count, callContext) ?? EsResult.OperationNotSupported;
            }
        }

        /// <summary>
        /// Null means the entry is invalid, which lets callers tell "no such entry" apart from an
        /// operation result.
        /// </summary>
        private IEsResult SetInstanceCount(bool checkOnly, int entry, int count, HookCallContext callContext)
        {
            ParameterInfo parameterInfo = ParameterInfo.Read(MicroObject);
            if (!parameterInfo.IsValidEntry(entry))
            {
                return null;
            }
            int ioIndex = parameterInfo.GetIOIndex(entry);
            // Position in Members of instance 1 of this IO variable; instance k sits at
            // firstExtensibleMember + k - 1.
            int firstExtensibleMember = parameterInfo.CalcParameterIndex(ioIndex, 1);
            int currentCount = parameterInfo.GetInstanceCount(entry);
            using (IDomainObjectCollection allIoVariables = GetIOVariables(null))
            {
                using (IDomainObjectCollection members = GetLinkedObjects(MembersRelationId, null))
                {
                    IOVariable ioVariable = (IOVariable) allIoVariables[ioIndex];
                    if (checkOnly && count < 0
                    )
                    {
                        var builder = new VariableMember.Builder(
                            new VariableParams(VariablesRelationId) {TypeObject = ioVariable},
                            this, ioVariable, currentCount + 1);
                        DomainCreator creator = new DomainCreator(true, callContext);
                        return creator.CreateInstance(builder);
                    }
                    // Shrinking must keep every referenced instance. Example: currentCount 5,
                    // minInstances 2, instance at offset 3 referenced: realMin is 4, so count 3
                    // fails with VariableCountInUse(4). With no references realMin is 2, so count
                    // 1 gets VariableRangeConflict(2, max).
                    if (count < currentCount)
                    {
                        int minInstances = GetMinInstances(ioVariable);
                        int realMin = GetRealMinInstances(members, firstExtensibleMember, currentCount, minInstances);
                        if (count < realMin)
                        {
                            if (realMin > minInstances)
                            {
                                return new EsResult(ResultCode.VariableCountInUse, realMin);
                            }
                            int maxInstances = GetMaxInstances(ioVariable);
                            return new EsResult(ResultCode.VariableRangeConflict, realMin, maxInstances);
                        }
                        // The trailing currentCount - count instances are collected. For 5 to 3
                        // these are offsets 3 and 4 after firstExtensibleMember. checkOnly is
                        // forwarded to Frame.Delete.
                        IDomainObject[] domainObjectArray = new IDomainObject[currentCount - count];
                        for (int i = 0; i < domainObjectArray.Length; ++i)
                        {
                            domainObjectArray[i] = members[firstExtensibleMember + count + i];
                        }
                        return Frame.Delete(checkOnly, domainObjectArray, true, callContext, null);
                    }
                    // Growing past the max attribute reports the allowed range, with realMin as
                    // the lower bound.
                    if (count > currentCount
                    )
                    {
                        int maxInstances = GetMaxInstances(ioVariable);
                        if (count > maxInstances)
                        {
                            int minInstances = GetMinInstances(ioVariable);
                            int realMin = GetRealMinInstances(members, firstExtensibleMember, currentCount, minInstances);
                            return new EsResult(ResultCode.VariableRangeConflict, realMin, maxInstances);
                        }
                        var builders = new List<DomainBuilder>(count - currentCount);
                        var parameters = new VariableParams(VariablesRelationId) {TypeObject = ioVariable};
                        // New instances are numbered after the existing ones; going from 2 to 4
                        // builds instances 3 and 4.
                        for (int index = currentCount + 1; index <= count; ++index)
                        {
                            builders.Add(new VariableMember.Builder(parameters, this, ioVariable, index));
                        }
                        DomainCreator creator = new DomainCreator(checkOnly, callContext);
                        return creator.CreateInstances(this, builders);
                    }
                    // An unchanged count succeeds without touching members.
                    return EsResult.OK;
                }
            }
        }

        /// <summary>
        /// Both bounds are clamped to at least 1, so a zero or negative attribute reads as 1.
        /// </summary>
        private static int GetMinInstances(IOVariable ioVariable)
        {
            return Math.Max(1, (int) ioVariable.ReadValue(MinInstancesAttributeId));
        }

        private static int GetMaxInstances(IOVariable ioVariable)
        {
            return Math.Max(1, (int) ioVariable.ReadValue(MaxInstancesAttributeId));
        }

        /// <summary>
        /// Scans offsets from count - 1 down to minInstances and returns one past the highest
        /// referenced offset, the smallest count that keeps it. Returns minInstances when none is
        /// referenced. Example: count 5, min 2 scans offsets 4, 3, 2.
        /// </summary>
        private static int GetRealMinInstances(IList<IDomainObject> members, int firstExtensibleMember, int count, int minInstances)
        {
            for (int index = count - 1; index >= minInstances; --index)
            {
                VariableMember member = (VariableMember) members[firstExtensibleMember + index];
                if (member.IsReferenced((RefTypes) 11, (RefTargets) 5))
                {
                    return index + 1;
                }
            }
            return minInstances;
        }

        /// <summary>
        /// Each IO variable with a positive MinInstances gets a ParameterInfo entry and that many
        /// slots; any other IO variable gets one slot. Example: minima 0, 3, 0 give 1 + 3 + 1 = 5
        /// parameters and one entry, for IO index 1.
        /// </summary>
        public static void CreateParameters(IMicroObject parameterParent, IMicroObject ioParent)
        {
            using (IMicroObjectCollection ioVariables = ioParent.TryGetLinkedObjects(MicroModel.IOVariableParentData.Relations.IOVariables))
            {
                if (ioVariables != null)
                {
                    ParameterInfo parameterInfo = new ParameterInfo();
                    int count = 0;
                    for (int i = 0; i < ioVariables.Count; ++i)
                    {
                        IMicroObject ioVariable = ioVariables[i];
                        int min = (int) (ioVariable.GetAttribute(MicroModel.IOVariableData.Attributes.MinInstances));
                        if (min > 0)
                        {
                            ParameterInfo.AddAndWrite(parameterParent, i, min, ref parameterInfo);
                            count += min;
                        }
                        else
                        {
                            ++count;
                        }
                    }
                    var parameters = parameterParent.Context.CreateVirtualInstances(
                        parameterParent,
                        ParameterParentData.Relations.Parameters,
                        ParameterData.TypeId,
                        0,
                        count);
                    // Each parameter is mapped back to its IO variable and recursed into, so
                    // nested IO variables get their own parameters. Nothing happens when ioParent
                    // has no IO variables relation.
                    for (int i = 0; i < parameters.Length; ++i)
                    {
                        int memberIndex;
                        int ioIndex = parameterInfo.CalcIOIndex(i, out memberIndex);
                        CreateParameters(parameters[i], ioVariables[ioIndex]);
                    }
                }
            }
        }

        IReadOnlyList<KeyValuePair<int, int>> IVariable.GetInstanceCount()
        {
            return GetInstanceCount();
        }

        /// <summary>
        /// A non-null argument that is not an IOVariable gives 0; null passes through and means the
        /// first entry.
        /// </summary>
        int IVariable.GetInstanceCount(IDomainObject ioVariable)
        {
            IOVariable typedIoVariable = ioVariable as IOVariable;
            if (ioVariable != null && typedIoVariable == null)
            {
                return 0;
            }
            return GetInstanceCount(typedIoVariable);
        }

        /// <summary>
        /// Runs the count change as a check only, with the API call context.
        /// </summary>
        IEsResult IVariable.CanSetInstanceCount(IDomainObject ioVariable, int count)
        {
            IOVariable typedIoVariable = ioVariable as IOVariable;
            if (ioVariable != null && typedIoVariable == null)
            {
                return EsResult.OperationNotSupported;
            }
            return SetInstanceCount(true, typedIoVariable, count, HookCallContext.Api);
        }

        IEsResult IVariable.SetInstanceCount(IDomainObject ioVariable, int count)
        {
            IOVariable typedIoVariable = ioVariable as IOVariable;
            if (ioVariable != null && typedIoVariable == null)
            {
                return EsResult.OperationNotSupported;
            }
            // The change runs inside a monitored write context. A failed result aborts the context
            // and is returned; success commits.
            using (OperationMonitor.WriteContext writeContext = Monitor.EnterWriteContext(
                OperationConstraints.None,
                @"D:\agent\_work\63\s\src\FCP\FunctionCharts\Logic\_src\Private\_DomainObjects\Variable.cs",
                "SetInstanceCount",
                239,
                new object[] {this, ioVariable, count}))
            {
                IEsResult result = SetInstanceCount(false, typedIoVariable, count, HookCallContext.Api);
                if (!result.IsOK)
                {
                    return writeContext.Abort<IEsResult>(result);
                }
                writeContext.Commit();
                return result;
            }
        }

        /// <summary>
        /// Treated as inherited when no own data is returned by GetData(false).
        /// </summary>
        bool IVariable.IsInherited()
        {
            return GetData(false) == null;
        }

        /// <summary>
        /// Nested attribute implementations registered through DomainMeta.Implements: one without a
        /// value for several ids, and one ordinary DomainAttribute.
        /// </summary>
        [DomainMeta.Implements(1)]
        [DomainMeta.Implements(11)]
        [DomainMeta.Implements(12)]
        [DomainMeta.Implements(13)]
        [DomainMeta.Implements(14)]
        [DomainMeta.Implements(15)]
        [DomainMeta.Implements(16)]
        [DomainMeta.Implements(17)]
        private sealed class NoValueAttribute : DomainAttributeNoValue { }

        [DomainMeta.Implements(20)]
        private sealed class DefaultValueAttribute : DomainAttribute { }
    }
}
