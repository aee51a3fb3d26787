/*
 * Holds the adapter descriptions for one data exchange model, together with four registries that
 * map class descriptors to stable integer indices. SetDataExchangeModel resets every registry and
 * seeds four creator entries, recording the index of each. It then calls ReadData, which opens the
 * model's package under the adapter description directory and passes each file, with this
 * instance, to AdapterParser. Adapters are keyed by their name, or by name plus "/" plus
 * specialized type, and every lookup builds the key the same way. The nested classes and structs
 * are plain data records that parsing fills in.
 */
using System;
using System.Collections.Generic;
using AIapi = Siemens.AutomationInterface.Logic.Interfaces;
using System.IO;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.PackagingService;
using Siemens.Automation.Basics.IO;

namespace Siemens.Automation.AutomationInterface
{
  public class AdapterInformation
  {
    #region public enumerations

    public enum ObjectNameSource
    {
      Default,
      WithoutName,
      Attribute,
      AttributeSet,
      LinkedObject,
    }

    /// <summary>
    /// A default IdentificationItem has Type None, because None is the first member.
    /// </summary>
    public enum IdentifierType
    {
      None,
      AttributeName,
      AttributeId,
      LinkedObjectName,
      String,
      ObjectPath,
      LinkedObjectPath
    }

    #endregion
    # region class ObjectName

    /// <summary>
    /// Only Source is set on construction; the other fields stay null or zero until filled in.
    /// </summary>
    public class ObjectName
    {
      public ObjectNameSource Source;
      public AttributeInformation Attribute;
      public AttributeSetInformation AttributeSet;
      public int RelationId;
      public string RelationName;

      public ObjectName()
      {
        Source = ObjectNameSource.Default;
      }
    }
    #endregion
    #region class RelationInformation

    /// <summary>
    /// A relation can be given by name, by id or by both. Each ChildRelation constructor sets only
    /// one of them and leaves the other null or zero.
    /// </summary>
    public class RelationInformation
    {
      public string RelationName;
      public int RelationId;
    }

    public class ParentRelation : RelationInformation
    {
      public string AdapterNames;
    }

    public class RelatedObject : RelationInformation
    {
      public string Name;
      public string AdapterNames;
      public bool CanRemove;
      public bool ShowFullPath;
    }

    public class CheckUsedObjects : RelationInformation
    {
      public string AdapterName;
    }

    # endregion
    # region class ParentRelationInformation

    public class ParentRelationInformation : RelationInformation
    {
      public string AdapterName;
    }
    #endregion
    #region class FolderRelation

    /// <summary>
    /// IncludedTypes is created empty here, so a new instance never has a null list.
    /// </summary>
    public class FolderRelation : RelationInformation
    {
      public List<IncludedType> IncludedTypes;

      public FolderRelation()
      {
        IncludedTypes = new List<IncludedType>();
      }
    }

    /// <summary>
    /// This is a value type, so reading an element from IncludedTypes gives a copy, and changing
    /// that copy leaves the list unchanged.
    /// </summary>
    public struct IncludedType
    {
      public int TypeId;
      public String TypeName;
      public String AdapterName;
      public String SpecializedType;
    }

    #endregion
    #region class ChildRelation

    /// <summary>
    /// There is no parameterless constructor, so every instance is built from either a relation id
    /// or a relation name.
    /// </summary>
    public class ChildRelation : FolderRelation
    {
      public ChildRelation(int relId)
      {
        RelationId = relId;
        IncludedTypes = new List<IncludedType>();
      }

      public ChildRelation(string relName)
      {
        RelationName = relName;
        IncludedTypes = new List<IncludedType>();
      }

      /// <summary>
      /// Adds an entry identified by type name, leaving TypeId at 0. Duplicates are not checked.
      /// </summary>
      public void AddIncludedType(string typeName, string adapterName, string specializedType)
      {
        IncludedType includedType = new IncludedType();
        includedType.AdapterName = adapterName;
        includedType.TypeName = typeName;
        includedType.SpecializedType = specializedType;


        IncludedTypes.Add(includedType);
      }

