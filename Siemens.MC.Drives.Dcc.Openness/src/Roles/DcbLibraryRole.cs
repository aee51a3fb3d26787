using Siemens.Automation.Basics.Browsing;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Openness.PropertyAdapters;
using System;
using Siemens.Automation.Basics;

namespace Siemens.MC.Drives.Dcc.Openness.Roles
{
    /// <summary>
    /// Exposes a DCB library's descriptor as two named properties, "LibraryName" and "Version". It
    /// has no parent, so in browsing it sits at the top with nothing above it.
    /// </summary>
    internal class DcbLibraryRole : RoleBase
    {
        private readonly DccOaApplicationDescriptor m_DccOaApplicationDescriptor;

        public DcbLibraryRole(DccOaApplicationDescriptor dccOaApplicationDescriptor, IWorkingContext workingContext)
            : base(workingContext)
        {
            m_DccOaApplicationDescriptor = dccOaApplicationDescriptor;
        }

        //------------------------------------------------------------------------
        #region IBrowsable implementation

        internal override IBrowsable Parent
        {
            // A null parent makes this role a root: browsing upward stops here.
            get { return null; }
        }

        #endregion
        //------------------------------------------------------------------------

        //------------------------------------------------------------------------
        #region RoleBase Overrides

        public override IDccPropertyAdapter InternalGetPropertyAdapter(string name)
        {
            switch (name)
            {
                case "LibraryName":
                    // The descriptor value is read at the moment the adapter is built and is
                    // handed to it.
                    return new DirectPropertyAdapter<String>(this, "LibraryName", m_DccOaApplicationDescriptor.LibraryName);
                case "Version":
                    // The four descriptor parts are cast to int and combined. For example, major
                    // 1, minor 2, service pack 3 and hotfix 4 give Version 1.2.3.4.
                    return new DirectPropertyAdapter<Version>(this, "Version", new Version((int)m_DccOaApplicationDescriptor.MajorVersion,
                        (int)m_DccOaApplicationDescriptor.MinorVersion, (int)m_DccOaApplicationDescriptor.ServicePackVersion, (int)m_DccOaApplicationDescriptor.HotfixVersion));
            }
            // Any other property name has no adapter here.
            return null;
        }

        #endregion
        //------------------------------------------------------------------------
    }
}
