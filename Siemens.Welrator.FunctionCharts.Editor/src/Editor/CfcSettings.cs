using System;
using System.Collections.Generic;
using System.Drawing;

using Siemens.Automation.CommonServices.SettingsService;

using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.SystemServices;

namespace Siemens.Welrator.FunctionCharts.Editor
{
  /// <summary>
  /// Settings handler.<br/>
  /// Loads and stores local and global preferences for the CFC tool.
  /// Settings are loaded from the <c>Application</c> only on construction.
  /// </summary>
  internal sealed class CfcSettings
  {
    /// <summary>
    /// Initializes the member variables.<br/>
    /// Loads the locally stored settings.
    /// </summary>
    public CfcSettings(CfcEditor editor, IChartLogic chartLogic)
    {
      // The target meta supplies the custom service for local settings. Connection colors come
      // from the global service instead.
      ITargetMeta meta = chartLogic.GetTargetMeta();

      // Start with some initializations
      // Display options
      m_Options = new List<string>();

      // Drawing preferences (local settings)
      m_DisplayPageBorder = true;
      // These values are only placeholders. LoadLocalSettings overwrites all of them, and
      // m_Options must exist before it clears the list.
      m_DisplayGrid = false;
      m_DisplayPageNumber = false;
      m_ZoomFactor = 1.0f;
      m_FitZoom = FitZoomMode.None;

      m_Editor = editor;

      // The global service is shared by all editors of this type and is read only for connection
      // colors.
      m_SettingsService = Tools.LoadSettingsService(m_Editor.WorkingContext);
      m_CustomSettingsService = meta.GetSettingsService(m_Editor.WorkingContext);

      // Read locally saved preferences
      LoadLocalSettings();
    }


    /// <summary>
    /// Toggles the display of the run sequence. <br/>
    /// Document flags are modified, caller has to reload the editor.
    /// </summary>	
    public void ToggleShowRunSequence()
    {
      // toggle the show run sequence flags (for controls)
      if (m_Options.Contains("ShowRunSequence"))
      {
        // An option is on when its name is in the list. The event is raised before saving, so
        // handlers see the new in-memory state before it is persisted.
        m_Options.Remove("ShowRunSequence");
      }
      else
      {
        m_Options.Add("ShowRunSequence");
      }

      // Each toggle raises only its own Modifications bit, so handlers can redraw only what
      // changed.
      OnSettingsChanged(new CfcSettingsChangedEventArgs(CfcSettingsChangedEventArgs.Modifications.ShowRunSequence));

      SaveSettings();
    }


    /// <summary>
    /// Toggles the display of the data types.
    /// </summary>
    public void ToggleShowDataTypes()
    {
      if (m_Options.Contains("ShowDataTypes"))
      {
        m_Options.Remove("ShowDataTypes");
      }
      else
      {
        m_Options.Add("ShowDataTypes");
      }

      OnSettingsChanged(new CfcSettingsChangedEventArgs(CfcSettingsChangedEventArgs.Modifications.ShowDataTypes));

      SaveSettings();
    }



    /// <summary>
    /// Toggles the display of the units.
    /// </summary>
    internal void ToggleShowUnits()
    {
      if (m_Options.Contains("ShowUnits"))
      {
        m_Options.Remove("ShowUnits");
      }
      else
      {
        m_Options.Add("ShowUnits");
      }

      OnSettingsChanged(new CfcSettingsChangedEventArgs(CfcSettingsChangedEventArgs.Modifications.ShowUnits));

      SaveSettings();
    }


    /// <summary>
    /// Toggles the display of the parameter comments.
    /// </summary>
    internal void ToggleShowParameterComments()
    {
      if (m_Options.Contains("ShowParameterComments"))
      {
        m_Options.Remove("ShowParameterComments");
      }
      else
      {
        m_Options.Add("ShowParameterComments");
      }

      OnSettingsChanged(new CfcSettingsChangedEventArgs(CfcSettingsChangedEventArgs.Modifications.ShowParameterComments));

      SaveSettings();
    }


    /// <summary>
    /// Toggles the display of the OB, GB, SB, TB names.
    /// </summary>
    internal void ToggleShowTaskNames()
    {
      if (m_Options.Contains("ShowTaskNames"))
      {
        m_Options.Remove("ShowTaskNames");
      }
      else
      {
        m_Options.Add("ShowTaskNames");
      }

      OnSettingsChanged(new CfcSettingsChangedEventArgs(CfcSettingsChangedEventArgs.Modifications.ShowTaskNames));

      SaveSettings();
    }


