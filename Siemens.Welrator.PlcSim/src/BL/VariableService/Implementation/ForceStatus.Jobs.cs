using Siemens.Automation.OMSPlus.Managed;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Implementation {
	public partial class ForceStatus {
		/// <summary>
		/// The TIS subsystem, whose children are the controller's jobs.
		/// </summary>
		const uint TisSubsystemRid = 11;
		const uint EnableAid = 2687;
		const uint TriggerAid = 2694;
		const uint RequestAid = 2693;

		/// <summary>
		/// Explores the controller's jobs and tracks the forces of those that are force jobs. Records the job counter
		/// that asked for it and raises Changed.
		/// </summary>
		void ExploreJobs(object state) {
			lock(SyncObject) {
				if(Disposed || !Oms.IsConnected())
					return;
				m_ModifyingJobChangeCounter = m_NewModifyingJobChangeCounter;
				m_SkippedExploreCount = 0;
				Object[] jobs = null;
				int count = 0;
				if(Oms.Current.Explore(new Rid(TisSubsystemRid), new Aid(0), false, null, null, ref jobs, ref count).Failed || jobs == null)
					return;
				foreach(Object job in jobs) {
					RecreateJob(job.RID.RID, false, Read<bool>(job, EnableAid), Read<byte[]>(job, TriggerAid), Read<byte[]>(job, RequestAid), null);
				}
				Changed();
			}
		}

		static T Read<T>(Object job, uint aid) {
			var value = new Value();
			T result = default(T);
			if(job.GetVariable(new Aid(aid), value).Succeeded)
				value.GetValue(ref result);
			return result;
		}
	}
}
