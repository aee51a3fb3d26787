/*
 * Picks one of two simulation table view implementations at construction, based on a feature flag,
 * and forwards every lifecycle, cloning, service, payload, frame and session call to it unchanged.
 * The wrapper keeps no state besides the chosen view, so its behavior is that view's behavior.
 */
namespace Siemens.Welrator.PlcSim.SimTable
{
   using System;
   using System.Windows.Forms;

   using Siemens.Automation.Basics;
   using Siemens.Automation.DomainServices.DomainGrid;
   using Siemens.Welrator.PlcSim.SimTable.BrowsableGrid;
   using Siemens.Automation.FrameApplication;
   using Siemens.Automation.FrameApplication.WindowManager;
   using Siemens.Automation.Features;

   using FeatureSet = Siemens.Automation.Features.FeatureSet;

   public class SimTableFeatureToggleView : IDlc, IView, IServiceProvider, IViewSessionState
   {
      private IView View { get; }

      /// <summary>
      /// These casts are evaluated on each access and require the chosen view to also implement
      /// IViewSessionState and IDlc; a view that does not would throw InvalidCastException at the
      /// first forwarded call, not at construction.
      /// </summary>
      private IViewSessionState ViewSessionState => (IViewSessionState)View;

      private IDlc Dlc => (IDlc)View;

      public SimTableFeatureToggleView()
      {
         // The flag is read only here, so changing it later affects only views created afterwards;
         // with the flag on, the browsable grid view is used, otherwise the domain grid view.
         View = FeatureSet.Current.IsEnabled("SimTable-BrowsableGrid") ? (IView)new BrowsableGrid.SimTableView() : new DomainGrid.SimTableView();
      }

      public bool Attach(IWorkingContext workingContext)
      {
         return Dlc.Attach(workingContext);
      }

      public void PostAttach()
      {
         Dlc.PostAttach();
      }

      public void PreDetach()
      {
         Dlc.PreDetach();
      }

      public void Detach()
      {
         Dlc.Detach();
      }

      /// <summary>
      /// The returned clone comes from the inner view, so it is not wrapped in a new toggle view.
      /// </summary>
      public IDlc Clone(IWorkingContext workingContext)
      {
         return Dlc.Clone(workingContext);
      }

      public PreDetachResults CanUnload => Dlc.CanUnload;

      public string ClassName => Dlc.ClassName;

      public IWorkingContext WorkingContext => Dlc.WorkingContext;

      public object GetService(Type serviceType)
      {
         return View.GetService(serviceType);
      }

      public void SetDomainLogic(IViewDomainLogic domainLogic)
      {
         View.SetDomainLogic(domainLogic);
      }

      public bool CanClose()
      {
         return View.CanClose();
      }

      public void Close()
      {
         View.Close();
      }

      public void SetPayload(object payload)
      {
         View.SetPayload(payload);
      }

      public IViewFrame ViewFrame
      {
         get => View.ViewFrame;
         set => View.ViewFrame = value;
      }

      public Control Control => View.Control;

      public object GetSession(SessionReason sessionReason)
      {
         return ViewSessionState.GetSession(sessionReason);
      }

      public void RestoreSession(object session, SessionReason sessionReason)
      {
         ViewSessionState.RestoreSession(session, sessionReason);
      }
   }
}
