/*
 * Sets a wallpaper from a file path. A non-empty value is imported or located through FileImport
 * in the core persistence, and the resulting stored file name is written. An empty value clears
 * the attribute to an empty string.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using System;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  /// <summary>
  /// Property adapter for wall paper
  /// </summary>
  internal sealed class PropertyAdapterWallpaper : PropertyAdapterDomain
  {
    public PropertyAdapterWallpaper(string name, IDomainObject domainObject, int attributeId, string undoTextId)
      : base(name, domainObject, attributeId, typeof(string), undoTextId)
    {
    }

    public override void SetValueWithoutCommand(object value)
    {
      var newFile = string.Empty;
      var result = EsResult.OK;
      // Non-string or empty values skip the import, so result stays OK and the attribute is
      // cleared.
      if (!String.IsNullOrEmpty(value as string))
      {
        var persistence = Tools.LoadCorePersistence(WorkingContext);
        var picture = new FileImport(value as string, persistence, persistence);
        result = picture.GetOrImportFile(out newFile);
      }

      var frame = FunctionChartsFrame.Load(WorkingContext);
      // Feedback is shown even on success, with a navigator that points to this object.
      result.LocationNavigator = frame.GetLocationNavigator(m_DomainObject);
      EsResultHelper.ShowFeedbackMessage(result, WorkingContext, null, null);
      // A failed import leaves the stored wallpaper unchanged.
      if (result.IsOK)
      {
        base.SetValueWithoutCommand(newFile);
      }
    }
  }
}
