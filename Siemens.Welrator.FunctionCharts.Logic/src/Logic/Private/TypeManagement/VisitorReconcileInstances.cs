/*
 * Brings the parameter children of every instance of a type back in line with the type's reordered
 * member list. For each instance, UpdateChildren reads the stored parameter layout and maps each
 * member's old position to the existing child links. It recurses into those children with the
 * member's own description, reorders the links into the new order and removes the links no member
 * kept. Last, it creates virtual instances for members that are new.
 */
using System.Collections.Generic;
using Siemens.Automation.MicroFrame;
using Siemens.Welrator.Dcs.Tracing;
using Siemens.Welrator.ES;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.TypeManagement;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.MicroModel;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.TypeManagement
{
    internal sealed class VisitorReconcileInstances : VisitorBase
    {
        public VisitorReconcileInstances(DescriptionDestinationOrganizationUnit startObject)
            : base(startObject)
        {
        }

        protected override void VisitDescriptionDestinationOrganizationUnit(DescriptionDestinationOrganizationUnit myDescription)
        {
            foreach (VariableRoot instance in myDescription.SourceObject.Instances)
            {
                UpdateChildren(instance.MicroObject, myDescription);
            }
        }

        private static void UpdateChildren(IMicroObject parameterParent, DescriptionDestinationBase myDescription)
        {
            ParameterInfo oldInfo = ParameterInfo.Read(parameterParent);
            var newInfo = new ParameterInfo();
            // A non-empty layout is overwritten by a fresh empty one before newInfo is filled
            // member by member through AddAndWrite.
            if (!oldInfo.IsEmpty())
            {
                newInfo.Write(parameterParent);
            }

            List<int> rearrangement = new List<int>();
            int surplusCount;
            using (IMicroObjectCollection mocs = parameterParent.GetLinkedObjects(ParameterParentData.Relations.Parameters))
            {
                for (int ix = 0; ix < myDescription.MyMembers.Count; ix++)
                {
                    DescriptionDestinationBase memberDD = myDescription.MyMembers[ix];
                    // Members must already sit at their new index; any other reordering is
                    // rejected with NotSupportedException.
                    if (memberDD.NewPosition != ix)
                    {
                        throw new System.NotSupportedException();
                    }

                    int entry = oldInfo.FindEntry(memberDD.OldPosition);
                    // An entry means the member occupies several consecutive links, counted by
                    // GetInstanceCount. All of them are kept in order, starting at the index for
                    // instance 1, and each is reconciled recursively. A new member cannot have
                    // such an entry.
                    if (entry >= 0)
                    {
                        if (memberDD.IsNew)
                        {
                            throw new System.NotSupportedException();
                        }

                        int count = oldInfo.GetInstanceCount(entry);
                        ParameterInfo.AddAndWrite(parameterParent, ix, count, ref newInfo);
                        int index = oldInfo.CalcParameterIndex(memberDD.OldPosition, 1);
                        while ((--count) >= 0)
                        {
                            rearrangement.Add(index);
                            IMicroObject child = mocs[index];
                            UpdateChildren(child, myDescription.MyMembers[ix]);
                            index++;
                        }
                    }
                    else
                    {
                        // Without an entry, an existing member maps to the single link at its old
                        // position; new members are skipped here and created at the end.
                        if (!memberDD.IsNew)
                        {
                            int index = oldInfo.CalcParameterIndex(memberDD.OldPosition, 0);
                            rearrangement.Add(index);
                            IMicroObject child = mocs[index];
                            UpdateChildren(child, myDescription.MyMembers[ix]);
                        }
                    }
                }

                // Worked case: five old links and three kept indexes give surplusCount 2, so after
                // rearranging, two links are removed starting at index 3.
                surplusCount = mocs.Count - rearrangement.Count;
            }

            if (rearrangement.Count > 0)
            {
                parameterParent.RearrangeLinks(ParameterParentData.Relations.Parameters, rearrangement, 0, true);
            }

            if (surplusCount > 0)
            {
                parameterParent.Context.RemoveInstances(parameterParent, ParameterParentData.Relations.Parameters, rearrangement.Count, surplusCount);
            }

            for (int ix = 0; ix < myDescription.MyMembers.Count; ix++)
            {
                if (myDescription.MyMembers[ix].IsNew)
                {
                    int index = newInfo.CalcParameterIndex(ix, 0);
                    // New members are inserted one at a time at the index newInfo computes for
                    // them, after the kept links were rearranged and the surplus removed.
                    IMicroObject[] newParameter = parameterParent.Context.CreateVirtualInstances(parameterParent, ParameterParentData.Relations.Parameters, ParameterData.TypeId, index, 1);
                    Variable.CreateParameters(newParameter[0], ((DomainObject)myDescription.MyMembers[ix].NewObject).MicroObject);
                }
            }
        }
    }
}