      /// <summary>
      /// Adds an entry identified by type id, leaving TypeName null. Duplicates are not checked.
      /// </summary>
      public void AddIncludedType(int typeId, string adapterName, string specializedType)
      {
        IncludedType includedType = new IncludedType();
        includedType.AdapterName = adapterName;
        includedType.TypeId = typeId;
        includedType.SpecializedType = specializedType;


        IncludedTypes.Add(includedType);
      }
    }

    #endregion
    #region class Identification

    /// <summary>
    /// The defaults describe no identification: NoIdentification, case-sensitive matching, an empty
    /// prefix and no identifiers.
    /// </summary>
    public class Identification
    {
      public AIapi.IdentificationCriterion Criterion;
      public bool CaseSensitive;
      public List<IdentificationItem> Identifiers;
      public string IdentifierPrefix;

      public Identification()
      {
        Criterion = AIapi.IdentificationCriterion.NoIdentification;
        CaseSensitive = true;
        IdentifierPrefix = "";
        Identifiers = new List<IdentificationItem>();
      }
    }

    public struct IdentificationItem
    {
      public IdentifierType Type;
      public string ToParent;
      public string Value;
    }

    #endregion
    #region  class FolderChild

    /// <summary>
    /// Only this class can replace Relations, so callers add to the list the constructor creates.
    /// ReadData copies Name and Identifier from each instance into the folder identifier map.
    /// </summary>
    public class FolderChild
    {
      public string Name;
      public string Identifier;
      public bool ExportIfNotSelected;
      public List<FolderRelation> Relations
      {
        get; private set;
      }

      public FolderChild()
      {
        Relations = new List<FolderRelation>();
      }
    }
    #endregion

    #region class SupportedVersion

    public class SupportedVersion
    {

      public int MajorVersion;
      public List<int> SubVersions;

      public SupportedVersion()
      {
        MajorVersion = 0;
        SubVersions = new List<int>();
      }


    }
    #endregion

    #region declarations / properties

    /// <summary>
    /// The key is the adapter name, optionally with the specialized type appended. For example,
    /// name "Folder" with specialized type "Sub" gives "Folder/Sub". After Init the map may instead
    /// hold a single "RootAdapter" entry.
    /// </summary>
    Dictionary<string, AdapterType> m_Adapters;
    /// <summary>
    /// Maps a folder child name to its identifier. ReadData fills it after all package files are
    /// parsed.
    /// </summary>
    Dictionary<string, string> m_FolderIdentifiers;
    /// <summary>
    /// The Get*Index methods return indices into these lists. Entries are only ever appended, so an
    /// index stays valid until SetDataExchangeModel replaces the lists.
    /// </summary>
    List<ClassInfo> m_Classes, m_Creators, m_Resources, m_TargetResources;
    /// <summary>
    /// Maps an object type to an adapter key; GetAdapterNameFromObjectType reads it.
    /// </summary>
    Dictionary<string, string> m_RootAdapters;

    /// <summary>
    /// Ends with a backslash, so a model name can be appended directly, both when ReadData opens a
    /// package and when models are listed.
    /// </summary>
    private static string AdapterXmlPath
    {
      get { return Basics.PlatformEnvironment.RootDirectory + "\\Data\\AutomationInterface\\AdapterDescription\\"; }
    }


    /// <summary>
    /// Stores the adapter key for an object type, built the same way as in AddAdapterType. A type
    /// that is already registered makes Dictionary.Add throw ArgumentException, and a null
    /// specializedTypeName throws on Length.
    /// </summary>
    internal void AddRootAdapter(string name, string type, string specializedTypeName)
    {
      if (specializedTypeName.Length > 0)
        name = name + "/" + specializedTypeName;

      m_RootAdapters.Add(type, name);
    }

