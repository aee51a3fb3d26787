/*
 * Hosts the scan control panel and also takes part in the working-context lifecycle. Attach stores
 * the given context and reports success. SetPayload resolves a ScanControlControl from Ioc into
 * Control, and Close disposes it when present. Clone returns null, and the other lifecycle,
 * service and session members do nothing.
 */
using System;
using System.Runtime.CompilerServices;
using Siemens.Automation.Basics;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.WindowManager;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.Application.Application.TaskCard
{
	internal class ScanControlView : IView, IServiceProvider, IViewSessionState, IDlc, IViewDomainLogic
	{
		public bool Attach(IWorkingContext workingContext)
		{
			WorkingContext = workingContext;
			// This always returns true, so attaching never fails, whatever context is passed.
			return true;
		}

		public IViewFrame ViewFrame { get; set; }

		public System.Windows.Forms.Control Control { get; private set; }

		public IWorkingContext WorkingContext { get; set; }

		public void PostAttach()
		{
		}

		public void PreDetach()
		{
		}

		public void Detach()
		{
		}

		public IDlc Clone(IWorkingContext workingContext)
		{
			return null;
		}

		/// <summary>
		/// CanUnload and ClassName have no setter and are never assigned, so they keep their
		/// default values; ClassName stays null.
		/// </summary>
		public PreDetachResults CanUnload { get; }
		public string ClassName { get; }

		public object GetService(Type serviceType)
		{
			return null;
		}

		public void SetDomainLogic(IViewDomainLogic domainLogic)
		{
		}

		public bool CanClose()
		{
			return true;
		}

		public void Close()
		{
			System.Windows.Forms.Control control = Control;
			// Close can run before SetPayload has created a control, so a null Control is skipped.
			if (control != null)
			{
				control.Dispose();
			}
		}

		public void SetPayload(object payload)
		{
			Control = Ioc.Resolve<ScanControlControl>();
		}

		public void SetView(IView view)
		{
		}

		public object GetSession(SessionReason sessionReason)
		{
			return null;
		}

		public void RestoreSession(object session, SessionReason sessionReason)
		{
		}
	}
}
