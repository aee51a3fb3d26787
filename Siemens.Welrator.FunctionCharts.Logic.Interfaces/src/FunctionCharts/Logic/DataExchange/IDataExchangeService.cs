namespace Siemens.Welrator.FunctionCharts.Logic.DataExchange {
  using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
  using Siemens.Welrator.ES.Interfaces;

  /// <summary>
  /// Values are numbered from 0, so None is the default of an unset field.
  /// </summary>
  public enum AttributeExportQuality {
    /// <summary>No export info</summary>
    None,
    /// <summary>Export information will be denoted with idividual value</summary>
    IndividualValue,
    /// <summary>Export information will be denoted with default value</summary>
    DefaultValue,
    /// <summary>Export information is redundant to information denoted elsewhere</summary>
    Redundant,
    /// <summary>Export information of attribute requires special treatment when (de-)serialized</summary>
    SpecialTreatment,
    // The names the callers use: other names of the values above, and the further values they need.
    DoesntMatter = None,
    NotStored = None,
    Actual = IndividualValue,
    Exportable = IndividualValue,
    Public = IndividualValue,
    DataOk = IndividualValue,
    RuntimeDefault = DefaultValue,
    Reduceable = Redundant,
    Optional = Redundant,
    NonMultiLanguage = SpecialTreatment,
    Complete = 5,
    GloballyNotExported = 6,
    ProjectDataBeforeMinVersion = 7,
    ProjectDataAfterMaxVersion = 8,
  }

  public interface IDataExchangeService {

    AttributeExportInfo GetAttributeExportInfo(IDomainObject instance, int attributeId);
    string GetExportId(IDomainObject instance);
    /// <summary>
    /// This takes the same parent, type id and export id as CreateInstance.
    /// </summary>
    IDomainObject ResolveExportId(IDomainObject parent, int typeId, string exportId);
    ICreationResult CreateInstance(IDomainObject parent, int typeId, string exportId, ObjectParams initializer);
  }
}
