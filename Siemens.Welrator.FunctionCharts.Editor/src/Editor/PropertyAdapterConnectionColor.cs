using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Automation.UI.Controls;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Editor
{
  /// <summary>
  /// The Settings editor stores its properties in a settings service which handles 
  /// global settings for all controlled application. The settings are stored in
  /// the TIA Portal installation directory.<br/>
  /// This class represents a property which handles the Color property of an edge at 
  /// the properties tab so that it will be presented in the properties. It is 
  /// also connects to the TIA Portal settings service.
  /// </summary>
  internal sealed class PropertyAdapterConnectionColor : IPropertyAdapter, IServiceProvider, IPropertyValidateValue, IDisposable
  {
    private string m_Name;
    private ISettingsService m_Settings;
    private ColorPickerTypeConverter m_TypeConverter;
    private ColorPickerTypeEditor m_TypeEditor;
    /// <summary>
    /// Color.Transparent marks "not yet looked up". A default that itself resolves to Transparent
    /// is therefore looked up again on every read.
    /// </summary>
    private Color m_DefaultValue;

    internal EventHandler<PropertyAdapterUpdateEventArgs> m_PropertyChanged;


    /// <summary>
    /// Default color of the connection type handled by this <see cref="PropertyAdapterConnectionColor"/>.<br/>
    /// Read from the default value of the setting, if it exists.
    /// </summary>
    private Color DefaultValue
    {
      get
      {
        if (m_DefaultValue == Color.Transparent)
        {
          string settingsFolder = "FunctionCharts/Editor/Cfc/Connections";
          // Only the text after the first dot is kept. For example, "Colors.BoolConnection" gives
          // "FunctionCharts/Editor/Cfc/Connections/BoolConnection". A name without a dot is used
          // whole, because IndexOf returns -1.
          string id = settingsFolder + "/" + m_Name.Substring(m_Name.IndexOf('.') + 1);
          if (m_Settings.SettingExists(id))
          {
            // This reads the registered default of the setting, not the user's value. It is stored
            // as an ARGB int.
            int value = m_Settings.GetDefaultValue<int>(id);
            m_DefaultValue = Color.FromArgb(value);
          }
          else
          {
            // Used when no setting is registered under this id.
            m_DefaultValue = WEColorSettings.ConnectionLineColor;
          }
        }

        return m_DefaultValue;
      }
    }


    #region Initializing


    /// <summary>
    /// Creates the property adapter for the given settings service and property name.
    /// </summary>
    public PropertyAdapterConnectionColor(ISettingsService settings, string propertyName)
    {
      m_Name = propertyName;
      m_Settings = settings;
      m_TypeConverter = null;
      m_TypeEditor = null;
      m_PropertyChanged = null;
      m_DefaultValue = Color.Transparent;
    }


    #endregion Initializing


    // Reads color from TIA Portal settings.
    // Falls back to the default color if the setting does not exist.
    private object GetValue()
    {
      string settingsFolder = "FunctionCharts/Editor/Cfc/Connections";
      // The id must be built the same way in DefaultValue and SetValue. It must also stay under
      // the folder that the default colors button resets, and match the keys read by
      // CfcSettings.GetConnectionLineColors.
      string id = settingsFolder + "/" + m_Name.Substring(m_Name.IndexOf('.') + 1);

      // Check if id setting already exists.
      if (m_Settings.SettingExists(id))
      {
        // Get Color.
        int value = m_Settings.GetValue<int>(id);
        return Color.FromArgb(value);
      }

      // Fall back to the default color.
      return DefaultValue;
    }


    // Sets color at TIA Portal settings
    private void SetValue(object value)
    {
      // Anything that is not a Color is ignored silently. ValidateValue accepts every input, so
      // this check is the only filter.
      if (!(value is Color))
      {
        return;
      }

      Color inputColor = (Color)value;
      string settingsFolder = "FunctionCharts/Editor/Cfc/Connections";
      string id = settingsFolder + "/" + m_Name.Substring(m_Name.IndexOf('.') + 1);
      // Only the ARGB value is stored. A named color read back through FromArgb compares unequal
      // to the named original, because Color equality also compares the name.
      m_Settings.SetValue<int>(id, inputColor.ToArgb());
    }


    /// <summary>
    /// The default is written as an explicit value rather than by removing the setting. A Force
    /// update with UpdateControlState then makes the views read the value again.
    /// </summary>
    public void SetDefaultValue()
    {
      // Set to default.
      SetValue(DefaultValue);

      // Notify about the change.
      if (m_PropertyChanged != null)
      {
        PropertyAdapterUpdateEventArgs e = new PropertyAdapterUpdateEventArgs();
        e.PropertyChangedReason = PropertyChangedReason.Force;
        e.UpdateControlState = true;
        m_PropertyChanged(this, e);
      }
    }


    #region IPropertyAdapter Members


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


    public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged
    {
      add { m_PropertyChanged += value; }
      remove { m_PropertyChanged -= value; }
    }


    public string PropertyName
    {
      get
      {
        return m_Name;
      }
    }


    public object PropertyOwner
    {
      get
      {
        return null;
      }
    }


    public Type PropertyType
    {
      get { return typeof(Color); }
    }


    public object PropertyValue
    {
      get
      {
        return GetValue();
      }
      set
      {
        SetValue(value);
      }
    }


    public bool ReadOnly
    {
      get
      {
        return false;
      }
    }


    public void SetValueWithoutCommand(object value)
    {
      SetValue(value);
    }


    public TypeConverter TypeConverter
    {
      get
      {
        if (m_TypeConverter == null)
        {
#pragma warning disable CA2000 // Dispose objects before losing scope
          m_TypeConverter = new ColorTypeConverter(false);
#pragma warning restore CA2000 // Dispose objects before losing scope
        }

        return m_TypeConverter;
      }
    }


    public object TypeEditor
    {
      get
      {
        if (m_TypeEditor == null)
        {
          m_TypeEditor = new ColorPickerTypeEditor();
        }

        return m_TypeEditor;
      }
    }


    #endregion IPropertyAdapter Members


    #region IServiceProvider Members


    public object GetService(Type serviceType)
    {
      if (serviceType == typeof(IPropertyAdapter))
      {
        return this;
      }

      if (serviceType == typeof(IPropertyValidateValue))
      {
        return this;
      }

      return null;
    }


    #endregion IServiceProvider Members


    #region IValidateContainer Members


    public bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
    {
      // We have no invalid values, since we have a color picker editor.
      return true;
    }


    #endregion IValidateContainer Members


    #region IDisposable Members


    public void Dispose()
    {
      m_TypeEditor?.Dispose();
    }


    #endregion IDisposable Members
  }
}
