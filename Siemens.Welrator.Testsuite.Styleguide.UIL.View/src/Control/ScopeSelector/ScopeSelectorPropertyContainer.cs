/*
 * Groups property adapters so they can be bound to a property control together and looked up by
 * PropertyName. The adapter sequence is stored as given and enumerated again on every Properties
 * or indexer access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.ScopeSelector
{
   /// <summary>
   /// Container for the the <see cref="ScopeSelectorPropertyAdapter"/>.
   /// Every adapter belongs to a <see cref="ScopeSelectorPropertyContainer"/>, which holds all the adapters to be bound at once to a property control.
   /// </summary>
   class ScopeSelectorPropertyContainer : IServiceProvider, IPropertyContainer
   {
      #region Fields

      private readonly IEnumerable<IPropertyAdapter> m_PropertyAdapters;

      #endregion

      #region Properties

      IList<string> IPropertyContainer.Properties
      {
         get { return m_PropertyAdapters.Select(adapter => adapter.PropertyName).ToList(); }
      }

      #endregion

      #region Events

      /// <summary>
      /// Handlers are accepted and dropped, so ObjectChanged never reaches any subscriber.
      /// </summary>
      event EventHandler IPropertyContainer.ObjectChanged
      {
         add { }
         remove { }
      }
      #endregion

      #region Constructor

      public ScopeSelectorPropertyContainer(IEnumerable<IPropertyAdapter> propertyAdapters)
      {
         if (propertyAdapters == null)
         {
            throw new ArgumentNullException("propertyAdapters");
         }
         m_PropertyAdapters = propertyAdapters;
      }

      #endregion

      #region Methods

      object IServiceProvider.GetService(Type serviceType)
      {
         // Only IPropertyContainer resolves, and it resolves to this instance; any other type
         // gives null.
         if (serviceType == typeof(IPropertyContainer))
         {
            return this;
         }
         return null;
      }

      public IPropertyAdapter this[string name]
      {
         get
         {
            // Returns the first adapter whose PropertyName equals name under ordinal string
            // equality, so among duplicates the earlier one wins; an unknown name gives null.
            return m_PropertyAdapters.FirstOrDefault(adapter => adapter.PropertyName == name);
         }
      }

      #endregion
   }
}
