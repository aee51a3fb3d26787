/*
 * Changes the block type of an invocation by deleting its variable root and recreating the
 * invocation with the resolved new type. If the resolved type equals the current one, the original
 * root is returned unchanged. Otherwise the invocation is buffered, along with all member values
 * and attributes outside check mode, and then rebuilt. Both old-to-new pairs are recorded with the
 * replacement tracker.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private.Replace;

using System;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

internal static class VariableRootReplacer
{
    const int BlockTypeRef = 25502;

    public static IEsResult Execute(bool                           checkOnly,
                                    IDomainObject                  varRoot,
                                    object                         newType, out IDomainObject newVarRoot)
    {
      newVarRoot = null;

      if (!(varRoot is VariableRoot originalVarRoot))
      {
        throw new ArgumentException("VariableRoot expected");
      }

      if (originalVarRoot.IsDeleted)
      {
        return new EsResult(ResultCode.DomainObjectMultiAccessException);
      }

      Invocation                   invocation   = originalVarRoot.Statement;
      Resource                     resource     = invocation.Find<Resource>(true);
      // newType is resolved relative to the invocation's parent through the enclosing Resource.
      IEsResult result       = resource.ResolveBlockType(checkOnly, invocation.Parent, newType, out IDomainObject newBlockType);

      if (!result.IsOK)
      {
        return result;
      }

      var linked = originalVarRoot.GetLinkedObject(BlockTypeRef);

      if (Equals(newBlockType, linked))
      {
        newVarRoot = varRoot;
        return EsResult.OK;
      }

      // Both buffers are taken from the live objects before the delete below.
      var bufferedInvocation       = new BufferedInvocation(invocation, newBlockType);
      // valueOnly is false here, so member attributes beyond the start value are carried over too.
      BufferedChartVariable.Collection variables = checkOnly ? null : BufferedChartVariable.BufferMembers(varRoot, false);

      result = checkOnly ? varRoot.CanDelete() : varRoot.Delete();
      if (!result.IsOK)
      {
        return result;
      }

      result = bufferedInvocation.Restore(checkOnly, out Invocation newInvocation);

      if (!result.IsOK)
      {
        return result;
      }

      newVarRoot = newInvocation.VariableRoot;

      if (!checkOnly)
      {
        invocation.Factory.ReplacementTracker.RecordReplacement(varRoot, newVarRoot);
        invocation.Factory.ReplacementTracker.RecordReplacement(invocation, newInvocation);

        string path = newVarRoot.GetPath();
        // Member values are restored under the new root, and their messages become the result.
        return BufferedChartVariable.RestoreMembers(newVarRoot, variables, path);
      }

      return EsResult.OK;
    }
}
