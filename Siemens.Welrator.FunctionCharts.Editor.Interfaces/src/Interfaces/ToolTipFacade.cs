/*
 * Merges tool tip notifications from a required IToolTipNotifications source and an optional
 * PropertyView into one pair of ToolTipInfoRequest and LinkClicked events. The constructor
 * subscribes to both sources, and each handler re-raises on the facade with the original sender
 * and arguments, so subscribers can tell which source fired. Dispose removes all four
 * subscriptions and clears the property container; after that no source reaches the handlers, so
 * the facade's events are no longer raised.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.UI.Controls.PropertyViewControl;


namespace Siemens.Welrator.FunctionCharts.Editor.Interfaces
{
    /// <summary>
    /// Facade that reflects traditional tool tip notifications and the
    /// ones from the PropertyViewControl
    /// </summary>
    public sealed class ToolTipFacade : IToolTipNotifications<ToolTipInfoEventArgs>, ILinkClick, IDisposable
    {
        /// <summary>
        /// Primary source; null only after Dispose.
        /// </summary>
        private IToolTipNotifications<ToolTipInfoEventArgs> m_ToolTipEvents = null;
        /// <summary>
        /// Optional second source, used through its IToolTipNotifications interface; null when no
        /// PropertyView was given or after Dispose.
        /// </summary>
        private IToolTipNotifications<ToolTipInfoEventArgs> m_PVCToolTipEvents = null;
        private IPropertyContainer m_PropertyContainer = null;

        #region IPropertyContainerProvider Members

        /// <summary>
        /// A null toolTip throws ArgumentNullException; a null propertyViewControl is allowed and
        /// leaves only the primary source wired.
        /// </summary>
        public ToolTipFacade(IToolTipNotifications<ToolTipInfoEventArgs> toolTip, PropertyView propertyViewControl)
        {
            if (toolTip == null)
            {
                throw new ArgumentNullException("toolTip", "A reference to a IToolTipNotifications interface needs to be specified!");
            }
            this.m_ToolTipEvents = toolTip;
            if (this.m_ToolTipEvents != null)
            {
                this.m_ToolTipEvents.LinkClicked += new EventHandler<LinkClickedEventArgs>(ToolTipNotification_LinkClicked);
                this.m_ToolTipEvents.ToolTipInfoRequest += new EventHandler<ToolTipInfoEventArgs>(ToolTipNotification_ToolTipInfoRequest);
            }
            this.m_PVCToolTipEvents = propertyViewControl;
            if (this.m_PVCToolTipEvents != null)
            {
                this.m_PVCToolTipEvents.LinkClicked += new EventHandler<LinkClickedEventArgs>(ToolTipNotification_LinkClicked);
                this.m_PVCToolTipEvents.ToolTipInfoRequest += new EventHandler<ToolTipInfoEventArgs>(PVCToolTipEvents_ToolTipInfoRequest);
            }
        }

        /// <summary>
        /// The setter keeps the value only while the primary source is attached; once Dispose has
        /// cleared m_ToolTipEvents, any assignment stores null.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
        public IPropertyContainer PropertyContainer
        {
            set
            {
                if( m_ToolTipEvents != null )
                    this.m_PropertyContainer = value;
                else
                    this.m_PropertyContainer = null;
            }
            get 
            {
                return this.m_PropertyContainer;
            }
        }

        /// <summary>
        /// Interesting event typically for property browsing scenario
        /// </summary>
        public event EventHandler<ToolTipInfoEventArgs> ToolTipInfoRequest;

        /// <summary>
        /// Raised for link clicks from either source, with that source as sender.
        /// </summary>
        public event EventHandler<LinkClickedEventArgs> LinkClicked;

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Fields are set to null after detaching, so a second call finds nothing to detach and
        /// does nothing.
        /// </summary>
        public void Dispose()
        {
            if (m_PVCToolTipEvents != null)
            {
                this.m_PVCToolTipEvents.LinkClicked -= new EventHandler<LinkClickedEventArgs>(ToolTipNotification_LinkClicked);
                this.m_PVCToolTipEvents.ToolTipInfoRequest -= new EventHandler<ToolTipInfoEventArgs>(PVCToolTipEvents_ToolTipInfoRequest);
                this.m_PVCToolTipEvents = null;
            }
            if (m_ToolTipEvents != null)
            {
                this.m_ToolTipEvents.LinkClicked -= new EventHandler<LinkClickedEventArgs>(ToolTipNotification_LinkClicked);
                this.m_ToolTipEvents.ToolTipInfoRequest -= new EventHandler<ToolTipInfoEventArgs>(ToolTipNotification_ToolTipInfoRequest);
                m_ToolTipEvents = null;
            }
            this.m_PropertyContainer = null;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Request handler for the PropertyView; passes sender and args through unchanged and skips
        /// raising when nobody has subscribed.
        /// </summary>
        private void PVCToolTipEvents_ToolTipInfoRequest(object sender, ToolTipInfoEventArgs e)
        {
            if (this.ToolTipInfoRequest != null)
            {
                this.ToolTipInfoRequest(sender, e);
            }
        }
        
        /// <summary>
        /// Request handler for the primary source, same pass-through as the PropertyView handler.
        /// </summary>
        private void ToolTipNotification_ToolTipInfoRequest(object sender, ToolTipInfoEventArgs e)
        {
            if (this.ToolTipInfoRequest != null)
            {
                this.ToolTipInfoRequest(sender, e);
            }
        }

        /// <summary>
        /// One handler serves link clicks from both sources, since it adds nothing per source.
        /// </summary>
        private void ToolTipNotification_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            if (this.LinkClicked != null)
            {
                this.LinkClicked(sender, e);
            }
        }

        #endregion
    }
}
