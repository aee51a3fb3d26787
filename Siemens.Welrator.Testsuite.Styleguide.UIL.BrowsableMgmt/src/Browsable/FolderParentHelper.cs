/*
 * An extension that finds the styleguide folder of a browsable. It asks CoreFolderHelper for the
 * core folder of that folder's type name.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable
{
  internal static class FolderParentHelper
  {
    internal static IBrowsable GetStyleguideFolder(this IBrowsable selectedObject)
    {
      return new CoreFolderHelper().GetCoreFolder(selectedObject, "Siemens.Automation.DomainModel.FolderData.StyleguideFolder");
    }
  }
}
