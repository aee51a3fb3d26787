namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.ScopeSelector {
    using System;

    using Siemens.Automation.FrameApplication.ObjectSelector;

    /// <summary>
    /// The default implementation of ScopeSelector session state
    /// 
    /// This object tracks the control size of the ScopeSelector. <see cref="IObjectSelectorSessionState" />
    /// is a abstraction into a session state of the ScopeSelector control.
    /// </summary>
    [Serializable]
    internal class ScopeSelectorSessionState : IObjectSelectorSessionState, IServiceProvider {
        /// <summary>
        /// The class is Serializable, so this field must stay a serializable type. Size is one.
        /// </summary>
        private System.Drawing.Size m_ControlSize;
        /// <summary>
        /// Serves at once as the initial height, the lower bound for any set height and the
        /// reported MinimumHeight.
        /// </summary>
        private const int DefaultHeight = 264;
        /// <summary>
        /// Instantiates an instance of ScopeSelectorSessionState
        /// </summary>
        public ScopeSelectorSessionState() {
            // The initial size is 300 by 264.
            m_ControlSize = new System.Drawing.Size(300, DefaultHeight);
        }

        #region IObjectSelectorSessionState Members
        /// <summary>
        /// Gets or sets the size of the ScopeSelector control.
        /// The height is never set below the default height.
        /// </summary>
        System.Drawing.Size IObjectSelectorSessionState.ControlSize {
            get {
                return m_ControlSize;
            }

            set {
                // Only the height is clamped. For example, setting 400x200 stores 400x264. Width
                // is kept as given, including zero or negative values.
                m_ControlSize = value;
                if (m_ControlSize.Height < DefaultHeight) {
                    m_ControlSize.Height = DefaultHeight;
                }
            }
        }

        /// <summary>
        /// Returns the minimum height for the control. This is useful when the higher layer
        /// internally computes the consumed height in the run-time.
        /// </summary>
        int IObjectSelectorSessionState.MinimumHeight {
            get {
                return DefaultHeight;
            }
        }

        #endregion

        #region IServiceProvider Members

        /// <summary>
        /// Returns an instance of the specified service.
        /// </summary>
        /// <param name="serviceType">
        /// The type of the service requested as a service type.
        /// This can be the interface IObjectSelectorSessionState.
        /// </param>
        /// <returns>An instance of the requested service type.</returns>
        object IServiceProvider.GetService(Type serviceType) {
            // Only an exact match with the interface type returns this instance. Any other type,
            // including the class's own type, yields null.
            if (serviceType == typeof(IObjectSelectorSessionState)) {
                return this;
            }
            return null;
        }

        #endregion
    }
}