    /// <summary>
    /// Each of the four creator index fields stays 0 until SetDataExchangeModel records where it
    /// placed the matching entry.
    /// </summary>
    private int m_DomainObjectCreatorIndex;
     

    internal int DomainObjectCreatorIndex
    {
      get { return m_DomainObjectCreatorIndex; }
    }

    private int m_CreatedDomainObjectHandlerIndex;

    internal int CreatedDomainObjectHandlerIndex
    {
      get { return m_CreatedDomainObjectHandlerIndex; }
    }

    private int m_CoreObjectCreatorIndex;

    internal int CoreObjectCreatorIndex
    {
      get { return m_CoreObjectCreatorIndex; }
    }

    private int m_CreatedCoreObjectHandlerIndex;

    internal int CreatedCoreObjectHandlerIndex
    {
      get { return m_CreatedCoreObjectHandlerIndex; }
    }


    #endregion

    #region c'tor / init

    /// <summary>
    /// Puts the core object class at index 0 of m_Classes and registers this instance with
    /// ObjectCreator. The creator list stays empty until SetDataExchangeModel runs.
    /// </summary>
    public AdapterInformation()
    {
      m_Adapters = new Dictionary<string, AdapterType>();
      m_FolderIdentifiers = new Dictionary<string, string>();
      m_Classes = new List<ClassInfo>();
      m_Creators = new List<ClassInfo>();
      m_RootAdapters = new Dictionary<string, string>();

      m_Resources = new List<ClassInfo>();
      m_TargetResources = new List<ClassInfo>();

      ClassInfo info = new ClassInfo();
      info.ClassName = "Siemens.Automation.AutomationInterface.AutomationCoreObject";
      m_Classes.Add(info);

      ObjectCreator.SetAdapterInformation(this);
    }

    /// <summary>
    /// A map that holds exactly one adapter is kept, whatever its key. Any other count, including
    /// several adapters from a model, is replaced by a single adapter under "RootAdapter".
    /// </summary>
    internal void Init()
    {
      if (m_Adapters.Count != 1)
      {
        AdapterType adapter = new AdapterType(this);
        m_Adapters.Clear();
        m_Adapters.Add("RootAdapter", adapter);
      }
    }

    #endregion

    #region methods

    /// <summary>
    /// Rebuilds every registry before reading, so adapters, folder identifiers and indices from an
    /// earlier model do not carry over. ObjectCreator is registered again before parsing starts.
    /// </summary>
    internal void SetDataExchangeModel(AIapi.DataExchangeModel model )
    {
      m_Adapters.Clear();
      m_FolderIdentifiers = new Dictionary<string, string>();
      m_Classes = new List<ClassInfo>();
      m_Creators = new List<ClassInfo>();
      m_RootAdapters = new Dictionary<string, string>();

      // The seeding order fixes the indices: core object creator 0, domain object creator 1,
      // created core object handler 2 and created domain object handler 3. Each index is read from
      // Count before its Add.
      ClassInfo info = new ClassInfo();
      info.ClassName = "Siemens.Automation.AutomationInterface.CoreObjectCreator";
      m_CoreObjectCreatorIndex = m_Creators.Count;
      m_Creators.Add(info);

      info = new ClassInfo();
      info.ClassName = "Siemens.Automation.AutomationInterface.DomainObjectCreator";
      m_DomainObjectCreatorIndex = m_Creators.Count;
      m_Creators.Add(info);

      info = new ClassInfo();
      info.ClassName = "Siemens.Automation.AutomationInterface.CreatedCoreObjectHandler";
      m_CreatedCoreObjectHandlerIndex = m_Creators.Count;
      m_Creators.Add(info);

      info = new ClassInfo();
      info.ClassName = "Siemens.Automation.AutomationInterface.CreatedDomainObjectHandler";
      m_CreatedDomainObjectHandlerIndex = m_Creators.Count;
      m_Creators.Add(info);

      m_Resources = new List<ClassInfo>();
      m_TargetResources = new List<ClassInfo>();

      ObjectCreator.SetAdapterInformation(this);

      ReadData(model);
    }

