/*
 * Maps domain objects backed by core or micro objects to export ids and back. GetExportId writes a
 * GUID in "N" form (32 hex digits, no dashes) for core objects and micro hosts, or the micro
 * object's local id otherwise. ResolveExportId and PrepareInstanceId parse those same two shapes,
 * trying the GUID form first.
 */
using System;
using System.Linq;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.DataExchange
{
  internal class DataObjectIdStrategy : ExportIdStrategy
  {
    public override string GetExportId(DomainObject instance)
    {
      var coreObject = instance.RawData as ICoreObject;
      if (coreObject != null)
      {
        return coreObject.Guid.ToString("N");
      }

      var microObject = instance.RawData as IMicroObject;
      if (microObject != null)
      {
        // A host micro object is exported by its host's GUID, so on resolve it takes the GUID
        // branch, not the local id branch.
        if (microObject.IsHost)
        {
          return microObject.Host.Guid.ToString("N");
        }
                
        return microObject.LocalId.ToString();
      }
      return null;
    }

    public override IDomainObject ResolveExportId(DomainObject parent, int typeId, string exportId)
    {
      // Find the argument of ExportId.
      ICoreObject context = parent.GetContextCoreObject();
      DomainObject argument = null;

      Guid guid;
      LocalObjectId localObjectId;
      if (Guid.TryParseExact(exportId, "N", out guid))
      {
        ICoreObject[] cores = context.Context.LookupInstanceByGuid(guid);
        // Only a unique match is used; zero or several instances with that GUID leave argument
        // null.
        if (cores.Length == 1)
        {
          argument = DomainFactory.Map<DomainObject>(cores[0], false);
        }
      }
      else if (LocalObjectId.TryParse(exportId, out localObjectId))
      {
        // Do not use 'ICoreObject.Host' ('MergeMicroReferenceResolver.Valid' peeks from WelratorML to MicroFrame!!!)        
        //      Instead use MicroFrame API:
        IMicroContext microContext = Tools.LoadMicroContext(((IDlc)context.Persistence).WorkingContext);
        IMicroObject find = microContext.LookupInstance(context, localObjectId);
        argument = DomainFactory.Map<DomainObject>(find, false);
      }

      // Null here covers an id in neither format, a GUID without a unique match, or a lookup that
      // found nothing.
      if (argument == null)
      {
        return null;
      }

      // Dynamically follow the link.
      return argument.ResolveLinkTarget(argument, typeId);
    }

    /// <summary>
    /// The returned boxed Guid or LocalObjectId becomes the InstanceId in
    /// DataExchangeService.CreateInstance; null there makes creation report OperationNotSupported.
    /// </summary>
    public override object PrepareInstanceId(string exportId)
    {
      Guid guid;
      if (Guid.TryParseExact(exportId, "N", out guid))
      {
        return guid;
      }

      LocalObjectId localObjectId;
      if (LocalObjectId.TryParse(exportId, out localObjectId))
      {
        return localObjectId;
      }
      return null;
    }
  }
}