    /// <summary>
    /// Loads the local settings.
    /// </summary>
    private void LoadLocalSettings()
    {
      // The factor stays 1.0 unless the stored percent is between 10 and 200. For example, 150
      // gives 1.5, while 0 (missing), 5 or 250 leave 1.0.
      m_ZoomFactor = 1.0f;

      m_DisplayPageBorder = GetSetting<bool>("View/ShowPageBorder");
      m_DisplayGrid = GetSetting<bool>("View/ShowGrid");
      m_DisplayPageNumber = GetSetting<bool>("View/ShowPageNumber");

      // Zoom
      int lZoom = GetSetting<int>("View/ZoomFactor");
      // Catch invalid values
      if ((lZoom >= 10) && (lZoom <= 200))
      {
        // store in fraction of one
        m_ZoomFactor = (float)lZoom / 100.0f;
      }
      // If the stored name is missing or unknown, TryParse sets m_FitZoom to the FitZoomMode value
      // whose underlying number is 0.
      Enum.TryParse<FitZoomMode>(GetSetting<string>("View/ZoomFit"), out m_FitZoom);

      // Display options
      m_Options.Clear();
      string[] lOptions = GetSetting<string[]>("General/DisplayOptions");
      // SettingService returns string[1] instead of string[0], when an empty setting is given with "<CFC settings><Display options/></CFC settings>" in the settings file.
      if ((lOptions != null) && (lOptions.Length == 1) && (lOptions[0] == ""))
      {
        // One empty entry is treated like a missing setting. A zero-length array is not, and
        // leaves no options set.
        lOptions = null;
      }

      // If no options are specified, default to showing the units
      if (lOptions != null)
      {
        // Entries are copied as stored, duplicates included. List.Remove in the toggles drops only
        // the first occurrence.
        foreach (string lS in lOptions)
        {
          m_Options.Add(lS);
        }
      }
      else
      {
        // Falls back to ShowUnits only when the option list is null or holds the single empty
        // entry.
        m_Options.Add("ShowUnits");
      }
    }


    /// <summary>
    /// Saves the local settings.
    /// </summary>
    public void SaveSettings()
    {
      string lKey;

      // add local settings into new document
      lKey = string.Format("View/ShowPageBorder");
      // Every local key is written on each save, including ones that have not changed.
      SetSetting(lKey, m_DisplayPageBorder);

      lKey = string.Format("View/ShowGrid");
      SetSetting(lKey, m_DisplayGrid);

      lKey = string.Format("View/ShowPageNumber");
      SetSetting(lKey, m_DisplayPageNumber);

      // The factor is rounded to a whole percent and clamped to 10 to 200. For example, 1.236
      // gives 124 and 0.05 gives 10. The in-memory factor itself is not clamped.
      int lZoom = (int)(m_ZoomFactor * 100.0f + 0.5);
      if (lZoom > 200)
        lZoom = 200;
      if (lZoom < 10)
        lZoom = 10;
      lKey = string.Format("View/ZoomFactor");
      SetSetting(lKey, lZoom);

      lKey = string.Format("View/ZoomFit");
      // Stored by enum member name and read back with Enum.TryParse, so renaming a member makes
      // stored values fall back on the next load.
      SetSetting(lKey, m_FitZoom.ToString());

      string[] lOptions;
      // The setting is typed string[]. An empty list saves a zero-length array.
      lOptions = new string[m_Options.Count];
      for (int i = 0; i < m_Options.Count; i++)
      {
        lOptions[i] = m_Options[i];
      }
      lKey = string.Format("General/DisplayOptions");
      SetSetting(lKey, lOptions);
    }


    /// <summary>
    /// Determines whether the page limits should be drawn.
    /// </summary>
    /// <param name="drawVertLimits">True if the vertical page limits should be drawn.</param>
    /// <param name="drawHorzLimits">True if the horizontal page limits should be drawn.</param>
    /// <remarks>
    /// The page limits are hidden only if the margin mode is <c>WithoutMargins</c> and
    /// the <c>DisplayPageBorder</c> property is not set.
    /// </remarks>
    public void GetPageLimitDrawMode(out bool drawVertLimits, out bool drawHorzLimits)
    {
      // Vertical and horizontal limits are always set together. They are hidden only with
      // WithoutMargins and DisplayPageBorder off.
      drawVertLimits = true;
      drawHorzLimits = true;

      // The margin mode now has three stages (since V8): None, Only Body Area and Body and Detaild Voc
      if ((m_Editor.LogObject.MarginMode == CfcGlobals.MarginMode.WithoutMargins) && (!DisplayPageBorder))
      {
        drawVertLimits = false;
        drawHorzLimits = false;
      }
    }


