/*
 * Supplies the localized display name of the time column from a multi-language string that is
 * loaded once for the type. Constructing an instance registers it as the TimePropertyName
 * singleton, and the descriptor context passed to GetAttributeName is ignored.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.Common;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Siemens.Welrator.PlcSim.Sequence.Adapters
{
   class TimePropertyName : IPropertyLocalization
   {
      static readonly MultiLanguageString Name = MultiLanguage.Load (() => TimePropertyNameResources.Name);

      public TimePropertyName ()
      {
         this.RegisterSingleton<TimePropertyName>();
      }

      public MultiLanguageString GetAttributeName (ITypeDescriptorContext typeContext)
      {
         return Name;
      }
   }
}
