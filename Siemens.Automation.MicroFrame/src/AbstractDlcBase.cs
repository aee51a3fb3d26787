using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Siemens.Automation.Basics;

namespace Siemens.Automation.MicroFrame {
	/// <summary>
	/// Minimalist base class for DLC implementations
	/// </summary>
	/// <remarks>
	/// This base class implements just the very basic infrastructure of a DLC.
	/// </remarks>
	internal abstract class AbstractDlcBase : IDlc {
		private IWorkingContext m_WorkingContext;

		protected AbstractDlcBase() {}

		protected AbstractDlcBase(IWorkingContext workingContext) {
			m_WorkingContext = workingContext;
		}

		public IWorkingContext WorkingContext {
			get { return m_WorkingContext; }
		}

		/// <summary>
		/// Unloading is never vetoed.
		/// </summary>
		public PreDetachResults CanUnload {
			get { return PreDetachResults.AllowUnload; }
		}

		public string ClassName {
			get { return GetType().FullName; }
		}

		public virtual bool Attach(IWorkingContext workingContext) {
			m_WorkingContext = workingContext;
			return true;
		}

		public virtual void PostAttach() { }

		public virtual void PreDetach() { }

		public virtual void Detach() { }

		/// <summary>
		/// The virtual Detach runs first, so overrides can still use WorkingContext. The context is
		/// cleared only after that.
		/// </summary>
		void IDlc.Detach() {
			Detach();
			m_WorkingContext = null;
		}

		public IDlc Clone(IWorkingContext workingContext) {
			return null;
		}
	}
}
