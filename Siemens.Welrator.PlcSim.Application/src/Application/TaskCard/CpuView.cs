/*
 * Hosts the operator panel in a task card view. SetPayload resolves an OperatorPanelControl from
 * Ioc and exposes it through Control, and Close disposes that control if one exists. The service,
 * domain-logic and session members do nothing or return null.
 */
using System;
using System.Runtime.CompilerServices;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.WindowManager;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.Application.Application.TaskCard
{
	internal class CpuView : IView, IServiceProvider, IViewSessionState, IViewDomainLogic
	{
		public object GetService(Type serviceType)
		{
			return null;
		}

		public void SetDomainLogic(IViewDomainLogic domainLogic)
		{
		}

		public IViewFrame ViewFrame { get; set; }

		public System.Windows.Forms.Control Control { get; private set; }

		public bool CanClose()
		{
			return true;
		}

		public void Close()
		{
			System.Windows.Forms.Control control = Control;
			// If Close runs before SetPayload, Control is still null, so the check skips disposal.
			if (control != null)
			{
				control.Dispose();
			}
		}

		public void SetPayload(object payload)
		{
			Control = Ioc.Resolve<OperatorPanelControl>();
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
