/*
 * Edits a wallpaper-related attribute that is shown only while a wallpaper file is set, the
 * reverse of the text block back color. It refreshes on a wallpaper or own-attribute change.
 */
using System;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  /// <summary>
  /// Property adapter for wall paper
  /// </summary>
  internal sealed class PropertyAdapterWallpaperGamma : PropertyAdapterDomain
  {
    public PropertyAdapterWallpaperGamma(string name, IDomainObject domainObject, int attributeId, Type type, string undoTextId)
      : base(name, domainObject, attributeId, type, undoTextId)
    {
    }

    /// <summary>
    /// Without a wallpaper the property is hidden, whatever the base class says.
    /// </summary>
    public override bool Browsable => HasWallpaper() && base.Browsable;

    protected override void OnObjectChanged(object sender, DomainObjectChangedEventArgs e)
    {
      // A wallpaper change toggles Browsable, so it also raises a refresh.
      if (e.Contains(DomainAttributes.IWallpaper) || e.Contains(m_AttributeId))
      {
        OnPropertyChanged(true);
      }
    }

    private bool HasWallpaper()
    {
      string file = m_DomainObject.GetAttribute(DomainAttributes.IWallpaper) as string;
      return !String.IsNullOrEmpty(file);
    }
  }
}
