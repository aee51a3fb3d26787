using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.BusinessLogic
{
    /// <summary> Provides methods to find out whether memory used by modules exists </summary>
    public class ModuleAddresses
    {
        private readonly HardwareObjects Modules;
        /// <summary>
        /// Only Input and Output get a set, so Contains returns false for any other area instead of
        /// throwing.
        /// </summary>
        private readonly Dictionary<Area, HashSet<Int32>> Offsets = new Dictionary<Area, HashSet<Int32>>();

        /// <summary> Constructor. </summary>
        public ModuleAddresses(HardwareObjects modules)
        {
            this.RegisterSingleton();
            Offsets[Area.Input] = new HashSet<Int32>();
            Offsets[Area.Output] = new HashSet<Int32>();
            Modules = modules;
            // The tables stay empty until Modules raises Updated or Update is called directly.
            Modules.Updated += Update;
        }

        /// <summary> Is the address used by an module? </summary>
        public Boolean Contains(Area area, Int32 byteOffset)
        {
            return Offsets.ContainsKey(area) && Offsets[area].Contains(byteOffset);
        }

        /// <summary> Clears the address tables </summary>
        private void Clear()
        {
            Offsets[Area.Input].Clear();
            Offsets[Area.Output].Clear();
        }

        /// <summary> Rebuild the address tables </summary>
        public void Update()
        {
            // Rebuilt from scratch each time so removed modules leave no offsets behind;
            // overlapping modules simply share an offset.
            Clear();

            foreach (var module in Modules.IoModules)
            {
                // A negative base or zero length means the module has no input range. Example:
                // IBase 4 with ILength 2 marks bytes 4 and 5.
                if (module.IBase >= 0 && module.ILength >= 1) {
                    foreach (var offset in Enumerable.Range((Int32)module.IBase, module.ILength))
                        Offsets[Area.Input].Add(offset);
                }
                if (module.QBase >= 0 && module.QLength >= 1) {
                    foreach (var offset in Enumerable.Range((Int32)module.QBase, module.QLength))
                        Offsets[Area.Output].Add(offset);
                }
            }

            Updated?.Invoke();
        }

        /// <summary> Occurs when module list is updated </summary>
        public event Action Updated = () => { };
    }
}