    private void ReadData(AIapi.DataExchangeModel model)
    {
      AdapterParser parser = new AdapterParser();

      // The package path is the model name appended to AdapterXmlPath.
      IPackagingService package = PackagingAccess.Open(AdapterXmlPath + model.Name);
      // Each stream is closed by its using block, and the finally block disposes the package even
      // when a parse throws.
      try
      {
        string[] files = package.GetFiles();
        foreach (string file in files)
        {
          using (PlatformStream stream = package.OpenStream(file))
          {
            parser.Parse( stream, this, model.Version);
          }
        }
      }
      finally
      {
        if (package != null)
          ((IDisposable)package).Dispose();
      }

      // This runs only after every file is parsed, because folder children come from the adapters
      // that parsing added. A folder name that appears twice, even in two different adapters,
      // makes Dictionary.Add throw.
      foreach (AdapterType adapterType in m_Adapters.Values)
      {
        foreach (FolderChild folderChild in adapterType.FolderChildRelations)
        {
          m_FolderIdentifiers.Add(folderChild.Name, folderChild.Identifier);
        }
      }
    }

    /// <summary>
    /// Returns the index of the first entry whose ClassName and Assembly both match; if none
    /// matches, it appends the descriptor and returns the new last index. For example, with only
    /// the core object class present, a new class gets 1, and asking again returns 1. The search is
    /// linear.
    /// </summary>
    internal int GetClassIndex(ClassInfo classInfo)
    {
      foreach (ClassInfo newClassInfo in m_Classes)
      {
        if (newClassInfo.ClassName == classInfo.ClassName &&
          newClassInfo.Assembly == classInfo.Assembly)
          return m_Classes.IndexOf(newClassInfo);
      }
      m_Classes.Add(classInfo);
      return m_Classes.Count - 1;
    }
    /// <summary>
    /// Follows the same match-or-append rule as GetClassIndex, applied to the creator list.
    /// </summary>
    internal int GetCreatorIndex(ClassInfo classInfo)
    {
      foreach (ClassInfo newClassInfo in m_Creators)
      {
        if (newClassInfo.ClassName == classInfo.ClassName &&
          newClassInfo.Assembly == classInfo.Assembly)
          return m_Creators.IndexOf(newClassInfo);
      }
      m_Creators.Add(classInfo);
      return m_Creators.Count - 1;
    }
    /// <summary>
    /// Follows the same match-or-append rule as GetClassIndex, applied to the resource list.
    /// </summary>
    internal int GetResourceIndex(ClassInfo classInfo)
    {
      foreach (ClassInfo newClassInfo in m_Resources)
      {
        if (newClassInfo.ClassName == classInfo.ClassName &&
          newClassInfo.Assembly == classInfo.Assembly)
          return m_Resources.IndexOf(newClassInfo);
      }
      m_Resources.Add(classInfo);
      return m_Resources.Count - 1;
    }
    /// <summary>
    /// Follows the same match-or-append rule as GetClassIndex, applied to the target resource list.
    /// </summary>
    internal int GetTargetResourceIndex(ClassInfo classInfo)
    {
      foreach (ClassInfo newClassInfo in m_TargetResources)
      {
        if (newClassInfo.ClassName == classInfo.ClassName &&
          newClassInfo.Assembly == classInfo.Assembly)
          return m_TargetResources.IndexOf(newClassInfo);
      }
      m_TargetResources.Add(classInfo);
      return m_TargetResources.Count - 1;
    }

    /// <summary>
    /// Returns the adapter key registered for the object type. An unregistered type falls back to
    /// "RootAdapter" if that adapter exists, and to the empty string otherwise.
    /// </summary>
    internal string GetAdapterNameFromObjectType(string objType)
    {
      string adapterName;
      if (!m_RootAdapters.TryGetValue(objType, out adapterName))
      {
        if (m_Adapters.ContainsKey("RootAdapter"))
          return "RootAdapter";
        return "";
      }
      return adapterName;
    }

