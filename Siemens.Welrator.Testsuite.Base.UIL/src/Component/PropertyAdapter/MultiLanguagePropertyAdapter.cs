using System;
using System.Collections.Generic;
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.Testsuite.Base.UIL.Component.TypeConverter;

namespace Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyAdapter
{
   /// <summary>
   /// Represents the sample property descriptor used to construct a property grid.
   /// </summary>
   public class MultiLanguagePropertyAdapter : IPropertyAdapter, IServiceProvider, IMultiLanguageAdapterInformation, IAdapterInternalInformation
   {
      #region  Private Typed constants

      #endregion

      #region  Private Typed variables

      /// <summary>
      /// Null when the constructor gets null; PropertyId then falls back to an empty string.
      /// </summary>
      private MultiLanguageString m_PropertyValue;

      /// <summary>
      /// The Property value provider Solution.
      /// </summary>
      private IAutoCompletionSolutionProvider m_SolutionProvider;

      /// <summary>
      /// The Property value provider Validate Value.
      /// </summary>
      private IPropertyValidateValue m_ValidationProvider;

      /// <summary>
      /// Defaults to false; m_Enable is set to true in the constructor.
      /// </summary>
      private bool m_ReadOnly;
      private bool m_Enable;
      /// <summary>
      /// When set, it takes precedence over the resource type carried by the current value; see
      /// ResourceType.
      /// </summary>
      private Type m_ResourceType;

      #endregion

      #region Properties

      /// <summary>
      /// The public ReadOnly getter goes through this virtual property, so a subclass can report
      /// its own state; the setter routes to SetReadOnly.
      /// </summary>
      protected virtual bool IsReadOnly
      {
         get { return m_ReadOnly; }
         set { SetReadOnly(value); }
      }

      protected virtual bool IsEnable
      {
         get { return m_Enable; }
         set { SetEnable(value); }
      }

      private System.ComponentModel.TypeConverter Converter
      {
         // A MultiLanguageConverter is created lazily and stored in TypeConverter, so later reads
         // return the same instance.
         get { return TypeConverter ?? (TypeConverter = new MultiLanguageConverter()); }
      }

      #endregion // Properties

      #region Construction

      /// <summary>
      /// Initializes a new instance of the PropertyAdapter.
      /// </summary>
      public MultiLanguagePropertyAdapter(string propertyName,
                                          MultiLanguageString propertyValue,
                                          System.ComponentModel.TypeConverter typeConverter,
                                          IAutoCompletionSolutionProvider solutionProvider,
                                          IPropertyValidateValue validationProvider,
                                          IBrowsable parentBrowsable,
                                          string propertyAdapterName,
                                          List<string> possibleValues,
                                          Type resourceType)
      {
         PropertyName = propertyName;
         PropertyAdapterName = propertyAdapterName;
         // With no converter passed in, Converter creates the default one and assigns it; the
         // outer assignment then stores that same instance again.
         TypeConverter = typeConverter ?? Converter;
         PropertyOwner = parentBrowsable;
         m_SolutionProvider = solutionProvider;
         m_ValidationProvider = validationProvider;
         m_PropertyValue = propertyValue;
         // The list is held by reference. The PropertyValue setter uses it to map display text
         // back to a resource ID.
         IdCollection = possibleValues;
         // Browsable has no setter, so it stays true for the adapter's lifetime.
         Browsable = true;
         m_Enable = true;
         m_ResourceType = resourceType;
      }

      #endregion

      #region Implementation of IPropertyAdapter members

      /// <summary>
      /// Returns true to make the custom editor appear, false otherwise - defaults to true.
      /// </summary>
      public bool Browsable { get; }

      /// <summary>
      /// Returns false to make the property's field read-only, false otherwise - defaults to true.
      /// </summary>
      public bool Enable
      {
         get { return IsEnable; }
      }

