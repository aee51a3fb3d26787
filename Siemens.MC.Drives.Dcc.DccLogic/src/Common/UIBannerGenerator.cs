using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.FormattedText;
using Siemens.Automation.Basics.FormattedText.Model;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.WindowManager.FrameInfoArea;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    /// <summary>
    /// Shows a list of messages as a single banner in a view's frame info area. Each Show replaces
    /// the banner from the previous Show.
    /// </summary>
    internal class UIBannerGenerator : IFrameInfoAreaSupportFactory
    {
        /// <summary>
        /// Creates an instance of UIBannerGenerator with given view frame and banner information type
        /// </summary>
        /// <param name="viewFrame">Can use to get banners in current view</param>
        /// <param name="bannerType">The predefined type of information type</param>
        public UIBannerGenerator(object viewFrame, BannerType bannerType)
        {
            // Show does something only when viewFrame is an IServiceProvider, and Hide only when
            // it is an IViewFrame.
            m_ViewFrame = viewFrame;
            m_BannerType = bannerType;
            // Engineering states are always shown as XML
            m_CascadedToolTip = new CascadingToolTip();
            // Every banner receives this dictionary, and nothing in this class adds to it.
            m_LocationNavigators = new Dictionary<string, ILocationNavigator>();
        }

        /// <summary>
        /// Category name of UIBannerGenerator object
        /// </summary>
        private string BannerCategory { get; set; }

        /// <summary>
        /// Implements IFrameInfoAreaSupportFactory to create FrameInfoAreaSupport
        /// </summary>
        /// <returns>FrameInfoAreaSupport</returns>
        FrameInfoAreaSupport IFrameInfoAreaSupportFactory.Create()
        {
            // The content is built from the tooltip set by the latest Show.
            return CreateFrameInfoAreaSupport();
        }

        /// <summary>
        /// Show the concatenated messages in the UI banner
        /// </summary>
        /// <param name="messages">Messages</param>
        public void Show(List<string> messages)
        {
            // The tooltip is set before the page is registered so that Create sees the new
            // messages.
            SetXmlToolTip(messages);
            RefreshPage();
        }

        /// <summary>
        /// Hide the UI banner
        /// </summary>
        public void Hide()
        {
            RemovePage();
        }

        #region Private Members

        /// <summary>
        /// Sets xml tooltip with the given messages
        /// </summary>
        /// <param name="messages">Messages which will be set to Xml tooltip</param>
        private void SetXmlToolTip(List<string> messages)
        {
            m_CascadedToolTip.Clear();
            string xmlToolTip = CreateXmlToolTip(messages);
            // The cleared instance is replaced by one freshly parsed from the XML.
            m_CascadedToolTip = xmlToolTip.CreateFromXml<CascadingToolTip>();
        }

        /// <summary>
        /// Creates an Xml tooltip with the given messages
        /// </summary>
        /// <param name="messages">Messages which will be shown on Xml tooltip</param>
        private string CreateXmlToolTip(List<string> messages)
        {
            StringBuilder bodyText = new StringBuilder("<p>");
            // Null or empty lists and empty entries are skipped. The separator goes only between
            // kept messages, so ["a", "", "b"] gives "<p>a<br/>---<br/>b</p>". With nothing left,
            // the body is "<p></p>".
            if (messages != null && messages.Count > 0)
            {
                string separator = string.Empty;
                foreach (string message in messages)
                {
                    if (!string.IsNullOrEmpty(message))
                    {
                        // Message text is escaped before it goes into the XML, so characters such
                        // as < in a message are kept as text.
                        bodyText.Append(separator + EncodeSpecialCharsToReadableXmlText(message));
                        separator = "<br/>---<br/>";
                    }
                }
            }
            bodyText.Append("</p>");
            return string.Format(
                "<?xml version=\"1.0\" encoding=\"utf-16\"?><CascadingTooltip xmlns=\"http://www.siemens.com/Industry/2009/10/01/Automation/FormattedText\"><body>{0}</body></CascadingTooltip>",
                bodyText);
        }

        /// <summary>
        /// Creates a FrameInfoAreaSupport
        /// </summary>
        /// <returns>FrameInfoAreaSupport</returns>
        private FrameInfoAreaSupport CreateFrameInfoAreaSupport()
        {
            var svTipInfo = TipInfoFactory.CreateTipInfo(m_CascadedToolTip as CascadingToolTip);
            return new FrameInfoAreaSupport(new FrameInfoAreaSupportParams(svTipInfo, m_BannerType, 100)
                                                {LocationNavigators = m_LocationNavigators});
        }

        /// <summary>
        /// Returns FrameInfoArea for given view frame. Can be null is ViewFrame is not a service provider or could not find FrameInfoArea.
        /// </summary>
        /// <returns>Frame info area or null</returns>
        private IFrameInfoArea GetFrameInfoArea()
        {
            var serviceProvider = m_ViewFrame as IServiceProvider;
            var frameInfoArea = serviceProvider?.GetService(typeof(IFrameInfoArea)) as IFrameInfoArea;

            return frameInfoArea;
        }

        /// <summary>
        /// Shows banners on workbench
        /// </summary>
        private void RefreshPage()
        {
            // The info area is looked up again on every Show and stored for later use by Hide.
            m_FrameInfoArea = GetFrameInfoArea();

            if (m_FrameInfoArea != null)
            {
                // The previous banner is removed and a new GUID category is registered, so
                // repeated Show calls never stack banners.
                if (!string.IsNullOrEmpty(BannerCategory))
                {
                    m_FrameInfoArea.RemoveInfo(BannerCategory);
                }
                BannerCategory = Guid.NewGuid().ToString();
                m_FrameInfoArea.SetInfo(BannerCategory, this);
            }
        }


        /// <summary>
        /// Removes banners from workbench
        /// </summary>
        private void RemovePage()
        {
            var sourceFrame = m_ViewFrame as IViewFrame;
            IWorkingContext workingContext = sourceFrame?.WorkingContext;
            bool isAttached = workingContext != null && !workingContext.IsDetached;
            // Hide does nothing when no banner is shown or when the view's working context is
            // missing or detached, and BannerCategory is then kept. It uses the info area stored
            // by the last Show.
            if (BannerCategory != null && isAttached)
            {
                m_FrameInfoArea.RemoveInfo(BannerCategory);
                BannerCategory = null;
            }
        }

        private static string EncodeSpecialCharsToReadableXmlText(string stringToEncode)
        {
            if (string.IsNullOrEmpty(stringToEncode))
            {
                // Empty input returns null, and CreateXmlToolTip passes only non-empty text.
                return null;
            }

            var sb = new StringBuilder();
            sb.Append(stringToEncode);
            // The & must be replaced first. Otherwise the & in entities added later would be
            // escaped again, turning "<" into "&amp;lt;".
            sb.Replace("&", "&amp;");
            sb.Replace(">", "&gt;");
            sb.Replace("<", "&lt;");
            sb.Replace("\"", "&quot;");
            sb.Replace("'", "&apos;");
            sb.Replace("\0", "-");  // Replaces NUL characters to dashes - the validation in BusinessLogic doesn't accept NUL characters.

            return sb.ToString();
        }

        #endregion

        #region Data

        /// ViewFrame
        private readonly object m_ViewFrame;

        /// Collection of LocationNavigators which will be shown in Xml tooltip
        private readonly Dictionary<string, ILocationNavigator> m_LocationNavigators;

        /// BannerType
        private readonly BannerType m_BannerType;

        /// Tooltip (Probably Capsula Tooltip)
        private FormattedText m_CascadedToolTip;

        /// FrameInfoArea
        private IFrameInfoArea m_FrameInfoArea;
        #endregion
    }
}
