/*
 * Supplies the bindable properties of a text block domain object from a static table that maps
 * names to factories, each bound to a domain attribute id of the Owner. These cover layout, font,
 * colors, line, background and wallpaper. CreateAdapter falls back to CreateTargetAdapter when the
 * table yields null, and GetNames lists only the table keys. Most writable entries pass an undo
 * key, usually the shared UNDO_TEXTBLOCK, with dedicated keys for colors, background, wallpaper
 * and gamma. The core name and both sliders are built on another entry's adapter fetched through
 * the container indexer, so those source keys must stay in the table.
 */
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame.ES_ATTRIBUTES;
using ICoreAttributes = Siemens.Automation.ObjectFrame.ES_ATTRIBUTES.ICoreAttributes;
using Siemens.Welrator.ES.Interfaces;

using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class PropertyContainerTextBlock : PropertyContainerDomain<IDomainObject>
    {
        public PropertyContainerTextBlock(IDomainObject textBlock)
            : base(textBlock) { }

        protected override IEnumerable<string> GetNames()
        {
            return s_Adapters.Keys;
        }

        protected override IPropertyAdapter CreateAdapter(string name)
        {
            // A null from the table lookup falls through to the target adapter, so names outside
            // the table still resolve.
            return CreateAdapter(s_Adapters, name, this) ?? CreateTargetAdapter(name);
        }

        private static readonly AdapterDictionary<PropertyContainerTextBlock> s_Adapters =
            new AdapterDictionary<PropertyContainerTextBlock>()
            {
                {
                    ICoreAttributes.Name,
                    delegate( string name, PropertyContainerTextBlock ctr )
                    {
                        // The core name is the NAME_PROPERTY adapter fetched through the indexer,
                        // so both names show the same constant.
                        return ctr[Globals.NAME_PROPERTY];
                    }
                },
                {
                    Globals.NAME_PROPERTY,
                    delegate( string name, PropertyContainerTextBlock ctr )
                    {
                        // The name is not stored per text block; every instance reports the
                        // constant TEXT_BLOCK_CONTAINER.
                        return new PropertyAdapterConstant(name, ctr.Owner, typeof (string), Globals.TEXT_BLOCK_CONTAINER);
                    }
                },
                {
                    Globals.PROP_ALIGNMENT,
                    delegate( string name, PropertyContainerTextBlock ctr )
                    {
                        // The converter translates between the stored attribute and
                        // System.Drawing.StringAlignment, the type this adapter exposes.
                        return new PropertyAdapterDomainConv(
                            name, ctr.Owner, Globals.PROP_ALIGNMENT_ID, typeof(System.Drawing.StringAlignment),
                            Globals.UNDO_TEXTBLOCK, new FontAlignmentConverter());
                    }
                },
                {
                    Globals.PROP_AUTOWRAP,
                    delegate( string name, PropertyContainerTextBlock ctr )
                    {
                        return new PropertyAdapterDomain(
                            name, ctr.Owner, Globals.PROP_AUTOWRAP_ID, typeof(bool), Globals.UNDO_TEXTBLOCK);
                    }
                },
                {
                    Globals.COMMENT_PROPERTY,
                    delegate( string name, PropertyContainerTextBlock ctr )
                    {
                        // The comment adapter gets a null third argument and the shared text block
                        // undo key.
                        return new PropertyAdapterComment(name, ctr.Owner, null, Globals.UNDO_TEXTBLOCK);
                    }
                },
                {
                    Globals.PROP_BACKCOLOR,
                    delegate ( string name, PropertyContainerTextBlock ctr )
                    {
                        // Back color uses its own adapter class and a dedicated undo key, separate
                        // from UNDO_TEXTBLOCK.
                        return new PropertyAdapterTextBlockBackColor(
                            name, ctr.Owner, Globals.PROP_BACKCOLOR_ID, Globals.UNDO_TEXTBLOCK_BACKCOLOR);
                    }
                },
                {
                    Globals.PROP_FONT,
                    delegate ( string name, PropertyContainerTextBlock ctr )
                    {
                        // Font and font size both pass through converters, exposing string and int
                        // respectively, under the shared undo key.
                        return new PropertyAdapterDomainConv(
                            name, ctr.Owner, Globals.PROP_FONT_ID, typeof(string),
                            Globals.UNDO_TEXTBLOCK, new FontConverter());
                    }
                },
                {
                    Globals.PROP_FONTSIZE,
                    delegate ( string name, PropertyContainerTextBlock ctr )
                    {
                        return new PropertyAdapterDomainConv(
                            name, ctr.Owner, Globals.PROP_FONTSIZE_ID, typeof(int),
                            Globals.UNDO_TEXTBLOCK, new FontSizeConverter());
                    }
                },
                {
                    Globals.PROP_TEXTCOLOR,
                    delegate ( string name, PropertyContainerTextBlock ctr )
                    {
                        // Text color and line color use the same color picker adapter, each with
                        // its own undo key and a true final flag.
                        return new PropertyAdapterColorPicker(name, ctr.Owner, Globals.PROP_TEXTCOLOR_ID,
                            Globals.UNDO_TEXTBLOCK_TEXTCOLOR, true);
                    }
                },
                {
                    Globals.PROP_LINECOLOR,
                    delegate ( string name, PropertyContainerTextBlock ctr )
                    {
                        return new PropertyAdapterColorPicker(name, ctr.Owner, Globals.PROP_LINECOLOR_ID,
                            Globals.UNDO_TEXTBLOCK_LINECOLOR, true);
                    }
                },
                {
                    Globals.PROP_LINEWIDTH,
                    delegate ( string name, PropertyContainerTextBlock ctr )
                    {
                        return new PropertyAdapterDomain(
                            name, ctr.Owner, Globals.PROP_LINEWIDTH_ID, typeof(int), Globals.UNDO_TEXTBLOCK);
                    }
                },
                {
                    PropertyAdapterSlider.LinewidthSliderId,
                    delegate(string name, PropertyContainerTextBlock ctr)
                    {
                        // This slider wraps the line width adapter fetched through the indexer and
                        // passes the constant 1; it depends on the PROP_LINEWIDTH entry being
                        // present.
                        return new PropertyAdapterSlider(name, ctr[Globals.PROP_LINEWIDTH], 1 );
                    }
                },
                {
                    Globals.PROP_LOCATION,
                    delegate ( string name, PropertyContainerTextBlock ctr )
                    {
                        // Location and size expose System.Drawing.Point and System.Drawing.Size
                        // directly, with no converter.
                        return new PropertyAdapterDomain(
                            name, ctr.Owner, Globals.PROP_LOCATION_ID,
                            typeof (System.Drawing.Point), Globals.UNDO_TEXTBLOCK);
                    }
                },
                {
                    Globals.PROP_SIZE,
                    delegate ( string name, PropertyContainerTextBlock ctr )
                    {
                        return new PropertyAdapterDomain(
                            name, ctr.Owner, Globals.PROP_SIZE_ID, typeof (System.Drawing.Size), Globals.UNDO_TEXTBLOCK);
                    }
                },
                {
                    Globals.PROP_AUTOPOS,
                    delegate ( string name, PropertyContainerTextBlock ctr )
                    {
                        // Built through a static factory rather than a constructor, with no
                        // attribute id or undo key passed here.
                        return PropertyAdapterAutoPos.Create( name, ctr.Owner );
                    }
                },
                {
                    Globals.PROP_BACKGROUND,
                    delegate ( string name, PropertyContainerTextBlock ctr )
                    {
                        return new PropertyAdapterDomain(
                            name, ctr.Owner, Globals.PROP_BACKGROUND_ID, typeof(bool), Globals.UNDO_TEXTBLOCK_BACKGROUND);
                    }
                },
                {
                    Globals.PROP_WALLPAPER,
                    delegate ( string name, PropertyContainerTextBlock ctr )
                    {
                        return new PropertyAdapterWallpaper(
                            name, ctr.Owner, Globals.PROP_WALLPAPER_ID, Globals.UNDO_TEXTBLOCK_WALLPAPER);
                    }
                },
                {
                    Globals.PROP_WALLPAPERFILE,
                    delegate ( string name, PropertyContainerTextBlock ctr )
                    {
                        // The wallpaper file adapter binds to PROP_WALLPAPER_ID, the same
                        // attribute as the wallpaper entry, and passes no undo key.
                        return new PropertyAdapterWallpaperFile(
                            name, ctr.Owner, Globals.PROP_WALLPAPER_ID);
                    }
                },
                {
                    Globals.PROP_WALLPAPERGAMMA,
                    delegate ( string name, PropertyContainerTextBlock ctr )
                    {
                        // Gamma is exposed as int with its own undo key; the gamma slider entry
                        // below builds on this adapter.
                        return new PropertyAdapterWallpaperGamma(
                            name, ctr.Owner, Globals.PROP_WALLPAPERGAMMA_ID, typeof(int), Globals.UNDO_TEXTBLOCK_GAMMA);
                    }
                },
                {
                    PropertyAdapterSlider.GammaSliderId,
                    delegate( string name, PropertyContainerTextBlock ctr )
                    {
                        // Wraps the gamma adapter obtained through the indexer and passes the
                        // constant 5; removing PROP_WALLPAPERGAMMA would leave this slider without
                        // a source.
                        return new PropertyAdapterSlider(name, ctr[Globals.PROP_WALLPAPERGAMMA], 5 );
                    }
                }
            };
    }
}
