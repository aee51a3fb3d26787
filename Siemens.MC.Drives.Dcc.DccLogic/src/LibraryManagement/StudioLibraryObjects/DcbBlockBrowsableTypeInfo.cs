/*
 * Supplies browsing metadata for a DCB block instance: an icon from the runtime-sequence view
 * resource, "Name" as the name attribute and one fixed localized label, while the type name,
 * localized type name and base types come back null.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.MC.Drives.Dcc.DccLogic.UI;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.StudioLibraryObjects
{
    internal class DcbBlockBrowsableTypeInfo : IBrowsableTypeInfo
    {
        public string TypeName => null;

        public IBrowsableTypeInfo[] GetBaseTypes()
        {
            return null;
        }

        public ImageResource GetIcon()
        {
            return new ImageResource(Resources.Icon_RuntimeSequenceView);
        }

        /// <summary>
        /// Every attribute name gets the same "LocalizedName" text, and the argument is not
        /// consulted.
        /// </summary>
        public MultiLanguageString GetLocalizedAttributeName(string attributeName)
        {
            return "LocalizedName";
        }

        public MultiLanguageString GetLocalizedTypeName(bool plural)
        {
            return null;
        }

        public string GetNameOfNameAttribute()
        {
            return "Name";
        }
    }
}
