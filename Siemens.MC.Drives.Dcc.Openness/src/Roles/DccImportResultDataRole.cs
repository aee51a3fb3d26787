/*
 * Read-only role that carries the parameter-number remapping produced by an import. It exposes
 * that mapping as a single named property under an explicitly given parent. The dictionary
 * reference passed in is stored and handed to the property adapter as is.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using Siemens.MC.Drives.Dcc.Openness.PropertyAdapters;

namespace Siemens.MC.Drives.Dcc.Openness.Roles
{
    internal class DccImportResultDataRole:RoleBase
    {
        #region fields

        /// <summary>
        /// Maps parameter numbers to their remapped numbers.
        /// </summary>
        private readonly Dictionary<UInt16, UInt16> m_RemappedParameters;

        #endregion

        #region construtors
        #region Constructors
        public DccImportResultDataRole(IBrowsable parent, IWorkingContext workingContext, Dictionary<UInt16, UInt16> remappedParameters) :base(workingContext)
        {
            // Parent is set directly from the argument because this role wraps no engineering
            // object to derive one from.
            Parent = parent;
            m_RemappedParameters = remappedParameters;
        }

        #endregion


        #endregion

        #region property
      
        internal override IBrowsable Parent { get; }
        #endregion

        #region method
        public override IDccPropertyAdapter InternalGetPropertyAdapter(string name)
        {
            // A null name fails verification. Every name other than the remapped-parameter
            // property returns null.
            Argument.VerifyNotNull(name, nameof(name));

            if (name == PropertyName.s_RemappedParameterNumbers)
            {
                return new DirectPropertyAdapter<Dictionary<UInt16, UInt16>>(
                    this,
                    PropertyName.s_RemappedParameterNumbers,
                    m_RemappedParameters);
            }

            return null;
        }
        #endregion
    }
}
