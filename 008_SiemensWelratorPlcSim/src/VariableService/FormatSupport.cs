using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService.Tags;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Format = Siemens.Welrator.PlcSim.BL.ObjectModel.Model.Format;

namespace Siemens.Welrator.PlcSim.VariableService
{
    [UsedImplicitly]
    public class FormatSupport
    {
        private readonly Dictionary<Format, MultiLanguageString> AllFormats;
      
        private MultiLanguageString GetFormatName(Format f)
        {
            // Single throws if the format is not in AllFormats.
            return AllFormats.Single(
                kvp =>
                kvp.Key == f).Value;
        }


        private readonly Dictionary<Format, Dictionary<Format, MultiLanguageString>> FormatsBySpecialTagType;
        private readonly Dictionary<BitWidth, Dictionary<Format, MultiLanguageString>> FormatsByWidth;
       
        public Dictionary<Format, MultiLanguageString> GetSupportedFormatsFor(Format defaultFormat, BitWidth size)
        {
            // A special tag type takes precedence over width, so its format list replaces the list
            // for its size.
            if (this.FormatsBySpecialTagType.ContainsKey(defaultFormat))
            {
                return this.FormatsBySpecialTagType[defaultFormat];
            }

            // Throws KeyNotFoundException for a width with no entry.
            return FormatsByWidth[size];
        }

        public Dictionary<Format, MultiLanguageString> GetCustomFormats(string culture)
        {
            Dictionary<Format, MultiLanguageString> result = new Dictionary<Format, MultiLanguageString>();
            foreach (var kvp in AllFormats)
            {
                // Produces a new dictionary holding each name for one culture; AllFormats is left
                // unchanged.
                result.Add(kvp.Key, kvp.Value.ToString(culture));
            }

            return result;
        }

        public Dictionary<Format, MultiLanguageString> GetAllFormats()
        {
            // Returns the shared dictionary itself, so callers that modify it change it for every
            // user.
            return this.AllFormats;
        }
    }
}
