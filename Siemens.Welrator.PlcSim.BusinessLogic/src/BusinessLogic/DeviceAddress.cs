/*
 * Holds the simulated device's network addresses, in order, and exposes the first one as the
 * primary address. PrimaryAddress needs at least one entry, because First throws on an empty list.
 */
using Siemens.Automation.Basics.Extensions;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PropertyChanged;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.BusinessLogic
{
    public class DeviceAddress : INotifyPropertyChanged
    {
        private IReadOnlyList<string> All = new List<string>();

        public DeviceAddress()
        {
            this.RegisterSingleton();
        }

        public string PrimaryAddress => AllAddresses.First();

        public IEnumerable<string> AllAddresses
        {
            get => All;
            set
            {
                if (Equals(AllAddresses, value))
                    return;
                // Null or empty input is stored as an empty list. Other input is copied with
                // ToList, so later changes to the caller's sequence do not reach the stored list.
                All = value.IsNullOrEmpty() ? new List<string>() : value.ToList();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
