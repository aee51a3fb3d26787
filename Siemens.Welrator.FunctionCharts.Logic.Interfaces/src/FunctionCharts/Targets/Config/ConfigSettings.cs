namespace Siemens.Welrator.FunctionCharts.Targets.Config
{
   /// <summary>
   /// The access area of one custom attribute (attribute set and name) of an object type.
   /// </summary>
   public sealed class CustomAttributeSettings
   {
      public CustomAttributeSettings(int typeId, int attributeSetId, string attributeName, AccessArea area)
      {
         TypeId = typeId;
         AttributeSetId = attributeSetId;
         AttributeName = attributeName;
         Area = area;
      }

      public int TypeId { get; }

      public int AttributeSetId { get; }

      public string AttributeName { get; }

      public AccessArea Area { get; }

      /// <summary>Whether these settings are those of the given attribute.</summary>
      public bool Equals(int typeId, int attributeSetId, string attributeName)
      {
         return TypeId == typeId && AttributeSetId == attributeSetId && AttributeName == attributeName;
      }
   }

   /// <summary>
   /// How a hook treats the objects of one type below its root objects.
   /// </summary>
   public sealed class HookObjectSettings
   {
      public HookObjectSettings(int typeId, HookObjectStrategy strategy)
      {
         TypeId = typeId;
         Strategy = strategy;
      }

      public int TypeId { get; }

      public HookObjectStrategy Strategy { get; }
   }
}
