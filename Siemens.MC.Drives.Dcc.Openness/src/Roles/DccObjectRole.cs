using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.MC.Drives.Dcc.Openness.Roles
{
    /// <summary>
    /// This class is a base for all DCC element roles
    /// </summary>
    /// <typeparam name="TDccObject">The type of the DCC object</typeparam>
    internal abstract class DccObjectRole<TDccObject> : RoleBase, IDccObjectRole<TDccObject>, IPropertyContainer where TDccObject : class, IDccObject
    {
        //------------------------------------------------------------------------
        #region FIELDS - MEMBERS

        /// <summary>
        /// The DCC Object that is wrapped by this role
        /// </summary>
        private readonly TDccObject m_DccObject;

        /// <summary>
        /// Set once, either by the constructor or on the first access of Parent, and then never
        /// recomputed.
        /// </summary>
        private IBrowsable m_ParentCache;

        #endregion
        //------------------------------------------------------------------------

        //------------------------------------------------------------------------
        #region Non-.NET-API stuff
        /// <summary>
        /// Returns the parent of the role (has to be implemented by derived classes)
        /// </summary>
        protected abstract IBrowsable GetParentRole();

        #endregion
        //------------------------------------------------------------------------

        //------------------------------------------------------------------------
        #region Properties - .Net API


        /// <summary>
        /// The element wrapped by this role
        /// </summary>
        public TDccObject DccObject
        {
            get { return m_DccObject; }
        }

        #endregion
        //------------------------------------------------------------------------

        //------------------------------------------------------------------------
        #region CTORS

        protected DccObjectRole(TDccObject dccObject, IWorkingContext workingContext, IBrowsable parentCahceInitializer=null)
            : base(workingContext)
        {
            m_DccObject = dccObject;
            m_ParentCache = parentCahceInitializer;
        }

        #endregion
        //------------------------------------------------------------------------

        //------------------------------------------------------------------------
        #region IBrowsable implementation

        internal sealed override IBrowsable Parent
        {
            get
            {
                // A null result from GetParentRole is not cached, so it is looked up again on each
                // access.
                if(m_ParentCache==null)
                {
                    m_ParentCache = GetParentRole();
                }
                return m_ParentCache;
            }
        }

        #endregion
        //------------------------------------------------------------------------

        //------------------------------------------------------------------------
        #region RoleBase Overrides

        public override bool IsDeleted
        {
            get
            {
                // A role without a wrapped object counts as deleted. An object that is not
                // IDeletable never does.
                if (DccObject == null)
                {
                    return true;
                }
                IDeletable deletable = DccObject as IDeletable;
                return deletable != null && deletable.IsDeleted;
            }
        }

        public override CommandResult Execute(ICommand command)
        {
            // Only creation is handled here; other commands go on to RoleBase.
            if (command.CommandID == "Common.Create")
            {
                return ExecuteCreation(command);
            }
            return base.Execute(command);
        }

        #endregion
        //------------------------------------------------------------------------

        /// <summary>
        /// Creates a child of the dcc object and provides the creation information required for the corresponding dcc role
        /// </summary>
        /// <param name="aggregationName">the name of the aggregation</param>
        /// <param name="childResolutionInformation">the resolution information</param>
        /// <param name="initializedProperties">the initial values for the role's properties</param>
        /// <param name="createdObject">the result</param>
        /// <returns>Esresult of the creation (or some error if the child creation failed</returns>
        protected IEsResult ExecuteCreation(string aggregationName, IDictionary<string, object> childResolutionInformation, IDictionary<string, object> initializedProperties, out RoleBase createdObject)
        {
            // If creation fails, no properties are set and createdObject is whatever CreateChild
            // left, which is null in the default implementation.
            var result = CreateChild(aggregationName, childResolutionInformation, out createdObject);
            if(!result.IsOK)
            {
                return result;
            }
            try
            {
                // A property that fails to initialize does not undo the creation. The child stays
                // created and the failure result is returned with it.
                InitializeProperties(createdObject, initializedProperties);
            }
            catch(FailedResultException ex)
            {
                return ex.Result;
            }
            return result;
        }

        private static void InitializeProperties(RoleBase createdObject, IDictionary<string, object> initializedProperties)
        {
            // Properties are set in the dictionary's enumeration order, and the first one that
            // throws stops the rest.
            foreach (var pair in initializedProperties)
            {
                createdObject[pair.Key].PropertyValue = pair.Value;
            }
        }

        /// <summary>
        /// Creates the child for the dcc object represented by this role
        /// </summary>
        /// <param name="aggregationName">The name of the aggregation</param>
        /// <param name="childResolutionInformation">The resolution information for the child</param>
        /// <param name="createdObject">Returns the created child</param>
        /// <returns>Esresult of the creation</returns>
        protected virtual IEsResult CreateChild(string aggregationName, IDictionary<string, object> childResolutionInformation, out RoleBase createdObject)
        {
            // Default for roles that cannot create children.
            createdObject = null;
            return SinamicsResult.OperationNotSupported;
        }

        /// <summary>
        /// Reads the arguments from the creation command and classifies then into initializers for the new objects properties and objects resolution information
        /// </summary>
        /// <param name="allInitializers">The initializer list provided by the command</param>
        /// <param name="initializedProperties">All initilizers that relate to the property values of the new object</param>
        /// <param name="childResolutionInformation">All other information that is needed to determine the correct type of the created object</param>
        protected virtual void ClassifyInitializers(IDictionary<string, object> allInitializers, out IDictionary<string, object> initializedProperties, out IDictionary<string, object> childResolutionInformation)
        {
            // By default every initializer is treated as a property value, and no resolution
            // information is passed on.
            initializedProperties = allInitializers;
            childResolutionInformation = new Dictionary<string, object>();
        }

        /// <summary>
        /// Reads the arguments of the creation command, creates the child role and returns it
        /// </summary>
        /// <param name="command">the command</param>
        /// <returns>The result of creating the child</returns>
        private CommandResult ExecuteCreation(ICommand command)
        {
            // Both arguments are cast directly, so an argument of the wrong type throws
            // InvalidCastException.
            string aggregationName = (string)command.Arguments["AggregationName"];
            IDictionary<string, object> initializer = (IDictionary<string, object>)command.Arguments["Initializer"];

            IDictionary<string, object> initializedProperties;
            IDictionary<string, object> childResolutionInformation;
            ClassifyInitializers(initializer, out initializedProperties, out childResolutionInformation);

            RoleBase createdObject;
            var result = ExecuteCreation(aggregationName, childResolutionInformation, initializedProperties, out createdObject);
            // The created role is returned even when the result is a failure, so a script may
            // receive a child whose property setup failed.
            return Utilities.CreateCommandResult(result, WorkingContext, createdObject);
        }
    }
}