    /// <summary>
    /// Loads the setting.
    /// </summary>
    /// <typeparam name="T"><c>Integer</c>, <c>Bool</c> or string</typeparam>
    /// <param name="id">ID of the setting to read.</param>
    /// <returns><c>Best effort</c>. Might be 0, false or empty if the setting does not exist.</returns>
    public T GetSetting<T>(string id)
    {
      // No existence check is made here, so what a missing id returns depends on the custom
      // service.
      return m_CustomSettingsService.GetValue<T>(id);
    }


    /// <summary>
    /// Writes a setting into the editor's settings service.
    /// </summary>
    /// <param name="settingId">The location of the setting.</param>
    /// <param name="newValue">The new value of the setting.</param>
    public void SetSetting<T>(string settingId, T newValue)
    {
      m_CustomSettingsService.SetValue(settingId, newValue, null);
    }


    /// <summary>
    /// Fires the property changed event.
    /// </summary>
    /// <remarks>
    /// Two parameters passed on: the sender of the event is <c>this</c>, the content of
    /// the event is <see cref="CfcSettingsChangedEventArgs.Modifications"/>, which are
    /// hardcoded.
    /// </remarks>
    private void OnSettingsChanged(CfcSettingsChangedEventArgs args)
    {
      // Raise the event by using the () operator.
      if (SettingsChanged != null)
      {
        SettingsChanged(this, args);
      }
    }


    /// <summary>
    /// Maps each connection type to its line color from the global settings.
    /// </summary>   
    internal IDictionary<string, Color> GetConnectionLineColors()
    {
      IDictionary<string, Color> lineConnectionVariants = new Dictionary<string, Color>();
      // Keys are the last path segment, the same names PropertyAdapterConnectionColor uses after
      // the dot. A missing setting yields default(Color), which is Color.Empty.
      lineConnectionVariants.Add("BoolConnection", GetGlobalSetting<Color>("FunctionCharts/Editor/Cfc/Connections/BoolConnection")); //Bool
      lineConnectionVariants.Add("ByteConnection", GetGlobalSetting<Color>("FunctionCharts/Editor/Cfc/Connections/ByteConnection")); //Byte
      lineConnectionVariants.Add("WordConnection", GetGlobalSetting<Color>("FunctionCharts/Editor/Cfc/Connections/WordConnection"));//Word
      lineConnectionVariants.Add("IntConnection", GetGlobalSetting<Color>("FunctionCharts/Editor/Cfc/Connections/IntConnection"));//Int
      lineConnectionVariants.Add("RealConnection", GetGlobalSetting<Color>("FunctionCharts/Editor/Cfc/Connections/RealConnection"));//Real
      lineConnectionVariants.Add("TimeConnection", GetGlobalSetting<Color>("FunctionCharts/Editor/Cfc/Connections/TimeConnection"));//Time

      return lineConnectionVariants;
    }


    /// <summary>
    /// Same as GetSetting but with general settings path instead of 
    /// CFC editor plugin path in settings file.
    /// </summary>
    /// <typeparam name="T">bool, int or string</typeparam>
    /// <param name="id">ID of the setting to read.</param>
    /// <returns><c>Best effort</c>. Might be 0, false or empty if the setting does not exist.</returns>
    private T GetGlobalSetting<T>(string id)
    {
      // Missing ids return default(T) without calling GetValue.
      return m_SettingsService.SettingExists(id) ? m_SettingsService.GetValue<T>(id) : default(T);
    }


    /// <summary>
    /// Indicates whether the page border should be displayed or not.
    /// </summary>
    private bool m_DisplayPageBorder;


    /// <summary>
    /// Indicates whether the grid (raster) should be displayed or not.
    /// </summary>
    private bool m_DisplayGrid;


    /// <summary>
    /// Indicates whether the page number should be displayed or not.
    /// </summary>
    private bool m_DisplayPageNumber;


    /// <summary>
    /// Holds the zoom factor of the editor canvas.
    /// </summary>
    private float m_ZoomFactor;

    /// <summary>
    /// Reset to None whenever Zoom is assigned.
    /// </summary>
    private FitZoomMode m_FitZoom;

    /// <summary>
    /// Holds the display options flags of the editor.
    /// </summary>
    private List<string> m_Options;


    /// <summary>
    /// Holds a reference to the editor into which the settings should be loaded.
    /// </summary>
    private CfcEditor m_Editor;


    /// <summary>
    /// Settings service used for editors' local user settings.
    /// Provided with a customizable folder name.
    /// </summary>
    private ICustomSettingsService m_CustomSettingsService;

    /// <summary>
    /// Global settings service used for preferences
    /// that are shared among all editors of this type.
    /// </summary>
    private ISettingsService m_SettingsService;


