/*
 * Answers configuration queries for styleguide rules. GetEnum and GetEnums hand out fixed enum
 * objects chosen by context and id, and GetEnumDependency builds maps from each item of one enum
 * to the allowed items of another. Each map list is made by filtering the second enum's
 * ConfigItems against a fixed name list, so only names found in both survive, in ConfigItems
 * order. Built maps are cached in fields and reused until CultureInfo.CurrentUICulture differs
 * from the culture stored at build time. Three of the caches share one culture stamp, and the
 * violation-condition cache has its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;
using System.Globalization;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.Styleguide;
namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.Styleguide
{
    internal class StyleguideConfigInput : IConfigInput
    {
        /// <summary>
        /// Collects the results of GetEnums across calls. It is created once in the constructor and
        /// never cleared.
        /// </summary>
        private Dictionary<string, IConfigObject> m_EnumDefs;
        /// <summary>
        /// Cache of each object selector to its allowed property names. It is rebuilt when null or
        /// when the UI culture changes.
        /// </summary>
        private Dictionary<string, List<string>> m_PropertiesToObjSelectorMap;
        /// <summary>
        /// UI culture at the last rebuild of the selector-property, additional-values or
        /// additional-operators map. A rebuild of any of these three overwrites it.
        /// </summary>
        private CultureInfo m_PropertyCurrentCultureInfo;
        /// <summary>
        /// UI culture at the last rebuild of m_PropertiesToViolationMap only.
        /// </summary>
        private CultureInfo m_ViolationConditionCurrentCultureInfo;
        /// <summary>
        /// Cache of each property to its allowed violation conditions.
        /// </summary>
        private Dictionary<string, List<string>> m_PropertiesToViolationMap;
        /// <summary>
        /// Cache of each additional property to its allowed values.
        /// </summary>
        private Dictionary<string, List<string>> m_AdditionalPropertyPropertiesToValuesMap;
        /// <summary>
        /// Cache of each additional property to its allowed operators.
        /// </summary>
        private Dictionary<string, List<string>> m_AdditionalPropertyPropertiesToOperatorsMap;

        public StyleguideConfigInput()
        {
            this.m_EnumDefs = new Dictionary<string, IConfigObject>();
        }

        /// <summary>
        /// Dispatches on the context, compared without regard to case using the current culture,
        /// and on the two enums' LocalizedName, compared ordinally. A null or unknown context
        /// throws ArgumentException, and a known context with an unmatched name pair returns null.
        /// Example: context metadatarule with ObjectSelector then Property returns the
        /// selector-to-properties map.
        /// </summary>
        public Dictionary<string, List<string>> GetEnumDependency(
          string context,
          IConfigObject firstEnum,
          IConfigObject secondEnum)
        {
            if (firstEnum == null)
                throw new ArgumentNullException(nameof(firstEnum));
            if (secondEnum == null)
                throw new ArgumentNullException(nameof(secondEnum));
            if (string.Compare(context, "MetaDataRule", true, CultureInfo.CurrentCulture) == 0)
            {
                if (string.CompareOrdinal(firstEnum.LocalizedName, "ObjectSelector") == 0 && string.CompareOrdinal(secondEnum.LocalizedName, "Property") == 0)
                    return this.MetaObjectSelectortoPropertiesMap(firstEnum, secondEnum);
                if (string.CompareOrdinal(firstEnum.LocalizedName, "Property") == 0 && string.CompareOrdinal(secondEnum.LocalizedName, "ViolationCondition") == 0)
                    return this.MetaPropertiesToViolationConditionMap(firstEnum, secondEnum);
            }
            else if (string.Compare(context, "AdditionalProperties", true, CultureInfo.CurrentCulture) == 0)
            {
                if (string.CompareOrdinal(firstEnum.LocalizedName, "AdditionalProperty") == 0 && string.CompareOrdinal(secondEnum.LocalizedName, "Value") == 0)
                    return this.AdditionalPropertyPropertiesToValuesMap(firstEnum, secondEnum);
                if (string.CompareOrdinal(firstEnum.LocalizedName, "AdditionalProperty") == 0 && string.CompareOrdinal(secondEnum.LocalizedName, "Operator") == 0)
                    return this.AdditionalPropertyPropertiesToOperatorsMap(firstEnum, secondEnum);
            }
            else
                throw new ArgumentException("Passed context is not supported or null");
            // Reached only when the context matched but the pair of enum names did not.
            return null;
        }

        /// <summary>
        /// Returns a shared instance for a known context and id, and null otherwise. Context
        /// matching ignores case and id matching is exact. A null or empty id always gives null.
        /// </summary>
        public IConfigObject GetEnum(string context, string enumId)
        {
            if (string.Compare(context, "MetaDataRule", true, CultureInfo.CurrentCulture) == 0 && !string.IsNullOrEmpty(enumId))
            {
                if (string.CompareOrdinal(enumId, "MetaRuleObjectSelector") == 0)
                    return MetaRuleObjectSelector.ObjectSelectorEnum;
                if (string.CompareOrdinal(enumId, "MetaRuleProperty") == 0)
                    return MetaRuleProperty.Instance;
            }
            if (string.Compare(context, "AdditionalProperties", true, CultureInfo.CurrentCulture) == 0 && !string.IsNullOrEmpty(enumId))
            {
                if (string.CompareOrdinal(enumId, "AdditionalPropertyAttributeConfig") == 0)
                    return AdditionalPropertyAttributeConfig.Instance;
                if (string.CompareOrdinal(enumId, "AdditionalPropertyValueConfig") == 0)
                    return AdditionalPropertyValueConfig.Instance;
            }
            // The CommonObjectSelector context accepts a single id, which has the same name as the
            // context.
            if (string.Compare(context, "CommonObjectSelector", true, CultureInfo.CurrentCulture) == 0 && !string.IsNullOrEmpty(enumId) && string.CompareOrdinal(enumId, "CommonObjectSelector") == 0)
                return CommonObjectSelector.Instance;
            return null;
        }

        /// <summary>
        /// With a null or empty context, or a null id list, returns the collected dictionary
        /// unchanged. Otherwise each id is added with its GetEnum result, which may be null.
        /// Dictionary.Add throws ArgumentException for an id already present, including one added
        /// by an earlier call.
        /// </summary>
        public Dictionary<string, IConfigObject> GetEnums(
          string context,
          IList<string> enumIds)
        {
            if (string.IsNullOrEmpty(context) || enumIds == null)
                return this.m_EnumDefs;
            foreach (string enumId in (IEnumerable<string>)enumIds)
                this.m_EnumDefs.Add(enumId, this.GetEnum(context, enumId));
            return this.m_EnumDefs;
        }

        /// <summary>
        /// Builds, or returns from cache, the map from each object selector present in
        /// objectSelectorEnum to the property names it allows. Each list keeps only the items of
        /// propertiesEnum.ConfigItems that appear in that selector's fixed list, in ConfigItems
        /// order. A selector missing from objectSelectorEnum gets no key.
        /// </summary>
        private Dictionary<string, List<string>> MetaObjectSelectortoPropertiesMap(
          IConfigObject objectSelectorEnum,
          IConfigObject propertiesEnum)
        {
            // Selectors whose list is the HMI and OPC UA flags plus Comment. They are handed to
            // MapCommonProperties after the block-specific entries.
            List<string> similarProperties = new List<string>()
        {
          "CodeBlock_Interface_Input_Output_InOut",
          "CodeBlock_Interface_Input",
          "CodeBlock_Interface_Output",
          "CodeBlock_Interface_InOut",
          "CodeBlock_Interface_Static",
          "GlobalDataBlock_Static",
          "PLCDataType_Member",
          "PLCTagTable_Tags"
        };
            // Rebuilds when no map exists yet or the UI culture differs from the stamp. The stamp
            // is set before building begins.
            if (this.m_PropertiesToObjSelectorMap == null || !object.Equals(this.m_PropertyCurrentCultureInfo, CultureInfo.CurrentUICulture))
            {
                this.m_PropertyCurrentCultureInfo = CultureInfo.CurrentUICulture;
                this.m_PropertiesToObjSelectorMap = new Dictionary<string, List<string>>();
                // Full property list, used for both CodeBlock_FB_FC_OB and CodeBlock_FB.
                string[] allPossibleSolution = new string[14] { "Author", "Family", "UserDefinedID", "Version", "Comment", "Title", "EnableTagReadback", "MultipleInstanceCapability", "HandleErrorsWithinBlock", "IECCheck", "SetENOAutomatically", "AutomaticNumbering", "ManualNumbering", "OptimizedBlockAccess" };
                if (objectSelectorEnum.ConfigItems.Contains("CodeBlock_FB_FC_OB"))
                    this.m_PropertiesToObjSelectorMap.Add("CodeBlock_FB_FC_OB", propertiesEnum.ConfigItems.Where<string>(s => allPossibleSolution.Contains<string>(s)).ToList<string>());
                if (objectSelectorEnum.ConfigItems.Contains("CodeBlock_FB"))
                    this.m_PropertiesToObjSelectorMap.Add("CodeBlock_FB", propertiesEnum.ConfigItems.Where<string>(s => allPossibleSolution.Contains<string>(s)).ToList<string>());
                if (objectSelectorEnum.ConfigItems.Contains("CodeBlock_FC"))
                {
                    // Same as the full list without MultipleInstanceCapability, giving 13 names.
                    string[] possibleSolution = new string[13]
                    {
                        "Author",
                        "Family",
                        "UserDefinedID",
                        "Version",
                        "Comment",
                        "Title",
                        "EnableTagReadback",
                        "HandleErrorsWithinBlock",
                        "IECCheck",
                        "SetENOAutomatically",
                        "AutomaticNumbering",
                        "ManualNumbering",
                        "OptimizedBlockAccess"
                    };
                        this.m_PropertiesToObjSelectorMap.Add("CodeBlock_FC", propertiesEnum.ConfigItems.Where<string>(s => possibleSolution.Contains<string>(s)).ToList<string>());
                }
                if (objectSelectorEnum.ConfigItems.Contains("CodeBlock_OB"))
                {
                    // The FC list without EnableTagReadback, giving 12 names.
                    string[] possibleSolution = new string[12]
                    {
                        "Author",
                        "Family",
                        "UserDefinedID",
                        "Version",
                        "Comment",
                        "Title",
                        "HandleErrorsWithinBlock",
                        "IECCheck",
                        "SetENOAutomatically",
                        "AutomaticNumbering",
                        "ManualNumbering",
                        "OptimizedBlockAccess"
                    };
                        this.m_PropertiesToObjSelectorMap.Add("CodeBlock_OB", propertiesEnum.ConfigItems.Where<string>(s => possibleSolution.Contains<string>(s)).ToList<string>());
                }
                if (objectSelectorEnum.ConfigItems.Contains("GlobalDataBlock"))
                {
                    // Keeps the six text names and the numbering and access flags, and adds three
                    // data-block flags that the full list lacks.
                    string[] possibleSolution = new string[12]
                    {
                        "Author",
                        "Family",
                        "UserDefinedID",
                        "Version",
                        "Comment",
                        "Title",
                        "AutomaticNumbering",
                        "ManualNumbering",
                        "OptimizedBlockAccess",
                        "DBAccessibleFromOPCUA",
                        "OnlyStoreInLoadMemory",
                        "DataBlockWriteProtected"
                    };
                        this.m_PropertiesToObjSelectorMap.Add("GlobalDataBlock", propertiesEnum.ConfigItems.Where<string>(s => possibleSolution.Contains<string>(s)).ToList<string>());
                }
                if (objectSelectorEnum.ConfigItems.Contains("InstanceDataBlock"))
                {
                    // Like the global data block list, but with EnableTagReadback in place of
                    // OnlyStoreInLoadMemory and DataBlockWriteProtected.
                    string[] possibleSolution = new string[11]
                    {
                        "Author",
                        "Family",
                        "UserDefinedID",
                        "Version",
                        "Comment",
                        "Title",
                        "EnableTagReadback",
                        "DBAccessibleFromOPCUA",
                        "AutomaticNumbering",
                        "ManualNumbering",
                        "OptimizedBlockAccess"
                    };
                        this.m_PropertiesToObjSelectorMap.Add("InstanceDataBlock", propertiesEnum.ConfigItems.Where<string>(s => possibleSolution.Contains<string>(s)).ToList<string>());
                }
                // Example: if the propertiesEnum items are Title, Author and Comment, PLCDataType
                // gets [Title, Comment], in ConfigItems order.
                if (objectSelectorEnum.ConfigItems.Contains("PLCDataType"))
                    this.m_PropertiesToObjSelectorMap.Add("PLCDataType", propertiesEnum.ConfigItems.Where<string>(s => s == "Comment" || s == "Title").ToList<string>());
                // Runs only inside the rebuild branch and writes into the same new dictionary. The
                // keys it adds differ from those above, so no Add call collides.
                this.MapCommonProperties(objectSelectorEnum, propertiesEnum, similarProperties);
            }
            return this.m_PropertiesToObjSelectorMap;
        }

        /// <summary>
        /// Adds the HMI and OPC UA flag and Comment list for each selector in similarProperties
        /// that is found in objectSelectorEnum, then adds the comment-only selectors. It depends on
        /// m_PropertiesToObjSelectorMap already holding the new dictionary.
        /// </summary>
        private void MapCommonProperties(
          IConfigObject objectSelectorEnum,
          IConfigObject propertiesEnum,
          List<string> similarProperties)
        {
            foreach (string similarProperty in similarProperties)
            {
                if (objectSelectorEnum.ConfigItems.Contains(similarProperty))
                    this.m_PropertiesToObjSelectorMap.Add(similarProperty, propertiesEnum.ConfigItems.Where<string>(s =>
            s == "AccessibleFromHMIOPCUA" ||
            s == "VisibleinHMIEngineering" ||
            s == "WritableFromHMIOPCUA" ||
            s == "Comment").ToList<string>());
            }
            this.MetaObjectSelectortoCommentPropertiesMap(objectSelectorEnum, propertiesEnum);
        }

        /// <summary>
        /// Interface constants, temporaries and tag table constants may carry only Comment. Each
        /// one gets a key only if its selector is present.
        /// </summary>
        private void MetaObjectSelectortoCommentPropertiesMap(
          IConfigObject objectSelectorEnum,
          IConfigObject propertiesEnum)
        {
            if (objectSelectorEnum.ConfigItems.Contains("CodeBlock_Interface_Constant"))
                this.m_PropertiesToObjSelectorMap.Add("CodeBlock_Interface_Constant", propertiesEnum.ConfigItems.Where<string>(s => s == "Comment").ToList<string>());
            if (objectSelectorEnum.ConfigItems.Contains("CodeBlock_Interface_Temp"))
                this.m_PropertiesToObjSelectorMap.Add("CodeBlock_Interface_Temp", propertiesEnum.ConfigItems.Where<string>(s => s == "Comment").ToList<string>());
            if (!objectSelectorEnum.ConfigItems.Contains("PLCTagTable_Constants"))
                return;
            this.m_PropertiesToObjSelectorMap.Add("PLCTagTable_Constants", propertiesEnum.ConfigItems.Where<string>(s => s == "Comment").ToList<string>());
        }

        /// <summary>
        /// Builds, or returns from cache, the map from each property in propertiesEnum to its
        /// allowed violation conditions. Text properties get the existence and contains tests, and
        /// flag properties get IsSet and IsNotSet. Example: if Author is present and
        /// violationConditionEnum lists IsSet, Exist and Contains, Author maps to [Exist,
        /// Contains].
        /// </summary>
        private Dictionary<string, List<string>> MetaPropertiesToViolationConditionMap(
          IConfigObject propertiesEnum,
          IConfigObject violationConditionEnum)
        {
            List<string> textProperties = new List<string>()
        {
          "Author",
          "Comment",
          "Family",
          "Title",
          "UserDefinedID",
          "Version"
        };
            List<string> flagProperties = new List<string>()
        {
          "AutomaticNumbering",
          "ManualNumbering",
          "EnableTagReadback",
          "HandleErrorsWithinBlock",
          "IECCheck",
          "MultipleInstanceCapability",
          "OptimizedBlockAccess",
          "SetENOAutomatically",
          "AccessibleFromHMIOPCUA",
          "VisibleinHMIEngineering",
          "WritableFromHMIOPCUA",
          "DataBlockWriteProtected",
          "OnlyStoreInLoadMemory",
          "DBAccessibleFromOPCUA"
        };
            // Uses its own culture stamp, so rebuilds of the other maps do not affect it.
            if (this.m_PropertiesToViolationMap != null && object.Equals(this.m_ViolationConditionCurrentCultureInfo, CultureInfo.CurrentUICulture))
                return this.m_PropertiesToViolationMap;
            this.m_ViolationConditionCurrentCultureInfo = CultureInfo.CurrentUICulture;
            this.m_PropertiesToViolationMap = new Dictionary<string, List<string>>();
            foreach (string similarProperty in textProperties)
            {
                if (propertiesEnum.ConfigItems.Contains(similarProperty))
                    this.m_PropertiesToViolationMap.Add(similarProperty, violationConditionEnum.ConfigItems.Where<string>(s =>
            s == "Exist" ||
            s == "NotExist" ||
            s == "Contains" ||
            s == "NotContains").ToList<string>());
            }
            // The text and flag lists share no name, so no key is added twice.
            foreach (string key in flagProperties)
            {
                if (propertiesEnum.ConfigItems.Contains(key))
                    this.m_PropertiesToViolationMap.Add(key, violationConditionEnum.ConfigItems.Where<string>(s =>
            s == "IsSet" ||
            s == "IsNotSet").ToList<string>());
            }
            return this.m_PropertiesToViolationMap;
        }

        /// <summary>
        /// Builds, or returns from cache, the map for the additional properties MemberType,
        /// DataType and BlockType, visited in propertyEnum order. MemberType keeps the structure
        /// kinds, DataType keeps the known data type names, and BlockType keeps LibraryType. Any
        /// other item is skipped. A name listed twice in propertyEnum makes Dictionary.Add throw.
        /// </summary>
        private Dictionary<string, List<string>> AdditionalPropertyPropertiesToValuesMap(
          IConfigObject propertyEnum,
          IConfigObject valueEnum)
        {
            // The stamp checked here is also set by the selector-property and operators maps.
            if (this.m_AdditionalPropertyPropertiesToValuesMap != null && object.Equals(this.m_PropertyCurrentCultureInfo, CultureInfo.CurrentUICulture))
                return this.m_AdditionalPropertyPropertiesToValuesMap;
            this.m_PropertyCurrentCultureInfo = CultureInfo.CurrentUICulture;
            this.m_AdditionalPropertyPropertiesToValuesMap = new Dictionary<string, List<string>>();
            foreach (string configItem in (IEnumerable<string>)propertyEnum.ConfigItems)
            {
                if (configItem == "MemberType")
                {
                    this.m_AdditionalPropertyPropertiesToValuesMap.Add("MemberType", valueEnum.ConfigItems.Where<string>(item =>
            item == "Array" ||
            item == "BlockInstance" ||
            item == "ArrayOfBlockInstances" ||
            item == "Struct").ToList<string>());
                }
                if (configItem == "DataType")
                {
                    List<string> configItems = StyleguideConfigInput.DataTypeConfigItems(valueEnum);
                    // Sorted with the default string comparer, which follows the current culture.
                    // The other lists keep ConfigItems order.
                    configItems.Sort();
                    this.m_AdditionalPropertyPropertiesToValuesMap.Add("DataType", configItems);
                }
                if (configItem == "BlockType")
                {
                    this.m_AdditionalPropertyPropertiesToValuesMap.Add("BlockType", valueEnum.ConfigItems.Where<string>(item =>
            item == "LibraryType").ToList<string>());
                }
            }
            return this.m_AdditionalPropertyPropertiesToValuesMap;
        }

        /// <summary>
        /// Returns the items of valueEnum that appear in the fixed list of data type names, in
        /// valueEnum order. Unknown names are dropped.
        /// </summary>
        private static List<string> DataTypeConfigItems(IConfigObject valueEnum)
        {
            List<string> dataTypeValueItems = new List<string>()
      {
        "Bool",
        "Byte",
        "Word",
        "DWord",
        "LWord",
        "SInt",
        "USInt",
        "Int",
        "UInt",
        "DInt",
        "UDInt",
        "LInt",
        "ULInt",
        "Real",
        "LReal",
        "Time",
        "LTime",
        "S5Time",
        "Date",
        "Time_Of_Day",
        "LTime_Of_Day",
        "Date_And_Time",
        "DTL",
        "LDT",
        "Char",
        "WChar",
        "String",
        "WString",
        "PLC_data_types",
        "REF_TO",
        "VARIANT",
        "POINTER",
        "ANY",
        "DB_ANY",
        "BLOCK_FC",
        "BLOCK_FB",
        "BLOCK_DB",
        "IEC_COUNTER",
        "IEC_DCOUNTER",
        "IEC_LCOUNTER",
        "IEC_LTIMER",
        "IEC_SCOUNTER",
        "IEC_TIMER",
        "IEC_UCOUNTER",
        "IEC_UDCOUNTER",
        "IEC_ULCOUNTER",
        "IEC_USCOUNTER"
      };
            return valueEnum.ConfigItems.Where<string>(item => dataTypeValueItems.Contains(item)).ToList<string>();
        }

        /// <summary>
        /// Unlike the values map, each recognised property gets every item of valueEnum without
        /// filtering, each as its own new list. The cache and the shared culture stamp work as in
        /// AdditionalPropertyPropertiesToValuesMap.
        /// </summary>
        private Dictionary<string, List<string>> AdditionalPropertyPropertiesToOperatorsMap(
          IConfigObject propertyEnum,
          IConfigObject valueEnum)
        {
            if (this.m_AdditionalPropertyPropertiesToOperatorsMap != null && object.Equals(this.m_PropertyCurrentCultureInfo, CultureInfo.CurrentUICulture))
                return this.m_AdditionalPropertyPropertiesToOperatorsMap;
            this.m_PropertyCurrentCultureInfo = CultureInfo.CurrentUICulture;
            this.m_AdditionalPropertyPropertiesToOperatorsMap = new Dictionary<string, List<string>>();
            foreach (string configItem in (IEnumerable<string>)propertyEnum.ConfigItems)
            {
                if (configItem == "MemberType")
                    this.m_AdditionalPropertyPropertiesToOperatorsMap.Add("MemberType", valueEnum.ConfigItems.ToList<string>());
                if (configItem == "DataType")
                    this.m_AdditionalPropertyPropertiesToOperatorsMap.Add("DataType", valueEnum.ConfigItems.ToList<string>());
                if (configItem == "BlockType")
                    this.m_AdditionalPropertyPropertiesToOperatorsMap.Add("BlockType", valueEnum.ConfigItems.ToList<string>());
            }
            return this.m_AdditionalPropertyPropertiesToOperatorsMap;
        }
    }
}
