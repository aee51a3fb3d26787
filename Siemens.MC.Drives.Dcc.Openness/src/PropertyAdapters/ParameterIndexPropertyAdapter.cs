/*
 * Registers the property name "ArrayIndex" for parameter roles but supports neither reading nor
 * writing it. Both accessors throw a DCC exception carrying OperationNotSupported, built with the
 * working context given at construction.
 */
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.Openness.DccExceptions;
using Siemens.MC.Drives.Dcc.Openness.Roles;

namespace Siemens.MC.Drives.Dcc.Openness.PropertyAdapters
{
    internal class ParameterIndexPropertyAdapter : ParameterRolePropertyAdapter<int>
    {
        #region Fields

        /// <summary>
        /// Kept only to build those exceptions.
        /// </summary>
        private readonly IWorkingContext m_WorkingContext;
        public const string s_PropertyName = "ArrayIndex";

        #endregion

        public ParameterIndexPropertyAdapter(DccParameterRole propertyOwner, IWorkingContext workingContext) : base(propertyOwner)
        {
            m_WorkingContext = workingContext;
        }

        public override int PropertyValue
        {
            get
            {
                throw DccExceptionFactory.CreateDccException(SinamicsResult.OperationNotSupported, m_WorkingContext);
            }
            set
            {
                throw DccExceptionFactory.CreateDccException(SinamicsResult.OperationNotSupported, m_WorkingContext);
            }
        }

        public override string PropertyName => s_PropertyName;
    }
}
