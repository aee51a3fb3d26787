/*
 * A generic property adapter that holds one value of type T and the services tied to it: a type
 * converter, an autocomplete provider and a validation provider. Setting PropertyValue stores the
 * value and raises PropertyChanged with an EverythingChanged reason. Subscribing and raising go
 * through virtual hooks, and GetService goes through the virtual OnGetService, so derived adapters
 * can change both. Read-only and enable flags are plain fields that only SetReadOnly and SetEnable
 * change.
 */
using System;
using System.ComponentModel;

using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyAdapter
{
  using TypeConverter = System.ComponentModel.TypeConverter;

  public class BasePropertyAdapter<T> : IPropertyAdapter, IServiceProvider, IAdapterInternalInformation
  {
    #region Member Variable(s)

    private T m_PropertyValue;
    private IAutoCompletionSolutionProvider m_SolutionProvider;
    private IPropertyValidateValue m_ValidationProvider;

    /// <summary>
    /// Backing delegate for PropertyChanged. It is private, so derived types reach it only through
    /// the On... hooks.
    /// </summary>
    private event EventHandler<PropertyAdapterUpdateEventArgs> m_PropertyAdapterChanged;
    private bool m_ReadOnly;
    private bool m_Enable;

    #endregion Member Variable(s)

    #region Properties

    /// <summary>
    /// Both virtual flags write through SetReadOnly and SetEnable, and the public ReadOnly and
    /// Enable getters read through them, so an override changes what callers see.
    /// </summary>
    protected virtual bool IsReadOnly
    {
      get
      {
        return m_ReadOnly;
      }

      set
      {
        SetReadOnly(value);
      }
    }

    protected virtual bool IsEnable
    {
      get
      {
        return m_Enable;
      }

      set
      {
        SetEnable(value);
      }
    }

    /// <summary>
    /// Resolves the converter lazily and caches it in TypeConverter. Later reads return the cached
    /// one; otherwise it asks TypeDescriptor for T's converter.
    /// </summary>
    private TypeConverter Converter
    {
      get
      {
        if (TypeConverter != null)
        {
          return TypeConverter;
        }
        TypeConverter = TypeDescriptor.GetConverter(typeof(T));
        if (TypeConverter == null)
        {
          // Fallback used only if no converter was found: it looks up T's TypeConverterAttribute
          // and asks TypeDescriptor for a converter for the attribute object's own type.
          var attr = TypeDescriptor.GetAttributes(typeof(T))[typeof(TypeConverterAttribute)];
          if (attr != null)
          {
            TypeConverter = TypeDescriptor.GetConverter(attr.GetType());
          }
        }
        return TypeConverter;
      }
    }

    #endregion Properties

    #region Construction

    public BasePropertyAdapter(string propertyName, T propertyValue,
                                    TypeConverter typeConverter,
                                    IAutoCompletionSolutionProvider solutionProvider,
                                    IPropertyValidateValue validationProvider, IBrowsable parentBrowsable, string propertyAdapterName)
    {
      PropertyName = propertyName;
      PropertyAdapterName = propertyAdapterName;
      // An explicit converter wins. Otherwise TypeConverter is still null here, so Converter
      // performs the TypeDescriptor lookup and caches the result.
      TypeConverter = typeConverter ?? Converter;
      PropertyOwner = parentBrowsable;

      m_SolutionProvider = solutionProvider;
      m_ValidationProvider = validationProvider;

      m_PropertyValue = propertyValue;
      // Browsable is fixed to true and the adapter starts enabled and writable. TypeEditor is
      // never assigned in this class and stays null.
      Browsable = true;
      m_Enable = true;
    }

    #endregion Construction

    #region IPropertyAdapter Members

    public bool Browsable { get; }

    public bool Enable
    {
      get
      {
        return IsEnable;
      }
    }

    /// <summary>
    /// Subscriptions pass through the virtual hooks, so a derived class can redirect where handlers
    /// are stored.
    /// </summary>
    public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged
    {
      add
      {
        OnHookPropertyChangedEvent(value);
      }
      remove
      {
        OnUnHookPropertyChangedEvent(value);
      }
    }

    public string PropertyName { get; }

    public object PropertyOwner { get; }

    public Type PropertyType
    {
      get
      {
        return typeof(T);
      }
    }

    public object PropertyValue
    {
      get
      {
        return m_PropertyValue;
      }

      // The read-only flag is lifted during the assignment and then restored, so the flag never
      // blocks this setter. The cast throws if value cannot be cast to T. Every set raises
      // EverythingChanged, even when the new value equals the old one.
      set
      {
        bool updatePropertyReadOnly = false;
        if (m_ReadOnly)
        {
          this.SetReadOnly(false);
          updatePropertyReadOnly = true;
        }
        m_PropertyValue = (T)value;
        if (updatePropertyReadOnly)
        {
          this.SetReadOnly(true);
        }
        var args = new PropertyAdapterUpdateEventArgs();
        args.PropertyChangedReason = PropertyChangedReason.EverythingChanged;
        OnPropertyChanged(args);
      }
    }

    public bool ReadOnly
    {
      get
      {
        return this.IsReadOnly;
      }
    }

    /// <summary>
    /// Goes through the same PropertyValue setter, so it also raises PropertyChanged.
    /// </summary>
    public void SetValueWithoutCommand(object value)
    {
      ((IPropertyAdapter)this).PropertyValue = value;
    }

    public TypeConverter TypeConverter { get; private set; }

    public object TypeEditor { get; }

    #endregion IPropertyAdapter Members

    #region IAdapterInternalInformation Members
    public string PropertyAdapterName { get; }
    #endregion

    #region IServiceProvider Members

    public object GetService(Type serviceType)
    {
      return OnGetService(serviceType);
    }

    #endregion IServiceProvider Members

    #region Virtual Methods

    /// <summary>
    /// Exact type checks: a request for a derived adapter's own type does not match
    /// BasePropertyAdapter&lt;T&gt; and falls through to null unless an override handles it. Both
    /// provider results may be null when none was given.
    /// </summary>
    protected virtual object OnGetService(Type serviceType)
    {
      if (serviceType == typeof(IAutoCompletionSolutionProvider))
      {
        return m_SolutionProvider;
      }
      if (serviceType == typeof(IPropertyValidateValue))
      {
        return m_ValidationProvider;
      }
      if (serviceType == typeof(BasePropertyAdapter<T>))
      {
        return this;
      }
      if (serviceType == typeof(IAdapterInternalInformation))
      {
        return this;
      }
      return null;
    }

    protected virtual void OnPropertyChanged(PropertyAdapterUpdateEventArgs args)
    {
      if (m_PropertyAdapterChanged != null)
      {
        m_PropertyAdapterChanged(this, args);
      }
    }

    protected virtual void OnHookPropertyChangedEvent(EventHandler<PropertyAdapterUpdateEventArgs> handler)
    {
      m_PropertyAdapterChanged += handler;
    }

    protected virtual void OnUnHookPropertyChangedEvent(EventHandler<PropertyAdapterUpdateEventArgs> handler)
    {
      m_PropertyAdapterChanged -= handler;
    }

    #endregion Virtual Methods

    #region Methods

    public void SetReadOnly(bool value)
    {
      m_ReadOnly = value;
    }

    public void SetEnable(bool value)
    {
      m_Enable = value;
    }
    #endregion Methods
  }
}
