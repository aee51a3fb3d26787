/*
 * Describes one object attribute: its value, unit and length are all strings, along with flags, an
 * icon and an addressTarget handle.
 */
namespace Siemens.AutomationInterface.Logic.Interfaces
{
   public struct ObjectAttribute
   {
      public bool isRelation;
      public bool isGeneric;
      public string name;
      public bool caseSensitive;
      public bool available;
      public string value;
      public string unit;
      public string length;
      public AIIcon attrIcon;
      public AutomationObjectSmartPointer addressTarget;
   };
}
