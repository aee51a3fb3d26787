/*
 * Edits a text block's back color through the color picker. The property is hidden while a
 * wallpaper file is set and refreshed when the wallpaper or the color attribute changes.
 */
using System;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  /// <summary>
  /// Property adapter for the back color of a comment.
  /// </summary>
  internal sealed class PropertyAdapterTextBlockBackColor : PropertyAdapterColorPicker
  {
    public PropertyAdapterTextBlockBackColor(string name, IDomainObject domainObject, int attributeId, string undoTextId) : base(name, domainObject, attributeId, undoTextId, true)
    {
    }

    /// <summary>
    /// Any non-empty wallpaper hides the color, whatever the base class says.
    /// </summary>
    public override bool Browsable => !HasWallpaper() && base.Browsable;

    protected override void OnObjectChanged(object sender, DomainObjectChangedEventArgs e)
    {
      // A wallpaper change can toggle Browsable, so it raises a refresh just like a color change.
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
