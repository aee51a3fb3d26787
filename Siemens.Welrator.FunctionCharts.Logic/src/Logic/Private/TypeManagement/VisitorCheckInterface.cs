using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.TypeUpdate;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.TypeManagement
{
    /// <summary>
    /// This visitor checks the interfaces of a org unit.
    /// </summary>
    internal sealed class VisitorCheckInterface : VisitorBase
    {
        private bool m_CheckOrgUnitName; // checks the org unit name (relevant for standard organization units).
        private bool m_CheckIOVariableName; // checks the io variable names (should always be done on graph level).

        /// <summary>
        /// Initializes a new instance of the <see cref="VisitorCheckInterface"/> class.
        /// </summary>
        /// <param name="startObject">The object, that is the start for visiting.</param>
        /// <param name="checkOrgUnitName">if set to <c>true</c>,the name of the org unit is checked otherwise not.</param>
        /// <param name="checkIOVariableName">if set to <c>true</c> io variable names are checked otherwise not.</param>
        public VisitorCheckInterface(DescriptionDestinationOrganizationUnit startObject, bool checkOrgUnitName,
            bool checkIOVariableName)
            : base(startObject)
        {
            m_CheckOrgUnitName = checkOrgUnitName;
            m_CheckIOVariableName = checkIOVariableName;
        }

        /// <summary>
        /// Visits the destination organization unit.
        /// </summary>
        /// <param name="myDescription">My description.</param>
        protected override void VisitDescriptionDestinationOrganizationUnit(
            DescriptionDestinationOrganizationUnit myDescription)
        {
            // The org unit name is checked only with checkOrgUnitName; nested nodes use
            // checkIOVariableName.
            DoCheckInterface(myDescription.SourceObject, myDescription, m_CheckOrgUnitName);
            myDescription.StatusCompare = OperationResult;
        }

        /// <summary>
        /// Visits the destination base.
        /// </summary>
        /// <param name="myDescription">My description.</param>
        protected override void VisitDescriptionDestinationBase(DescriptionDestinationBase myDescription)
        {
            DoCheckInterface(myDescription.SourceObject, myDescription, m_CheckIOVariableName);
        }

        /// <summary>
        /// Visits the source base.
        /// </summary>
        /// <param name="myDescription">My description.</param>
        protected override void VisitDescriptionSourceBase(DescriptionSourceBase myDescription)
        {
            DoCheckInterface(myDescription, myDescription.DestinationObject, m_CheckIOVariableName);
        }

        private void DoCheckInterface(DescriptionSourceBase myDescriptionSource,
            DescriptionDestinationBase myDescriptionDestination, bool checkName)
        {
            // Checks run in this order; the first mismatch sets the result and skips the attribute
            // checks and the members of this node.
            if (myDescriptionSource == null || myDescriptionDestination == null)
            {
                OperationResult = new EsResult(ResultCode.COMMON_INCONSISTENCYBUG,
                    "C5589694-D282-4DC0-A4EA-908B3F97B173"); // Source or destination is null.
            }
            else if ((myDescriptionSource.Parent == null) != (myDescriptionDestination.Parent == null))
            {
                OperationResult = new EsResult(ResultCode.COMMON_INCONSISTENCYBUG,
                    "7B64A59E-7C7B-4EF8-B984-F7F9F396F5C7"); // One node has no parent the other node has.
            }
            else if (myDescriptionSource.Parent != null &&
                     myDescriptionDestination.Parent != null &&
                     !ReferenceEquals(((DescriptionSourceBase)myDescriptionSource.Parent).DestinationObject,
                         myDescriptionDestination.Parent))
            {
                OperationResult = new EsResult(ResultCode.COMMON_INCONSISTENCYBUG,
                    "DF3FB553-6149-44BF-870E-B03C4D057DC8"); // The parents do not correspond.
            }
            else if (myDescriptionSource.OldPosition != myDescriptionDestination.NewPosition)
            {
                OperationResult = new EsResult(ResultCode.COMMON_INCONSISTENCYBUG,
                    "F20D1F61-BFAD-43E1-8636-C31C4BF513AD"); // order has changed
            }
            else
            {
                //
                // Analyse the BaseAttributeChanges
                //
                foreach (IAttributeDifference attr in myDescriptionDestination.Attributes)
                {
                    // Any difference in one of these attributes fails the check; a NAME difference
                    // fails only when checkName is set.
                    if (attr.Id == DomainObjectIds.IOVariable.Attributes.ForTest ||
                        attr.Id == DomainObjectIds.IOVariable.Attributes.DataType ||
                        attr.Id == DomainObjectIds.IOVariable.Attributes.Value ||
                        attr.Id == DomainObjectIds.IOVariable.Attributes.Invisible ||
                        attr.Id == DomainObjectIds.IOVariable.Attributes.Parameterizable ||
                        attr.Id == DomainObjectIds.IOVariable.Attributes.Unit ||
                        attr.Id == DomainObjectIds.IOVariable.Attributes.SectionType
                        )
                    {
                        // BOOL_INITIALVALUE,DATATYPE,INITIALVALUE,DOMAIN_BITRIST,DOMAIN_NONVOLATILE,
                        // DOMAIN_EXTERNALVALID,DOMAIN_AREA cannot be inherited by interface.
                        OperationResult = new EsResult(ResultCode.COMMON_INCONSISTENCYBUG,
                            "E05CC7B4-1045-48A9-96EA-193B59347B59"); // already existing attribute changed
                        return;
                    }
                    else
                    {
                        if (attr.Id == DomainObjectIds.IOVariable.Attributes.Name && checkName)
                        {
                            OperationResult = new EsResult(ResultCode.COMMON_INCONSISTENCYBUG,
                                "5F3BB2A7-01F5-4E16-B2A5-C86AFA30C212"); // variable name cannot changed.
                            return;
                        }
                    }
                }

                // Members are visited only after this node passed all checks, and visiting stops
                // at the first failure; the result is never reset to null.
                foreach (DescriptionBase member in myDescriptionDestination.Members)
                {
                    if (!IsOK)
                    {
                        return;
                    }

                    Visit(member);
                }
            }
        }
    }
}
