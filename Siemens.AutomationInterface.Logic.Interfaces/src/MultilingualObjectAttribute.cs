/*
 * Holds an attribute's name and availability flag together with its values per culture and its
 * icon.
 */
using System.Collections.Generic;

namespace Siemens.AutomationInterface.Logic.Interfaces
{
   public struct MultilingualObjectAttribute
   {
      public string name;
      public bool available;
      public IList<CultureDependentAttributeValue> values;

      //Default icon structure AIIcon 
      public AIIcon attrIcon;
   }
}
