using System;
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Dcc.DccLogic;
using Siemens.MC.Drives.Dcc.Common;
using Siemens.MC.Drives.Dcc.Openness.DccExceptions;
using Siemens.MC.Drives.Dcc.Openness.Roles;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.UI;
using Siemens.MC.Drives.Dcc.DccLogic.PropertyAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;

namespace Siemens.MC.Drives.Dcc.Openness.PropertyAdapters
{
    /// <summary>
    /// Adapter to give access to the property ParameterNumber of the business layer of DCC Editor 
    /// to the  property ParameterNumber of the param role of the openness layer of the CFC editor.
    /// </summary>
    internal class ParameterNumberPropertyAdapter : ParameterRolePropertyAdapter<int>
    {
        private readonly IWorkingContext m_WorkingContext;

        /// <summary>
        /// Name of the adapter's parameter.
        /// </summary>
        public const string s_PropertyName = "ParameterNumber";

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterNumberPropertyAdapter"/> class.
        /// </summary>
        /// <param name="propertyOwner">The param  instance whose property is accessed.</param>
        /// <param name="workingContext">The workingContext object</param>
        public ParameterNumberPropertyAdapter(DccParameterRole propertyOwner, IWorkingContext workingContext)
            : base(propertyOwner)
        {
            m_WorkingContext = workingContext;
        }

        /// <summary>
        /// Gets or sets the ParameterNumber of the param.
        /// </summary>
        public override int PropertyValue
        {
            get
            {
                return DccObject.ParameterNumber;
            }
            set
            {
                UInt16 paramNumber;
                try
                {
                    // The interface passes an int, but parameter numbers are held as UInt16.
                    // Convert.ToUInt16 throws OverflowException for negative values and for values
                    // above 65535, e.g. -1 or 70000.
                    paramNumber = Convert.ToUInt16(value);
                }
                catch (OverflowException)
                {
                    // Out-of-range input is reported as a DCC error carrying the allowed range, 0
                    // to UInt16.MaxValue (65535), rather than as the raw OverflowException.
                    throw DccExceptionFactory.CreateDccException(new SinamicsResult(SinamicsResultCode._4201, new Object[] { 0u, (uint)UInt16.MaxValue }), m_WorkingContext);
                }
                // Writing the current number again is a no-op. Validation and ModifyParameter are
                // both skipped for it.
                if (paramNumber != DccObject.ParameterNumber)
                {
                    DccUIResult sinamicsUIResult = new ParameterPropertyValidator(m_WorkingContext, DccObject)
                           .ValidateParameterNumber(paramNumber.ToString(), out _);
                    if (!sinamicsUIResult.IsOK)
                    {
                        throw DccExceptionFactory.CreateDccException(sinamicsUIResult, m_WorkingContext);
                    }
                    // The change is applied through the associated pin's ModifyParameter under the
                    // ParameterNumber name, not by assigning to the parameter.
                    DccObject.AssociatedPin.PeelAs<UBlockPin>()
                        .ModifyParameter(m_WorkingContext, s_PropertyName, paramNumber, false);
                }
            }
        }

        /// <sl:RedundantOverrideAttribute />
        public override bool ReadOnly => false;

        /// <sl:RedundantOverrideAttribute />
        public override string PropertyName => s_PropertyName; 
    }
}