      /// <summary>
      /// Property adapter changed event.
      /// </summary>
      public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged
      {
         // Subscriptions go through virtual hooks, so a subclass can redirect where handlers are
         // kept.
         add { OnHookPropertyChangedEvent(value); }
         remove { OnUnHookPropertyChangedEvent(value); }
      }

      /// <summary>
      /// Gets the name of the property.
      /// </summary>
      public string PropertyName { get; }

      /// <summary>
      /// Gets the object on which this property is defined.
      /// </summary>
      public object PropertyOwner { get; }

      /// <summary>
      /// Gets type of the property.
      /// </summary>
      public Type PropertyType
      {
         get { return typeof(MultiLanguageString); }
      }

      /// <summary>
      /// Gets or Sets the value of this property.
      /// </summary>
      public object PropertyValue
      {
         get
         {
            return m_PropertyValue;
         }

         set
         {
            // Null is rejected, so this setter cannot clear the value.
            if (value == null)
            {
               throw new ArgumentNullException("value");
            }

            var readOnly = false;
            // The read-only state is saved and cleared for the duration of the assignment; it is
            // restored before the change event is raised.
            if (m_ReadOnly == true)
            {
               SetReadOnly(false);
               readOnly = true;
            }

            PropertyAdapterUpdateEventArgs args;
            // The type must match exactly. A subclass of MultiLanguageString falls to the else
            // branch and is rebuilt from its ToString text.
            if (value.GetType() == typeof(MultiLanguageString))
            {
               m_PropertyValue = ((MultiLanguageString)value);
            }
            else
            {
               // ResourceType comes from the constructor argument or, if that is null, from the
               // current value.
               if (ResourceType != null)
               {
                  var id = MultiLingualStringUtility.GetResourceId(IdCollection, ResourceType, value.ToString());
                  // If a resource ID is found for the text, the value is stored as a reference to
                  // that resource; otherwise it is stored as plain text.
                  m_PropertyValue = id != null ? new MultiLanguageString(id, ResourceType) : new MultiLanguageString(value.ToString());
               }
               else
               {
                  m_PropertyValue = new MultiLanguageString(value.ToString());
               }
            }

            if (readOnly == true)
            {
               SetReadOnly(true);
            }

            // UpdateAll is raised on every assignment, even when the new value equals the old one.
            args = new PropertyAdapterUpdateEventArgs { PropertyChangedReason = PropertyChangedReason.UpdateAll };

            OnPropertyChanged(args);
         }
      }

      /// <summary>
      /// Returns true to make the property's field read-only, false otherwise - defaults to false.
      /// If controls which interact with the PropertyAdapter are set to read-only 
      /// the attribute returns true otherwise false.
      /// </summary>
      public bool ReadOnly
      {
         get { return IsReadOnly; }
      }

      /// <summary>
      /// Setter  of the PropertyValue without Publishing the command. 
      /// In some cases we need this without notify the system loudspeaker
      /// </summary>
      /// <param name="value">Property value</param>
      public void SetValueWithoutCommand(object value)
      {
         ((IPropertyAdapter)this).PropertyValue = value;
      }

      /// <summary>
      /// A TypeConverter to convert the object to string representation.
      /// </summary>
      public System.ComponentModel.TypeConverter TypeConverter
      {
         get;
         private set;
      }

      /// <summary>
      /// A type used as a lookup key for attaching the editor specific user interface handling with this property. Does not have to be unique.
      /// </summary>
      public object TypeEditor { get; } //We don't want to have custum editors in this case. You can set a value here and in the propertywindow will be used the assigned edior.
      #endregion

      #region Implementation of IServiceProvider

      /// <summary>
      /// Gets the service object of the specified type.
      /// </summary>
      /// <param name="serviceType">An object that specifies the type of of service object to get.</param>
      /// <returns>A service object of type serviceType.-or-null if there is no service object of type serviceType.</returns>
      public object GetService(Type serviceType)
      {
         return OnGetService(serviceType);
      }

