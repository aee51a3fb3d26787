/*
 * Supports drag-filling sim table grid rows. IsAutoFillAllowed decides whether a fill gesture may
 * go ahead. After that, FillAttributes writes one attribute per target row, derived from the
 * single source row. It writes through the setAttribute callback that all five helper fillers
 * share. Name fills step through the leaves of the source's tag, and Address fills step the bit
 * offset by the address width times the repetition count. Format, Monitor and Modify fills copy
 * the source value unchanged. The file also declares an empty BitRowCollection factory.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.DomainServices;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.VariableService.Oms.TagUpload;
using Siemens.Welrator.PlcSim.VariableService.Tags;

namespace Siemens.Welrator.PlcSim.SimTable.DomainGrid
{
    class AutoFill: IDomainGridObjectAutoFill
    {
        readonly AutoFillAddress AutoFillAddress;
        readonly AutoFillName AutoFillName;
        readonly AutoFillDisplayFormat AutoFillDisplayFormat;
        readonly AutoFillMonitorValue AutoFillMonitorValue;
        readonly AutoFillModifyValue AutoFillModifyValue;
        /// <summary>
        /// These are the only ids auto fill accepts; any other id in a request makes
        /// IsAutoFillAllowed return false.
        /// </summary>
        static readonly string[] Fields = { "Address", "Name", "Format", "Monitor", "Modify", };

        /// <summary>
        /// Every helper gets the same setAttribute callback, so all writes land on whatever target
        /// the caller's callback is bound to. Only the address filler needs the parser, to find the
        /// tag at a computed address.
        /// </summary>
        public AutoFill(System.Action<string, object> setAttribute, AddressAndTagParser tagParser)
        {
            AutoFillName = new AutoFillName(setAttribute);
            AutoFillAddress = new AutoFillAddress(setAttribute, tagParser);
            AutoFillDisplayFormat = new AutoFillDisplayFormat(setAttribute);
            AutoFillMonitorValue = new AutoFillMonitorValue(setAttribute);
            AutoFillModifyValue = new AutoFillModifyValue(setAttribute);
        }
        
        /// <summary>
        /// Fills a single attribute even when several ids are given. Ids are checked in the order
        /// Name, Address, Format, Monitor, Modify, and the first one present wins, so a
        /// Name-plus-Address request fills only Name. repetitionCount is the target's distance from
        /// the source and only the Name and Address fillers use it.
        /// </summary>
        public void FillAttributes(IDomainGridObject source, int repetitionCount, IList<string> attributeIds)
        {
            if (attributeIds.Contains("Name"))
            {
                AutoFillName.Fill(source, repetitionCount);
            }
            else if (attributeIds.Contains("Address"))
            {
                AutoFillAddress.Fill(source, repetitionCount);
            }
            else if (attributeIds.Contains("Format"))
            {
                AutoFillDisplayFormat.Fill(source);
            }
            else if (attributeIds.Contains("Monitor"))
            {
                AutoFillMonitorValue.Fill(source);
            }
            else if (attributeIds.Contains("Modify"))
            {
                AutoFillModifyValue.Fill(source);
            }
        }
        
        public bool IsAutoFillAllowed(
            IList<IDomainGridObject> sourceObjects,
            IList<IDomainGridObject> targetObjects,
            IList<string> attributeIds,
            int rowCountMarginGrid,
            bool insertMode)
        {
            if (sourceObjects == null || targetObjects == null || attributeIds == null || attributeIds.Count == 0 || targetObjects.Count == 0 || sourceObjects.Count == 0)
            {
                return false;
            }

            // Format, Monitor and Modify fills are refused when the grid reports a row margin or
            // rows are being inserted; Name and Address fills remain possible then.
            if (rowCountMarginGrid > 0 && IsParticularRow(attributeIds)) return false;

            if (insertMode && IsParticularRow(attributeIds)) return false;

            // Exactly one source row is allowed, because each filler derives its value from a
            // single source object.
            if (sourceObjects.Count > 1) return false;

            if (IsFillingOptimizedDbAddress(sourceObjects, attributeIds))
                return false;

            return attributeIds.All(a => Fields.Contains(a));
        }

        /// <summary>
        /// True when any requested id is Format, Monitor or Modify, the attributes copied verbatim
        /// rather than stepped.
        /// </summary>
        static bool IsParticularRow(IList<string> attributesIds)
        {
            if (attributesIds.Contains("Format")) return true;

            if (attributesIds.Contains("Monitor")) return true;

            if (attributesIds.Contains("Modify")) return true;

            return false;
        }

        /// <summary>
        /// Refuses a pure Address fill whose source lies in an optimized DB. When Name is also
        /// requested the check is skipped, since FillAttributes then fills Name instead. Reading
        /// the first source row is enough because only one is allowed.
        /// </summary>
        private static bool IsFillingOptimizedDbAddress(IEnumerable<IDomainGridObject> sourceObjects, IList<string> attributeIds)
        {
            if (!attributeIds.Contains("Address")) return false;

            if (attributeIds.Contains("Name")) return false;

            var domainGridObject = sourceObjects.First();
            var addressAttribute = (IAddress)domainGridObject.GetAttribute("Address");

            return addressAttribute.IsOptimizedDb();
        }
    }
    
    internal class AutoFillAddress
    {
        private readonly System.Action<string, object> SetAttribute;
        private readonly AddressAndTagParser TagParser;

        public AutoFillAddress(System.Action<string, object> setAttribute, AddressAndTagParser tagParser)
        {
            SetAttribute = setAttribute;
            this.TagParser = tagParser;
        }
        
        public void Fill(IDomainGridObject source, int repetitionCount)
        {
                var address = (IAddress)source.GetAttribute("Address");
                var nextAddress = GetNextAddress(address, repetitionCount);

                SetAttribute("Address", nextAddress);   
        }
        
        /// <summary>
        /// An invalid address is returned unchanged, so every target repeats it. Otherwise a copy
        /// moves BitWidth bits per step, while timers and counters move 8. Example: a 16-bit
        /// address at offset 32 with index 3 gives 32 + 16*3 = 80; anything below zero is clamped
        /// to 0.
        /// </summary>
        private IAddress GetNextAddress(IAddress baseAddress, int index)
        {
            if (!baseAddress.AddressIsValid)
                return baseAddress;

            var addr = new ConcreteAddress(baseAddress);
            var adder = baseAddress.BitWidth;
            if (addr.Area == Area.Timer || addr.Area == Area.Counter)
            {
                adder = 8;    
            }

            addr.BitOffset += adder * index;
            if (addr.BitOffset <= 0)
                addr.BitOffset = 0;
            // The copy takes the tag found at the new address, or an empty string when none
            // exists, so the source's tag is not carried over.
            addr.Tag = TagParser.GetTagNameByAddress(addr) ?? "";
            
            return addr;
        }
    }

    public class AutoFillDisplayFormat
    {
        private readonly System.Action<string, object> SetAttribute;

        public AutoFillDisplayFormat(System.Action<string, object> setAttribute)
        {
            if (setAttribute == null)
            {
                return;
            }
            SetAttribute = setAttribute;
        }

        /// <summary>
        /// Copies the source row's Format value to the target unchanged; the Modify and Monitor
        /// fillers below do the same with their own attribute.
        /// </summary>
        public void Fill(IDomainGridObject source)
        {
            var value = source.GetAttribute("Format");
            SetAttribute("Format", value);
        }
    }

    public class AutoFillModifyValue
    {
        private readonly System.Action<string, object> SetAttribute;

        public AutoFillModifyValue(System.Action<string, object> setAttribute)
        {
            if (setAttribute == null)
            {
                return;
            }
            SetAttribute = setAttribute;
        }

        public void Fill(IDomainGridObject source)
        {
            var value = source.GetAttribute("Modify");
            SetAttribute("Modify", value);
        }
    }
    
    public class AutoFillMonitorValue
    {
        private readonly System.Action<string, object> SetAttribute;

        public AutoFillMonitorValue(System.Action<string, object> setAttribute)
        {
            if (setAttribute == null)
            {
                return;
            }
            SetAttribute = setAttribute;
        }

        public void Fill(IDomainGridObject source)
        {
            var value = source.GetAttribute("Monitor");
            SetAttribute("Monitor", value);
        }
    }

    class AutoFillName
    {
        private readonly System.Action<string, object> SetAttribute;

        public AutoFillName(System.Action<string, object> setAttribute)
        {
            SetAttribute = setAttribute;
        }
        
        /// <summary>
        /// Converts the source's name to text through its property adapter, then finds the matching
        /// member tag in the TagService. It writes the full name of that tag's leaf at position
        /// repetitionCount. When no tag matches, nothing is written and the target keeps its name.
        /// </summary>
        public void Fill(IDomainGridObject source, int repetitionCount)
        {
            IPropertyAdapter nameAdapter = ((IPropertyContainer)source)["Name"];
            TagService tagService = Ioc.Resolve<TagService>();
            
            string nameValue = nameAdapter.TypeConverter.ConvertToString(nameAdapter.PropertyValue);
            TagInstance topLevelTag = tagService.FindMemberTag(nameValue);
            if (topLevelTag != null)
            {
                TagInstance tagLeaf = tagService.GetLeaf(topLevelTag, repetitionCount);
                SetAttribute("Name", tagLeaf.GetFullName());    
            }
        }
    }
    
    /// <summary>
    /// The attribute marks this factory as used implicitly, so it has no direct references here.
    /// </summary>
    [UsedImplicitly]
    public class BitRowCollectionBlFactory : SimpleBlFactory<BitRowCollection>
    {
    }
}
