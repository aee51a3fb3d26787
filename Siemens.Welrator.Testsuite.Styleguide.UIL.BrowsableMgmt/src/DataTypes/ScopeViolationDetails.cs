using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.FeedbackService;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.DataTypes
{
    /// <summary>
    /// Holds the details of a scope violation.
    /// </summary>
    internal struct ScopeViolationDetails
    {
        /// <summary>
        /// Gets or sets feedbackmessage type.
        /// </summary>
        public NotificationType Type
        {
            // Being a struct, this is copied on assignment. Setting a property on a copy leaves
            // the original unchanged. In a default instance, Message and Location are null.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets execution state.
        /// </summary>
        public Status ExecutionState
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets message.
        /// </summary>
        public MultilingualText Message
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets location navigator.
        /// </summary>
        public ILocationNavigator Location
        {
            get;
            set;
        }
    }
}
