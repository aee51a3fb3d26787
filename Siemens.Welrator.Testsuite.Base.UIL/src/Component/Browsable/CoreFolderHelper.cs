/*
 * Resolves which object a folder command should act on when the selection may be a virtual folder.
 * GetCoreFolder looks up a matching related folder by type name, and InitializeParentFolder picks
 * the parent to create under and records in the command data which folder type, if any, should be
 * created.
 */
using System;
using System.Linq;

using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.DomainServices.FolderService;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyContainer;

namespace Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable
{
  public class CoreFolderHelper
  {
    public IBrowsable GetCoreFolder(IBrowsable selectedObject, string browsableType)
    {
      if (selectedObject == null)
      {
        throw new ArgumentNullException(nameof(selectedObject));
      }

      if (string.IsNullOrEmpty(browsableType))
      {
        throw new ArgumentNullException(nameof(browsableType));
      }

      // A selection that is not a virtual folder is already the target, so it is returned
      // unchanged and no related objects are queried.
      if (!(selectedObject is IVirtualFolder selectedFolder))
      {
        return selectedObject;
      }

      // The related collection is disposed when the using block ends; FirstOrDefault has already
      // picked the match by then, and the result is null when no folder's type name equals
      // browsableType.
      using (var relatedCollection = selectedFolder.GetRelatedObjects(new []{ "Folders"}))
      {
        return relatedCollection
          .Cast<IBrowsable>()
          .FirstOrDefault(folder => folder.GetBrowsableType().TypeName == browsableType);
      }
    }

    public IBrowsable InitializeParentFolder(IBrowsable selectedObject, string browsableType,
      out System.Collections.Generic.Dictionary<string, object> commandData)
    {
      if (selectedObject == null)
      {
        throw new ArgumentNullException(nameof(selectedObject));
      }

      commandData = new System.Collections.Generic.Dictionary<string, object>();
      IBrowsable parentFolder;
      // For a virtual folder, the parent becomes its model parent and the "CreateCoreFolder" entry
      // carries browsableType. Any other object is its own parent and the entry is an empty
      // string. browsableType is not validated here and may be null.
      if (selectedObject is IVirtualFolder coreVirtualFolder)
      {
        parentFolder = coreVirtualFolder.ModelParent;
        commandData.Add("CreateCoreFolder", browsableType);
      }
      else
      {
        parentFolder = selectedObject;
        commandData.Add("CreateCoreFolder", string.Empty);
      }

      return parentFolder;
    }

  }
}
