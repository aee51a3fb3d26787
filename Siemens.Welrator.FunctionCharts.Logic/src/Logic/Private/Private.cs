/*
 * Four internal helpers live here, all for function chart data. FileImport resolves an image name
 * or path against the source project's image folder. It then reuses a byte-identical file in the
 * destination project's image folder, or copies the image there under a free name. ToggleCommand
 * derives enabled and checked UI state from a boolean property across the selected objects and
 * flips it. ConversionHandler checks model versions during project upgrade and sends each object,
 * cycle by cycle, to a converter chosen by type. ProtectedDomainCollection is a read-only view
 * that looks empty while its org unit denies access to assignment items.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private {
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using System.Security;
  using System.Text;

  using Siemens.Automation.CommonServices;
  using Siemens.Automation.FrameApplication.Interfaces;
  using Siemens.Automation.FrameworkUI.Interfaces;
  using Siemens.Automation.MicroFrame;
  using Siemens.Automation.ProjectManagement;
  using Siemens.Automation.ProjectManagement.AdvancedProtection;
  using Siemens.Automation.ReleaseManagement;
  using Siemens.Automation.ReleaseManagement.Deployment;
  using Siemens.Automation.Basics;
  using Siemens.Automation.Basics.DataBinding;
  using Siemens.Automation.Diagnostics.Client;
  using Siemens.Automation.DomainServices.Interfaces;
  using Siemens.Automation.ObjectFrame;
  using Siemens.Automation.ObjectFrame.AdvancedProtection;
  using Siemens.Automation.ObjectFrame.BusinessLogic;
  using Siemens.Automation.ObjectFrame.Controls;
  using Siemens.Automation.ObjectFrame.Conversion;
  using Siemens.Automation.ObjectFrame.FrameApplication;
  using Siemens.Automation.ObjectFrame.Meta;
  using Siemens.Automation.Utilities.MarkupParser;
  using Siemens.Welrator.ES.Interfaces;
  using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
  using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
  using Siemens.Welrator.FunctionCharts.Logic.Common;
  using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
  using Siemens.Welrator.FunctionCharts.CoreModel;
  using Siemens.Welrator.FunctionCharts.Targets;


  /// <summary>
  /// Holds one log client under the name FCP_OPT_MAIN; being static readonly, the same instance is
  /// shared by every caller.
  /// </summary>
  internal class TraceHelper {
    public static readonly EsLog.EsLogClient tracer_FCP_OPT_MAIN = new EsLog.EsLogClient("FCP_OPT_MAIN");
  } //TraceHelper

  /// <summary>
  /// The constructor does all path checks and stores the outcome in m_Result. GetOrImportFile acts
  /// only on that stored outcome, so an instance is built once per input name and then asked for
  /// its destination name.
  /// </summary>
  internal sealed class FileImport {
    private string m_SourceCfcImagePath;
    private string m_DestinationCfcImagePath;
    private string m_FileName;
    private bool m_IsFilePath;
    private EsResult m_Result;
    private FileInfo m_FileInfo;
    /// <summary>
    /// Compares the two folder strings as written, so differently spelled paths to the same folder
    /// do not count as local.
    /// </summary>
    private bool IsLocal {
      get {
        return m_SourceCfcImagePath == m_DestinationCfcImagePath;
      }
    }
    public FileInfo FileInfo {
      get {
        return m_FileInfo;
      }
    }

    /// <summary>
    /// Both image folders lie two levels above each persistence's ProjectPath. The trailing
    /// separator matters: new Uri(base, relative) replaces the last segment of a base without one,
    /// so the file name would land beside the folder instead of inside it.
    /// </summary>
    public FileImport(string inputName, ICorePersistence sourcePersistence, ICorePersistence destinationPersistence) {
      // Setting up import paths.
      m_SourceCfcImagePath = Path.Combine(
        sourcePersistence.ProjectPath,
        @"..\..\UserFiles\CFCImages\"
      );
      m_DestinationCfcImagePath = Path.Combine(
        destinationPersistence.ProjectPath,
        @"..\..\UserFiles\CFCImages\"
      );

      // Input naming interpretation: cares about relative and absolute Uris (while backward slashes cause troubles).
      Uri uriCfcImageDirectory = null;
      Uri uriAbsolutPath = null;

      Uri inputUri;
      // Input that fails Uri parsing leaves uriAbsolutPath null, which is reported below as an
      // invalid source image path. A rooted path such as C:\img\a.png parses as an absolute file
      // URI and is used as is.
      if (Uri.TryCreate(inputName, UriKind.RelativeOrAbsolute, out inputUri)) {
        if (inputUri.IsAbsoluteUri) {
          m_IsFilePath = true;
          uriAbsolutPath = inputUri;
        }
        else {
          // interpret as file name
          uriCfcImageDirectory = new Uri(m_SourceCfcImagePath);
          m_IsFilePath = false;
          // Example: ProjectPath D:\Work\Proj\Sub and input logo.png resolve to
          // D:\Work\UserFiles\CFCImages\logo.png, since the Uri collapses the two '..' segments.
          uriAbsolutPath = new Uri(uriCfcImageDirectory, inputUri);
        }
      }

      // Only local file URIs go on; other schemes end in Xml_Menu_InvalidSourceImagePath.
      // m_FileName keeps the raw input, not the resolved path.
      if (uriAbsolutPath != null && uriAbsolutPath.IsAbsoluteUri && uriAbsolutPath.IsFile) {
        m_FileName = inputName;

        // SafeIO turns file system failures here into an Exception_IOException result instead of
        // letting the constructor throw. m_FileInfo is set only when the file exists, so later
        // steps reading it depend on m_Result being OK.
        m_Result = SafeIO(delegate () {
          FileInfo finfo = new FileInfo(uriAbsolutPath.LocalPath);
          // check exist relative to CfcImagePath (later to Project)
          if (!finfo.Exists) {
            // uriCfcImageDirectory is set only for relative input, so a missing relative name
            // reports the folder that was searched, while a missing absolute path reports its full
            // name.
            if (uriCfcImageDirectory != null)
              return new EsResult(ResultCode.Xml_Menu_SourceImageFileNotFoundInCfcImagePath, inputName, uriCfcImageDirectory.LocalPath);

            return new EsResult(ResultCode.Export_CfcVarImageFileNotFound, finfo.FullName);
          }
          m_FileInfo = finfo;
          return EsResult.OK;
        });
      }
      else
        m_Result = new EsResult(ResultCode.Xml_Menu_InvalidSourceImagePath, inputName);
    }

    /// <summary>
    /// When construction failed, the stored error is returned unchanged and fileName stays null. On
    /// success fileName is relative to the destination image folder: an existing identical file, a
    /// freshly copied file, or the input itself when no import is needed.
    /// </summary>
    public EsResult GetOrImportFile(out string fileName) {
      fileName = null;
      EsResult result = m_Result;

      // In case we have a filename, we import .
      if (m_Result.IsOK) {
        // An OK result that does not compare equal to EsResult.OK skips search and import and only
        // reports the input name.
        if (m_Result == EsResult.OK) {
          string foundFileName = null;
          // Searching first lets repeated imports of the same image reuse the earlier copy; the
          // file is copied only when the search succeeded but found nothing (foundFileName still
          // null).
          result = SafeIO(delegate () {
            EsResult r = FindFileInProject(out foundFileName);
            if (r.IsOK && foundFileName == null) {
              r = ImportFileInProject(out foundFileName);
            }
            return r;
          });
          fileName = foundFileName;
        }
        else {
          fileName = m_FileName; // for logging
        }

        if (result.IsOK) {
          Tracer.Info.LogFormat($"Imported file: Source={m_FileName}; Target={fileName}");
        }
        else {
          Tracer.Error.LogFormat($"Could not import file: Source={m_FileName}; Result={result}");
        }
      }
      return result;
    }

    /// <summary>
    /// Returns OK even when nothing matches and signals that case with a null name; a missing
    /// destination folder is also treated as no match.
    /// </summary>
    private EsResult FindFileInProject(out string foundFileName) {
      // no file path interpreted, no import needed.
      if (!m_IsFilePath && IsLocal) {
        foundFileName = m_FileName;
        return m_Result;
      }

      foundFileName = null;
      // The construction is fail safe, in case this directory may not exist.
      if (Directory.Exists(m_DestinationCfcImagePath)) {
        // Due to not assumed folder situation, we search for the file by reading it.
        // collect all decisive files
        var list = new List<FileInfo>();
        DirectoryInfo di = new DirectoryInfo(m_DestinationCfcImagePath);
        foreach (FileInfo fi in di.EnumerateFiles()) {
          // Equal length is a cheap precondition for identical content; only candidates of the
          // same size are opened.
          if (fi.Length == m_FileInfo.Length) {
            list.Add(fi);
          }
        }

        if (list.Count > 0) {
          // Files are compared in 64 KiB blocks; a block pair matches only if both reads return
          // the same count and every byte agrees.
          var CHKSIZE = 65536; // for the moment a simple byte-by-byte comparison

          using (FileStream fs1 = m_FileInfo.OpenRead())
          {
            var buf1 = new byte[65536];
            var buf2 = new byte[65536];
            foreach (var fi in list) {
              var lbDone = true;
              // The source stream is rewound for each candidate because the previous comparison
              // left it part way or at the end.
              fs1.Seek(0, SeekOrigin.Begin);
              using (FileStream fs2 = fi.OpenRead()) {
                do {
                  var iRead1 = fs1.Read(buf1, 0, CHKSIZE);
                  var iRead2 = fs2.Read(buf2, 0, CHKSIZE);
                  if (iRead1 == iRead2)
                  {
                    for (int i = 0; i < iRead1 && lbDone; i++)
                    {
                      lbDone = buf1[i] == buf2[i];
                    }
                  }
                  else lbDone = false;
                } while (lbDone && fs1.Position < fs1.Length);
              }

              if (lbDone) {
                // Only the bare name is returned, and the first match in enumeration order wins.
                foundFileName = fi.Name;
                break;
              }
            }
          }
        }
      }
      return EsResult.OK;
    }
    /// <summary>
    /// Copies the source into the destination image folder, creating the folder if needed, and
    /// appends _N to the name when the plain name is already taken.
    /// </summary>
    private EsResult ImportFileInProject(out string importedFileName) {
      // no file path interpreted AND local so no import needed.
      if (!m_IsFilePath && IsLocal) {
        importedFileName = m_FileName;
        return m_Result;
      }

      importedFileName = m_FileInfo.Name;
      DirectoryInfo di = Directory.CreateDirectory(m_DestinationCfcImagePath);
      if (File.Exists(Path.Combine(di.FullName, importedFileName))) {
        int count = 0;
        // Scans back over trailing digits to detect an existing _N suffix, so numbering continues
        // instead of stacking suffixes.
        string iniName = Path.GetFileNameWithoutExtension(importedFileName);
        string newName;
        int sep = iniName.Length - 1;
        for (; sep > -1; sep--) {
          if (!Char.IsDigit(iniName[sep])) break;
        }

        // Examples: logo (no trailing digit) keeps base logo with count 0, so the first try is
        // logo_1. logo_3 gives base logo with count 3, so the first try is logo_4. 123 (all
        // digits, sep -1) and v2 (digit not after '_') keep the whole name as base.
        if (sep == iniName.Length - 1 || sep == -1 || iniName[sep] != '_') {
          count = 0;
          newName = iniName;
        }
        else {
          string numberString = iniName.Substring(sep + 1);
          // TryParse fails for digit runs beyond int range, such as _9999999999; the whole name is
          // then kept as base and counting starts again at 1.
          if (int.TryParse(numberString, out count)) {
            newName = iniName.Substring(0, sep);
          }
          else {
            count = 0;
            newName = iniName;
          }
        }

        StringBuilder ntFileName = new StringBuilder(importedFileName.Length + 10);
        // The extension, with its dot, comes from the source file, so every candidate keeps the
        // original file type.
        string fileExtension = m_FileInfo.Extension;

        // Each round clears the builder and tries the next number until no file of that name
        // exists in the folder.
        do {
          ntFileName.Remove(0, ntFileName.Length);
          count++;
          ntFileName.Append(newName);
          ntFileName.Append('_');
          ntFileName.Append(count);
          ntFileName.Append(fileExtension);
          importedFileName = ntFileName.ToString();
        } while (File.Exists(Path.Combine(di.FullName, importedFileName)));
      }

      string destinationFileName = Path.Combine(di.FullName, importedFileName);
      // CopyTo does not overwrite, so an existing target raises IOException, which the caller's
      // SafeIO turns into an error result.
      FileInfo fi1 = m_FileInfo.CopyTo(destinationFileName);

      return EsResult.OK;
    }

    /// <summary>
    /// Exceptions raised by paths, FileInfo, Directory and streams become an Exception_IOException
    /// result carrying the message; any other exception type propagates. The constructor and
    /// GetOrImportFile both wrap their file work in it.
    /// </summary>
    private static EsResult SafeIO(Func<EsResult> operation) {
      try {
        return operation();
      }
      catch (IOException ex) {

        return new EsResult(ResultCode.Exception_IOException, ex.Message);
      }
      catch (SecurityException ex) {
        return new EsResult(ResultCode.Exception_IOException, ex.Message);
      }
      catch (UnauthorizedAccessException ex) {
        return new EsResult(ResultCode.Exception_IOException, ex.Message);
      }
      catch (ArgumentException ex) {
        // When one path looks strange.
        return new EsResult(ResultCode.Exception_IOException, ex.Message);
      }
      catch (NotSupportedException ex) {
        // When one path looks strange.
        return new EsResult(ResultCode.Exception_IOException, ex.Message);
      }
    }
  } // end class

  /// <summary>
  /// Toggle properties changes the abstract value. In an application the value is used:
  ///  - As checked state for menu commands
  /// When the menu button is clicked, the command is executed which toggles the values. If
  /// mixed checked state is selected, the checked property is set to false.
  /// </summary>
  internal sealed class ToggleCommand : FunctionChartsCommandTarget {
    private ToggleCommand() {
    }

    /// <summary>
    /// Accepts every command, so it relies on the PropertyName argument and, optionally,
    /// UndoResource being supplied.
    /// </summary>
    public override bool IsResponsible(ICommand command) {
      return true;
    }

    /// <summary>
    /// The command is enabled only if each selected object has a writable PropertyName property,
    /// and shown checked if at least one of them is true. Example: values {true, false} give
    /// enabled and checked; any read-only object disables it. An empty selection leaves it
    /// disabled, and true is returned in every case.
    /// </summary>
    public override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi) {
      updateUi.Enabled = false;
      updateUi.Checked = false;

      IList commandObjects = command.CommandObjects;

      if (commandObjects == null || commandObjects.Count == 0) {
        return true;
      }

      string property = command.Arguments["PropertyName"] as string;
      bool checkState = false;

      for (int i = 0; i < commandObjects.Count; ++i) {
        State state = GetState(commandObjects[i], property);

        if (state == State.Disabled) {
          return true;
        }
        else if (state == State.Checked) {
          checkState = true;
        }
      }

      updateUi.Enabled = true;
      updateUi.Checked = checkState;

      return true;
    }

    /// <summary>
    /// Every object becomes true unless one is already true; then all become false, so a mixed
    /// selection is cleared. Example: {false, false} becomes {true, true} and {true, false} becomes
    /// {false, false}. The scan stops at the first checked object.
    /// </summary>
    protected override CommandResult ExecuteProtected(ICommand command) {
      IList commandObjects = command.CommandObjects;

      if (commandObjects != null) {
        string property = command.Arguments["PropertyName"] as string;

        // Check the value of all target objects
        bool newCheckState = true;

        for (int i = 0; i < commandObjects.Count; ++i) {
          State state = GetState(commandObjects[i], property);

          if (state == State.Disabled) {
            // Command must be disabled. Then we should never get into this function.
            return new CommandResult(CommandReturnCodes.OK);
          }
          else if (state == State.Checked) {
            newCheckState = false;
            break;
          }
        }

        // Set new state.
        for (int i = 0; i < commandObjects.Count; ++i) {
          SetCheck(commandObjects[i], property, newCheckState);
        }

        // Set the undo text.
        string undoResource = command.Arguments["UndoResource"] as string;

        // Undo text is set only when UndoResource is a string; it is resolved through UndoText.
        if (undoResource != null) {
          AbstractCommandTargetBase.SetUndoText(command, UndoText.GetString(undoResource));
        }
      }

      return new CommandResult(CommandReturnCodes.OK);
    }

    /// <summary>
    /// No container, no such property or a read-only property gives Disabled; null or false gives
    /// Enabled; true gives Checked. The value is cast to bool, so a value of another type throws.
    /// </summary>
    private static State GetState(object commandObject, string property) {
      IPropertyContainer container = Tools.GetPropertyContainer(commandObject);

      if (container != null) {
        IPropertyAdapter pa = container[property];

        if (pa != null && !pa.ReadOnly) {
          object v = pa.PropertyValue;

          if (v == null || !(bool)v) {
            return State.Enabled;
          }

          return State.Checked;
        }
      }

      return State.Disabled;
    }

    /// <summary>
    /// Objects without a container or without the property are skipped without notice.
    /// </summary>
    private static void SetCheck(object commandObject, string property, bool check) {
      IPropertyContainer container = Tools.GetPropertyContainer(commandObject);

      if (container != null) {
        IPropertyAdapter pa = container[property];

        if (pa != null) {
          pa.SetValueWithoutCommand(check);
        }
      }
    }

    private enum State {
      Disabled,
      Enabled,
      Checked
    }
  }

  /// <summary>
  /// OnConvert(IConvertInfo) advances the conversion states for the whole persistence per cycle.
  /// OnConvert(ICoreObject, IConvertInfo) sends each object, with its cycle number and source
  /// release, to the converter registered for its type.
  /// </summary>
  internal sealed class ConversionHandler : AbstractDlcBase, IBusinessLogicObjectFactory, IConvertInstanceHook, ICoreHook, IConvertPhaseHook {
    private sealed class VersionComparer : IEqualityComparer<Version> {
      public bool Equals(Version x, Version y) {
        return x.Major == y.Major && x.Minor == y.Minor && x.Build == y.Build;
      }
      public int GetHashCode(Version obj) {
        return obj.Major << 24 ^ obj.Minor << 16 ^ obj.Build;
      }
    }

    /// <summary>
    /// Cycle numbers shared by both OnConvert overloads; the per-object converters return false
    /// while they expect another call and true in their last cycle.
    /// </summary>
    private const int Cycle_Initial = 1;
    private const int Cycle_InternalModel = 2;
    private const int Cycle_Adaptation = 3;

    private readonly VersionComparer m_VersionComparer;
    /// <summary>
    /// Maps stored model versions to the releases that can be converted from.
    /// </summary>
    private readonly Dictionary<Version, ReleaseVersion> m_Versions;
    private readonly Version m_CurrentModelVersion;
    private readonly ReleaseVersion m_CurrentVersion;
    private readonly Dictionary<TypeId, Func<ICoreObject, int, ReleaseVersion, IConvertInfo, bool>> m_Converters;

    private int m_CookieInternalModel;
    private int m_CookieDomainObjects;

    public ConversionHandler() {
      m_VersionComparer = new VersionComparer();

      m_Versions = new Dictionary<Version, ReleaseVersion> (m_VersionComparer) {
        { new Version ( 3,  2,  0 ), ReleaseVersion.V13SP1 },
        { new Version ( 4,  0,  0 ), ReleaseVersion.V14 },
        { new Version ( 4,  1,  0 ), ReleaseVersion.V15 }
      };

      // The only model version conversion may target; any other target version is reported as an
      // inconsistent installation.
      m_CurrentModelVersion = new Version ( 4,  2, 0 );
      m_CurrentVersion = ReleaseVersion.V17;

      // OnConvert indexes this map directly, so an object whose type has no entry throws
      // KeyNotFoundException.
      m_Converters = new Dictionary<TypeId, Func<ICoreObject, int, ReleaseVersion, IConvertInfo, bool>> {
        { ResourceData2.TypeId, ConvertResource },
        { EnvironmentData.TypeId, ConvertEnvironment }
      };
    }

    /// <summary>
    /// Returns null, so no business logic object is created for any core object.
    /// </summary>
    public IBusinessLogicObject CreateBusinessLogicObject(ICoreObject coreObject, int serviceCookie) {
      return null; // For details see DLC manual
    }

    /// <summary>
    /// Version errors are sent to conversionInfo.Output and true is returned, ending this object's
    /// conversion without changes.
    /// </summary>
    public bool OnConvert(ICoreObject objectToConvert, IConvertInfo conversionInfo) {
      IObjectTypeInfo iecBaseDataType = objectToConvert.Persistence.Meta.GetObjectType(IecBaseData.TypeId);

      // ensure the current model version
      Version newVersion = conversionInfo.GetNewVersion(iecBaseDataType);
      if (!m_VersionComparer.Equals(newVersion, m_CurrentModelVersion)) {
        conversionInfo.Output (MessageType.Error, new MultiLanguageString (
          "CFC/SFC data conversion to version '{0}' is not supported. Inconsistent installation.",
          newVersion));
        return true;
      }

      // get and ensure the convertable old version
      Version oldVersion = conversionInfo.GetOldVersion(iecBaseDataType);
      // The stored model version is turned into a release, and anything ordered before V13SP1 is
      // rejected.
      ReleaseVersion releaseVersion = Tools.GetValue(m_Versions, oldVersion);
      if (releaseVersion < ReleaseVersion.V13SP1) {
        conversionInfo.Output (MessageType.Error, new MultiLanguageString (
          "Project contains CFC/SFC data in version '{0}', which cannot be converted.",
          oldVersion));
        return true;
      }

      // get the current cycle
      int cycle = conversionInfo.GetAlreadyPassedHookCycle(objectToConvert) + 1;

      // get the convert function
      Func<ICoreObject, int, ReleaseVersion, IConvertInfo, bool> convert = m_Converters[objectToConvert.GetObjectType().Id];

      return convert(objectToConvert, cycle, releaseVersion, conversionInfo);
    }

    /// <summary>
    /// The first pass registers two conversion states, the second finishes InternalModel, and the
    /// third finishes DomainObjects and alone returns true. The cookies live in fields to survive
    /// between calls. This overload switches on the passed count itself, without adding one, and
    /// any count outside 1 to 3 throws.
    /// </summary>
    public bool OnConvert(IConvertInfo conversionInfo) {
      // register conversion phase dependent model elements
      ICorePersistence persistence = Tools.LoadCorePersistence(WorkingContext);
      IConvertStates states = conversionInfo.GetConvertStates();

      switch (conversionInfo.GetAlreadyPassedHookCycle(persistence.RootObjects[0]))
      {
        case Cycle_Initial:
          m_CookieInternalModel = states.SetAvailable("FunctionCharts.InternalModel");
          m_CookieDomainObjects = states.SetAvailable("FunctionCharts.DomainObjects");
          return false;
        case Cycle_InternalModel:
          states.SetFinished(m_CookieInternalModel);
          return false;
        case Cycle_Adaptation:
          states.SetFinished(m_CookieDomainObjects);
          return true;
        default:
          throw new InvalidOperationException ("Invalid cycle");
      }
    }

    /// <summary>
    /// Cycle 1 does nothing. Cycle 2 records history and runs the V13 or V14 model conversion.
    /// Cycle 3 applies the V17 steps if the resource's target system is installed. Example: from
    /// V14, cycle 2 runs ConvertFromV14 and cycle 3 all three ConvertToV17 steps.
    /// </summary>
    private bool ConvertResource (ICoreObject coreObject, int cycle, ReleaseVersion oldVersion, IConvertInfo conversionInfo) {
      switch (cycle)
      {
        case Cycle_Initial:
        {
          return false;
        }

        case Cycle_InternalModel:
        {
          // TRef objects finish in cycle 2 with true, so they get neither a history entry nor the
          // cycle 3 steps.
          if (coreObject.IsTRef) {
            Tracer.Info.LogFormat($"Conversion: Ignoring TRef {coreObject}");

            return true;
          }

          Tracer.Info.LogFormat($"Converting Resource in {Tools.GetTarget(coreObject, false)} from {oldVersion}");

          // Example entry for data from V14: ConvertV14ToV17, built from the enum names.
          Resource.AddHistory(coreObject, "Convert" + oldVersion + "To" + m_CurrentVersion);

          // Conversion changes shared values. Needs to happen early before any registered core persistence event is called.
          if (oldVersion < ReleaseVersion.V14) {
            ConvertFromV13 convert = new ConvertFromV13(coreObject, oldVersion);
            convert.Run();
          }
          else if (oldVersion < ReleaseVersion.V15) {
            ConvertFromV14 convert = new ConvertFromV14(coreObject);
            convert.Run();
          }

          return false;
        }

        case Cycle_Adaptation:
        {
          string ts = Resource.GetAssignedTargetSystem(coreObject);
          // Without an installed target system the V17 steps are skipped and an error is output,
          // yet true is still returned, so the object is not revisited.
          if (IsInstalled(ts)) {
            // we have to check proper installation since the meta model will be changed
            if (oldVersion < ReleaseVersion.V17) {
              ConvertToV17.RepairLoupes(coreObject);
              ConvertToV17.PartitionCfcs(coreObject);
              ConvertToV17.ConvertFamily(coreObject);
            }
          }
          else {
            // target system is not installed we cannot convert this resource correctly
            conversionInfo.Output(MessageType.Error, new MultiLanguageString(
              "The CFC target system '" + ts + "' is not installed. This target system is required for the project upgrade."));
          }

          return true;
        }

        default:
            throw new InvalidOperationException ("Invalid cycle");
      }
    }

    /// <summary>
    /// A negative meta index means the registry holds no installed entry for that name.
    /// </summary>
    private bool IsInstalled(string targetSystemName) {
      TargetRegistry registry = TargetRegistry.Load(WorkingContext);
      return registry.GetInstalledMetaIndex(targetSystemName) >= 0;
    }

    /// <summary>
    /// Environment objects finish in cycle 2 and have no Cycle_Adaptation case, so a third call for
    /// one would throw. Shared attributes are converted only for data older than V17.
    /// </summary>
    private bool ConvertEnvironment (ICoreObject coreObject, int cycle, ReleaseVersion oldVersion, IConvertInfo conversionInfo) {
      switch (cycle) {
        case Cycle_Initial: {
          return false;
        }
        case Cycle_InternalModel: {
          Tracer.Info.LogFormat($"Converting Environment from {oldVersion}");
          if (oldVersion < ReleaseVersion.V17) {
            ConvertToV17.ConvertSharedAttributes(coreObject);
          }

          return true;
        }
        default:
            throw new InvalidOperationException ("Invalid cycle");
      }
    }
  } // class ConversionHandler

  /// <summary>
  /// Read-only wrapper over another domain collection; each read member reports an empty collection
  /// while access is denied.
  /// </summary>
  internal sealed class ProtectedDomainCollection : IDomainObjectCollection, IList<IDomainObject> {
    private readonly IDomainObjectCollection m_Base;
    private readonly IRepresentative m_OrgUnit;
    private bool m_Unlocked;
    private EventHandler<DomainObjectCollectionChangedEventArgs> m_CollectionChanged;

    public ProtectedDomainCollection(IDomainObjectCollection collection, IDomainObject orgUnit) {
      m_Base = collection;
      m_OrgUnit = (IRepresentative) orgUnit;
      // Access is sampled here and refreshed only by environment change events, which are
      // subscribed only for StandardResource collections; other kinds keep this first value.
      m_Unlocked = ((IDomainObjectInternal) m_OrgUnit).IsAccessible(AccessArea.AssignmentItems);

      if (m_Base.Kind == DomainCollectionKind.StandardResource) {
        ((IEnvironmentChangeProvider) m_OrgUnit).EnvironmentChangedEvent += OrgUnit_EnvironmentChangedEvent;
      }
    }

    public DomainCollectionKind Kind {
      get {
        return m_Base.Kind;
      }
    }

    /// <summary>
    /// The wrapper's handler on the base collection is added or removed only when EventHelper's
    /// return value says so, keeping that subscription paired with this event's listener list.
    /// </summary>
    public event EventHandler<DomainObjectCollectionChangedEventArgs> CollectionChangedEvent {
      add {
        if (EventHelper.AddListener(ref m_CollectionChanged, value)) {
          m_Base.CollectionChangedEvent += Base_CollectionChangedEvent;
        }
      }

      remove {
        if (EventHelper.RemoveListener(ref m_CollectionChanged, value)) {
          m_Base.CollectionChangedEvent -= Base_CollectionChangedEvent;
        }
      }
    }

    /// <summary>
    /// When access flips either way, listeners get a change event with default arguments, because
    /// the items visible through the wrapper have changed.
    /// </summary>
    private void OrgUnit_EnvironmentChangedEvent(object sender, EventArgs e) {
      bool unlocked = ((IDomainObjectInternal) m_OrgUnit).IsAccessible(AccessArea.AssignmentItems);
      if (m_Unlocked != unlocked) {
        m_Unlocked = unlocked;
        OnCollectionChanged (new DomainObjectCollectionChangedEventArgs());
      }
    }

    /// <summary>
    /// Base changes are forwarded only while unlocked; while locked the wrapper reads as empty, so
    /// there is nothing to report.
    /// </summary>
    private void Base_CollectionChangedEvent(object sender, DomainObjectCollectionChangedEventArgs e) {
      if (m_Unlocked) {
        OnCollectionChanged(e);
      }
    }

    private void OnCollectionChanged(DomainObjectCollectionChangedEventArgs e) {
      if (m_CollectionChanged != null) {
        m_CollectionChanged(this, e);
      }
    }

    /// <summary>
    /// While locked, IndexOf gives -1 and the indexer throws ArgumentOutOfRangeException, both
    /// consistent with Count being 0.
    /// </summary>
    public int IndexOf(IDomainObject item) {
      if (!m_Unlocked)
        return -1;

      return m_Base.IndexOf(item);
    }

    /// <summary>
    /// All mutating members throw the read-only exception whatever the access state, matching
    /// IsReadOnly being true.
    /// </summary>
    public void Insert(int index, IDomainObject item) {
      throw Tools.NewCollectionReadOnlyException();
    }

    public void RemoveAt(int index) {
      throw Tools.NewCollectionReadOnlyException();
    }

    public IDomainObject this[int index] {
      get {
        if (!m_Unlocked)
          throw new ArgumentOutOfRangeException("index");

        return m_Base[index];
      }

      set {
        throw Tools.NewCollectionReadOnlyException();
      }
    }

    public void Add(IDomainObject item) {
      throw Tools.NewCollectionReadOnlyException();
    }

    public void Clear() {
      throw Tools.NewCollectionReadOnlyException();
    }

    public bool Contains(IDomainObject item) {
      if (m_Unlocked)
        return m_Base.Contains (item);
      else
        return false;
    }

    /// <summary>
    /// While locked the target array is left untouched.
    /// </summary>
    public void CopyTo(IDomainObject[] array, int arrayIndex) {
      if (m_Unlocked)
        m_Base.CopyTo (array, arrayIndex);
    }

    public int Count {
      get {
        if (m_Unlocked)
          return m_Base.Count;
        else
          return 0;
      }
    }

    public bool IsReadOnly {
      get {
        return true;
      }
    }

    public bool Remove(IDomainObject item) {
      throw Tools.NewCollectionReadOnlyException();
    }

    /// <summary>
    /// While locked enumeration yields nothing, matching Count 0.
    /// </summary>
    public IEnumerator<IDomainObject> GetEnumerator() {
      if (!m_Unlocked)
        return Enumerable.Empty<IDomainObject>().GetEnumerator();

      return m_Base.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
      return GetEnumerator();
    }

    /// <summary>
    /// Unsubscribes under the same kind check as the constructor, then disposes the wrapped
    /// collection, so disposing this wrapper ends the base collection too.
    /// </summary>
    public void Dispose() {
      if (m_Base.Kind == DomainCollectionKind.StandardResource) {
        ((IEnvironmentChangeProvider) m_OrgUnit).EnvironmentChangedEvent -= OrgUnit_EnvironmentChangedEvent;
      }
      m_Base.Dispose();
    }
  }
} // namespace
