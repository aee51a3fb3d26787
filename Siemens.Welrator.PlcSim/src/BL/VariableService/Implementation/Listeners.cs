/*
 * Maps addresses to ListenSubscription objects and keeps the address set in step with their
 * handlers. Add creates an entry on first use and wires its AllHandlersRemoved to drop the entry
 * and raise AddressesChanged. SendResult routes results to an entry. Dictionary access is locked
 * on the dictionary itself, and handlers run while that lock is held. SplitIntoGroupsOf partitions
 * the addresses into Listeners that share the entries.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
namespace Siemens.Welrator.PlcSim.BL.VariableService.Implementation {
	public class Listeners {
		private readonly Dictionary<Address, ListenSubscription> Subscriptions;

		[SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Bad rule for internal and/or non-Winforms GUI design")]
		public event Action AddressesChanged = () => { };
		public Listeners() {
			Subscriptions = new Dictionary<Address, ListenSubscription>();
		}
		/// <summary>
		/// Keeps the given dictionary itself, not a copy; SplitIntoGroupsOf passes freshly built
		/// ones.
		/// </summary>
		public Listeners(Dictionary<Address, ListenSubscription> subscriptions) {
			Subscriptions = subscriptions;
		}

		/// <summary>
		/// AddressesChanged for a new address is raised after the lock is released. For an existing
		/// address, the new handler gets the last result replayed while the lock is held.
		/// </summary>
		internal void Add(Address address, Action<MonitorResult> handler) {
			bool isNewAddress;
			lock(Subscriptions) {
				isNewAddress = !Subscriptions.ContainsKey(address);
				if(isNewAddress) {
					ListenSubscription ls = new ListenSubscription();
					Subscriptions[address] = ls;
					ls.AllHandlersRemoved += () => {
						Subscriptions.Remove(address);
						AddressesChanged();
					};
				}
				Subscriptions[address].ValueReceived += handler;
			}
			if(isNewAddress)
				AddressesChanged();
		}

		/// <summary>
		/// Dropping the last handler raises AllHandlersRemoved, which removes the address and
		/// raises AddressesChanged inside this lock. Unknown addresses are ignored.
		/// </summary>
		internal void Remove( Address address, Action<MonitorResult> handler ) {
			lock(Subscriptions) {
				if(!Subscriptions.ContainsKey(address))
					return;
				Subscriptions[address].ValueReceived -= handler;
			}
		}

		internal bool HasAnyListeners() {
			lock(Subscriptions) {
				return Subscriptions.Any();
			}
		}

		/// <summary>
		/// Returns a copy, so callers can enumerate while addresses change.
		/// </summary>
		public IEnumerable<Address> GetAddresses() {
			lock(Subscriptions) {
				return Subscriptions.Keys.ToArray();
			}
		}

		/// <summary>
		/// Lazy over a snapshot taken when called. Position / groupSize forms the groups, so five addresses with a size of 2 give
		/// groups of 2, 2 and 1. The groups share the same ListenSubscription objects, and a size
		/// of 0 throws when they are enumerated.
		/// </summary>
		public IEnumerable<Listeners> SplitIntoGroupsOf(int groupSize) {
			KeyValuePair<Address, ListenSubscription>[] snapshot;
			lock(Subscriptions) {
				snapshot = Subscriptions.ToArray();
			}
			// Entries in a group keep the AllHandlersRemoved hook of the Listeners that created
			// them. Removing a group's last handler therefore removes the address from that
			// creator, not from the group.
			return snapshot.Select((kvp, idx) => {
				return new { kvp, groupNum = idx / groupSize };
			}).GroupBy(val => {
				return val.groupNum;
			}, val => {
				return val.kvp;
			}).Select((System.Linq.IGrouping<int, System.Collections.Generic.KeyValuePair<Siemens.Welrator.PlcSim.BL.VariableService.Address, Siemens.Welrator.PlcSim.BL.VariableService.Implementation.ListenSubscription>> g) => {
				return g.ToDictionary((System.Collections.Generic.KeyValuePair<Siemens.Welrator.PlcSim.BL.VariableService.Address, Siemens.Welrator.PlcSim.BL.VariableService.Implementation.ListenSubscription> kvp) => {
					return kvp.Key;
				}, (System.Collections.Generic.KeyValuePair<Siemens.Welrator.PlcSim.BL.VariableService.Address, Siemens.Welrator.PlcSim.BL.VariableService.Implementation.ListenSubscription> kvp) => {
					return kvp.Value;
				});
			}).Select((System.Collections.Generic.Dictionary<Siemens.Welrator.PlcSim.BL.VariableService.Address, Siemens.Welrator.PlcSim.BL.VariableService.Implementation.ListenSubscription> d) => {
				return new Listeners(d);
			});
		}

		/// <summary>
		/// Unknown addresses are dropped; UpdateValue filters out repeated values.
		/// </summary>
		public void SendResult(Address address, MonitorResult monitorResult) {
			lock(Subscriptions) {
				if(Subscriptions.ContainsKey(address))
					Subscriptions[address].UpdateValue(monitorResult);
			}
		}
	}
}
