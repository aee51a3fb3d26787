using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyContainer
{
   /// <summary>
   /// BasePropertyContainer
   /// </summary>
   public class BasePropertyContainer : IPropertyContainer
   {
      private readonly IEnumerable<IPropertyAdapter> m_PropertyAdapters;

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="propertyAdapters">Property Adapter list</param>
      public BasePropertyContainer(IEnumerable<IPropertyAdapter> propertyAdapters)
      {
         if (propertyAdapters == null)
         {
            throw new ArgumentNullException("propertyAdapters");
         }

         // The sequence is stored by reference and enumerated again on each access, so later
         // changes to the underlying collection show through.
         m_PropertyAdapters = propertyAdapters;
      }

      /// <summary>
      /// Indexer, provides access to the IPropertyAdapter instances.
      /// </summary>
      /// <param name="name">Name of the Adapter</param>
      /// <returns>PropertyAdapter with the name or null if it not exists</returns>
      public IPropertyAdapter this[string name]
      {
         get
         {
            // Null, empty or whitespace-only names return null without enumerating. The comparison
            // is ordinal and uses the untrimmed name, so " A" does not match "A". With duplicate
            // names the first adapter wins.
            if (!String.IsNullOrEmpty(name?.Trim()))
            {
               return m_PropertyAdapters.FirstOrDefault(adapter => adapter.PropertyName == name);
            }
            return null;
         }
      }

      /// <summary>
      /// Gets all available properties.
      /// </summary>
      public IList<string> Properties
      {
         get
         {
            // A new list is returned on every call, so callers can change it without affecting the
            // container.
            if (m_PropertyAdapters.Any())
            {
               return m_PropertyAdapters.Select(adapter => adapter.PropertyName).ToList();
            }
            return new List<string>();
         }
      }

      /// <summary>
      /// IPropertyContainer implementation
      /// </summary>
      public event EventHandler ObjectChanged
      {
         // Subscriptions are discarded, so ObjectChanged is never raised.
         add { }
         remove { }
      }
   }
}
