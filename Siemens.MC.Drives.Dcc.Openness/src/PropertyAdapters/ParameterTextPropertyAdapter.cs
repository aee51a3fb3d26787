using Siemens.Automation.Basics;
using Siemens.MC.Drives.Dcc.DccLogic;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.PropertyAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.UI;
using Siemens.MC.Drives.Dcc.Openness.DccExceptions;
using Siemens.MC.Drives.Dcc.Openness.Roles;

namespace Siemens.MC.Drives.Dcc.Openness.PropertyAdapters
{
    /// <summary>
    /// Adapter to give access to the property ParameterText of the business layer of DCC Editor 
    /// to the  property ParameterText of the param role of the openness layer of the CFC editor.
    /// </summary>
    internal class ParameterTextPropertyAdapter : ParameterRolePropertyAdapter<string>
    {
        /// <summary>
        /// Name of the adapter's parameter.
        /// </summary>
        public const string s_PropertyName = "ParameterText";
        private readonly IWorkingContext m_WorkingContext;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterTextPropertyAdapter"/> class.
        /// </summary>
        /// <param name="propertyOwner">The param instance whose property is accessed.</param>
        /// <param name="workingContext">The workingContext object.</param>
        public ParameterTextPropertyAdapter(DccParameterRole propertyOwner, IWorkingContext workingContext)
            : base(propertyOwner)
        {
            m_WorkingContext = workingContext;
        }

        /// <summary>
        /// Gets or sets the Described name of the parameter (string).
        /// </summary>
        public override string PropertyValue
        {
            get
            {
                // The text is read from the associated block pin, not from the parameter itself.
                return DccObject.AssociatedPin.PeelAs<UBlockPin>().ParameterText;
            }
            set
            {
                // Validation runs on every write, even when the text is unchanged. This differs
                // from ParameterNumber, which skips identical values.
                DccUIResult sinamicsUIResult = new ParameterPropertyValidator(m_WorkingContext, DccObject).ValidateParameterText(value);
                if (!sinamicsUIResult.IsOK)
                {
                    // A rejected text raises a DCC exception before anything is written, so the
                    // pin keeps its old text.
                    throw DccExceptionFactory.CreateDccException(sinamicsUIResult, m_WorkingContext);
                }
                // Written through the pin's ModifyParameter under the ParameterText name, which is
                // the same pin the getter reads from.
                DccObject.AssociatedPin.PeelAs<UBlockPin>().ModifyParameter(m_WorkingContext, s_PropertyName, value, false);         
            }
        }

        /// <sl:RedundantOverrideAttribute />
        public override bool ReadOnly => false;

        /// <sl:RedundantOverrideAttribute />
        public override string PropertyName => s_PropertyName;
    }
}
