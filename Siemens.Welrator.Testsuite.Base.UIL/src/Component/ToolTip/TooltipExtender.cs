using System;
using System.Linq;
using Siemens.Automation.OnlineHelp;
using Siemens.Automation.UI.Controls;

namespace Siemens.Welrator.Testsuite.Base.UIL.Component.ToolTip
{
   /// <summary>
   /// Registers with given tool tip provider and sets data for tool tip requests.
   /// </summary>
   public class TooltipExtender
      : IToolTipNotifications<ToolTipInfoEventArgs>, ILinkClick, IDisposable
   {
      #region Private typed constants
      #endregion

      #region Private typed readonly variables

      // This flag is used to determine whether calls to public methods like void Dispose()
      // after object disposal.
      private bool m_Disposed;
      private readonly ITipInfoProvider m_TipInfoProvider;
      /// <summary>
      /// Serializes the add and remove accessors of both custom events so that concurrent
      /// subscriptions do not lose handlers; raising reads the delegate field without taking this
      /// lock.
      /// </summary>
      private readonly object m_Lock = new object();

      #endregion

      #region Private typed variables

      private ToolTipInfo m_ToolTipInfo;
      private EventHandler<ToolTipInfoEventArgs> ToolTipInfoRequestEventHandlers;
      private EventHandler<LinkClickedEventArgs> LinkClickedEventHandlers;

      #endregion

      #region Constructors and finalizers

      /// <summary>
      /// Construction registers this instance with the tip info provider, so every instance needs
      /// Dispose to unregister it and dispose the provider.
      /// </summary>
      public TooltipExtender()
      {
         // get TipInfo Service
         m_TipInfoProvider = TipInfoProviderFactory.Create();
         // register to the provider to receive notifications
         m_TipInfoProvider.Register(this);

         // data to be set before the tooltip is shown
         m_ToolTipInfo = new ToolTipInfo();
         // The ToolTipInfo events are routed to this instance's handlers; Dispose detaches them
         // again.
         m_ToolTipInfo.ToolTipInfoRequest += ToolTipInfoRequestHandler;
         m_ToolTipInfo.LinkClicked += LinkClickedHandler;
      }

      #endregion

      #region Public events

      /// <summary>
      /// If tooltip question is asked, this event occurred
      /// </summary>
      public event EventHandler<ToolTipInfoEventArgs> ToolTipInfoRequest
      {
         add
         {
            lock (m_Lock)
            {
               ToolTipInfoRequestEventHandlers += value;
            }
         }

         remove
         {
            lock (m_Lock)
            {
               ToolTipInfoRequestEventHandlers -= value;
            }
         }
      }

      #endregion

      #region Public methods and operators

      public bool HandleF1Help(string helpId)
      {
         return HandleContextHelpRequest(helpId);
      }

      #endregion

      #region Private methods

      private bool HandleContextHelpRequest(string helpId)
      {
         // The provider is asked only when helpId has content; null or empty returns false.
         return !string.IsNullOrEmpty(helpId) && m_TipInfoProvider.ShowContextHelp(helpId);
      }

      /// <summary>
      /// Create the links and set the right help id.
      /// </summary>
      /// <param name="args"></param>
      private void HandleToolTipInfoRequest(ToolTipInfoEventArgs args)
      {
         // Every request gets the same help ID, whatever control triggered it.
         args.HelpID = "oh-hlp:TestSuiteOLH_/1";
      }

      /// <summary>
      /// Hook of the ToolTipInfoRequestHandler
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void ToolTipInfoRequestHandler(object sender, ToolTipInfoEventArgs e)
      {
         if (e == null)
         {
            throw new ArgumentNullException("e", "ToolTipInfoRequestHandler(): ToolTipInfoEventArgs are null");
         }

         // Mouse-focus requests are cancelled; every other reason receives the help ID.
         if (e.Reason == ToolTipReason.ToolTipMouseFocus)
         {
            //clear ongoing query
            e.Cancel = true;
         }
         else
         {
            HandleToolTipInfoRequest(e);
            ToolTipInfoRequestEventHandlers?.Invoke(this, e);
         }
      }

      /// <summary>
      /// Hook for link clicked event.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void LinkClickedHandler(object sender, LinkClickedEventArgs e)
      {
         HandleLinkClicked(e);
      }

      /// <summary>
      ///   Method to handle the link clicked event.
      /// </summary>
      /// <param name="args"></param>
      private void HandleLinkClicked(LinkClickedEventArgs args)
      {
         // Raise the event.
         RaiseLinkClickedEvent(args);
      }

      /// <summary>
      ///   Method for raising <see cref="LinkClickedEventArgs" />.
      /// </summary>
      /// <param name="eventArgs">Specified event arguments for the event.</param>
      private void RaiseLinkClickedEvent(LinkClickedEventArgs eventArgs)
      {
         // The delegate is copied first so that an unsubscribe between the null check and the call
         // cannot leave a null reference.
         EventHandler<LinkClickedEventArgs> local = LinkClickedEventHandlers;
         local?.Invoke(this, eventArgs);
      }

      #endregion

      #region Dispose methods

      public event EventHandler<LinkClickedEventArgs> LinkClicked
      {
         add
         {
            lock (m_Lock)
            {
               LinkClickedEventHandlers += value;
            }
         }

         remove
         {
            lock (m_Lock)
            {
               LinkClickedEventHandlers -= value;
            }
         }
      }

      /// <summary>
      /// Disposes the TooltipExtender. Called from Dispose and finalize.
      /// </summary>
      /// <param name="disposing">True for disposing. False for calling from finalize.</param>
      protected virtual void Dispose(bool disposing)
      {
         // Repeated calls skip the whole body, so the provider is unregistered and disposed at
         // most once.
         if (!m_Disposed)
         {
            if (disposing)
            {
               // DEVELOPER NOTE: dispose necessary subsystems here.
               m_TipInfoProvider.Unregister(this);
               // Unregistering comes first, while the provider is still alive.
               m_TipInfoProvider.Dispose();
            }

            // This part also runs when disposing is false; clearing the field makes any later pass
            // skip it.
            if (m_ToolTipInfo != null)
            {
               m_ToolTipInfo.LinkClicked -= LinkClickedHandler;
               m_ToolTipInfo.ToolTipInfoRequest -= ToolTipInfoRequestHandler;
               m_ToolTipInfo = null;
            }
         }

         m_Disposed = true;
      }

      /// <summary>
      /// IDisposable implementation to dispose the TooltipExtender
      /// </summary>
      public void Dispose()
      {
         Dispose(true);
         // Cleanup has already run, so the runtime is told not to finalize this object.
         GC.SuppressFinalize(this);
      }

      #endregion
   }
}
