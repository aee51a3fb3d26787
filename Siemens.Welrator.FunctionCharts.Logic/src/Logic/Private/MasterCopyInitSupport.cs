/*
 * Supplies the name and icon for a new master copy built from selected objects, and decides
 * whether master-copy operations must be refused for given source object types.
 * ProvideInitializerData tries the chart path first and falls back to the trend-watch path. Each
 * path sorts every object before calling any setter and returns false at the first object it
 * cannot handle, so a path that fails leaves the initializer untouched. One object gets its own
 * browsable name and icon through SetSingleData, while several get a counted resource name and a
 * fixed icon through SetMultipleData. The rejection checks resolve type names through the working
 * context's persistence meta data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices.Library;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.Validation.BL.Service;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.TrendWatchModel;
using Siemens.Welrator.Multiuser.Coupling.Interfaces.Proxies;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  /// <summary>
  /// The constructor is private, so other classes cannot create instances with new.
  /// </summary>
  internal sealed class MasterCopyInitSupport : AbstractDlcBase, IMasterCopyInitSupport, IRejectMasterCopyByTypeSupport
  {
    private MasterCopyInitSupport()
    {
    }

    public bool ProvideInitializerData(IMasterCopyInitializer initializer, ICollection<object> objects, ICollection<string> objectTypes)
    {
      // An empty selection yields false without touching the initializer. Because of the
      // short-circuit ||, the trend-watch path runs only when the chart path reports that it
      // cannot take the whole selection.
      return objects.Count > 0 && (GetCfcData(initializer, objects) || GetTrendWatchData(initializer, objects));
    }

    bool IRejectMasterCopyByTypeSupport.RejectUpdateUi(IEnumerable<string> sourceObjectTypes)
    {
      // True as soon as any one type is rejected; an empty sequence yields false.
      return sourceObjectTypes.Any(RejectType);
    }

    bool IRejectMasterCopyByTypeSupport.RejectExecute(IEnumerable<string> sourceObjectTypes,
      out MultilingualText rejectionRationale)
    {
      // Same test as RejectUpdateUi, but it also hands back a localized rationale when it rejects
      // and null when it does not.
      if (sourceObjectTypes.Any(RejectType))
      {
        rejectionRationale = MultilingualTextFactory.CreateResourceBased("OperationNotSupported", typeof(EsResult));
        return true;
      }

      rejectionRationale = null;
      return false;
    }

    private bool RejectType(string sourceObjectType)
    {
      // Only types under the two function-chart model namespace prefixes are examined; any other
      // type name is never rejected here. Ordinal comparison keeps the prefix match independent of
      // culture.
      if (sourceObjectType.StartsWith("Siemens.Welrator.FunctionCharts.CoreModel.", StringComparison.Ordinal) ||
          sourceObjectType.StartsWith("Siemens.Welrator.FunctionCharts.TrendWatchModel.", StringComparison.Ordinal))
      {
        var objectTypeInfo = Tools.LoadCorePersistence(WorkingContext).Meta.GetObjectType(sourceObjectType);
        var implementation = objectTypeInfo != null ? DomainFactory.Load(WorkingContext).GetImplementation(objectTypeInfo.Id) : null;
        // A prefixed type is rejected when the meta data does not know it, when no domain
        // implementation exists for its id, or when the implementation's domain type id is not 6.
        return implementation == null || implementation.DomainType.Id != 6;
      }

      return false;
    }

    /// <summary>
    /// Splits the selection into domain objects of type 6 and core objects whose folder type is not
    /// None. Any object in neither group ends the method with false before the initializer is
    /// touched.
    /// </summary>
    private static bool GetCfcData(IMasterCopyInitializer initializer, ICollection<object> objects)
    {
      var esList = new List<IDomainObject>();
      var coreList = new List<ICoreObject>();
      foreach (var obj in objects)
      {
        var domainObject = obj.MapToDomainObject();
        if (domainObject.IsTypeOf(6))
        {
          esList.AddTopLevelObject(domainObject);
        }
        else
        {
          var coreObject = obj.MapToCoreObject();
          if (coreObject.GetFolderType() != FolderHelper.FolderType.None)
          {
            coreList.Add(coreObject);
          }
          else
          {
            return false;
          }
        }
      }

      // Picks one of three namings: only chart objects, only folders, or a mix. For example, 2
      // chart objects and 1 folder reach the last branch with count 3 and the combined-objects
      // name.
      if (coreList.Count == 0)
      {
        if (esList.Count == 1)
        {
          SetSingleData(initializer, esList[0]);
        }
        else
        {
          SetMultipleData(initializer, "MastercopyNameCfcCharts", esList.Count, "IconProgramCfc");
        }
      }
      else if (esList.Count == 0)
      {
        if (coreList.Count == 1)
        {
          SetSingleData(initializer, coreList[0]);
        }
        else
        {
          SetMultipleData(initializer, "MastercopyNameFolders", coreList.Count, "IconFunctionChartsFolder");
        }
      }
      else
      {
        SetMultipleData(initializer, "MastercopyNameCfcObjects", esList.Count + coreList.Count, "IconProgramCfc");
      }

      return true;
    }

    /// <summary>
    /// Accepts the selection only when every object maps to a core object of the trend-watch base
    /// type; the first object that does not match returns false.
    /// </summary>
    private static bool GetTrendWatchData(IMasterCopyInitializer initializer, ICollection<object> objects)
    {
      var coreList = new List<ICoreObject>();
      foreach (var obj in objects)
      {
        var coreObject = obj.MapToCoreObject();
        if (!coreObject.IsTypeOf(TrendWatchBaseData.TypeId))
        {
          return false;
        }

        coreList.Add(coreObject);
      }

      // One object keeps its own name and icon; two or more get a counted name and the trend-watch
      // folder icon.
      if (coreList.Count == 1)
      {
        SetSingleData(initializer, coreList[0]);
      }
      else
      {
        SetMultipleData(initializer, "MastercopyNameTrendWatchObjects", coreList.Count, "IconTrendWatchFolder");
      }

      return true;
    }

    /// <summary>
    /// Reads the name from the property that the browsable type declares as its name attribute, and
    /// the icon from the property called Icon. Without a property container nothing is set. A
    /// missing adapter skips that part, a non-string name value is passed on as null, and a
    /// non-ImageResource icon value is ignored.
    /// </summary>
    private static void SetSingleData(IMasterCopyInitializer initializer, object obj)
    {
      var browsable = obj.GetService<IBrowsable>();
      var propertyContainer = browsable.GetPropertyContainer();
      if (propertyContainer != null)
      {
        var nameAdapter = propertyContainer[browsable.GetBrowsableType().GetNameOfNameAttribute()];
        if (nameAdapter != null)
        {
          initializer.SetName(nameAdapter.PropertyValue as string);
        }

        var iconAdapter = propertyContainer["Icon"];
        if (iconAdapter != null)
        {
          if (iconAdapter.PropertyValue is ImageResource imageResource)
          {
            initializer.SetBitmapImage(imageResource.Bitmap());
          }
        }
      }
    }

    private static void SetMultipleData(IMasterCopyInitializer initializer, string nameId, int number, string iconId)
    {
      // The count goes into the shared resource lookup together with the name id, so the text can
      // show it; for example, 3 with the folders id. A missing name or icon resource leaves that
      // part of the initializer unset.
      var name = SharedResources.GetString(nameId, number);
      if (name != null)
      {
        initializer.SetName(name.ToString());
      }

      var icon = SharedResources.GetImage(iconId);
      if (icon != null)
      {
        initializer.SetBitmapImage(icon.Bitmap());
      }
    }
  }
}
