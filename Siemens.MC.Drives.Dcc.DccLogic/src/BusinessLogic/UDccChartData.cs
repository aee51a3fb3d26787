/*
 * Wraps a chart data core object together with the program domain object that it belongs to. It
 * converts the chart's stored attribute maps to typed dictionaries and back: compile results map
 * file names to byte blobs, libraries map Guid strings to library data, and parameter descriptions
 * map parameter-number strings to texts. Each getter builds a fresh dictionary, and each setter
 * replaces the whole stored map. The source-data attribute set holds the encrypted chart source
 * together with the salt, IV, tag and id that belong to it. Deleting a chart also deletes its
 * container once that container is empty.
 */
namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Siemens.Automation.ObjectFrame;
  using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
  using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
  using Siemens.MC.Drives.Dcc.DccLogic.CoreModel;
  using Siemens.MC.Drives.Dcc.DccLogic.Export;
  using Siemens.MC.Drives.Dcc.DccLogic.KnowHowProtection.Crypto;
  using Siemens.Welrator.ES.Interfaces;

  /// <summary>
  /// Represents <see cref="DccChartData"/>, holds the linked objects for this type
  /// and provides common access methods
  /// </summary>
  internal struct UDccChartData
  {
    #region Internals

    /// <summary>
    /// GetYdbBytes turns a member name into a file suffix, for example CONNECT becomes
    /// "CONNECT.YDB".
    /// </summary>
    internal enum YdbFile
    {
      ACTIVATE = 0,
      INST_STRUCT = 1,
      GROUPS = 2,
      CREATION = 3,
      CONNECT = 4
    }

    #endregion

    #region Constants

    private const string s_YdbFileExtension = ".YDB";

    #endregion

    #region Properties

    internal ICoreObject CoreObject { get; }

    internal IDccChartData ChartDataAttributeSet
    {
      get { return this.CoreObject.GetAttributeSet(typeof(IDccChartData)) as IDccChartData; }
    }

    internal IDccChartSourceData ChartSourceDataAttributeSet
    {
      get { return this.CoreObject.GetAttributeSet(typeof(IDccChartSourceData)) as IDccChartSourceData; }
    }

    internal IDictionary<string, byte[]> CompileResult
    {
      get
      {
        var compileResult = this.ChartDataAttributeSet.CompileResult;
        var result        = new Dictionary<string, byte[]>();

        // Entries whose key is not a string or whose value is not a CoreBlob are skipped silently;
        // each blob is read fully into a new array.
        foreach (var key in compileResult.Keys)
        {
          if (key is string keyString)
          {
            if (compileResult[key] is CoreBlob blob)
            {
              var blobValue = blob.ReadToArray();
              result.Add(keyString, blobValue);
            }
          }
        }

        return result;
      }

      set
      {
        // A new map is assigned in one step, so stored entries that are missing from value are
        // dropped.
        var compileResult = new CoreMap();

        foreach (var compileItem in value)
        {
          var key       = compileItem.Key;
          var blobValue = new CoreBlob(compileItem.Value);

          compileResult.Add(key, blobValue);
        }

        this.ChartDataAttributeSet.CompileResult = compileResult;
      }
    }

    internal IEnumerable<string> YdbFileNames
    {
      get
      {
        // Each enumeration goes through CompileResult, which reads every blob again just to obtain
        // the keys.
        foreach (var key in this.CompileResult.Keys)
        {
          yield return key.ToString();
        }
      }
    }

    internal Dictionary<Guid, DcbLibraryData> DcbLibraries
    {
      get
      {
        var libraries        = this.ChartDataAttributeSet.DcbLibraries;
        var libraryContainer = new Dictionary<Guid, DcbLibraryData>();

        foreach (var key in libraries.Keys)
        {
          if (key is string keyString)
          {
            if (libraries[key] is DcbLibraryData dcbLibraryData)
            {
              // The setter stores keys as Guid.ToString() text; Guid.Parse throws FormatException
              // for any string key that is not a GUID.
              libraryContainer.Add(Guid.Parse(keyString), dcbLibraryData);
            }
          }
        }

        return libraryContainer;
      }

      set
      {
        var libraries = new CoreMap();

        foreach (var dccLibrary in value)
        {
          libraries.Add(dccLibrary.Key.ToString(), dccLibrary.Value);
        }

        this.ChartDataAttributeSet.DcbLibraries = libraries;
      }
    }

    internal IDictionary<string, string> DccParameterDescriptions
    {
      get
      {
        var parameterDescriptions = this.ChartDataAttributeSet.DccParameterDescriptions;
        var result                = new Dictionary<string, string>();

        foreach (var key in parameterDescriptions.Keys)
        {
          if (key is string keyString)
          {
            if (parameterDescriptions[key] is string parameterValue)
            {
              result.Add(keyString, parameterValue);
            }
          }
        }

        return result;
      }

      set
      {
        var parameterDescriptions = new CoreMap();

        foreach (var description in value)
        {
          parameterDescriptions.Add(description.Key, description.Value);
        }

        this.ChartDataAttributeSet.DccParameterDescriptions = parameterDescriptions;
      }
    }

    internal Guid EncryptionID
    {
      get
      {
        // The id is stored as text by PersistChartEncryptionData; Guid.Parse throws when that text
        // is not a valid GUID.
        return Guid.Parse(this.ChartSourceDataAttributeSet.EncryptionID);
      }
    }

    internal UDccChartContainerData UDccChartContainerData
    {
      get
      {
        // Every access builds a new container wrapper, which checks the container's type again and
        // looks up its drive object again.
        return new UDccChartContainerData(this.CoreObject.GetLinkedObject(DccChartData.DccChart2DccChartContainer));
      }
    }

    internal UChart UChart
    {
      get
      {
        return new UChart(this.Program);
      }
    }

    internal IEnumerable<ushort> ParameterNumbers
    {
      get
      {
        // Keys that do not parse as ushort (0..65535) are skipped; for example "1042" yields 1042,
        // while "abc" or "70000" yield nothing.
        foreach (var parameterDescritpion in this.DccParameterDescriptions.Keys)
        {
          if (ushort.TryParse(parameterDescritpion, out var actualParameter))
          {
            yield return actualParameter;
          }
        }
      }
    }

    private IDomainObject Program { get; }

    internal IEnumerable<string> NVRamBlockHashes
    {
      get => this.ChartDataAttributeSet.NVRamBlockHashes;
      set => this.ChartDataAttributeSet.NVRamBlockHashes = new CoreArrayString(value.ToArray());
    }

    public CoreBlob SourceData
    {
      get
      {
        return this.ChartSourceDataAttributeSet.Data;
      }

      set
      {
        this.ChartSourceDataAttributeSet.Data = value;
      }
    }

    #endregion

    #region Constructor(s)

    /// <summary>
    /// Performs neither the type check nor the program lookup of the other constructor; the caller
    /// supplies the program directly.
    /// </summary>
    internal UDccChartData(ICoreObject dccChartDataObject, IDomainObject cfcProgram)
    {
      this.CoreObject = dccChartDataObject;
      this.Program = cfcProgram;
    }

    internal UDccChartData(ICoreObject dccChartDataCoreObject)
    {
      Argument.VerifyNotNull(dccChartDataCoreObject, nameof(dccChartDataCoreObject));

      if (!IsDccChartData(dccChartDataCoreObject))
      {
        throw new ArgumentException("ICoreObject must be DccChartData!");
      }

      this.CoreObject = dccChartDataCoreObject;

      // Exactly one linked program is required; zero or several links throw, and the single one is
      // mapped to its domain object.
      using (var relatedObjects = dccChartDataCoreObject.GetLinkedObjects(DccChartData.LinkableObjects))
      {
        var count = relatedObjects.Count;

        if (count > 1)
        {
          throw new InvalidOperationException("DccChartData has multiple Program objects linked!");
        }
        else if (count == 0)
        {
          throw new InvalidOperationException("Orphaned DccChartData encountered, no associated chart!");
        }
        else
        {
          var program = relatedObjects.GetAt(0);
          this.Program = Siemens.MC.Drives.Dcc.Common.Tools.Utilities.MapToDomainObject(program);
        }
      }
    }

    #endregion

    #region Methods

    internal void Delete()
    {
      // This guard makes repeated calls, or calls on a default struct with no core object, do
      // nothing.
      if (this.CoreObject == null || this.CoreObject.IsDeleted || this.CoreObject.IsDeleting)
      {
        return;
      }

      // The container is read before the delete because it is reached through this chart's link;
      // afterwards the container is removed only if no chart remains in it.
      var container = this.UDccChartContainerData;

      this.CoreObject.Delete();

      container.DeleteDccChartContainerDataIfEmpty();
    }

    internal static UDccChartData GetOrCreateLinkedObject(UChart uChart)
    {
      return uChart.GetOrCreateUDccChartDataLink();
    }

    internal static bool IsDccChartData(ICoreObject coreObject)
    {
      return coreObject.GetObjectType().Id == DccChartData.TypeId;
    }

    internal byte[] GetYdbBytes(YdbFile ydbFile)
    {
      foreach (var compileResult in this.CompileResult)
      {
        // Matching uses the end of the key, so longer names that end in the suffix also match; the
        // first match in dictionary order wins, and null means no such file.
        var ydbFileName = ydbFile.ToString() + s_YdbFileExtension;
        if (compileResult.Key.EndsWith(ydbFileName))
        {
          return compileResult.Value;
        }
      }

      return null;
    }

    internal void PersistLibraryInformation(IEnumerable<DccOaApplicationDescriptor> librariesInfo)
    {
      // Starts from the libraries already stored; Dictionary.Add throws ArgumentException if a
      // Guid from librariesInfo is already present or appears twice.
      var librariesToPersist = this.DcbLibraries;

      foreach (var item in librariesInfo)
      {
        var library = new DcbLibraryData(
          item.HotfixVersion,
          (int)item.InterfaceVersion,
          item.MajorVersion,
          item.MinorVersion,
          item.DisplayName,
          item.OaName,
          item.ServicePackVersion);

        librariesToPersist.Add(item.Guid, library);
      }

      this.DcbLibraries = librariesToPersist;
    }

    internal void PersistParameterDescriptions(SortedDictionary<ushort, DccParameterDescriptionHolder> parameterDescriptionsToExport)
    {
      var parameterExporter = new ParameterDescriptionExporter();

      // The exporter's output replaces the whole stored description map.
      this.DccParameterDescriptions = parameterExporter.Export(parameterDescriptionsToExport);
    }

    internal void PersistChartEncryptionData(EncryptionInformation encryptionData)
    {
      // Salt, IV, tag and id are written on every call, but the encrypted content only when it
      // exists and is not yet persisted; the flag then stops later calls from rewriting Data.
      this.ChartSourceDataAttributeSet.Salt = new CoreBlob(encryptionData.Salt);
      this.ChartSourceDataAttributeSet.InitializationVector = new CoreBlob(encryptionData.InitializationVector);
      this.ChartSourceDataAttributeSet.AuthenticationTag = new CoreBlob(encryptionData.AuthenticationTag);
      this.ChartSourceDataAttributeSet.EncryptionID = encryptionData.UniqueEncryptionId.ToString();

      if (encryptionData.HoldsEncryptedData && !encryptionData.IsPersisted)
      {
        this.ChartSourceDataAttributeSet.Data = new CoreBlob(encryptionData.EncryptedData);
        encryptionData.IsPersisted = true;
      }
    }

    internal EncryptionInformation RetrieveChartEncryptionData()
    {
      // Reads back the five values written by PersistChartEncryptionData, so Data, Salt, IV, tag
      // and id must all have been stored first.
      var encryptedContent = this.ChartSourceDataAttributeSet.Data.ReadToArray();
      var persistedSalt = this.ChartSourceDataAttributeSet.Salt.ReadToArray();
      var persistedIV = this.ChartSourceDataAttributeSet.InitializationVector.ReadToArray();
      var authenticationTag = this.ChartSourceDataAttributeSet.AuthenticationTag.ReadToArray();
      var uniqueEncryptionId = this.EncryptionID;

      return new EncryptionInformation(encryptedContent, persistedSalt, persistedIV, authenticationTag, uniqueEncryptionId);
    }
    #endregion
  }
}
