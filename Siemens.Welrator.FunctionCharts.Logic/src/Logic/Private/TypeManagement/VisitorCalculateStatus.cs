using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.TypeManagement
{
    /// <summary>
    /// Visitor class to calculate the compare status of a graph.
    /// </summary>
    internal sealed class VisitorCalculateStatus : VisitorBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VisitorCalculateStatus"/> class.
        /// </summary>
        /// <param name="startObject">The object, that is the start for visiting.</param>
        public VisitorCalculateStatus(DescriptionDestinationOrganizationUnit startObject) : base(startObject)
        {
        }

        /// <summary>
        /// Visits the destination organization unit.
        /// </summary>
        /// <param name="myDescription">My description.</param>
        protected override void VisitDescriptionDestinationOrganizationUnit(
            DescriptionDestinationOrganizationUnit myDescription)
        {
            this.DoCalculateStatus(myDescription);
            // Holds the first failing status found in depth-first order, or null when every
            // visited node was OK.
            myDescription.StatusCompare = this.OperationResult;
        }

        /// <summary>
        /// Visits the destination base.
        /// </summary>
        /// <param name="myDescription">My description.</param>
        protected override void VisitDescriptionDestinationBase(DescriptionDestinationBase myDescription)
        {
            this.DoCalculateStatus(myDescription);
        }

        /// <summary>
        /// Visits the source base.
        /// </summary>
        /// <param name="myDescription">My description.</param>
        protected override void VisitDescriptionSourceBase(DescriptionSourceBase myDescription)
        {
            this.DoCalculateStatus(myDescription);
        }

        /// <summary>
        /// Does the calculate status of descriptions.
        /// </summary>
        /// <param name="myDescription">My description.</param>
        private void DoCalculateStatus(DescriptionBase myDescription)
        {
            // Each node overwrites the result: a failing status is kept and an OK status resets it
            // to null.
            if (!myDescription.Status.IsNullOrOK())
            {
                this.OperationResult = myDescription.Status;
            }
            else
            {
                this.OperationResult = null;
            }

            foreach (DescriptionBase member in myDescription.Members)
            {
                // Stops after the first failing node, so that node's status is not overwritten by
                // later siblings.
                if (!this.IsOK)
                {
                    return;
                }

                this.Visit(member);
            }
        }
    }
}