    #region Events
    /// <summary>
    /// Handler for the <see cref="SettingsChanged"/> event.
    /// </summary>
    public delegate void SettingsChangedEvent(object sender, CfcSettingsChangedEventArgs e);


    /// <summary>
    /// Raised when a setting has changed.
    /// </summary>
    public event SettingsChangedEvent SettingsChanged;


    /// <summary>
    /// Event arguments for the SettingsChanged event.
    /// </summary>
    internal class CfcSettingsChangedEventArgs : EventArgs
    {
      /// <summary>
      /// Modifcation bitmask.
      /// </summary>
      [Flags]
      public enum Modifications
      {
        /// <summary>
        /// None
        /// </summary>
        None = 0,

        ShowRunSequence = 1 << 0,
        ShowDataTypes = 1 << 1,
        ShowUnits = 1 << 2,
        ShowParameterComments = 1 << 3,
        /// <summary>
        /// Bits 4 to 6 are taken by the Display members, so ShowTaskNames uses bit 7. A new member
        /// must use a bit that is still free.
        /// </summary>
        ShowTaskNames = 1 << 7,
        DisplayBorder = 1 << 4,
        DisplayGrid = 1 << 5,
        DisplayPageNumber = 1 << 6,
        Zoom = 1 << 8,
        /// <summary>
        /// 0xFFFF covers bits 0 to 15, which includes every member defined above.
        /// </summary>
        All = ushort.MaxValue
      }


      /// <summary>
      /// Provides which aspects have been changed.
      /// </summary>
      public CfcSettingsChangedEventArgs.Modifications Changed
      {
        get
        {
          return m_Modifications;
        }
      }


      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="modifications">Bitmask of the settings that have been changed.</param>
      public CfcSettingsChangedEventArgs(Modifications modifications)
      {
        m_Modifications = modifications;
      }


      /// <summary>
      /// Local cached value of the bitmask.
      /// </summary>
      private Modifications m_Modifications;
    }
    #endregion


    #region Properties

    /// <summary>
    /// Reads and writes the <c>DisplayPageBorder</c> member variable.
    /// </summary>
    public bool DisplayPageBorder
    {
      get
      {
        return m_DisplayPageBorder;
      }

      set
      {
        // The event is raised and the settings are saved even when the value does not change.
        m_DisplayPageBorder = value;

        OnSettingsChanged(new CfcSettingsChangedEventArgs(CfcSettingsChangedEventArgs.Modifications.DisplayBorder));

        SaveSettings();
      }
    }


    /// <summary>
    /// Reads and writes the m_DisplayGrid member variable.
    /// </summary>
    public bool DisplayGrid
    {
      get
      {
        return m_DisplayGrid;
      }

      set
      {
        m_DisplayGrid = value;

        OnSettingsChanged(new CfcSettingsChangedEventArgs(CfcSettingsChangedEventArgs.Modifications.DisplayGrid));

        SaveSettings();
      }
    }


    /// <summary>
    /// Reads and writes the m_DisplayPageNumber member variable.
    /// </summary>
    public bool DisplayPageNumber
    {
      get
      {
        return m_DisplayPageNumber;
      }

      set
      {
        m_DisplayPageNumber = value;

        OnSettingsChanged(new CfcSettingsChangedEventArgs(CfcSettingsChangedEventArgs.Modifications.DisplayPageNumber));

        SaveSettings();
      }
    }


    /// <summary>
    /// Reads and writes the m_ZoomFactor member variable.
    /// </summary>
    public float Zoom
    {
      get
      {
        return m_ZoomFactor;
      }

      set
      {
        m_ZoomFactor = value;
        // An explicit zoom turns off fit mode. Both setters report the same Zoom bit, and ZoomMode
        // leaves the factor unchanged.
        m_FitZoom = FitZoomMode.None;

        OnSettingsChanged(new CfcSettingsChangedEventArgs(CfcSettingsChangedEventArgs.Modifications.Zoom));

        SaveSettings();
      }
    }


    public FitZoomMode ZoomMode
    {
      get
      {
        return m_FitZoom;
      }

      set
      {
        m_FitZoom = value;

        OnSettingsChanged(new CfcSettingsChangedEventArgs(CfcSettingsChangedEventArgs.Modifications.Zoom));

        SaveSettings();
      }
    }


    /// <summary>
    /// Reads and writes the m_Options member variable.
    /// </summary>
    public List<string> Options
    {
      get
      {
        // This is the live list. Changes made through it raise no event and are stored only at the
        // next SaveSettings.
        return m_Options;
      }
    }

    #endregion
  }
}
