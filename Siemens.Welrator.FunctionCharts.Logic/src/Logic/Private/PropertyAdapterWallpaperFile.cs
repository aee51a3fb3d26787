/*
 * Turns the stored wallpaper name into a FileInfo through FileImport, for display. It passes no
 * undo text to the base, and the value is null when no wallpaper is set.
 */
using System.IO;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  /// <summary>
  /// Property adapter for wallpaper file
  /// </summary>
  internal sealed class PropertyAdapterWallpaperFile : PropertyAdapterDomain
  {
    public PropertyAdapterWallpaperFile(string name, IDomainObject domainObject, int attributeId)
      : base(name, domainObject, attributeId, typeof(string), null)
    {
    }

    public override object PropertyValue
    {
      get
      {
        FileInfo fileInfo = null;
        // The base value is the raw attribute; a non-string or empty value yields null, and no
        // persistence is loaded.
        var file = base.PropertyValue as string;
        if (!string.IsNullOrEmpty(file))
        {
          var persistence = Tools.LoadCorePersistence(WorkingContext);
          var picture = new FileImport(file, persistence, persistence);
          // The FileInfo comes from FileImport's resolution of the stored name within the core
          // persistence.
          fileInfo = picture.FileInfo;
        }
        return fileInfo;
      }
    }
  }
}
