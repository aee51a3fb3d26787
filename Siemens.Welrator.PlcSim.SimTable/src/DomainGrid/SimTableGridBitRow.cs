/*
 * Defines the bit row shown in a bit-row collection, a SimTableGridRow whose name and address
 * adapters are made read-only whenever its core object is assigned and which answers autofill
 * requests with a shared AutoFillBlocker, together with the factory that creates it.
 */
using System;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Welrator.PlcSim.SimTable.Adapters;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.PlcSim.BL.VariableService.Implementation;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.SimTable.DomainGrid
{
    [UsedImplicitly]
    public class SimTableGridBitRowBlFactory : SimpleBlFactory<SimTableGridBitRow>
    {}

    public class SimTableGridBitRow : SimTableGridRow
    {
        /// <summary>
        /// One blocker instance is shared by every bit row.
        /// </summary>
        static readonly AutoFillBlocker AutoFillBlocker = new AutoFillBlocker();

        public override ICoreObject CoreObject
        {
            get { return base.CoreObject; }
            // The base setter runs first so both adapters are fetched for the new core object;
            // each assignment marks them read-only again.
            set
            {
                base.CoreObject = value;
                AddressAdapter ad = AddressAdapter.GetBl(value);
                var na = NameAdapter.GetBl(value);
                na.ReadOnly = ad.ReadOnly = true;
            }
        }
        /// <summary>
        /// Only the autofill service is replaced; all other requests fall through to the base row.
        /// </summary>
        public override object GetService(Type serviceType)
        {
            if (serviceType == typeof(IDomainGridObjectAutoFill))
                return AutoFillBlocker;

            return base.GetService(serviceType);
        }
        public static SimTableGridBitRow GetBl(ICoreObject co)
        {
            return co.GetBl<SimTableGridBitRow>("PlcSim.SimTable.DomainGrid.SimTableGridBitRow");
        }
        public SimTableGridBitRow(ForceStatus forceStatus)
            : base(forceStatus)
        {}
    }
}
