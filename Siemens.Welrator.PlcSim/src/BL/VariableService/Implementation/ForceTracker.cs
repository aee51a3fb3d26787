/*
 * Keeps forced bit offsets per area, both per job and as a union over all jobs. A job can then be
 * removed without clearing bits that another job still forces. The class has no locking of its
 * own.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
namespace Siemens.Welrator.PlcSim.BL.VariableService.Implementation {
	class ForceTracker: INotifyPropertyChanged {
		/// <summary>
		/// Job RID to area to bit offsets; RemoveJob rebuilds the union from this map.
		/// </summary>
		readonly Dictionary<uint, Dictionary<Area, HashSet<long>>> ForceJobs = new Dictionary<uint, Dictionary<Area, HashSet<long>>>();
		readonly Dictionary<Area, HashSet<long>> ForcedBits = new Dictionary<Area, HashSet<long>>();

		/// <summary>
		/// Returns the live set, creating an empty one for an unseen area, so callers see later
		/// changes.
		/// </summary>
		public HashSet<long> GetForcedBits(Area area) {
			if(!ForcedBits.ContainsKey(area))
				ForcedBits[area] = new HashSet<long>();
			return ForcedBits[area];
		}

		public void Clear() {
			ForcedBits.Clear();
			ForceJobs.Clear();
		}

		public void AddForceFromJob(uint jobId, Area area, byte[] value, IEnumerable<long> bits) {
			// Materialised once because both maps consume the bits.
			List<long> bitsList = bits.ToList();

			if(!ForcedBits.ContainsKey(area))
				ForcedBits[area] = new HashSet<long>();

			ForcedBits[area].UnionWith(bitsList);


			if(!ForceJobs.ContainsKey(jobId))
				ForceJobs[jobId] = new Dictionary<Area, HashSet<long>>();

			if(!ForceJobs[jobId].ContainsKey(area))
				ForceJobs[jobId][area] = new HashSet<long>();

			ForceJobs[jobId][area].UnionWith(bitsList);

			ForcedBits[area].UnionWith(bitsList);
		}

		/// <summary>
		/// Example: job 1 forces {0,1} and job 2 forces {1,2} in one area; removing job 1 leaves
		/// {1,2}. Unknown jobs are ignored.
		/// </summary>
		public void RemoveJob(uint jobId) {
			if(!ForceJobs.ContainsKey(jobId))
				return;

			foreach(KeyValuePair<Area, HashSet<long>> val in ForceJobs[jobId]) {
				if(!ForcedBits.ContainsKey(val.Key))
					ForcedBits[val.Key] = new HashSet<long>();
				ForcedBits[val.Key].ExceptWith(val.Value);
				// Bits that other jobs still force in this area are put back.
				foreach(KeyValuePair<uint, Dictionary<Area, HashSet<long>>> job in ForceJobs)
					if(job.Key != jobId && job.Value.ContainsKey(val.Key))
						ForcedBits[val.Key].UnionWith(job.Value[val.Key]);
			}

			ForceJobs.Remove(jobId);
		}

		public event PropertyChangedEventHandler PropertyChanged;
	}
}
