/*
 * Presents one scope property to a property control, while the property's value is never stored in
 * the adapter itself. The PropertyValue getter always yields an empty string, and its setter
 * discards the value and only raises PropertyChanged. The shown text comes from
 * ScopeSelectorTypeConverter and editing happens in ScopeSelectorTypeEditor; both are built from
 * the working context, the owning browsable and the UI data provider. GetService hands the
 * auto-completion, validation and session-state objects to the hosting control.
 */
using System;
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.FrameApplication.ObjectSelector;
using Siemens.Automation.ProjectManager.Descriptors;
using Siemens.Welrator.Testsuite.Styleguide.UIL.View.Utilities;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.UI;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.ScopeSelector
{
   internal class ScopeSelectorPropertyAdapter : IPropertyAdapter, IServiceProvider
   {
      #region Fields

      IWorkingContext m_WorkingContext;
      readonly IAutoCompletionSolutionProvider m_SolutionProvider;
      readonly IPropertyValidateValue m_ValidationProvider;
      ScopeSelectorTypeConverter m_TypeConverter;
      IObjectSelectorSessionState m_ControlSessionState;
      private readonly ITargetUiDataProvider m_UiProvider;

      #endregion

      #region Properties

      public bool Browsable
      {
         get
         {
            return true;
         }
      }

      public bool Enable
      {
         get
         {
            return true;
         }
      }

      public string PropertyName
      {
         get;
         set;
      }

      public object PropertyOwner
      {
         get;
         set;
      }

      public Type PropertyType
      {
         get
         {
            return typeof(IBrowsableCollection);
         }
      }

      public object PropertyValue
      {
         get
         {
            return string.Empty;
         }

         set
         {
            // The incoming value is ignored; the setter only notifies listeners of
            // IPropertyAdapter.PropertyChanged.
            PropertyAdapterUpdateEventArgs propertyAdapterUpdateEventArgs =
               new PropertyAdapterUpdateEventArgs(false, false);
            OnPropertyChanged(propertyAdapterUpdateEventArgs);
         }
      }

      public bool ReadOnly
      {
         get; private set;
      }

      public TypeConverter TypeConverter
      {
         get
         {
            // The converter is created on first access and then cached, so it keeps the
            // PropertyOwner seen at that moment; changing PropertyOwner later does not reach it.
            if (m_TypeConverter == null)
            {
               m_TypeConverter = new ScopeSelectorTypeConverter(m_WorkingContext, PropertyOwner, m_UiProvider);
            }

            return m_TypeConverter as TypeConverter;
         }
      }

      public object TypeEditor
      {
         get
         {
            // Unlike TypeConverter, a new editor is built on every read, and each editor holds its
            // own selection collection.
            return new ScopeSelectorTypeEditor(m_WorkingContext, PropertyOwner, m_ControlSessionState, m_UiProvider);
         }
      }

      #endregion

      #region Events

      event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged;

      #endregion

      #region Constructor

      public ScopeSelectorPropertyAdapter(string propertyName, IWorkingContext workingContext, IAutoCompletionSolutionProvider solutionProvider, IPropertyValidateValue validationProvider, IBrowsable browsable, IObjectSelectorSessionState sessionState, bool isReadOnly, ITargetUiDataProvider uiProvider)
      {
         PropertyName = propertyName;
         m_WorkingContext = workingContext;

         m_SolutionProvider = solutionProvider;
         m_ValidationProvider = validationProvider;

         PropertyOwner = browsable;
         m_ControlSessionState = sessionState;

         ReadOnly = isReadOnly;
         // Only uiProvider is checked here. The other arguments are stored as given, so a null
         // browsable or session state is passed on to the converter, the editor and GetService.
         m_UiProvider = uiProvider ?? throw new ArgumentNullException("uiProvider");
      }

      #endregion

      #region Methods

      /// <summary>
      /// The interface event forwards to the private field-like event, so OnPropertyChanged can
      /// raise it.
      /// </summary>
      event EventHandler<PropertyAdapterUpdateEventArgs> IPropertyAdapter.PropertyChanged
      {
         add { PropertyChanged += value; }
         remove { PropertyChanged -= value; }
      }

      public object GetService(Type serviceType)
      {
         return OnGetService(serviceType);
      }

      /// <summary>
      /// Virtual so a subclass can extend the lookup; any service type not matched below returns
      /// null.
      /// </summary>
      protected virtual object OnGetService(Type serviceType)
      {

         if (serviceType == typeof(IAutoCompletionSolutionProvider))
         {
            return m_SolutionProvider;
         }
         else if (serviceType == typeof(IPropertyValidateValue))
         {
            return m_ValidationProvider;
         }

         if (serviceType == typeof(IObjectSelectorSessionState))
         {
            return m_ControlSessionState;
         }

         return null;
      }

      public void SetValueWithoutCommand(object value)
      {
         // This path always throws NotSupportedException.
         throw new NotSupportedException();
      }

      private void OnPropertyChanged(PropertyAdapterUpdateEventArgs propertyAdapterUpdateEventArgs)
      {
         PropertyChanged?.Invoke(this, propertyAdapterUpdateEventArgs);
      }

      #endregion

   }
}
