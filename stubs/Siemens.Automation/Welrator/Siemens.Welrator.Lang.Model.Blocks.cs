// Stand-in for the engineering platform's Siemens.Welrator.Lang.Model.Blocks (outside host).
namespace Siemens.Welrator.Lang.Model.Blocks
{
    public enum DatablockType { Data_Block_Id, GlobalDBCreatedFromUDT, IDB, IDBComfortPanel, IDBGlobal, Instance_Data_Block_Id, No_Data_Block_Id, Standard, StructuredType, TemplateDB, Unknown }
    public partial interface IBlockService { }
    public partial interface IGeneralDataBlockSourceData { }
    public enum ProgrammingLanguage { GRAPH, Graph5, Graph7, LADDER, SCL, SCL_FB, Undefined }
}
