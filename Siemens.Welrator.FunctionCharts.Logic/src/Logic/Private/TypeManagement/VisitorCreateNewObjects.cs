using Siemens.Automation.MicroFrame;
using System;
using System.Collections.Generic;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.MicroModel;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.TypeManagement
{
    /// <summary>
    /// Visitor, that persists objects selected for update.
    /// </summary>
    internal sealed class VisitorCreateNewObjects : VisitorBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VisitorCreateNewObjects"/> class.
        /// </summary>
        /// <param name="startObject">The object, that is the start for visiting.</param>
        public VisitorCreateNewObjects(DescriptionDestinationOrganizationUnit startObject)
            : base(startObject)
        {
        }

        /// <summary>
        /// called within OrganizationUnits
        /// </summary>
        /// <param name="myDescription"></param>
        protected override void VisitDescriptionDestinationOrganizationUnit(
            DescriptionDestinationOrganizationUnit myDescription)
        {
            // The org unit reuses its old domain object and is then handled like any other
            // destination node.
            myDescription.DomainBuilder.ApplyDomainObject((DomainObject)myDescription.OldObject);
            VisitDescriptionDestinationBase(myDescription);
        }

        /// <summary>
        /// called within VariableRecords, Variables and IOVariables
        /// </summary>
        /// <param name="myDescription"></param>
        protected override void VisitDescriptionDestinationBase(DescriptionDestinationBase myDescription)
        {
            // Collects each member's new position with its micro object so the links can be
            // reordered afterwards.
            List<Tuple<int, IMicroObject>> microObjectPositions =
                new List<Tuple<int, IMicroObject>>(myDescription.MyMembers.Count);

            IMicroObject microObj = myDescription.DomainBuilder.DomainObject.MicroObject;

            foreach (DescriptionDestinationBase member in myDescription.MyMembers)
            {
                if (member.IsNew)
                {
                    //If Parent is New, domain was Create within Parent Persist.
                    // Mustnt do it Again here.
                    if (!myDescription.IsNew)
                    {
                        // create and persist the new domain object
                        CreateNewObject(member);
                    }
                }
                else
                {
                    // Existing members keep their old domain object.
                    member.DomainBuilder.ApplyDomainObject((DomainObject)member.OldObject);
                }

                IMicroObject memberMicroObj = member.DomainBuilder.DomainObject.MicroObject;
                Tuple<int, IMicroObject> microObjPosition = new Tuple<int, IMicroObject>(member.NewPosition, memberMicroObj);

                microObjectPositions.Add(microObjPosition);
            }

            // A failed creation stops reordering and recursion for this node; members later in the
            // loop above were still processed.
            if (OperationResult != null)
                return;

            // Sorting by NewPosition. Example: members with positions 2, 0, 1 are ordered 0, 1, 2.
            microObjectPositions.Sort(
                (x, y) =>
                {
                    return x.Item1.CompareTo(y.Item1);
                });

            using (IMicroObjectCollection childMicroObjects = microObj.GetLinkedObjects(IOVariableParentData.Relations.IOVariables))
            {
                // arrangement[i] is the current link index of the member that belongs at slot i.
                // Example: links A, B, C with wanted order C, A, B give {2, 0, 1}.
                int[] arrangement = new int[microObjectPositions.Count];
                for (int i = 0; i < arrangement.Length; i++)
                {
                    IMicroObject microObj2 = microObjectPositions[i].Item2;
                    arrangement[i] = childMicroObjects.IndexOf(microObj2);
                }
                microObj.RearrangeLinks(IOVariableParentData.Relations.IOVariables, arrangement, 0, true);
            }

            foreach (DescriptionDestinationBase member in myDescription.MyMembers)
            {
                // Recursion stops at the first failure.
                if (OperationResult != null)
                {
                    return;
                }

                Visit(member);
            }
        }

        /// <summary>
        /// creates a DomainObject with the type save Mechanism.
        /// </summary>
        /// <param name="member">the DescriptionDestination</param>
        private void CreateNewObject(DescriptionDestinationBase member)
        {
            // Requires the member's parent to be a destination description.
            DomainObject parent = ((DescriptionDestinationBase)member.Parent).DomainBuilder.DomainObject;

            // Correct parent set for organization unit.
            OrganizationUnit parentOrgUnit = parent as OrganizationUnit;
            // A member of an organization unit is created under its IOVarDeclaration; under any
            // other parent it is created directly.
            member.DomainBuilder.ApplyParent(parentOrgUnit != null ? parentOrgUnit.IOVarDeclaration : parent);

            IEsResult res = member.DomainBuilder.Persist(null);

            // A failure is stored but does not stop the caller's loop; it is checked once all
            // members were handled.
            if (!res.IsNullOrOK())
            {
                OperationResult = res;
            }
        }
    }
}