      /// <summary>
      /// Gets the service object of the specified type.
      /// </summary>
      /// <param name="serviceType">An object that specifies the type of service object to get.</param>
      /// <returns>A service object of type serviceType.-or-null if there is no service object of type serviceType.</returns>
      protected virtual object OnGetService(Type serviceType)
      {
         // Lookup is by exact type. Returned providers may be null, and ModifyProviders can
         // replace them later.
         if (serviceType == typeof(IAutoCompletionSolutionProvider))
         {
            return m_SolutionProvider;
         }

         if (serviceType == typeof(IPropertyValidateValue))
         {
            return m_ValidationProvider;
         }

         if (serviceType == typeof(MultiLanguagePropertyAdapter))
         {
            return this;
         }

         // Both information interfaces resolve to the adapter itself.
         if (serviceType == typeof(IAdapterInternalInformation) || serviceType == typeof(IMultiLanguageAdapterInformation))
         {
            return this;
         }

         return null;
      }

      #endregion

      #region Propert adapter update event method

      /// <summary>
      /// Method for raising <see cref="PropertyAdapterUpdateEventArgs"/>.
      /// </summary>
      /// <param name="args">Specified event arguments for the <see cref="PropertyChanged"/> event.</param>
      protected virtual void OnPropertyChanged(PropertyAdapterUpdateEventArgs args)
      {
         // With no subscribers, raising the event does nothing.
         m_PropertyAdapterChanged?.Invoke(this, args);
      }

      /// <summary>
      /// Hook the event based on the property adapter.
      /// </summary>
      /// <param name="handler">Hooking this event handler</param>
      protected virtual void OnHookPropertyChangedEvent(EventHandler<PropertyAdapterUpdateEventArgs> handler)
      {
         m_PropertyAdapterChanged += handler;
      }

      /// <summary>
      /// Hook the event based on the property adapter.
      /// </summary>
      /// <param name="handler">Hooking this event handler</param>
      protected virtual void OnUnHookPropertyChangedEvent(EventHandler<PropertyAdapterUpdateEventArgs> handler)
      {
         m_PropertyAdapterChanged -= handler;
      }

      /// <summary>
      ///   Event for the Property adapter modified event.
      /// </summary>
      private event EventHandler<PropertyAdapterUpdateEventArgs> m_PropertyAdapterChanged;

      #endregion // Progress callback event

      #region IMultiLanguageAdapterInformation Members
      #region IMultiLanguageAdapterInformation Members

      public string PropertyId
      {
         // The resource ID is preferred, then the invariant-culture text, and an empty string when
         // there is no value.
         get { return m_PropertyValue?.ResourceId ?? m_PropertyValue?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty; }
      }

      public Type ResourceType
      {
         // Null when neither the constructor nor the current value supplies a type.
         get { return m_ResourceType ?? m_PropertyValue?.ResourceType; }
      }

      public string PropertyAdapterName
      {
         get;
      }

      public List<string> IdCollection
      {
         get;
         private set;
      }

      /// <summary>
      /// The providers and the ID list are replaced together without raising PropertyChanged; later
      /// GetService calls return the new providers.
      /// </summary>
      public void ModifyProviders(IAutoCompletionSolutionProvider solutionProvider, IPropertyValidateValue validationProvider, List<string> idCollection)
      {
         m_SolutionProvider = solutionProvider;
         m_ValidationProvider = validationProvider;
         IdCollection = idCollection;
      }

      /// <summary>
      /// This bypasses the virtual IsReadOnly setter and raises no event.
      /// </summary>
      public void SetReadOnly(bool value)
      {
         m_ReadOnly = value;
      }

      public void SetEnable(bool value)
      {
         m_Enable = value;
      }
      #endregion // IMultiLanguageAdapterInformation Members

      #endregion // IMultiLanguageAdapterInformation Members
   }
}