    /// <summary>
    /// Builds the same key as AddAdapterType. For an unknown key it returns null unless
    /// throwIfNotFound is true. specializedType must not be null.
    /// </summary>
    internal AdapterType GetAdapter(string adapterName, string specializedType, bool throwIfNotFound)
    {
      AdapterType adapter = null;

      string name = adapterName;
      if (specializedType.Length > 0)
        name = name + "/" + specializedType;

      if (!m_Adapters.TryGetValue(name, out adapter) && throwIfNotFound)
      {
        throw new ArgumentException("Invalid type passed to AdapterInformation");
      }

      return adapter;
    }

    /// <summary>
    /// Returns null when the name is unknown.
    /// </summary>
    internal string GetFolderIdentifier(string name)
    {
      string folderIdentifier = null;
      m_FolderIdentifiers.TryGetValue(name, out folderIdentifier);
      return folderIdentifier;
    }


    /// <summary>
    /// The index must come from GetClassIndex on the current list; an out-of-range index makes the
    /// list indexer throw ArgumentOutOfRangeException. The three getters below follow the same rule
    /// for their own lists.
    /// </summary>
    internal ClassInfo GetClassInfo(int index)
    {
      return m_Classes[index];
    }
    internal ClassInfo GetCreatorInfo(int index)
    {
      return m_Creators[index];
    }
    internal ClassInfo GetResourceInfo(int index)
    {
      return m_Resources[index];
    }
    internal ClassInfo GetTargetResourceInfo(int index)
    {
      return m_TargetResources[index];
    }





    /// <summary>
    /// Registering two adapters with the same key makes Dictionary.Add throw ArgumentException.
    /// </summary>
    internal void AddAdapterType(AdapterType adapter)
    {
      string name = adapter.Name;
      if (adapter.SpecializedType.Length > 0)
        name = name + "/" + adapter.SpecializedType;
      m_Adapters.Add(name, adapter);
    }

    /// <summary>
    /// The Get*Index methods treat two descriptors as the same class when ClassName and Assembly
    /// both match.
    /// </summary>
    internal struct ClassInfo
    {
      public string ClassName;
      public string Assembly;
    }

    /// <summary>
    /// Appends one model for each subdirectory of AdapterXmlPath, named by the text after the last
    /// backslash; for example, "...\AdapterDescription\ModelA" gives "ModelA". Only Name is set.
    /// The list is not cleared first and must not be null. The method returns true whenever it
    /// returns normally, and a missing directory makes Directory.GetDirectories throw.
    /// </summary>
    internal bool GetSuppertedDataExchangeModels(ref IList<AIapi.DataExchangeModel> supportedDataExchangeModels)
    {
      string[] adapterDirs = Directory.GetDirectories(AdapterXmlPath);

      foreach (String dirName in adapterDirs)
      {
        AIapi.DataExchangeModel supportedDataExchangeModel = new AIapi.DataExchangeModel();
        int ind = dirName.LastIndexOf("\\");
        supportedDataExchangeModel.Name = dirName.Substring(ind + 1);
        supportedDataExchangeModels.Add(supportedDataExchangeModel);
      }

      return true;
    }
    #endregion


    #region struct AttributeInformation

    public struct AttributeInformation
    {
      public string Name;
      public int Id;
      public string ResourceName;
      public string SpecialName;
      public System.Type DataType;
      public bool ReadOnly;
    }

    #endregion
    #region struct AttributeSetInformation

    /// <summary>
    /// Attributes is not initialised, so a default instance has a null list.
    /// </summary>
    public struct AttributeSetInformation
    {
      public string Name;
      public List<AttributeInformation> Attributes;

    }
    #endregion
  }
}
