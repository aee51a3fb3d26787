namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces
{
   using System;

   /// <summary>
   /// Provides target features and directory name.
   /// </summary>
   public sealed class TargetMetaConfiguration
   {
      /// <summary>
      /// Internal: instances are only created within this assembly. Plug-ins receive them and may
      /// set the properties.
      /// </summary>
      internal TargetMetaConfiguration()
      {
      }

      /// <summary>
      /// Gets or sets the features of the revision of an installed collection.
      /// </summary>
      public TargetFeatures Features { get; set; }

      /// <summary>
      /// Gets or sets the installation directory 
      /// </summary>
      public String DirectoryName { get; set; }
   }
}
