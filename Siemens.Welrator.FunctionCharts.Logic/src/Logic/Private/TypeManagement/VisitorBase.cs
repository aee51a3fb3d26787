using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.TypeManagement
{
    /// <summary>
    /// Base implementation of a Visitor.
    /// </summary>
    internal abstract class VisitorBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VisitorBase"/> class.
        /// </summary>
        /// <param name="startObject">The object, that is the start for visiting.</param>
        protected VisitorBase(DescriptionBase startObject)
        {
            m_StartObject = startObject;
        }

        private DescriptionBase m_StartObject;
        private IEsResult m_OperationResult;

        /// <summary>
        /// Gets or sets the result of the operaton.
        /// </summary>
        /// <value>The result of the operaton.</value>
        protected IEsResult OperationResult
        {
            get { return m_OperationResult; }
            set { m_OperationResult = value; }
        }


        /// <summary>
        /// Gets a value indicating whether the visitor is still OK.
        /// </summary>
        /// <value><c>true</c> if this instance is still ok; otherwise, <c>false</c>.</value>
        public bool IsOK
        {
            // A null result counts as OK, so a visitor that never sets OperationResult succeeds.
            get { return m_OperationResult.IsNullOrOK(); }
        }

        /// <summary>
        /// Gets the context.
        /// </summary>
        /// <value>The context.</value>
        public TypeManagementContext Context
        {
            get { return m_StartObject.Context; }
        }

        /// <summary>
        /// Starts visiting the whole graph.
        /// </summary>
        /// <param name="enable">if set to <c>true</c>, starts visiting otherwise not.</param>
        /// <returns>The operaton status.</returns>
        public IEsResult Start(IEsResult enable)
        {
            // When enable is a failure, no visiting or hooks run and the same result is returned,
            // which lets visitors be chained.
            IEsResult result = enable;

            if (enable.IsNullOrOK())
            {
                // OnBegin, Visit and OnEnd always run in this order; OnEnd also runs when visiting
                // set a failure without throwing.
                OnBegin();
                Visit(m_StartObject);
                OnEnd();
                // A successful run returns EsResult.OK rather than null, so Start never returns
                // null once it has visited.
                result = IsOK ? EsResult.OK : m_OperationResult;
            }

            return result;
        }

        /// <summary>
        /// Visits the specified description.
        /// </summary>
        /// <param name="myDescription">The object to visit.</param>
        protected void Visit(DescriptionBase myDescription)
        {
            // DescriptionDestinationOrganizationUnit is also a DescriptionDestinationBase, so it
            // must be tested first; other kinds of description are skipped.
            if (myDescription is DescriptionDestinationOrganizationUnit)
            {
                VisitDescriptionDestinationOrganizationUnit((DescriptionDestinationOrganizationUnit)myDescription);
            }
            else if (myDescription is DescriptionDestinationBase)
            {
                VisitDescriptionDestinationBase((DescriptionDestinationBase)myDescription);
            }
            else if (myDescription is DescriptionSourceBase)
            {
                VisitDescriptionSourceBase((DescriptionSourceBase)myDescription);
            }
        }

        /// <summary>
        /// Visits the description destination organization unit.
        /// </summary>
        /// <param name="myDescription">The destination organization unit.</param>
        protected virtual void VisitDescriptionDestinationOrganizationUnit(
            DescriptionDestinationOrganizationUnit myDescription)
        {
            // Subclasses override only the kinds they expect; reaching any other kind throws
            // instead of being ignored.
            throw new System.NotSupportedException("Visiting this element is not supported.");
        }

        /// <summary>
        /// Visits the description destination base.
        /// </summary>
        /// <param name="myDescription">The destination base.</param>
        protected virtual void VisitDescriptionDestinationBase(DescriptionDestinationBase myDescription)
        {
            throw new System.NotSupportedException("Visiting this element is not supported.");
        }

        /// <summary>
        /// Visits the description source base.
        /// </summary>
        /// <param name="myDescription">The source base.</param>
        protected virtual void VisitDescriptionSourceBase(DescriptionSourceBase myDescription)
        {
            throw new System.NotSupportedException("Visiting this element is not supported.");
        }

        /// <summary>
        /// Called when visiting begins.
        /// </summary>
        protected virtual void OnBegin()
        {
        }

        /// <summary>
        /// Called when visiting ended.
        /// </summary>
        protected virtual void OnEnd()
        {
        }
    }

}
