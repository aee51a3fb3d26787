using Siemens.Automation.Setup.Sia.Gui.Controls;

namespace Siemens.Automation.Setup.Sia.Gui {
    /// <summary>
    /// The class represents the result of a form.
    /// </summary>
    class FormResult
    {
        /// <summary>
        /// The desired navigation order.
        /// </summary>
        private NavigationDirection m_eNavigation;

        /// <summary>
        /// Gets or sets the desired navigation order.
        /// </summary>
        public NavigationDirection Navigation
        {
            // The stored direction is returned unchanged; this result object applies no checks of
            // its own to the value set here.
            get { return m_eNavigation; }
            set { m_eNavigation = value; }
        }
    }
}
