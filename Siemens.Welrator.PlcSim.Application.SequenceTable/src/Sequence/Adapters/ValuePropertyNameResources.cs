/*
 * Gives typed access to the localized resource entries embedded in this assembly under the
 * ValuePropertyNameResources name. One ResourceManager is created on first use and kept in a
 * static field. The Name property looks up the "Name" entry in the culture held by Culture; that
 * culture is null unless set, and then the manager uses the current UI culture.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.Common;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Siemens.Welrator.PlcSim.Sequence.Adapters
{
   [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
   [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
   class ValuePropertyNameResources
   {
      /// <summary>
      /// Cached manager, null until ResourceManager is first read.
      /// </summary>
      static global::System.Resources.ResourceManager resourceMan;

      static global::System.Globalization.CultureInfo resourceCulture;

      [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
      internal ValuePropertyNameResources()
      {
      }

      /// <summary>
      ///   Returns the cached ResourceManager instance used by this class.
      /// </summary>
      [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
      internal static global::System.Resources.ResourceManager ResourceManager
      {
         get
         {
            // Lazy creation without a lock: concurrent first reads may each create a manager, and
            // the last assignment is the one kept.
            if (object.ReferenceEquals(resourceMan, null))
            {
               // The base name must match the embedded resource's name, or lookups throw
               // MissingManifestResourceException.
               global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Siemens.Welrator.PlcSim.Sequence.Adapters.ValuePropertyNameResources", typeof(ValuePropertyNameResources).Assembly);
               resourceMan = temp;
            }
            return resourceMan;
         }
      }

      /// <summary>
      ///   Overrides the current thread's CurrentUICulture property for all
      ///   resource lookups using this strongly typed resource class.
      /// </summary>
      [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
      internal static global::System.Globalization.CultureInfo Culture
      {
         get
         {
            return resourceCulture;
         }
         // The field is static, so setting this changes the culture of every later lookup through
         // this class on all threads.
         set
         {
            resourceCulture = value;
         }
      }

      /// <summary>
      ///   Looks up a localized string similar to Value.
      /// </summary>
      internal static string Name
      {
         get
         {
            // If the chosen culture has no entry of its own, the lookup falls back through parent
            // cultures to the neutral resources.
            return ResourceManager.GetString("Name", resourceCulture);
         }
      }
   }
}
