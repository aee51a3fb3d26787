/*
 * Keeps one ProcessVariable per address and shares it among every subscriber to that address.
 * Subscribe creates and addresses the variable on first use. Unsubscribe drops it once its last
 * handler is gone, so a later Subscribe creates a new one. Construction also runs the installation
 * signature check.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.BL.VariableService.Implementation;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.VariableService.Implementation;

namespace Siemens.Welrator.PlcSim.VariableService
{
    public class ProcessVariables
    {
        private readonly Dictionary<Address, ProcessVariable> Variables = new Dictionary<Address, ProcessVariable>();

        public ProcessVariables()
        {
            this.RegisterSingleton();
            // Runs on every construction, before any subscription exists; violations are reported
            // through the native message call.
            PlcSimSignatureCheck.Check();
        }

        public void Subscribe(Address address, Action<byte[]> handler)
        {
            if (!this.Variables.ContainsKey(address))
            {
                // A new ProcessVariable is resolved from the container only for an address not yet
                // in the map, and it is given that address before any handler is attached.
                ProcessVariable handle = Ioc.Resolve<ProcessVariable>();
                handle.SetAddress(address);
                this.Variables[address] = handle;
            }

            this.Variables[address].Changed += handler;
        }

        public void Unsubscribe(Address address, Action<byte[]> handler)
        {
            // An unknown address is ignored, so unsubscribing twice has no further effect.
            if (!this.Variables.ContainsKey(address))
            {
                return;
            }

            var variable = this.Variables[address];
            variable.Changed -= handler;
            // Removing the variable once its last listener is gone keeps the map limited to
            // addresses that still have subscribers.
            if (!variable.HasListeners)
            {
                this.Variables.Remove(address);
            }
        }
    }
}
