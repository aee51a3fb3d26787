/*
 * Identifies a program inclusion by its associated program: the export id is that program's GUID
 * or local id. Resolution runs the base lookup with type id 6, then returns the program's
 * associated statement, or the program itself when there is none.
 */
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.DataExchange
{
  internal sealed class ProgramInclusionIdStrategy : DataObjectIdStrategy
  {
    public override string GetExportId(DomainObject instance)
    {
      // Get program inclusion id.
      var program = instance.GetLinkedObject(DomainObjectIds.ProgramInclusion.Relations.AssociatedProgram);
      return base.GetExportId(program);
    }

    public override IDomainObject ResolveExportId(DomainObject parent, int typeId, string exportId)
    {
      var program = base.ResolveExportId(parent, 6, exportId);
      var statement = program?.GetLinkedObject(DomainObjectIds.Program.Relations.AssociatedStatement);
      return statement ?? program;
    }
  }
}
