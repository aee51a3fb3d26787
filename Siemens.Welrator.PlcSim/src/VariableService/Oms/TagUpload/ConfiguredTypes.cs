/*
 * Keeps a shared, mutable map from uint keys to CompoundType; OmsTagArea resolves this instance
 * through Ioc when building its root member.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.VariableService.Oms.TagUpload
{
   public class ConfiguredTypes : INotifyPropertyChanged
   {
      public Dictionary<uint, CompoundType> Types = new Dictionary<uint, CompoundType>();

      public ConfiguredTypes()
      {
         this.RegisterSingleton();
      }

      public event PropertyChangedEventHandler PropertyChanged;
   }
}
