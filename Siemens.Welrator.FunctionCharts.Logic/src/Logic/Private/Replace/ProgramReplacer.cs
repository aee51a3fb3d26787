/*
 * Replaces one program with a copy of another. It checks that both are programs, that neither is
 * deleted and that neither is nested in the other. It then deletes the destination and copies the
 * source into the destination's place, overwriting on conflict. Finally it restores the
 * destination's name, statement attributes and chart variable values on the copy. In check mode
 * CanDelete and a checking copy run instead, and nothing is buffered or restored.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private.Replace;

using System;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

internal static class ProgramReplacer
{
    const int ProgramType         = 6;
    const int AttrName            = 1;
    const int AttrUploadId        = 18;
    const int AttrComponentInfo   = 19;
    const int AttrPartitionId     = 24;
    const int ChartPartRef        = 5501;
    const int ProgramStatementRef = 6503;

    public static IEsResult Execute(bool checkOnly, IDomainObject destinationProgram, IDomainObject sourceProgram, 
                                    out IDomainObject copiedProgram)
    {
      copiedProgram = null;

      // Wrong object types throw; deleted objects return DomainObjectMultiAccessException instead.
      if (!destinationProgram.IsTypeOf(ProgramType))
      {
        throw new ArgumentException("Invalid Destination Program");
      }

      if (!sourceProgram.IsTypeOf(ProgramType))
      {
        throw new ArgumentException("Invalid Source Program");
      }

      if (destinationProgram.IsDeleted || sourceProgram.IsDeleted)
      {
        return new EsResult(ResultCode.DomainObjectMultiAccessException);
      }

      // Refused with CompilingProgram when either program is aggregated in the other.
      if (destinationProgram.IsAggregated(sourceProgram, true) ||
          sourceProgram.IsAggregated(destinationProgram, false))
      {
        return new EsResult(ResultCode.CompilingProgram);
      }

      BufferedChartVariable.Collection variables = null;
      Siemens.Welrator.FunctionCharts.Logic.Interfaces.IStatement statement = null;
      object name = null;
      object uploadId = null;
      object componentInfo = null;

      // Everything to keep is read before the delete: chart variables buffered with valueOnly
      // (start values, assignments and members), the program statement and the name.
      if (!checkOnly)
      {
        variables = BufferedChartVariable.BufferMembers(
          destinationProgram.GetLinkedObject(ChartPartRef), true);
        statement = destinationProgram.GetLinkedObject(ProgramStatementRef) as
          Siemens.Welrator.FunctionCharts.Logic.Interfaces.IStatement;
        name = destinationProgram.GetAttribute(AttrName);
      }

      var info = new CopyMoveParams();
      info.Sources.Add(sourceProgram);
      info.ConflictBehavior = CopyMoveConflictBehavior.Overwrite;

      // With a statement, the copy goes to the statement's parent and index and inherits its
      // partition id. Without one, which always holds in check mode, the copy goes under the
      // program's parent.
      if (statement != null)
      {
        info.Destination = statement.GetParent();
        info.DestinationIndex = statement.GetIndex();
        info.Arguments["KeepInsertPosition"] = !statement.IsInsertPosition();
        info.Arguments["PartitionId"] =
          statement.GetAttribute(AttrPartitionId);
        uploadId = statement.GetAttribute(AttrUploadId);
        componentInfo = statement.GetAttribute(AttrComponentInfo);
      }
      else
      {
        info.Destination = destinationProgram.GetParent();
      }

      // Any failure here returns before anything is copied.
      IEsResult result = checkOnly ? destinationProgram.CanDelete() : destinationProgram.Delete();

      if (!result.IsOK)
      {
        return result;
      }

      result = DomainCopyMove.Execute(checkOnly, HookCallContext.Replace, info);

      // A null result counts as success.
      if (!EsResultHelper.IsNullOrOK(result))
      {
        return result;
      }

      if (!checkOnly)
      {
        // The one source gives the first copy, which takes over the deleted program's name.
        copiedProgram = info.Copies[0];
        result = copiedProgram.SetAttribute(AttrName, name);

        if (!result.IsOK)
        {
          return result;
        }

        IDomainObject programStatement = copiedProgram.GetLinkedObject(ProgramStatementRef);

        if (programStatement != null)
        {
          // Upload id and component info move from the old statement to the new one; both are null
          // when the old program had no statement.
          programStatement.SetAttribute(AttrUploadId, uploadId);
          programStatement.SetAttribute(AttrComponentInfo, componentInfo);
        }

        IDomainObject chartPart = copiedProgram.GetLinkedObject(ChartPartRef);
        string path = copiedProgram.GetPath();
        // The result is the aggregate of the variable restore messages.
        return BufferedChartVariable.RestoreMembers(chartPart, variables, path);
      }

      return EsResult.OK;
    }
}
