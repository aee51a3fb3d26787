/*
 * Keeps every user-interface text of the application as a string property that views can bind to,
 * and reloads all of them when the language changes. Control starts from the settings object: once
 * it reports Initialized, Initialize copies its language id into the shared culture object. The
 * culture object's change event then reaches OnCultureChanged, which takes the first two letters
 * and hands them to LoadTextResources. That method turns the language into a path, either to a
 * resource DLL in a language subfolder or to the main executable for English, and falls back to
 * English when the file is missing. LoadResources builds two resource managers, one for the chosen
 * language and one for English, and assigns each property from a string loader over them. Every
 * setter compares the old and new text and passes the change to a notification interceptor, and
 * each load also sets the calling thread's UI culture to en-US.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Threading;
using GalaSoft.MvvmLight;
using PlcSim.Compact.Service;
using PlcSim.Compact.ViewModel;

namespace PlcSim.Compact
{
  /// <summary>
  /// Holds each user-interface text as a bindable property. A reload sets all of them from the
  /// chosen language's resource assembly, with English from the main executable as the secondary
  /// source.
  /// </summary>
  public class DynamicLocalizedResourceLoader : INotifyPropertyChanged
  {
    /// <summary>
    /// Supplies the Initialized flag and the LanguageId that Initialize copies into the culture
    /// object; its change events are what make Initialize run again after construction.
    /// </summary>
    private readonly AppSettings AppSettings;
    /// <summary>
    /// The shared culture object: Initialize writes its Culture string and OnCultureChanged reads
    /// it, so texts load only when this object raises PropertyChanged.
    /// </summary>
    private readonly UserInterfaceCulture Culture;
    /// <summary>
    /// Each backing field holds the text from the latest load, or null before the first one; fields
    /// are written only through their property setters, so no change bypasses the notification.
    /// </summary>
    private string crashReportPathLabel;
    private string applicationCrashError;
    private string powerOnErrorBootFailure;
    private string cpuNameMissingConfiguration;
    private string projectNameDefault;
    private string close;
    private string topmostTooltip;
    private string minimize;
    private string powerTooltip;
    private string powerOnErrorMissingLicense;
    private string powerOnErrorMissingProLicense;
    private string powerOnErrorMissingProHasBasicLicense;
    private string projectViewTooltip;
    private string powerOnErrorLimitExceeded;
    private string plcCrashedError;
    private string skippedRestartError;
    private string changeFamilyDialogTitle;
    private string changeFamilyDialogPrompt;
    private string changeFamilyDialogDetail;
    private string powerOnErrorMessageTitle;
    private string closeConfirmationDialogDetail;
    private string closeConfirmationDialogPrompt;
    private string exit;
    private string yes;
    private string no;
    private string ok;
    private string cancel;
    private string plcSimAdvancedIsActive;
    private string step7NotInstalledError;
    private string pmsErrorCheckBoxText;
    private string pmsErrorLine1;
    private string pmsErrorLine2;
    private string pmsErrorTitle;
    private string powerOnErrorTooManyUnconfigured;
    private string powerOnErrorTooManyUnconfiguredLine2;

    /// <summary>
    /// Subscribes to change events on both the settings and the culture objects; nothing in this
    /// class removes those subscriptions.
    /// </summary>
    public DynamicLocalizedResourceLoader(
      AppSettings appSettings,
      Singleton s,
      UserInterfaceCulture culture)
    {
      // The instance is passed to Register with its own class as the type argument, before either
      // field below is assigned.
      s.Register<DynamicLocalizedResourceLoader>(this);
      this.AppSettings = appSettings;
      // Both fields are set before the subscriptions below, so a handler that runs during
      // construction finds them assigned.
      this.Culture = culture;
      // Every settings property change calls Initialize. Its Initialized check makes changes
      // before initialization do nothing.
      this.AppSettings.PropertyChanged += new PropertyChangedEventHandler(this.Initialize);
      // Every property change on the culture object triggers a full reload, because the handler
      // does not look at which property changed.
      this.Culture.PropertyChanged += new PropertyChangedEventHandler(this.OnCultureChanged);
      // If settings were initialized before this object was created, no further event may come, so
      // initialization runs now. Initialize never reads its null sender or arguments.
      if (!this.AppSettings.Initialized)
        return;
      // Initialize stays subscribed to the settings, so any later settings change writes the
      // culture again and can cause another full reload.
      this.Initialize(null, null);
    }

    /// <summary>
    /// Sender and arguments are ignored; each call repeats the file lookup, the assembly load and
    /// the assignment of every text. A null Culture string also throws here, from the Substring
    /// call.
    /// </summary>
    private void OnCultureChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only the first two characters pick the language, so "de-DE" gives "de" and "zh-TW" gives
      // "zh". The culture string must be at least two characters long, or Substring throws.
      this.LoadTextResources(this.Culture.Culture.Substring(0, 2));
    }

    /// <summary>
    /// The setter is private, so the text changes only through LoadResources or the design-time
    /// reflection in Initialize; each property below has the same shape.
    /// </summary>
    public string CrashReportPathLabel
    {
      get
      {
        // Returns null until a load or the design-time loop has assigned a value.
        return this.crashReportPathLabel;
      }
      private set
      {
        // The ordinal comparison stops a reload that produces identical text from raising a
        // notification, so only texts that differ refresh in bound views. Every property below
        // follows the same pattern.
        if (string.Equals(this.crashReportPathLabel, value, StringComparison.Ordinal))
          return;
        // The old and new values are read through the getter and handed to the interceptor with
        // the property name.
        object before = this.CrashReportPathLabel;
        // before was read before this write; reading it afterwards would make before and after the
        // same value.
        this.crashReportPathLabel = value;
        object after = this.CrashReportPathLabel;
        // nameof keeps the name passed to the interceptor in step with the property if it is
        // renamed.
        this.OnPropertyChanged(nameof (CrashReportPathLabel), before, after);
      }
    }

    public string ApplicationCrashError
    {
      get
      {
        return this.applicationCrashError;
      }
      private set
      {
        // string.Equals accepts nulls: null against null counts as equal and returns early, while
        // null against any text, or text against null, counts as a change and is reported.
        if (string.Equals(this.applicationCrashError, value, StringComparison.Ordinal))
          return;
        // before and after are typed object so they can go straight to the interceptor; for
        // strings no conversion takes place.
        object before = this.ApplicationCrashError;
        this.applicationCrashError = value;
        // after is read back through the getter instead of being taken from value; here both are
        // the same string.
        object after = this.ApplicationCrashError;
        this.OnPropertyChanged(nameof (ApplicationCrashError), before, after);
      }
    }

    public string PowerOnErrorBootFailure
    {
      get
      {
        return this.powerOnErrorBootFailure;
      }
      private set
      {
        if (string.Equals(this.powerOnErrorBootFailure, value, StringComparison.Ordinal))
          return;
        object before = this.PowerOnErrorBootFailure;
        this.powerOnErrorBootFailure = value;
        object after = this.PowerOnErrorBootFailure;
        this.OnPropertyChanged(nameof (PowerOnErrorBootFailure), before, after);
      }
    }

    public string CpuNameMissingConfiguration
    {
      get
      {
        return this.cpuNameMissingConfiguration;
      }
      private set
      {
        if (string.Equals(this.cpuNameMissingConfiguration, value, StringComparison.Ordinal))
          return;
        object before = this.CpuNameMissingConfiguration;
        this.cpuNameMissingConfiguration = value;
        object after = this.CpuNameMissingConfiguration;
        this.OnPropertyChanged(nameof (CpuNameMissingConfiguration), before, after);
      }
    }

    public string ProjectNameDefault
    {
      get
      {
        return this.projectNameDefault;
      }
      private set
      {
        if (string.Equals(this.projectNameDefault, value, StringComparison.Ordinal))
          return;
        object before = this.ProjectNameDefault;
        this.projectNameDefault = value;
        object after = this.ProjectNameDefault;
        this.OnPropertyChanged(nameof (ProjectNameDefault), before, after);
      }
    }

    public string Close
    {
      get
      {
        return this.close;
      }
      private set
      {
        if (string.Equals(this.close, value, StringComparison.Ordinal))
          return;
        object before = this.Close;
        this.close = value;
        object after = this.Close;
        this.OnPropertyChanged(nameof (Close), before, after);
      }
    }

    public string TopmostTooltip
    {
      get
      {
        return this.topmostTooltip;
      }
      private set
      {
        if (string.Equals(this.topmostTooltip, value, StringComparison.Ordinal))
          return;
        object before = this.TopmostTooltip;
        this.topmostTooltip = value;
        object after = this.TopmostTooltip;
        this.OnPropertyChanged(nameof (TopmostTooltip), before, after);
      }
    }

    public string Minimize
    {
      get
      {
        return this.minimize;
      }
      private set
      {
        if (string.Equals(this.minimize, value, StringComparison.Ordinal))
          return;
        object before = this.Minimize;
        this.minimize = value;
        object after = this.Minimize;
        this.OnPropertyChanged(nameof (Minimize), before, after);
      }
    }

    public string PowerTooltip
    {
      get
      {
        return this.powerTooltip;
      }
      private set
      {
        if (string.Equals(this.powerTooltip, value, StringComparison.Ordinal))
          return;
        object before = this.PowerTooltip;
        this.powerTooltip = value;
        object after = this.PowerTooltip;
        this.OnPropertyChanged(nameof (PowerTooltip), before, after);
      }
    }

    public string PowerOnErrorMissingLicense
    {
      get
      {
        return this.powerOnErrorMissingLicense;
      }
      private set
      {
        if (string.Equals(this.powerOnErrorMissingLicense, value, StringComparison.Ordinal))
          return;
        object before = this.PowerOnErrorMissingLicense;
        this.powerOnErrorMissingLicense = value;
        object after = this.PowerOnErrorMissingLicense;
        this.OnPropertyChanged(nameof (PowerOnErrorMissingLicense), before, after);
      }
    }

    public string PowerOnErrorMissingProLicense
    {
      get
      {
        return this.powerOnErrorMissingProLicense;
      }
      private set
      {
        if (string.Equals(this.powerOnErrorMissingProLicense, value, StringComparison.Ordinal))
          return;
        object before = this.PowerOnErrorMissingProLicense;
        this.powerOnErrorMissingProLicense = value;
        object after = this.PowerOnErrorMissingProLicense;
        this.OnPropertyChanged(nameof (PowerOnErrorMissingProLicense), before, after);
      }
    }

    public string PowerOnErrorMissingProHasBasicLicense
    {
      get
      {
        return this.powerOnErrorMissingProHasBasicLicense;
      }
      private set
      {
        if (string.Equals(this.powerOnErrorMissingProHasBasicLicense, value, StringComparison.Ordinal))
          return;
        object before = this.PowerOnErrorMissingProHasBasicLicense;
        this.powerOnErrorMissingProHasBasicLicense = value;
        object after = this.PowerOnErrorMissingProHasBasicLicense;
        this.OnPropertyChanged(nameof (PowerOnErrorMissingProHasBasicLicense), before, after);
      }
    }

    public string ProjectViewTooltip
    {
      get
      {
        return this.projectViewTooltip;
      }
      private set
      {
        if (string.Equals(this.projectViewTooltip, value, StringComparison.Ordinal))
          return;
        object before = this.ProjectViewTooltip;
        this.projectViewTooltip = value;
        object after = this.ProjectViewTooltip;
        this.OnPropertyChanged(nameof (ProjectViewTooltip), before, after);
      }
    }

    public string PowerOnErrorLimitExceeded
    {
      get
      {
        return this.powerOnErrorLimitExceeded;
      }
      private set
      {
        if (string.Equals(this.powerOnErrorLimitExceeded, value, StringComparison.Ordinal))
          return;
        object before = this.PowerOnErrorLimitExceeded;
        this.powerOnErrorLimitExceeded = value;
        object after = this.PowerOnErrorLimitExceeded;
        this.OnPropertyChanged(nameof (PowerOnErrorLimitExceeded), before, after);
      }
    }

    public string PlcCrashedError
    {
      get
      {
        return this.plcCrashedError;
      }
      private set
      {
        if (string.Equals(this.plcCrashedError, value, StringComparison.Ordinal))
          return;
        object before = this.PlcCrashedError;
        this.plcCrashedError = value;
        object after = this.PlcCrashedError;
        this.OnPropertyChanged(nameof (PlcCrashedError), before, after);
      }
    }

    public string SkippedRestartError
    {
      get
      {
        return this.skippedRestartError;
      }
      private set
      {
        if (string.Equals(this.skippedRestartError, value, StringComparison.Ordinal))
          return;
        object before = this.SkippedRestartError;
        this.skippedRestartError = value;
        object after = this.SkippedRestartError;
        this.OnPropertyChanged(nameof (SkippedRestartError), before, after);
      }
    }

    public string ChangeFamilyDialogTitle
    {
      get
      {
        return this.changeFamilyDialogTitle;
      }
      private set
      {
        if (string.Equals(this.changeFamilyDialogTitle, value, StringComparison.Ordinal))
          return;
        object before = this.ChangeFamilyDialogTitle;
        this.changeFamilyDialogTitle = value;
        object after = this.ChangeFamilyDialogTitle;
        this.OnPropertyChanged(nameof (ChangeFamilyDialogTitle), before, after);
      }
    }

    public string ChangeFamilyDialogPrompt
    {
      get
      {
        return this.changeFamilyDialogPrompt;
      }
      private set
      {
        if (string.Equals(this.changeFamilyDialogPrompt, value, StringComparison.Ordinal))
          return;
        object before = this.ChangeFamilyDialogPrompt;
        this.changeFamilyDialogPrompt = value;
        object after = this.ChangeFamilyDialogPrompt;
        this.OnPropertyChanged(nameof (ChangeFamilyDialogPrompt), before, after);
      }
    }

    public string ChangeFamilyDialogDetail
    {
      get
      {
        return this.changeFamilyDialogDetail;
      }
      private set
      {
        if (string.Equals(this.changeFamilyDialogDetail, value, StringComparison.Ordinal))
          return;
        object before = this.ChangeFamilyDialogDetail;
        this.changeFamilyDialogDetail = value;
        object after = this.ChangeFamilyDialogDetail;
        this.OnPropertyChanged(nameof (ChangeFamilyDialogDetail), before, after);
      }
    }

    public string PowerOnErrorMessageTitle
    {
      get
      {
        return this.powerOnErrorMessageTitle;
      }
      private set
      {
        if (string.Equals(this.powerOnErrorMessageTitle, value, StringComparison.Ordinal))
          return;
        object before = this.PowerOnErrorMessageTitle;
        this.powerOnErrorMessageTitle = value;
        object after = this.PowerOnErrorMessageTitle;
        this.OnPropertyChanged(nameof (PowerOnErrorMessageTitle), before, after);
      }
    }

    public string CloseConfirmationDialogDetail
    {
      get
      {
        return this.closeConfirmationDialogDetail;
      }
      private set
      {
        if (string.Equals(this.closeConfirmationDialogDetail, value, StringComparison.Ordinal))
          return;
        object before = this.CloseConfirmationDialogDetail;
        this.closeConfirmationDialogDetail = value;
        object after = this.CloseConfirmationDialogDetail;
        this.OnPropertyChanged(nameof (CloseConfirmationDialogDetail), before, after);
      }
    }

    public string CloseConfirmationDialogPrompt
    {
      get
      {
        return this.closeConfirmationDialogPrompt;
      }
      private set
      {
        if (string.Equals(this.closeConfirmationDialogPrompt, value, StringComparison.Ordinal))
          return;
        object before = this.CloseConfirmationDialogPrompt;
        this.closeConfirmationDialogPrompt = value;
        object after = this.CloseConfirmationDialogPrompt;
        this.OnPropertyChanged(nameof (CloseConfirmationDialogPrompt), before, after);
      }
    }

    public string Exit
    {
      get
      {
        return this.exit;
      }
      private set
      {
        if (string.Equals(this.exit, value, StringComparison.Ordinal))
          return;
        object before = this.Exit;
        this.exit = value;
        object after = this.Exit;
        this.OnPropertyChanged(nameof (Exit), before, after);
      }
    }

    public string Yes
    {
      get
      {
        return this.yes;
      }
      private set
      {
        if (string.Equals(this.yes, value, StringComparison.Ordinal))
          return;
        object before = this.Yes;
        this.yes = value;
        object after = this.Yes;
        this.OnPropertyChanged(nameof (Yes), before, after);
      }
    }

    public string No
    {
      get
      {
        return this.no;
      }
      private set
      {
        if (string.Equals(this.no, value, StringComparison.Ordinal))
          return;
        object before = this.No;
        this.no = value;
        object after = this.No;
        this.OnPropertyChanged(nameof (No), before, after);
      }
    }

    public string OK
    {
      get
      {
        return this.ok;
      }
      private set
      {
        // Example: if the old and new language both give "OK" for this key, the comparison returns
        // early and bound buttons receive no notification for this property.
        if (string.Equals(this.ok, value, StringComparison.Ordinal))
          return;
        object before = this.OK;
        this.ok = value;
        object after = this.OK;
        this.OnPropertyChanged(nameof (OK), before, after);
      }
    }

    public string Cancel
    {
      get
      {
        return this.cancel;
      }
      private set
      {
        if (string.Equals(this.cancel, value, StringComparison.Ordinal))
          return;
        object before = this.Cancel;
        this.cancel = value;
        object after = this.Cancel;
        this.OnPropertyChanged(nameof (Cancel), before, after);
      }
    }

    public string PlcSimAdvancedIsActive
    {
      get
      {
        return this.plcSimAdvancedIsActive;
      }
      private set
      {
        if (string.Equals(this.plcSimAdvancedIsActive, value, StringComparison.Ordinal))
          return;
        object before = this.PlcSimAdvancedIsActive;
        this.plcSimAdvancedIsActive = value;
        object after = this.PlcSimAdvancedIsActive;
        this.OnPropertyChanged(nameof (PlcSimAdvancedIsActive), before, after);
      }
    }

    public string Step7NotInstalledError
    {
      get
      {
        return this.step7NotInstalledError;
      }
      private set
      {
        if (string.Equals(this.step7NotInstalledError, value, StringComparison.Ordinal))
          return;
        object before = this.Step7NotInstalledError;
        this.step7NotInstalledError = value;
        object after = this.Step7NotInstalledError;
        this.OnPropertyChanged(nameof (Step7NotInstalledError), before, after);
      }
    }

    public string PMSErrorCheckBoxText
    {
      get
      {
        return this.pmsErrorCheckBoxText;
      }
      private set
      {
        if (string.Equals(this.pmsErrorCheckBoxText, value, StringComparison.Ordinal))
          return;
        object before = this.PMSErrorCheckBoxText;
        this.pmsErrorCheckBoxText = value;
        object after = this.PMSErrorCheckBoxText;
        this.OnPropertyChanged(nameof (PMSErrorCheckBoxText), before, after);
      }
    }

    public string PMSErrorLine1
    {
      get
      {
        return this.pmsErrorLine1;
      }
      private set
      {
        if (string.Equals(this.pmsErrorLine1, value, StringComparison.Ordinal))
          return;
        object before = this.PMSErrorLine1;
        this.pmsErrorLine1 = value;
        object after = this.PMSErrorLine1;
        this.OnPropertyChanged(nameof (PMSErrorLine1), before, after);
      }
    }

    public string PMSErrorLine2
    {
      get
      {
        return this.pmsErrorLine2;
      }
      private set
      {
        if (string.Equals(this.pmsErrorLine2, value, StringComparison.Ordinal))
          return;
        object before = this.PMSErrorLine2;
        this.pmsErrorLine2 = value;
        object after = this.PMSErrorLine2;
        this.OnPropertyChanged(nameof (PMSErrorLine2), before, after);
      }
    }

    public string PMSErrorTitle
    {
      get
      {
        return this.pmsErrorTitle;
      }
      private set
      {
        if (string.Equals(this.pmsErrorTitle, value, StringComparison.Ordinal))
          return;
        object before = this.PMSErrorTitle;
        this.pmsErrorTitle = value;
        object after = this.PMSErrorTitle;
        this.OnPropertyChanged(nameof (PMSErrorTitle), before, after);
      }
    }

    public string PowerOnErrorTooManyUnconfigured
    {
      get
      {
        return this.powerOnErrorTooManyUnconfigured;
      }
      private set
      {
        if (string.Equals(this.powerOnErrorTooManyUnconfigured, value, StringComparison.Ordinal))
          return;
        object before = this.PowerOnErrorTooManyUnconfigured;
        this.powerOnErrorTooManyUnconfigured = value;
        object after = this.PowerOnErrorTooManyUnconfigured;
        this.OnPropertyChanged(nameof (PowerOnErrorTooManyUnconfigured), before, after);
      }
    }

    /// <summary>
    /// This is the last text property. A new text needs a field, a property with this setter
    /// pattern and a line in LoadResources, or it stays null.
    /// </summary>
    public string PowerOnErrorTooManyUnconfiguredLine2
    {
      get
      {
        return this.powerOnErrorTooManyUnconfiguredLine2;
      }
      private set
      {
        if (string.Equals(this.powerOnErrorTooManyUnconfiguredLine2, value, StringComparison.Ordinal))
          return;
        object before = this.PowerOnErrorTooManyUnconfiguredLine2;
        this.powerOnErrorTooManyUnconfiguredLine2 = value;
        object after = this.PowerOnErrorTooManyUnconfiguredLine2;
        this.OnPropertyChanged(nameof (PowerOnErrorTooManyUnconfiguredLine2), before, after);
      }
    }

    /// <summary>
    /// Raised only by the one-argument OnPropertyChanged, which runs when the interceptor invokes
    /// its callback. Subscribers receive only the property name, never the before and after values
    /// that the interceptor sees.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// language is the resource name piece, such as "en", "de" or "zh-Hans"; resourcePath is the
    /// assembly holding that language, and fallbackPath is the main executable. For "en" both paths
    /// name the same file, so both managers read the same English resources.
    /// </summary>
    private void LoadResources(string language, string resourcePath, string fallbackPath)
    {
      // This changes the UI culture of the whole calling thread. Later resource lookups on that
      // thread use en-US too.
      Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
      // The language is chosen by the resource base name and the assembly, not by the culture. The
      // culture passed to the loader is en-US for every language.
      ResourceManager primaryResource = DynamicLocalizedResourceLoader.GetResourceManager<Siemens.Welrator.PlcSim.Compact.Text>(language, resourcePath);
      // The secondary manager always reads the English resources, from the assembly at
      // fallbackPath.
      ResourceManager secondaryResource = DynamicLocalizedResourceLoader.GetResourceManager<Siemens.Welrator.PlcSim.Compact.Text>("en", fallbackPath);
      // A separate en-US instance goes to the string loader. Because the language is carried by
      // the base name, every lookup uses the same culture whichever language is loaded.
      CultureInfo cultureInfo = new CultureInfo("en-US");
      // The chosen-language manager is passed first and the English manager second.
      StringResourceLoader stringResourceLoader = new StringResourceLoader(primaryResource, secondaryResource, cultureInfo);
      // Keys are resource names and do not always match the property names. PMSErrorCheckBoxText
      // reads "PMSCheckBoxText", and PowerOnErrorMissingProHasBasicLicense reads
      // "PowerOnErrorMissingProHasBasicLicenseError". Renaming a property must leave its key
      // unchanged.
      this.ProjectViewTooltip = stringResourceLoader.Try("ProjectViewTooltip");
      this.PowerTooltip = stringResourceLoader.Try("PowerTooltip");
      this.TopmostTooltip = stringResourceLoader.Try("TopmostTooltip");
      this.CpuNameMissingConfiguration = stringResourceLoader.Try("CpuNameMissingConfiguration");
      this.ProjectNameDefault = stringResourceLoader.Try("ProjectNameDefault");
      this.ChangeFamilyDialogTitle = stringResourceLoader.Try("ChangeFamilyDialogTitle");
      this.ChangeFamilyDialogPrompt = stringResourceLoader.Try("ChangeFamilyDialogPrompt");
      this.ChangeFamilyDialogDetail = stringResourceLoader.Try("ChangeFamilyDialogDetail");
      this.SkippedRestartError = stringResourceLoader.Try("SkippedRestartError");
      this.ApplicationCrashError = stringResourceLoader.Try("ApplicationCrashError");
      this.CrashReportPathLabel = stringResourceLoader.Try("CrashReportPathLabel");
      this.PlcCrashedError = stringResourceLoader.Try("PlcCrashedError");
      this.CloseConfirmationDialogDetail = stringResourceLoader.Try("CloseConfirmationDialogDetail");
      this.CloseConfirmationDialogPrompt = stringResourceLoader.Try("CloseConfirmationDialogPrompt");
      this.Cancel = stringResourceLoader.Try("Cancel");
      this.Close = stringResourceLoader.Try("Close");
      this.Exit = stringResourceLoader.Try("Exit");
      this.Minimize = stringResourceLoader.Try("Minimize");
      this.No = stringResourceLoader.Try("No");
      this.OK = stringResourceLoader.Try("OK");
      this.Yes = stringResourceLoader.Try("Yes");
      this.PMSErrorCheckBoxText = stringResourceLoader.Try("PMSCheckBoxText");
      this.PMSErrorLine1 = stringResourceLoader.Try("PMSErrorLine1");
      this.PMSErrorLine2 = stringResourceLoader.Try("PMSErrorLine2");
      this.PMSErrorTitle = stringResourceLoader.Try("PMSErrorTitle");
      this.PowerOnErrorMessageTitle = stringResourceLoader.Try("PowerOnErrorMessageTitle");
      this.PowerOnErrorBootFailure = stringResourceLoader.Try("PowerOnErrorBootFailure");
      this.PowerOnErrorMissingLicense = stringResourceLoader.Try("PowerOnErrorMissingLicense");
      this.PowerOnErrorMissingProLicense = stringResourceLoader.Try("PowerOnErrorMissingProLicense");
      this.PowerOnErrorMissingProHasBasicLicense = stringResourceLoader.Try("PowerOnErrorMissingProHasBasicLicenseError");
      this.PowerOnErrorLimitExceeded = stringResourceLoader.Try("PowerOnErrorLimitExceeded");
      this.PlcSimAdvancedIsActive = stringResourceLoader.Try("PlcSimAdvancedIsActive");
      this.PowerOnErrorTooManyUnconfigured = stringResourceLoader.Try("PowerOnErrorTooManyUnconfigured");
      this.PowerOnErrorTooManyUnconfiguredLine2 = stringResourceLoader.Try("PowerOnErrorTooManyUnconfiguredLine2");
      // Try is called once per key on every reload, even for keys whose text ends up unchanged;
      // the setters, not this list, filter out unchanged values.
      this.Step7NotInstalledError = stringResourceLoader.Try("Step7NotInstalledError");
    }

    /// <summary>
    /// This loads the assembly from disk on every call. For "en" the base name is the type's full
    /// name. Any other language adds a suffix, so "de" gives
    /// "Siemens.Welrator.PlcSim.Compact.Text.de".
    /// </summary>
    private static ResourceManager GetResourceManager<T>(
      string language,
      string resourceAssemblyPath)
    {
      // LoadFrom throws if the file is missing or is not an assembly, which is why
      // LoadTextResources checks the chosen-language path before this runs.
      Assembly assembly = Assembly.LoadFrom(resourceAssemblyPath);
      // Example: "zh-Hans" gives the suffix ".zh-Hans", and "en" gives none.
      string cultureSuffix = language == "en" ? "" : "." + language;
      // T is used only for its full name and no instance of it is created. The resulting base name
      // must match the name of the resources embedded in the loaded assembly.
      return new ResourceManager(typeof (T).FullName + cultureSuffix, assembly);
    }

    /// <summary>
    /// This method is both the settings change handler and the constructor's first initialization.
    /// </summary>
    private void Initialize(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
    {
      // The same guard as in the constructor: change events raised while the settings are not yet
      // initialized end here. LanguageId must be at least two characters, because OnCultureChanged
      // cuts it to two. In the designer, the property names written at the end replace any text
      // loaded by the culture write, since they come after it.
      if (!this.AppSettings.Initialized)
        return;
      // Texts are loaded in OnCultureChanged, which listens to this culture object, not in this
      // method.
      this.Culture.Culture = this.AppSettings.LanguageId;
      // At run time the method ends here.
      if (!ViewModelBase.IsInDesignModeStatic)
        return;
      // In the designer, each writable public property shows its own name (OK shows "OK"), so
      // bound elements display the name instead of empty text.
      foreach (PropertyInfo property in this.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(p => p.CanWrite))
        property.SetValue(this, property.Name);
    }

    /// <summary>
    /// Takes a two-letter language, finds its resource assembly next to this assembly, and uses
    /// English when that file is missing.
    /// </summary>
    private void LoadTextResources(string language)
    {
      // Chinese texts are in the "zh-Hans" folder, and every culture starting with "zh" loads
      // them, traditional variants included.
      if (language == "zh")
        language = "zh-Hans";
      // The folder of the assembly running this code, not the working directory, is the base for
      // all resource paths.
      string directoryName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
      // Starts as the language itself, such as "de" or "zh-Hans", and is cleared only for English.
      string languageFolder = language;
      // This name and the literal used for the secondary path must stay equal, or English would be
      // read from a different file than the one found for "en".
      string assemblyName = "Siemens.Welrator.PlcSim.Compact";
      // Resource assemblies for languages other than English carry this extension and sit in the
      // folder named after the language.
      string extension = ".resources.dll";
      // English texts are in the main executable itself, not in a language subfolder.
      if (language == "en")
      {
        languageFolder = "";
        extension = ".exe";
      }
      // Built for every language and always names the executable, whether or not that file exists.
      string secondaryResourcePath = Path.Combine(directoryName, "Siemens.Welrator.PlcSim.Compact" + ".exe");
      // When the chosen file is missing, the texts come out in English while the culture object
      // still holds the requested language.
      string fileName = assemblyName + extension;
      // For example, "de" gives <dir>\de\Siemens.Welrator.PlcSim.Compact.resources.dll. "en" gives
      // <dir>\Siemens.Welrator.PlcSim.Compact.exe, because Path.Combine skips the empty folder
      // segment.
      string resourceAssemblyPath = Path.Combine(directoryName, languageFolder, fileName);
      // A missing language assembly restarts the load with "en". The recursion ends only if the
      // English executable exists at the combined path.
      if (!File.Exists(resourceAssemblyPath))
        this.LoadTextResources("en");
      else
        this.LoadResources(language, resourceAssemblyPath, secondaryResourcePath);
    }

        /// <summary>
        /// The handler is copied to a local first, so an unsubscribe between the null check and the
        /// call cannot cause a call on null. CallerMemberName lets callers omit the name.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null) {
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null) {
                // A null propertyName is passed through unchanged; by the usual data-binding
                // convention that means all properties changed. The only caller shown always
                // passes a name.
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

    /// <summary>
    /// The three-argument overload is chosen by its argument count alone. The lambda captures
    /// propertyName and, when the interceptor invokes it, calls the one-argument overload that
    /// raises the event.
    /// </summary>
    protected void OnPropertyChanged(string propertyName, object before, object after)
    {
      // The event is raised only through this callback, so whether and when bound views are
      // notified depends on the interceptor.
      PropertyChangedNotificationInterceptor.Intercept(this, () => this.OnPropertyChanged(propertyName), propertyName, before, after);
    }
  }
}
